/*
 * Serves the store locator page. Index returns the model from the shared response memory cache
 * when it is present; otherwise GetPageData builds the model and Index caches it. The model
 * combines the store banner header, the footer, the full list of provinces and the first page of
 * contacts, all read through the contact service that BaseController holds. Because the action
 * takes no parameters, one cached model answers every visitor, while the ResponseCache attribute
 * keeps browsers and proxies from storing the response.
 */
using AutoMapper;
using SelvoRio.Common.Enums;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.Controllers
{
    public class StoreController : BaseController
    {
        private readonly IDoBlogService _doBlogService;

        private readonly ICoreEnumService _coreEnumService;

        private readonly IDoProductService _doProductService;

        private readonly IDoDataServiceService _doDataServiceService;

        public StoreController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            ICoreEnumService coreEnumService,
            IDoProductService doProductService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoDataServiceService doDataServiceService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper,
            IReponseOutputMemoryCache reponseOutputMemoryCache
            ) : base(doWebsiteMenuService, coreConfigService,
                doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doDataServiceService = doDataServiceService;
        }

        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            var pageVm = _reponseOutputMemoryCache.Get<StorePageViewModel>(CacheKeys.StorePage);
            // On a miss, the model is built and stored under StorePage, so later requests skip
            // both contact-service queries until the entry is gone.
            if(pageVm == null)
            {
                pageVm = GetPageData();
                _reponseOutputMemoryCache.Set(CacheKeys.StorePage, pageVm);
            }

            return View(pageVm);
        }

        private StorePageViewModel GetPageData()
        {
            StorePageViewModel pageVm = new StorePageViewModel();
            var mapper = new CommonMapper(_mapper);
            pageVm.Header = GetHeaderData("CUA_HANG_BANNER");
            pageVm.Footer = GetFooterData();
            // Provinces are mapped in full, separately from the store paging below.
            pageVm.Provinces = mapper.MapToProvinces(_doContactService.GetProvinces());

            // A fixed first page of size 100 means that at most 100 stores reach the view. With
            // 130 contacts, only the first 100 in the service's order are included.
            ContactFilter contactFilter = new ContactFilter
            {
                PageIndex = 1,
                PageSize = 100
            };

            // MapToPagedListContacts maps the paged result as a whole, so the view gets a paged
            // list rather than a flat collection.
            pageVm.Stores = mapper.MapToPagedListContacts(_doContactService.Filter(contactFilter));
            return pageVm;
        }
    }
}
