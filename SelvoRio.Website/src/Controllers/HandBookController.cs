/*
 * Builds and serves the handbook page. Index first looks in the shared response memory cache under
 * the handbook key. Only on a miss does it call GetPageData, which assembles the header, footer, a
 * second banner and one section of posts for each child of the handbook blog category. Index then
 * stores that model so later requests reuse it. The header, footer and banner services, the mapper
 * and the cache come from the base controller.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.WebApi.Mapper;

namespace SelvoRio.Controllers
{
    public class HandBookController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoBlogCategoryService _doBlogCategoryService;

        public HandBookController(IDoBannerService doBannerService, IDoBlogService doBlogService, ICoreEnumService coreEnumService, 
            IDoProductService doProductService, IDoWebsiteMenuService doWebsiteMenuService, ICoreConfigService coreConfigService, 
            IDoContactService doContactService, IDoBlogCategoryService doBlogCategoryService, IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doBlogCategoryService = doBlogCategoryService;
        }

        /// <summary>
        /// Browser and proxy caching are switched off, so reuse of the page comes only from the
        /// server-side memory cache below.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // A null result means nothing is cached under this key yet, and the page is rebuilt.
            var p = _reponseOutputMemoryCache.Get<HandBookPageViewModel>(CacheKeys.HandBookPage);

            if (p == null)
            {
                p = GetPageData();

                // Nothing here locks, so two requests that both miss will each run GetPageData
                // before storing.
                _reponseOutputMemoryCache.Set(CacheKeys.HandBookPage, p);
            }
            
            return View(p);
        }

        #region Method

        /// <summary>
        /// Queries every service again on each call, so Index's cache is what keeps this off most
        /// requests.
        /// </summary>
        private HandBookPageViewModel GetPageData()
        {
            var p = new HandBookPageViewModel();
            var mapper = new CommonMapper(_mapper);

            p.Header = GetHeaderData("CAM_NANG_BANNER");
            p.Footer = GetFooterData();
            p.BannerSecond = mapper.MapToBanner(_doBannerService.GetBannerByCode("HOME_BANNER_SECOND"));

            // The direct children of this category define the sections, one HandBookTypeViewModel
            // each, in the order BlogCategoryChildren yields them.
            var handBook = _doBlogCategoryService.GetById(DataConstants.BlogCategories.Handbook);

            p.HandBookTypes = new List<HandBookTypeViewModel>();
            
            // One Filter call per child category, so four children mean four queries of up to six
            // posts each, 24 posts at most.
            foreach (var blogCategory in handBook.BlogCategoryChildren)
            {
                // TypeId holds the parent handbook id and SubTypeId the child id. Only page 1 is
                // requested, so a section shows at most six posts.
                var filter = new BlogFilter
                {
                    PageIndex = 1,
                    PageSize = 6,
                    TypeId = handBook.Id,
                    SubTypeId = blogCategory.Id
                };

                // The whole paged result is mapped, not just its items, so the view also gets the
                // paging data for each section.
                p.HandBookTypes.Add(new HandBookTypeViewModel()
                {
                    Id = blogCategory.Id,
                    Title = blogCategory.Title,
                    HandBook = mapper.MapToPagedListBlogs(_doBlogService.Filter(filter))
                });
            }

            return p;
        }

        #endregion
        
    }
}
