/*
 * Admin endpoints for CoreEnum records: the shared operations come from ModuleApiControllerBase,
 * and one extra GET returns the values of a single enum.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreEnumApiController : ModuleApiControllerBase<CoreEnum>
    {
        private readonly ICoreEnumService _service;

        public CoreEnumApiController(ILogger<CoreEnumApiController> logger,
            ICoreEnumService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// enumCode is not in the route template, so it binds from the query string; the
        /// CoreEnumValue entities go back unmapped.
        /// </summary>
        [HttpGet]
        public IList<CoreEnumValue> GetEnumValuesByEnum(string enumCode)
        {
            return _service.GetEnumValuesByEnum(enumCode);
        }
    }
}
