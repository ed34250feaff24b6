/*
 * Manages roles. The base type is instantiated for CoreRole, so the inherited CRUD and the four
 * policy-guarded write overrides act on roles. The remaining actions query ICorePermissionService:
 * GetPermissions lists CorePermission entries, GetRoleByCurrentUser and
 * GetModulePermissionByCurrentUser answer for the calling user, and Filter returns roles matching
 * a RoleFilterRequestModel.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using System.Collections.Generic;
using SelvoRio.Common.Models;
using System;

namespace SelvoRio.HttpApi.Systems
{
    /// <summary>
    /// The generic argument is CoreRole, not CorePermission, so base actions such as Insert take a
    /// role entity.
    /// </summary>
    public class CorePermissionApiController : ModuleApiControllerBase<CoreRole>
    {

        private readonly ICorePermissionService _service;

        public CorePermissionApiController(ILogger<CorePermissionApiController> logger, ICorePermissionService service) : base(logger, service)
        {
            _service = service;
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreRole> Insert(CoreRole entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreRole>> Inserts(IEnumerable<CoreRole> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreRole> Update(CoreRole entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreRole>> Updates(IEnumerable<CoreRole> entities)
        {
            return base.Updates(entities);
        }

        [HttpGet]
        public ResultModel<IList<CorePermission>> GetPermissions()
        {
            return _service.GetPermissions();
        }

        [HttpGet]
        public ResultModel<List<CoreRole>> GetRoleByCurrentUser()
        {
            return _service.GetRoleByCurrentUser();
        }

        [HttpGet]
        public ResultModel<Dictionary<string, bool>> GetModulePermissionByCurrentUser(Guid moduleId)
        {
            // Returns a map from string keys to flags for one module; which keys appear and how
            // each flag is set is decided by the service.
            return _service.GetModulePermissionByCurrentUser(moduleId);
        }

        [HttpPost]
        public ResultModel<List<CoreRole>> Filter(RoleFilterRequestModel filter)
        {
            return _service.Filter(filter);
        }
    }
}
