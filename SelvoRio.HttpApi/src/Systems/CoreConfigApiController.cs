/*
 * Exposes CRUD over CoreConfig records through ModuleApiControllerBase, plus three config-specific
 * actions. The overrides of GetById, GetAll, Insert, Update, Inserts and Updates only attach the
 * InternalUserAuthen policy and forward to the base implementation. The base receives the same
 * ICoreConfigService instance given to the constructor. The extra actions call that service
 * directly through _service: the grouped config listing, an anonymous footer read and external
 * user generation.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;
using System;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Systems
{
    public class CoreConfigApiController : ModuleApiControllerBase<CoreConfig>
    {
        /// <summary>
        /// Same instance passed to base, kept typed as ICoreConfigService so the config-specific
        /// methods can be called.
        /// </summary>
        private readonly ICoreConfigService _service;

        public CoreConfigApiController(ILogger<CoreConfigApiController> logger, ICoreConfigService service) : base(logger, service)
        {
            _service = service;
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpGet]
        public override ResultModel<CoreConfig> GetById(Guid id)
        {
            return base.GetById(id);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpGet]
        public override ResultModel<IList<CoreConfig>> GetAll()
        {
            return base.GetAll();
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreConfig> Insert(CoreConfig entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreConfig> Update(CoreConfig entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreConfig>> Inserts(IEnumerable<CoreConfig> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreConfig>> Updates(IEnumerable<CoreConfig> entities)
        {
            return base.Updates(entities);
        }


        [HttpGet]
        public ResultModel<List<CoreConfigGroup>> GetConfigGroup()
        {
            return _service.GetConfigGroup();
        }

        [HttpGet]
        [AllowAnonymous]
        public object GetConfigFooter()
        {
            // Reads one fixed config record by a hard-coded id. The action is open to anonymous
            // callers, so it hands out only that record's Value.
            var res = _service.GetById(new Guid("e917daee-959b-452c-b022-3618fc15eed8"));
            // A null Data or a null Value both become an empty string, so the caller gets ""
            // instead of an error body; the result's status is not passed on.
            return res.Data?.Value ?? "";
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel GenerateExternalUsers()
        {
            return _service.GenerateExternalUsers();
        }

    }
}
