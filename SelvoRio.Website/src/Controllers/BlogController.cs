/*
 * Serves a blog category's list page and a single post's detail page, each built once and then
 * served from the shared memory cache. On a miss the category is looked up by slug and its id
 * picks the header banner. Header and footer come from BaseController, and the blog service
 * supplies either the first page of posts or one post with its related posts. A missing category
 * or post makes the builder return null; that result is not cached and the visitor gets the 404
 * page.
 */
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;

namespace SelvoRio.Controllers
{
    public class BlogController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly IDoBlogCategoryService _doBlogCategoryService;

        public BlogController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoBlogCategoryService doBlogCategoryService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper,
            IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService, doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _doBlogCategoryService = doBlogCategoryService;
        }

        /// <summary>
        /// NoStore keeps browsers and proxies from storing the response, so the only caching is the
        /// server-side memory cache below.
        /// </summary>
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index(string slug)
        {
            // Only two list keys exist: slug "khuyen-mai" uses BlogPageKM, and every other slug
            // BlogPageNews; a page cached there for another category is built anew.
            string cacheKey = CacheKeys.BlogPageNews;

            //if it's khuyen mai => use promotion cache key
            if (slug == "khuyen-mai") cacheKey = CacheKeys.BlogPageKM;

            //lay cache ra
            var pageData = _reponseOutputMemoryCache.Get<BlogPageViewModel>(cacheKey);

            // neu khong ton tai cache thi lay du lieu va luu vao cache
            if (pageData == null || pageData.TypeSlug != slug)
            {
                pageData = GetPageData(slug);
                // A null result for an unknown category is not stored, so every such request
                // rebuilds and queries again.
                if (pageData != null) _reponseOutputMemoryCache.Set(cacheKey, pageData);
            }
            if (pageData == null) return PageNotFound();
            return View(pageData);
        }

        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Detail(string typeSlug, string slug)
        {
            // The key is CacheKeys.BlogDetailPage plus slug alone. typeSlug is used only when
            // building on a miss, so the first request for a slug fixes its category title, banner
            // and related posts in the cache.
            var pageData = _reponseOutputMemoryCache.Get<BlogPageDetailViewModel>(CacheKeys.BlogDetailPage + slug);
            if (pageData == null)
            {
                pageData = GetDetailPageData(typeSlug, slug);
                if (pageData != null) _reponseOutputMemoryCache.Set(CacheKeys.BlogDetailPage + slug, pageData);
            }
            if (pageData == null) return PageNotFound();
            return View(pageData);

        }

        private BlogPageViewModel GetPageData(string slug)
        {
            BlogPageViewModel model = new BlogPageViewModel();
            CommonMapper commonMapper = new CommonMapper(_mapper);

            //lay loai blog theo slug
            var blogCategory = _doBlogCategoryService.GetBySlug(slug);
            // Returning before header and footer are built saves those service calls for an
            // unknown slug.
            if (blogCategory == null) return null;

            // Banner follows the category id: the New category gets TIN_TUC_BANNER, and every
            // other category gets KHUYEN_MAI_BANNER.
            string bannerCode = blogCategory.Id == DataConstants.BlogCategories.New ? "TIN_TUC_BANNER" : "KHUYEN_MAI_BANNER";
            model.Header = GetHeaderData(bannerCode);
            model.Footer = GetFooterData();

            //get blog page data
            var modelFilter = new BlogFilter()
            {
                PageIndex = 1,
                PageSize = 12,
                TypeId = blogCategory.Id
            };
            // Only page 1 with 12 posts of this category is built, so the cached list page never
            // holds more than 12 posts.
            model.Blogs = commonMapper.MapToPagedListBlogs(_doBlogService.Filter(modelFilter));

            model.TypeTitle = blogCategory.Title;
            model.TypeSlug = blogCategory.Slug;
            model.Category = commonMapper.MapToBlogCategory(blogCategory);

            return model;
        }

        private BlogPageDetailViewModel GetDetailPageData(string typeSlug, string slug)
        {
            BlogPageDetailViewModel model = new BlogPageDetailViewModel();
            CommonMapper commonMapper = new CommonMapper(_mapper);

            //lay loai blog theo slug
            var blogCategory = _doBlogCategoryService.GetBySlug(typeSlug);
            if (blogCategory == null) return null;

            // Starts with the same New-or-other choice as the list page; the Handbook check below
            // overrides it.
            var bannerCode = blogCategory.Id == DataConstants.BlogCategories.New ? "TIN_TUC_BANNER" : "KHUYEN_MAI_BANNER";

            //Cam nang
            if(blogCategory.Id == DataConstants.BlogCategories.Handbook)
            {
                bannerCode = "CAM_NANG_BANNER";
                // Handbook pages get CAM_NANG_BANNER and also switch the view to a sliding banner.
                model.isSlideBanner = true;
            }


            model.Header = GetHeaderData(bannerCode);
            model.Footer = GetFooterData();

            // Lay noi dung chi tiet cua blog
            model.Detail = commonMapper.MapToBlog(_doBlogService.GetBySlug(slug));
            // Checked after header and footer are already built, so a missing post still costs
            // those calls. The Relatives lookup reads Detail.Id and must stay after this check.
            if (model.Detail == null) return null;

            // Blog lien quan
            model.Relatives = commonMapper.MapToBlogs(_doBlogService.GetRelatives(model.Detail.Id));

            model.TypeTitle = blogCategory.Title;
            model.TypeSlug = blogCategory.Slug;

            return model;
        }
    }
}
