/*
 * Renders the customer account pages: login, registration, profile and forgotten password. Each
 * action builds a fresh LoginPageViewModel holding only the header and footer, and hands it to the
 * view named after the action. Nothing here reads or writes the response memory cache, so every
 * request builds its model again.
 */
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
    public class CustomerController : BaseController
    {
        public CustomerController(IDoWebsiteMenuService doWebsiteMenuService, ICoreConfigService coreConfigService, 
            IDoContactService doContactService, IDoBannerService doBannerService, IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
        }

        /// <summary>
        /// The response is marked no-store, so neither browsers nor proxies keep a copy; each of
        /// the four actions carries the same attribute.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Login()
        {
            var p = GetPageData();

            return View(p);
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Register()
        {
            var p = GetPageData();

            return View(p);
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Profile()
        {
            var p = GetPageData();

            return View(p);
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult ForgetPassword()
        {
            var p = GetPageData();

            return View(p);
        }

        #region Method

        /// <summary>
        /// All four pages share this one model type. GetHeaderData gets an empty code here, while
        /// the other page controllers pass a named code.
        /// </summary>
        private LoginPageViewModel GetPageData()
        {
            var p = new LoginPageViewModel();

            p.Header = GetHeaderData("");
            p.Footer = GetFooterData();
            
            return p;
        }

        #endregion
        
    }
}
