/*
 * Website order endpoints. Insert places an order through AddOrder, and GetByNo looks one up by
 * order number. GetOrders lists a customer's orders only for that signed-in customer. Unlike the
 * other website controllers, these return entities without converting them to view models.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class OrderController: WebsiteApiControllerBase<DoOrder>
    {
        private readonly IDoOrderService _service;
        private readonly ICoreEnumService _enumService;
        public OrderController(ILogger<OrderController> logger, IDoOrderService service, ICoreEnumService enumService, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _enumService = enumService;
        }

        [HttpPost]
        public ResultModel Insert(DoOrder model)
        {
            // Goes through the order service's AddOrder rather than its generic insert.
            return _service.AddOrder(model);
        }

        [HttpGet]
        public DoOrder GetByNo(string orderNo)
        {
            // Needs no sign-in; the order number alone selects the order.
            return _service.GetByNo(orderNo);
        }

        [Authorize]
        [HttpGet]
        public ActionResult<IList<DoOrder>> GetOrders(Guid customerId)
        {
            // Forbid when the customer id asked for is not the caller's.
            if (!IsCurrentCustomer(customerId))
            {
                return Forbid();
            }
            return Ok(_service.GetOrders(customerId));
        }
    }
}
