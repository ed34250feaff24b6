/*
 * Exposes DoCustomer records to the admin panel through ModuleApiControllerBase, which receives
 * the logger and IDoCustomerService and supplies every action.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoCustomerApiController : ModuleApiControllerBase<DoCustomer>
    {
        private readonly IDoCustomerService _service;

        public DoCustomerApiController(ILogger<DoCustomerApiController> logger,
            IDoCustomerService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
