/*
 * Serves the recruitment page. Index first looks for a ready page model in the shared response
 * memory cache, and only on a miss does GetPageData build one from the recruitment banner header,
 * the footer and every recruitment record, which is then stored for later requests. The model is
 * cached in server memory, while the ResponseCache attribute only tells browsers and proxies not
 * to store the HTTP response, so each request still reaches this action but usually skips the
 * recruitment query.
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
    public class RecruitmentController : BaseController
    {
        private readonly IDoBlogService _doBlogService;

        private readonly ICoreEnumService _coreEnumService;

        private readonly IDoProductService _doProductService;

        private readonly IDoDataServiceService _doDataServiceService;

        private readonly IDoRecruitmentService _doRecruitmentService;

        public RecruitmentController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            ICoreEnumService coreEnumService,
            IDoProductService doProductService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoDataServiceService doDataServiceService,
            IDoRecruitmentService doRecruitmentService,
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
            _doRecruitmentService = doRecruitmentService;
        }

        /// <summary>
        /// NoStore only changes the response headers; the in-memory model cache below is separate,
        /// so changed recruitment data is not shown until that cache entry is gone.
        /// </summary>
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            // A null result means a cache miss. One key serves all visitors because the page reads
            // no request input.
            var pageVm = _reponseOutputMemoryCache.Get<RecruitmentPageViewModel>(CacheKeys.RecruimentPage);
            if (pageVm == null)
            {
                pageVm = GetPageData();
                _reponseOutputMemoryCache.Set(CacheKeys.RecruimentPage, pageVm);
            }
            return View(pageVm);
        }

        private RecruitmentPageViewModel GetPageData()
        {
            var pageVm = new RecruitmentPageViewModel();
            // CommonMapper wraps the injected AutoMapper instance and is created anew on each
            // build, which happens only on a cache miss.
            var mapper = new CommonMapper(_mapper);
            pageVm.Header = GetHeaderData("TUYEN_DUNG_BANNER");
            pageVm.Footer = GetFooterData();
            // Every recruitment returned by GetAll is mapped, with no paging or filtering applied
            // here.
            pageVm.Recruitments = mapper.MapToRecruitments(_doRecruitmentService.GetAll());

            return pageVm;
        }
    }
}
