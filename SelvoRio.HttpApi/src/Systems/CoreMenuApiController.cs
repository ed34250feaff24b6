/*
 * Serves CoreMenu records. Two read actions call ICoreMenuService directly, one for all menus and
 * one for parent menus, while the four write overrides attach the InternalUserAuthen policy and
 * delegate to ModuleApiControllerBase. The base receives the same service instance, so both paths
 * work against one service.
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
    public class CoreMenuApiController : ModuleApiControllerBase<CoreMenu>
    {
        private readonly ICoreMenuService _service;

        public CoreMenuApiController(ILogger<CoreMenuApiController> logger, ICoreMenuService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public ResultModel<IList<CoreMenu>> GetMenus()
        {
            // The service returns an IList here but a List for GetParentMenus; both go back
            // wrapped in ResultModel.
            return _service.GetMenus();
        }

        [HttpGet]
        public ResultModel<List<CoreMenu>> GetParentMenus()
        {
            return _service.GetParentMenus();
        }

        /// <summary>
        /// Only the write overrides carry the policy; the two read actions above have no Authorize
        /// attribute of their own.
        /// </summary>
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreMenu> Insert(CoreMenu entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreMenu>> Inserts(IEnumerable<CoreMenu> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreMenu> Update(CoreMenu entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreMenu>> Updates(IEnumerable<CoreMenu> entities)
        {
            return base.Updates(entities);
        }
    }
}
