/*
 * Builds and serves the home page. Index returns the model cached under the home-page key, or on a
 * miss calls GetHomePageData and caches its result. That method gathers the header and footer from
 * the base controller and banners by code. It also collects data services and products for the
 * first value of their enum lists, a registration syntax string from a config entry with a fixed
 * id, and the first page of three news posts.
 */
using System;
using System.Linq;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.WebApi.Mapper;

namespace SelvoRio.Controllers
{
    public class HomeController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoDataServiceService _doDataServiceService;

        public HomeController(IDoBannerService doBannerService, IDoBlogService doBlogService, ICoreEnumService coreEnumService, 
            IDoProductService doProductService, IDoWebsiteMenuService doWebsiteMenuService, ICoreConfigService coreConfigService, 
            IDoContactService doContactService, IDoDataServiceService doDataServiceService, IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doDataServiceService = doDataServiceService;
        }

        /// <summary>
        /// Client and proxy caching are disabled here, leaving the server-side cache as the only
        /// reuse of the built page.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // Null means no home page model has been cached yet.
            var p = _reponseOutputMemoryCache.Get<HomePageViewModel>(CacheKeys.HomePage);

            if (p == null)
            {
                p = GetHomePageData();

                // Two requests that miss at once will both build the model; whichever stores last
                // is what later requests get.
                _reponseOutputMemoryCache.Set(CacheKeys.HomePage, p);
            }
            
            return View(p);
        }

        #region Method

        /// <summary>
        /// Every call hits the banner, enum, data service, config, product and blog services.
        /// Caching is left to Index.
        /// </summary>
        private HomePageViewModel GetHomePageData()
        {
            var p = new HomePageViewModel();
            var mapper = new CommonMapper(_mapper);

            p.Header = GetHeaderData("HOME_BANNER");
            p.Footer = GetFooterData();
            p.BannerSecond = mapper.MapToBanner(_doBannerService.GetBannerByCode("HOME_BANNER_SECOND"));
            
            // Data Services
            p.DataServiceTypes = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("DATA_SERVICE_TYPE"));
            
            // With no data service types, DataServices is never assigned and keeps whatever
            // HomePageViewModel starts it with.
            if(p.DataServiceTypes.Any())
            {
                // Only the first type is preloaded, at most 30 services from page 1. With types
                // [A, B], only A's services are loaded.
                var filter = new DataServiceFilter()
                {
                    TypeId = p.DataServiceTypes.First().Id,
                    PageIndex = 1,
                    PageSize = 30
                };
                
                // Only Items is mapped, so the paging data of the result is dropped.
                p.DataServices = mapper.MapToDataServices(_doDataServiceService.Filter(filter).Items);
            }
            
            p.DataServiceBanner = mapper.MapToBanner(_doBannerService.GetBannerByCode("HOME_BANNER_GOI_CUOC"));
            // The config entry is read by a fixed id, and only its Value is kept for the page.
            p.SyntaxRegister = _coreConfigService.GetById(Guid.Parse("270222ad-d0aa-4f6c-a422-5063f28ba49b")).Value;
            
            // Products
            p.ProductTypes = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_TYPE"));
            
            // Same pattern as data services. Products of the first product type only, up to six,
            // and none are loaded if the enum is empty.
            if(p.ProductTypes.Any())
            {
                var filter = new ProductFilter()
                {
                    TypeId = p.ProductTypes.First().Id,
                    PageIndex = 1,
                    PageSize = 6
                };
                
                p.Products = mapper.MapToProducts(_doProductService.Filter(filter).Items);
            }
            
            // News
            var newFilter = new BlogFilter
            {
                PageIndex = 1,
                PageSize = 3,
                TypeId = DataConstants.BlogCategories.New
            };
            
            // Unlike the handbook page, only the items are mapped here, not the paged list.
            p.News = mapper.MapToBlogs(_doBlogService.Filter(newFilter).Items);

            return p;
        }

        #endregion
        
    }
}
