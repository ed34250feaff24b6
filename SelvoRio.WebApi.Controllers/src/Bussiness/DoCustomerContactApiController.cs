/*
 * Admin endpoints for DoCustomerContact records; every action is inherited from
 * ModuleApiControllerBase, which is given the logger and IDoCustomerContactService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoCustomerContactApiController : ModuleApiControllerBase<DoCustomerContact>
    {
        private readonly IDoCustomerContactService _service;

        public DoCustomerContactApiController(ILogger<DoCustomerContactApiController> logger,
            IDoCustomerContactService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
