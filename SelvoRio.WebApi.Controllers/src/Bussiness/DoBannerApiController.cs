/*
 * Admin endpoints for DoBanner records, all inherited from ModuleApiControllerBase, which receives
 * the logger and IDoBannerService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoBannerApiController : ModuleApiControllerBase<DoBanner>
    {
        private readonly IDoBannerService _service;

        public DoBannerApiController(ILogger<DoBannerApiController> logger,
            IDoBannerService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
