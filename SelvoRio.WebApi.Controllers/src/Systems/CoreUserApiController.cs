/*
 * Admin endpoints for CoreUser records: the logger and ICoreUserService go to
 * ModuleApiControllerBase, which supplies every action because this class declares none.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreUserApiController : ModuleApiControllerBase<CoreUser>
    {
        private readonly ICoreUserService _service;

        public CoreUserApiController(ILogger<CoreUserApiController> logger,
            ICoreUserService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
