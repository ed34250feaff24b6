/*
 * Admin endpoints for DoBlog records; this class only wires the logger and IDoBlogService into
 * ModuleApiControllerBase.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoBlogApiController : ModuleApiControllerBase<DoBlog>
    {
        private readonly IDoBlogService _service;

        public DoBlogApiController(ILogger<DoBlogApiController> logger,
            IDoBlogService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
