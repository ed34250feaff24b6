/*
 * Exposes DoDescription records through ModuleApiControllerBase, handing it the logger and
 * IDoDescriptionService; no actions are declared here.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoDescriptionApiController : ModuleApiControllerBase<DoDescription>
    {
        private readonly IDoDescriptionService _service;

        public DoDescriptionApiController(ILogger<DoDescriptionApiController> logger,
            IDoDescriptionService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
