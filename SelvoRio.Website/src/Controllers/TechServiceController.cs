/*
 * Renders the tech-service list page and the detail page by slug, using the same cache-then-build
 * pattern as the data-service pages. A model is looked up in the response memory cache, built on a
 * miss and then stored, and a detail model whose Detail is null leads to PageNotFound. Both models
 * also carry the register-form settings (the MailChimp flag, the form title and the bottom text)
 * from the app config. These settings are frozen into the cached entry along with the rest.
 */
using AutoMapper;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TechServiceController : BaseController
    {
        private readonly IDoBlogService _doBlogService;

        private readonly ICoreEnumService _coreEnumService;

        private readonly IDoProductService _doProductService;

        private readonly IDoTechServiceService _doTechServiceService;

        public TechServiceController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            ICoreEnumService coreEnumService,
            IDoProductService doProductService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoTechServiceService doTechServiceService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper,
            IReponseOutputMemoryCache reponseOutputMemoryCache
            ) : base(doWebsiteMenuService, coreConfigService,
                doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doTechServiceService = doTechServiceService;
        }

        /// <summary>
        /// No Duration is given here; with NoStore set, the response is still sent out marked not
        /// to be stored.
        /// </summary>
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            var pageVm = _reponseOutputMemoryCache.Get<TechServicePageViewModel>(CacheKeys.TechServicePage);
            if(pageVm == null)
            {
                pageVm = GetPageData();
                _reponseOutputMemoryCache.Set(CacheKeys.TechServicePage, pageVm);
            }

            return View(pageVm);
        }

        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Detail(string slug)
        {
            // Keys are per slug, and a miss is cached as well, so repeated requests for an unknown
            // slug skip the service.
            var detailVm = _reponseOutputMemoryCache.Get<TechServiceDetailPageViewModel>(CacheKeys.TechServiceDetailPage + slug);
            if(detailVm == null)
            {
                detailVm = GetDetailPageData(slug);
                _reponseOutputMemoryCache.Set(CacheKeys.TechServiceDetailPage + slug, detailVm);
            }

            if (detailVm.Detail == null) return PageNotFound();
            return View(detailVm);
        }

        private TechServicePageViewModel GetPageData()
        {
            TechServicePageViewModel pageVm = new TechServicePageViewModel();
            var mapper = new CommonMapper(_mapper);
            pageVm.Header = GetHeaderData("TECH_SERVICE_BANNER");
            pageVm.Footer = GetFooterData();
            pageVm.BannerSecond = mapper.MapToBanner(_doBannerService.GetBannerByCode("HOME_BANNER_SECOND"));

            var techServiceTypes = _coreEnumService.GetEnumValuesByEnum("TECH_SERVICE_TYPE");
            pageVm.TechServiceTypes = new List<TechServiceTypeViewModel>();
            // Each TECH_SERVICE_TYPE value gets one Filter call for page 1 of size 4. This is the
            // same enum code that the Web API's Types action lists.
            foreach (var type in techServiceTypes)
            {
                TechServiceFilter techSevicefilter = new TechServiceFilter
                {
                    PageIndex = 1,
                    PageSize = 4,
                    TypeId = type.Id,
                };
                
                pageVm.TechServiceTypes.Add(new TechServiceTypeViewModel
                {
                    Id = type.Id,
                    Title = type.Name,
                    TechServices = mapper.MapToPagedListTechServices(_doTechServiceService.Filter(techSevicefilter)),
                });
            }

            // A type with nothing on its first page is left out once all queries have run; the
            // remaining types keep the order the enum service returned.
            pageVm.TechServiceTypes = pageVm.TechServiceTypes.Where(p => p.TechServices.Items.Any()).ToList();
            // Only the exact string "1" turns the flag on; "0", "true", " 1" or null all give
            // false. GetAppConfig is called once for each of the three settings.
            pageVm.IsMailChimp = _coreConfigService.GetAppConfig().MAIL_CHIMP == "1" ? true : false;
            pageVm.TextBottomForm = _coreConfigService.GetAppConfig().REGISTER_FORM_TEXT;
            pageVm.TitleForm = _coreConfigService.GetAppConfig().REGISTER_FORM_TITLE;

            return pageVm;
        }

        private TechServiceDetailPageViewModel GetDetailPageData(string slug)
        {
            TechServiceDetailPageViewModel pageVm = new TechServiceDetailPageViewModel();
            var mapper = new CommonMapper(_mapper);
            pageVm.Header = GetHeaderData("TECH_SERVICE_BANNER");
            pageVm.Footer = GetFooterData();

            pageVm.Detail = mapper.MapToTechService(_doTechServiceService.GetBySlug(slug));

            if (pageVm.Detail != null)
            {
                pageVm.Relatives = mapper.MapToTechServices(_doTechServiceService.GetRelatives(pageVm.Detail.Id));
            }

            // The form settings are filled in even when no service matched; that model is cached,
            // but the action answers it with PageNotFound.
            pageVm.IsMailChimp = _coreConfigService.GetAppConfig().MAIL_CHIMP == "1" ? true : false;
            pageVm.TextBottomForm = _coreConfigService.GetAppConfig().REGISTER_FORM_TEXT;
            pageVm.TitleForm = _coreConfigService.GetAppConfig().REGISTER_FORM_TITLE;

            return pageVm;
        }
    }
}
