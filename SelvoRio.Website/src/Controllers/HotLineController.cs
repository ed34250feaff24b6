/*
 * Renders the hotline page from a cached page model. On a cache miss it builds the model from the
 * header, the footer, the provinces given by the contact service and the HOTLINE_CATEGORY enum
 * values, then stores it under CacheKeys.HotlinePage. Later requests get that stored model until
 * the entry is gone.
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
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.WebApi.Mapper;

namespace SelvoRio.Controllers
{
    public class HotLineController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly IDoContactService _contactService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoDataServiceService _doDataServiceService;

        /// <summary>
        /// Two IDoContactService parameters arrive. doContactService goes to the base, and
        /// contactService is the one kept here and called for the provinces.
        /// </summary>
        public HotLineController(IDoBannerService doBannerService, IDoBlogService doBlogService, ICoreEnumService coreEnumService, 
            IDoProductService doProductService, IDoWebsiteMenuService doWebsiteMenuService, ICoreConfigService coreConfigService, 
            IDoContactService doContactService, IDoDataServiceService doDataServiceService, IDoContactService contactService,
            IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doDataServiceService = doDataServiceService;
            _contactService = contactService;
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // The page takes no parameters, so one cache entry serves every visitor. Province or
            // category changes show only once the entry is replaced.
            var p = _reponseOutputMemoryCache.Get<HotLinePageViewModel>(CacheKeys.HotlinePage);

            if (p == null)
            {
                p = GetPageData();

                _reponseOutputMemoryCache.Set(CacheKeys.HotlinePage, p);
            }
            
            return View(p);
        }

        #region Method

        private HotLinePageViewModel GetPageData()
        {
            var p = new HotLinePageViewModel();
            var mapper = new CommonMapper(_mapper);

            p.Header = GetHeaderData("HOTLINE_BANNER");
            p.Footer = GetFooterData();
            // Provinces and hotline categories are both read once per cache fill, not per request.
            p.Provinces = mapper.MapToProvinces(_contactService.GetProvinces());
            p.HotlineCategorys = mapper.MapToEnumValues(_coreEnumService.GetEnumValuesByEnum("HOTLINE_CATEGORY"));

            return p;
        }

        #endregion
        
    }
}
