/*
 * Exposes blog posts through the shared module controller base. It adds the InternalUserAuthen
 * policy to the four write actions, single and batch insert and update, each of which just calls
 * the base version. Filter is a separate POST that passes its BlogFilter straight to the blog
 * service and returns a paged list. It carries no policy of its own here.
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
    public class BlogApiController : ModuleApiControllerBase<DoBlog>
    {
        /// <summary>
        /// Kept as IDoBlogService so that Filter can be called. The same instance is also given to
        /// the base.
        /// </summary>
        private readonly IDoBlogService _service;

        public BlogApiController(ILogger<ModuleApiControllerBase<DoBlog>> logger, IDoBlogService service) : base(logger, service)
        {
            _service = service;
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoBlog> Insert(DoBlog entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<DoBlog>> Inserts(IEnumerable<DoBlog> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<DoBlog>> Updates(IEnumerable<DoBlog> entities)
        {
            return base.Updates(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<DoBlog> Update(DoBlog entity)
        {
            return base.Update(entity);
        }

        [HttpPost]
        public PagedList<DoBlog> Filter(BlogFilter model)
        {
            return _service.Filter(model);
        }
    }
}
