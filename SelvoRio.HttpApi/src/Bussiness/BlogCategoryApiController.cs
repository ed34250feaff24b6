/*
 * Exposes blog categories through the shared module controller base. It overrides only the single
 * and batch insert and update actions, each just calling the base version, so that they require
 * the InternalUserAuthen policy. Every other action the base defines keeps whatever authorization
 * the base gives it.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.HttpApi.Bussiness
{
    public class BlogCategoryApiController : ModuleApiControllerBase<DoBlogCategory>
    {
        /// <summary>
        /// The category service is only handed to the base. Unlike the blog controller, no field
        /// keeps it here.
        /// </summary>
        public BlogCategoryApiController(ILogger<ModuleApiControllerBase<DoBlogCategory>> logger, IDoBlogCategoryService service) : base(logger, service)
        {
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoBlogCategory> Insert(DoBlogCategory entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<DoBlogCategory>> Inserts(IEnumerable<DoBlogCategory> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<DoBlogCategory>> Updates(IEnumerable<DoBlogCategory> entities)
        {
            return base.Updates(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoBlogCategory> Update(DoBlogCategory entity)
        {
            return base.Update(entity);
        }
    }
}
