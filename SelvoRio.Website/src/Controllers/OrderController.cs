/*
 * Shows a single order found by its order number, which the Order/Detail/{orderNo} route mapped in
 * Program.cs takes from the path. Unlike the other page controllers, it uses no memory cache, so
 * every request queries the order again.
 */
using SelvoRio.Models.PageViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AutoMapper;
using SelvoRio.Common.MemoryCache;
using SelvoRio.WebApi.Mapper;

namespace SelvoRio.Controllers
{
    public class OrderController : BaseController
    {
        private readonly IDoOrderService _doOrderService;

        public OrderController(IDoBannerService doBannerService, IDoOrderService doOrderService, IDoWebsiteMenuService doWebsiteMenuService, 
            ICoreConfigService coreConfigService, IDoContactService doContactService, IHttpContextAccessor httpContextAccessor, 
            IMapper mapper, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(doWebsiteMenuService, coreConfigService,
        doContactService, doBannerService, httpContextAccessor, mapper, reponseOutputMemoryCache)
        {
            _doOrderService = doOrderService;
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public ActionResult Detail(string orderNo)
        {
            var p = GetDetailPageData(orderNo);
            
            // When Detail comes back null, the action goes to PageNotFound instead of rendering an
            // empty view.
            if (p.Detail == null) return PageNotFound();
            return View(p);
        }

        #region Method

        private OrderDetailPageViewModel GetDetailPageData(string orderNo)
        {
            var p = new OrderDetailPageViewModel();
            var mapper = new CommonMapper(_mapper);
            
            // The header code is empty here, as on the customer pages.
            p.Header = GetHeaderData("");
            p.Footer = GetFooterData();
            p.Detail = mapper.MapToOrder(_doOrderService.GetByNo(orderNo));
            
            return p;
        }

        #endregion
        
    }
}
