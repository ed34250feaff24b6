/*
 * Admin endpoints for DoSinglePage records, with every action inherited from
 * ModuleApiControllerBase, which receives the logger and IDoSinglePageService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoSinglePageApiController : ModuleApiControllerBase<DoSinglePage>
    {
        private readonly IDoSinglePageService _service;

        public DoSinglePageApiController(ILogger<DoSinglePageApiController> logger,
            IDoSinglePageService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
