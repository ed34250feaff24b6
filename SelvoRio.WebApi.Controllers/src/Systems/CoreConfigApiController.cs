/*
 * Exposes CoreConfig records to the admin panel by handing the logger and ICoreConfigService to
 * ModuleApiControllerBase; it declares no actions of its own, so every endpoint comes from that
 * base.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreConfigApiController : ModuleApiControllerBase<CoreConfig>
    {
        private readonly ICoreConfigService _service;

        public CoreConfigApiController(ILogger<CoreConfigApiController> logger,
            ICoreConfigService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
