/*
 * Renders the product list page and the product detail page, each kept in the response memory
 * cache after its first build. The list model carries five filter option lists read from enums,
 * plus the first 16 products with no criteria set. The detail model holds the product matched by
 * slug and, when one is found, its related products. A slug that matches nothing is cached too,
 * and the action sends it to PageNotFound.
 */
using System;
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
    public class ProductController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoDataServiceService _doDataServiceService;

        public ProductController(IDoBannerService doBannerService, IDoBlogService doBlogService, ICoreEnumService coreEnumService, 
            IDoProductService doProductService, IDoWebsiteMenuService doWebsiteMenuService, ICoreConfigService coreConfigService, 
            IDoContactService doContactService, IDoDataServiceService doDataServiceService,IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doDataServiceService = doDataServiceService;
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // One entry serves every visitor of the list page; the first request after the entry
            // is missing rebuilds it.
            var p = _reponseOutputMemoryCache.Get<ProductPageViewModel>(CacheKeys.ProductPage);

            if (p == null)
            {
                p = GetPageData();

                _reponseOutputMemoryCache.Set(CacheKeys.ProductPage, p);
            }
            
            return View(p);
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Detail(string slug)
        {
            // Keys combine CacheKeys.ProductDetailPage with the slug, so each product has its own
            // entry, and a slug that matched nothing is stored as well.
            var p = _reponseOutputMemoryCache.Get<ProductPageDetailViewModel>(CacheKeys.ProductDetailPage + slug);

            if (p == null)
            {
                p = GetDetailPageData(slug);

                _reponseOutputMemoryCache.Set(CacheKeys.ProductDetailPage + slug, p);
            }
            
            if (p.Detail == null) return PageNotFound();
            return View(p);
        }

        #region Method

        private ProductPageViewModel GetPageData()
        {
            var p = new ProductPageViewModel();
            var mapper = new CommonMapper(_mapper);
            
            p.Header = GetHeaderData("DANH_SACH_THIET_BI_BANNER");
            p.Footer = GetFooterData();
            // Each of the five option lists is a single enum lookup by code. A code that matches
            // no enum in the data leaves that list without the expected options.
            p.ProductBrands = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_BRAND"));
            p.ProductTypes = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_TYPE"));
            p.ProductResolutions = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_DISPLAY_SIZE"));
            p.ProductOSs = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_OS"));
            p.ProductMemories = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("PRODUCT_MEMORY"));
            
            // Only paging is set, so this is the first page of 16 products with no brand, type or
            // other criterion applied. Their order depends on the product service's Filter.
            var filter = new ProductFilter()
            {
                PageIndex = 1,
                PageSize = 16
            };
                
            p.Products = mapper.MapToPagedListProducts(_doProductService.Filter(filter));

            return p;
        }

        private ProductPageDetailViewModel GetDetailPageData(string slug)
        {
            var p = new ProductPageDetailViewModel();
            var mapper = new CommonMapper(_mapper);
            
            p.Header = GetHeaderData("DANH_SACH_THIET_BI_BANNER");
            p.Footer = GetFooterData();
            p.Detail = mapper.MapToProduct(_doProductService.GetBySlug(slug));
            
            // Related products are fetched with the found product's Id. For a miss, Relatives
            // stays unset, which is never rendered because the action answers PageNotFound.
            if (p.Detail != null)
            {
                p.Relatives = mapper.MapToProducts(_doProductService.GetRelatives(p.Detail.Id));
            }
            
            return p;
        }

        #endregion
        
    }
}
