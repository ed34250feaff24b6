/*
 * Admin endpoints for CoreTable records, plus one GET that returns the CoreDataType list straight
 * from ICoreTableService.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Systems
{
    public class CoreTableApiController : ModuleApiControllerBase<CoreTable>
    {
        private readonly ICoreTableService _service;

        public CoreTableApiController(ILogger<CoreTableApiController> logger,
            ICoreTableService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// This action takes no parameters; whatever data types the service returns reach the
        /// client as entities.
        /// </summary>
        [HttpGet]
        public IList<CoreDataType> GetDataType()
        {
            return _service.GetDataType();
        }
    }
}
