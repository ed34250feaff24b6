/*
 * Admin endpoints for CoreMenu records. Besides the base operations, two GETs relay the service's
 * menu lists to the client as entities, with no mapping.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreMenuApiController : ModuleApiControllerBase<CoreMenu>
    {
        private readonly ICoreMenuService _service;

        public CoreMenuApiController(ILogger<CoreMenuApiController> logger,
            ICoreMenuService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public IList<CoreMenu> GetMenus()
        {
            return _service.GetMenus();
        }

        /// <summary>
        /// ICoreMenuService decides which menus count as parents; this action only passes its list
        /// on.
        /// </summary>
        [HttpGet]
        public IList<CoreMenu> GetParentMenus()
        {
            return _service.GetParentMenus();
        }
    }
}
