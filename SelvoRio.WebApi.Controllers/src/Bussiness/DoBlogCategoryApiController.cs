/*
 * Admin endpoints for DoBlogCategory records: the base operations come from
 * ModuleApiControllerBase, plus one GET listing parent categories.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoBlogCategoryApiController : ModuleApiControllerBase<DoBlogCategory>
    {
        private readonly IDoBlogCategoryService _service;

        public DoBlogCategoryApiController(ILogger<DoBlogCategoryApiController> logger,
            IDoBlogCategoryService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// IDoBlogCategoryService decides which categories count as parents; the entities are
        /// returned unmapped.
        /// </summary>
        [HttpGet]
        public IList<DoBlogCategory> GetBlogCategoryParent()
        {
            return _service.GetBlogCategoryParent();
        }
    }
}
