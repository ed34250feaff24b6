/*
 * Admin endpoints for DoType records, all inherited from ModuleApiControllerBase, which receives
 * the logger and IDoTypeService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoTypeApiController : ModuleApiControllerBase<DoType>
    {
        private readonly IDoTypeService _service;

        public DoTypeApiController(ILogger<DoTypeApiController> logger,
            IDoTypeService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
