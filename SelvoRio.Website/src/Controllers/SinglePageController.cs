/*
 * Renders a content page chosen by its URL slug. Index asks GetPageData for a model. GetPageData
 * fills the header and footer, looks the page up by slug through the single page service and maps
 * the result. When the mapped page is null, GetPageData returns null, and Index returns the base
 * class's not-found result instead of a view. Nothing is kept in server memory, so every request
 * queries the service.
 */
using AutoMapper;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.Controllers
{
    public class SinglePageController : BaseController
    {
        private readonly IDoBlogService _doBlogService;

        private readonly ICoreEnumService _coreEnumService;

        private readonly IDoDataServiceService _doDataServiceService;

        private readonly IDoSinglePageService _doSinglePageService;

        public SinglePageController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            ICoreEnumService coreEnumService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoDataServiceService doDataServiceService,
            IDoSinglePageService doSinglePageService,
            IHttpContextAccessor httpContextAccessor,
            IMapper mapper,
            IReponseOutputMemoryCache reponseOutputMemoryCache
            ) : base(doWebsiteMenuService, coreConfigService,
                doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doDataServiceService = doDataServiceService;
            _doSinglePageService = doSinglePageService;
        }

        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index(string slug)
        {
            var pageVm = GetPageData(slug);

            // A null model stands only for a missing page, because GetPageData returns a populated
            // model in every other case.
            if (pageVm == null) return PageNotFound();
            return View(pageVm);
        }

        private SinglePageViewModel GetPageData(string slug)
        {
            SinglePageViewModel pageVm = new SinglePageViewModel();
            var mapper = new CommonMapper(_mapper);
            // Every single page uses the same banner key, whatever its slug.
            pageVm.Header = GetHeaderData("GIOI_THIEU_BANNER");
            pageVm.Footer = GetFooterData();

            // The header and footer are built before this lookup, so that work is discarded when
            // the slug matches no page.
            pageVm.Page = mapper.MapToSinglePage(_doSinglePageService.GetBySlug(slug));

            if (pageVm.Page == null)
                return null;

            return pageVm;
        }
    }
}
