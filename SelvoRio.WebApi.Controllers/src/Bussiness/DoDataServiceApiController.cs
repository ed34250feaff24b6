/*
 * Admin endpoints for DoDataService records; this class only passes the logger and
 * IDoDataServiceService to ModuleApiControllerBase and adds no actions.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoDataServiceApiController : ModuleApiControllerBase<DoDataService>
    {
        private readonly IDoDataServiceService _service;

        public DoDataServiceApiController(ILogger<DoDataServiceApiController> logger,
            IDoDataServiceService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
