/*
 * Exposes DoWebsiteMenu records to the admin panel through ModuleApiControllerBase, which gets the
 * logger and IDoWebsiteMenuService and supplies every action.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoWebsiteMenuApiController : ModuleApiControllerBase<DoWebsiteMenu>
    {
        private readonly IDoWebsiteMenuService _service;

        public DoWebsiteMenuApiController(ILogger<DoWebsiteMenuApiController> logger,
            IDoWebsiteMenuService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
