/*
 * Exposes DoProduct records to the admin panel; ModuleApiControllerBase gets the logger and
 * IDoProductService and supplies every action.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoProductApiController : ModuleApiControllerBase<DoProduct>
    {
        private readonly IDoProductService _service;

        public DoProductApiController(ILogger<DoProductApiController> logger,
            IDoProductService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
