/*
 * Admin endpoints for DoHotline records, plus a bulk import that passes the whole request to
 * IDoHotlineService.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoHotlineApiController : ModuleApiControllerBase<DoHotline>

    {
        private readonly IDoHotlineService _service;

        public DoHotlineApiController(ILogger<DoHotlineApiController> logger,
             IDoHotlineService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// This action has no HTTP verb attribute. Its payload is typed as Object, so the service
        /// interprets the data and builds the ImportResultInfo.
        /// </summary>
        public ImportResultInfo ImportData(ImportInputInfo<Object> model)
        {
            return _service.ImportData(model);
        }
    }
}
