/*
 * Serves product items through the generic module controller and restricts only the write actions.
 * Single and bulk insert and update are overridden just to add the InternalUserAuthen policy, then
 * defer to the base.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    public class ProductItemApiController: ModuleApiControllerBase<DoProductItem>
    {
        private readonly IDoProductItemService _service;
        public ProductItemApiController(ILogger<ModuleApiControllerBase<DoProductItem>> logger, IDoProductItemService service)
            : base(logger, service)
        {
            _service = service;
        }
        /// <summary>
        /// Reads stay with the inherited actions, which are not overridden and keep whatever
        /// authorization the base declares. Only the four overrides below get this policy.
        /// </summary>
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoProductItem> Insert(DoProductItem entity)
        {
            return base.Insert(entity);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoProductItem> Update(DoProductItem entity)
        {
            return base.Update(entity);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<DoProductItem>> Inserts(IEnumerable<DoProductItem> entities)
        {
            return base.Inserts(entities);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<DoProductItem>> Updates(IEnumerable<DoProductItem> entities)
        {
            return base.Updates(entities);
        }
    }
}
