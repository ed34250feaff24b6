/*
 * Serves the contact page, whose model is only the shared header, with the LIEN_HE_BANNER banner,
 * and the shared footer. The model is built by the first request and then served from the shared
 * memory cache under CacheKeys.ContactPage. Every visitor therefore gets the header built then,
 * including its CurrentUrl, until the entry leaves the cache.
 */
using AutoMapper;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Common.Constants;

namespace SelvoRio.Controllers
{
    public class ContactController : BaseController
    {
        private readonly IDoBlogService _doBlogService;
        private readonly ICoreEnumService _coreEnumService;
        private readonly IDoProductService _doProductService;
        private readonly IDoDataServiceService _doDataServiceService;

        public ContactController(IDoBannerService doBannerService,
             IDoBlogService doBlogService,
             ICoreEnumService coreEnumService,
             IDoProductService doProductService,
             IDoWebsiteMenuService doWebsiteMenuService,
             ICoreConfigService coreConfigService,
             IDoContactService doContactService,
             IDoDataServiceService doDataServiceService,
             IHttpContextAccessor httpContextAccessor,
             IMapper mapper,
             IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService, doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {

            _doBlogService = doBlogService;
            _coreEnumService = coreEnumService;
            _doProductService = doProductService;
            _doDataServiceService = doDataServiceService;
        }

        /// <summary>
        /// NoStore stops clients and proxies from storing the page; the only caching is the
        /// server-side entry under CacheKeys.ContactPage.
        /// </summary>
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            var pageData = _reponseOutputMemoryCache.Get<ContactPageViewModel>(CacheKeys.ContactPage);

            if (pageData == null)
            {
                pageData = GetPageData();
                // GetPageData always returns a new model, so the first request always fills the
                // cache and later requests skip the header and footer queries.
                _reponseOutputMemoryCache.Set(CacheKeys.ContactPage, pageData);
            }
            return View(pageData);
        }

       

        /// <summary>
        /// Lấy dữ liệu trang liên hệ
        /// </summary>
        /// <returns></returns>
        private ContactPageViewModel GetPageData()
        {
            ContactPageViewModel model = new ContactPageViewModel();
            model.Header = GetHeaderData("LIEN_HE_BANNER");
            model.Footer = GetFooterData();

            return model;
        }       
    }
}
