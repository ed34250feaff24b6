/*
 * Exposes customer records over HTTP through the generic module controller for DoCustomer and adds
 * a paged filter. Both the listing and the filter require the InternalUserAuthen policy.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using SelvoRio.Common.Models;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    public class CustomerApiController : ModuleApiControllerBase<DoCustomer>
    {
        private readonly IDoCustomerService _service;
        public CustomerApiController(ILogger<ModuleApiControllerBase<DoCustomer>> logger, IDoCustomerService service) : base(logger, service)
        {
            _service = service;
        }
        /// <summary>
        /// Overrides only to attach the policy; the listing itself still comes from the base
        /// implementation.
        /// </summary>
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpGet]
        public override ResultModel<IList<DoCustomer>> GetAll()
        {
            return base.GetAll();
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<PagedList<DoCustomer>> Filter(CustomerFilter model)
        {
            return _service.Filter(model);
        }
    }
}
