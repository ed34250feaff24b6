/*
 * Gathers the data every public page shares around its body. The header holds the main and top
 * menus, a banner chosen by the caller, the logo, the current and host URLs and the app config.
 * The footer holds the footer and social menus, analytics settings, head-office contact and a
 * fixed footer banner. Derived controllers pass their services up through the constructor and call
 * GetHeaderData and GetFooterData while building a page model. They then keep that model in the
 * shared response cache. Each call here queries the services afresh and keeps nothing between
 * calls.
 */
using AutoMapper;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Models.Base;
using SelvoRio.Service.Systems.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;

namespace SelvoRio.Controllers
{
    public class BaseController : Controller
    {
        protected readonly IDoWebsiteMenuService _doWebsiteMenuService;
        protected readonly ICoreConfigService _coreConfigService;
        protected readonly IDoContactService _doContactService;
        protected readonly IDoBannerService _doBannerService;
        private readonly IHttpContextAccessor _httpContextAccessor;
        protected readonly IMapper _mapper;
        /// <summary>
        /// Shared page cache; subclasses read and write whole page models in it under keys from
        /// CacheKeys.
        /// </summary>
        protected readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public BaseController(
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoBannerService doBannerService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper,
            IReponseOutputMemoryCache reponseOutputMemoryCache)
        {
            _doWebsiteMenuService = doWebsiteMenuService;
            _coreConfigService = coreConfigService;
            _doContactService = doContactService;
            _doBannerService = doBannerService;
            _httpContextAccessor = httpContextAccessor;
            _mapper = mapper;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        /// <summary>
        /// Rebuilds the request URL from the current HttpContext, with its port (the scheme's default
        /// port where the request names none).
        /// </summary>
        private Uri GetAbsoluteUri()
        {
            HttpRequest req = _httpContextAccessor.HttpContext.Request;
            UriBuilder uri = new UriBuilder
            {
                Scheme = req.Scheme,
                Host = req.Host.Host,
                Port = req.Host.Port ?? -1,
                Path = req.Path.ToString(),
                Query = req.QueryString.ToString()
            };
            return uri.Uri;
        }

        /// <summary>
        /// bannerCode selects which banner record heads the page; callers pass codes such as
        /// TIN_TUC_BANNER or LIEN_HE_BANNER.
        /// </summary>
        protected HeaderViewModel GetHeaderData(string bannerCode = "")
        {
            HeaderViewModel model = new HeaderViewModel();

            //Get Menu
            model.MapToMenu(_mapper, _doWebsiteMenuService.GetMenuByCode("MAIN_MENU"));

            //Get Top Menu Left
            model.MapToTopMenuLeft(_mapper, _doWebsiteMenuService.GetMenuByCode("TOP_MENU_LEFT"));

            //Get Top Menu Right
            model.MapToTopMenuRight(_mapper, _doWebsiteMenuService.GetMenuByCode("TOP_MENU_RIGHT"));

            //Get Logo
            model.Logo = "/frontend/assets/images/logo.png";

            //Get Banner
            model.MapToBanner(_mapper, _doBannerService.GetBannerByCode(bannerCode));

            // Full request URL with path and query string.
            model.CurrentUrl = GetAbsoluteUri().AbsoluteUri;
            // Scheme, "://", host with its port and a trailing slash, with no path; each GetAbsoluteUri
            // call rebuilds the URI from the same request, so the three calls agree.
            model.HostUrl = GetAbsoluteUri().Scheme + "://" + GetAbsoluteUri().Authority + "/";
            //get config data

            model.Config = _coreConfigService.GetAppConfig();

            return model;
        }

        protected FooterViewModel GetFooterData()
        {
            FooterViewModel model = new FooterViewModel();

            model.MapToMenuFooterFirst(_mapper, _doWebsiteMenuService.GetMenuByCode("FOOTER_FIRST"));
            model.MapToMenuFooterSecond(_mapper, _doWebsiteMenuService.GetMenuByCode("FOOTER_SECOND"));
            model.MapToMenuSocial(_mapper, _doWebsiteMenuService.GetMenuByCode("MENU_SOCIAL"));
            model.FacebookAnalysis = _coreConfigService.GetAppConfig().FACEBOOK_ANALYSIS;
            model.GoogleAnalysis = _coreConfigService.GetAppConfig().GOOGLE_ANALYSIS;

            //Get Contact Head Office
            model.MapToHeadOffice(_mapper, _doContactService.GetHeadOffice());
            model.Logo = "/frontend/assets/images/logo.png";
            // The code is fixed, so the footer banner is identical on every page while the header
            // banner varies by caller.
            model.MapToBanner(_mapper, _doBannerService.GetBannerByCode("FOOTER_BANNER"));

            return model;
        }

        /// <summary>
        /// Renders the shared 404 view by absolute path, so it resolves the same way from any
        /// derived controller.
        /// </summary>
        protected ActionResult PageNotFound()
        {
            Response.StatusCode = StatusCodes.Status404NotFound;
            return View("~/Views/Error/Page404.cshtml");
        }
    }
}
