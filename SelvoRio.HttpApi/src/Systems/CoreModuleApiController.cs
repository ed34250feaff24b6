/*
 * Serves CoreModule records through ModuleApiControllerBase, plus one extra read that asks
 * ICoreModuleService for the modules tied to the current user. The Insert, Inserts, Update and
 * Updates overrides add the InternalUserAuthen policy and forward to the base. The base gets the
 * same service instance that _service holds.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Systems
{
    public class CoreModuleApiController : ModuleApiControllerBase<CoreModule>
    {
        private readonly ICoreModuleService _service;

        public CoreModuleApiController(ILogger<CoreModuleApiController> logger, ICoreModuleService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public ResultModel<List<CoreModule>> GetModulesByCurrentUser()
        {
            // Takes no user id parameter, so the current user is resolved inside the service and
            // the result depends on the caller's identity rather than on request data.
            return _service.GetModulesByCurrentUser();
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreModule> Insert(CoreModule entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreModule>> Inserts(IEnumerable<CoreModule> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreModule> Update(CoreModule entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreModule>> Updates(IEnumerable<CoreModule> entities)
        {
            return base.Updates(entities);
        }
    }
}
