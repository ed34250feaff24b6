/*
 * Renders the shopping cart page with a model that carries only the shared header and footer.
 * Index calls GetPageData on every request, so nothing is cached in server memory. The
 * ResponseCache attribute also keeps browsers and proxies from storing the response. Unlike the
 * recruitment and store pages, this controller does not use the response memory cache, and it
 * loads no cart or product data into the model.
 */
using AutoMapper;
using SelvoRio.Common.MemoryCache;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Models.PageViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;

namespace SelvoRio.Controllers
{
    public class ShoppingCardController : BaseController
    {
        private readonly IDoBlogService _doBlogService;

        private readonly IDoBlogCategoryService _doBlogCategoryService;
        private readonly ICoreEnumService _coreEnumService;

        private readonly IDoProductService _doProductService;

        private readonly IDoDataServiceService _doDataServiceService;

        public ShoppingCardController(
            IDoBannerService doBannerService,
            IDoBlogService doBlogService,
            ICoreEnumService coreEnumService,
            IDoProductService doProductService,
            IDoWebsiteMenuService doWebsiteMenuService,
            ICoreConfigService coreConfigService,
            IDoContactService doContactService,
            IDoDataServiceService doDataServiceService,
            IDoBlogCategoryService doBlogCategoryService,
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
            _doBlogCategoryService = doBlogCategoryService;
        }

        /// <summary>
        /// With no server-side cache and NoStore on the response, each request rebuilds the header
        /// and footer.
        /// </summary>
        [ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Index()
        {
            var pageVm = GetPageData();
            return View(pageVm);
        }

        private ShoppingCardPageViewModel GetPageData()
        {
            // Only Header and Footer are set below; any other properties of the model keep their
            // default values.
            ShoppingCardPageViewModel pageVm = new ShoppingCardPageViewModel();

            // The header is requested with an empty banner key, where the other page controllers
            // pass a named banner key.
            pageVm.Header = GetHeaderData("");
            pageVm.Footer = GetFooterData();

            return pageVm;
        }
    }
}
