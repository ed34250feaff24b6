/*
 * Admin endpoints for DoOrder records, all inherited from ModuleApiControllerBase, which receives
 * the logger and IDoOrderService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoOrderApiController : ModuleApiControllerBase<DoOrder>
    {
        private readonly IDoOrderService _service;

        public DoOrderApiController(ILogger<DoOrderApiController> logger,
            IDoOrderService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
