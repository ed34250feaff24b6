/*
 * Staff-side endpoints for DoTechService records, all inherited from ModuleApiControllerBase; the
 * public website reads the same entities through TechServiceController.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoTechServiceApiController : ModuleApiControllerBase<DoTechService>
    {
        private readonly IDoTechServiceService _service;

        public DoTechServiceApiController(ILogger<DoTechServiceApiController> logger,
            IDoTechServiceService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
