/*
 * Serves CoreUser records through ModuleApiControllerBase, adding the InternalUserAuthen policy to
 * the write overrides and providing a password reset action. GetById is the one override with
 * logic: it asks the service about the requested id before delegating to the base read.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;
using System.Collections.Generic;
using SelvoRio.Common.Enums;
using System;

namespace SelvoRio.HttpApi.Systems
{
    public class CoreUserApiController : ModuleApiControllerBase<CoreUser>
    {

        private readonly ICoreUserService _service;

        public CoreUserApiController(ILogger<CoreUserApiController> logger, ICoreUserService service) : base(logger, service)
        {
            _service = service;
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreUser> Insert(CoreUser entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreUser>> Inserts(IEnumerable<CoreUser> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreUser> Update(CoreUser entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreUser>> Updates(IEnumerable<CoreUser> entities)
        {
            return base.Updates(entities);
        }

        public override ResultModel<CoreUser> GetById(Guid id)
        {
            // A true result blocks the read: the caller gets a ResultModel with Status
            // NotAuthorized and no Data, and base.GetById is never called. A false result falls
            // through to the normal lookup.
            if (_service.VerifyUserDataPermissionOfExternalUser(id))
            {
                return new ResultModel<CoreUser>
                {
                    Status = ResultStatus.NotAuthorized
                };
            }
            return base.GetById(id);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel ResetPassword(Guid userId)
        {
            // Takes only the user id; everything the reset does is left to the service.
            return _service.ResetPassword(userId);
        }
    }
}
