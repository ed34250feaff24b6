/*
 * Renders the data-service list page and a data-service detail page chosen by slug. Both actions
 * first look for a page model in the shared response memory cache and build one only when none is
 * found, so the service and config queries run once per cache entry rather than once per request.
 * The list model groups services under each DATA_SERVICE_TYPE enum value. The detail model adds
 * related services when the slug matches.
 */
using System;
using System.Collections.Generic;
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
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.WebApi.Mapper;

namespace SelvoRio.Controllers
{
    public class DataServiceController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoDataServiceService _doDataServiceService;

        public DataServiceController(IDoBannerService doBannerService, IDoBlogService doBlogService, ICoreEnumService coreEnumService, 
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

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // A hit returns the model an earlier request built, unchanged, so data edited since
            // then only appears after the entry leaves the cache.
            var p = _reponseOutputMemoryCache.Get<DataServicePageViewModel>(CacheKeys.DataServicePage);

            if (p == null)
            {
                p = GetPageData();

                _reponseOutputMemoryCache.Set(CacheKeys.DataServicePage, p);
            }
            
            return View(p);
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Detail(string slug)
        {
            // Each slug has its own entry, keyed by the prefix plus the slug; a null slug gives
            // the bare prefix as its key.
            var p = _reponseOutputMemoryCache.Get<DataServiceDetailPageViewModel>(CacheKeys.DataServiceDetailPage + slug);

            if (p == null)
            {
                p = GetDetailPageData(slug);

                // The model is stored even when no service matched. Later requests for the same
                // unknown slug are therefore answered with PageNotFound straight from the cache,
                // without querying again.
                _reponseOutputMemoryCache.Set(CacheKeys.DataServiceDetailPage + slug, p);
            }
            
            if (p.Detail == null) return PageNotFound();
            return View(p);
        }

        #region Method

        private DataServicePageViewModel GetPageData()
        {
            var p = new DataServicePageViewModel();
            var mapper = new CommonMapper(_mapper);

            p.Header = GetHeaderData("GOI_CUOC_BANNER");
            p.Footer = GetFooterData();
            p.BannerSecond = mapper.MapToBanner(_doBannerService.GetBannerByCode("HOME_BANNER_SECOND"));
            // The register syntax comes from one fixed config entry, looked up by id; the detail
            // page reads the same entry.
            p.SyntaxRegister = _coreConfigService.GetById(Guid.Parse("270222ad-d0aa-4f6c-a422-5063f28ba49b")).Value;

            var dataServiceTypeEnumValues = _coreEnumService.GetEnumValuesByEnum("DATA_SERVICE_TYPE");
            p.DataServiceTypes = new List<DataServiceTypeViewModel>();

            // Each type gets one Filter call for page 1 of size 4, so a section shows at most four
            // services. With three types this makes three queries.
            foreach (var enumValue in dataServiceTypeEnumValues)
            {
                var filter = new DataServiceFilter()
                {
                    PageIndex = 1,
                    PageSize = 4,
                    TypeId = enumValue.Id
                };

                p.DataServiceTypes.Add(new DataServiceTypeViewModel()
                {
                    Id = enumValue.Id,
                    Title = enumValue.Name,
                    DataServices = mapper.MapToPagedListDataServices(_doDataServiceService.Filter(filter))
                });
            }

            // Empty types are dropped only after every query has run. With types A, B and C, where
            // B has no services, the page keeps A and C in the order the enum service returned
            // them.
            p.DataServiceTypes = p.DataServiceTypes.Where(t => t.DataServices.Items.Any()).ToList();

            return p;
        }
        
        private DataServiceDetailPageViewModel GetDetailPageData(string slug)
        {
            var p = new DataServiceDetailPageViewModel();
            var mapper = new CommonMapper(_mapper);
            
            p.Header = GetHeaderData("GOI_CUOC_BANNER");
            p.Footer = GetFooterData();
            p.SyntaxRegister = _coreConfigService.GetById(Guid.Parse("270222ad-d0aa-4f6c-a422-5063f28ba49b")).Value;
            p.Detail = mapper.MapToDataService(_doDataServiceService.GetBySlug(slug));

            // Related services are looked up by the matched service's Id. For a miss, Relatives
            // stays unset, and Detail then takes the PageNotFound path.
            if (p.Detail != null)
            {
                p.Relatives = mapper.MapToDataServices(_doDataServiceService.GetRelatives(p.Detail.Id));
            }
            
            return p;
        }

        #endregion
        
    }
}
