/*
 * Admin endpoints built on ModuleApiControllerBase<CoreRole>, so the inherited operations act on
 * roles. ICorePermissionService is handed to the base and also serves the permission list and the
 * caller's roles.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CorePermissionApiController : ModuleApiControllerBase<CoreRole>
    {
        private readonly ICorePermissionService _service;

        public CorePermissionApiController(ILogger<CorePermissionApiController> logger,
            ICorePermissionService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public IList<CorePermission> GetPermissions()
        {
            return _service.GetPermissions();
        }

        /// <summary>
        /// No user id comes from the request; any per-user choice is made inside the service.
        /// </summary>
        [HttpGet]
        public IList<CoreRole> GetRoleByCurrentUser()
        {
            return _service.GetRoleByCurrentUser();
        }
    }
}
