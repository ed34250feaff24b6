/*
 * Admin endpoints for DoContact records, plus three GETs that chain address lookups: every
 * province, then the districts of one province, then the wards of one district.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoContactApiController : ModuleApiControllerBase<DoContact>
    {
        private readonly IDoContactService _service;

        public DoContactApiController(ILogger<DoContactApiController> logger,
            IDoContactService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public IList<DoProvince> GetProvinces()
        {
            return _service.GetProvinces();
        }

        /// <summary>
        /// provinceId is not in the route template, so it binds from the query string by name; each
        /// level is filtered by the id chosen at the level above.
        /// </summary>
        [HttpGet]
        public IList<DoDistrict> GetDistricts(Guid provinceId)
        {
            return _service.GetDistricts(provinceId);
        }

        /// <summary>
        /// The same pattern one level down: districtId comes from the query string and only that
        /// district's wards are asked for.
        /// </summary>
        [HttpGet]
        public IList<DoWard> GetWards(Guid districtId)
        {
            return _service.GetWards(districtId);
        }
    }
}
