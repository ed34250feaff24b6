/*
 * Admin endpoints for DoRecruitment records; this class only wires the logger and
 * IDoRecruitmentService into ModuleApiControllerBase and declares no actions.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoRecruitmentApiController : ModuleApiControllerBase<DoRecruitment>
    {
        private readonly IDoRecruitmentService _service;

        public DoRecruitmentApiController(ILogger<DoRecruitmentApiController> logger,
            IDoRecruitmentService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
