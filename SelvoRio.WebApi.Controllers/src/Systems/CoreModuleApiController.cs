/*
 * Admin endpoints for CoreModule records, plus one GET that lists modules for the caller, built on
 * ModuleApiControllerBase with ICoreModuleService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreModuleApiController : ModuleApiControllerBase<CoreModule>
    {
        private readonly ICoreModuleService _service;

        public CoreModuleApiController(ILogger<CoreModuleApiController> logger,
            ICoreModuleService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// No user id is taken from the request, so any per-user selection happens inside
        /// ICoreModuleService.
        /// </summary>
        [HttpGet]
        public IList<CoreModule> GetModulesByCurrentUser()
        {
            return _service.GetModulesByCurrentUser();
        }
    }
}
