/*
 * Exposes store and location lookups for the website: province, district and ward lists, store
 * filtering, the head office and nearby stores. Each action forwards to the contact service and
 * returns its entities directly, without a mapping step, so the JSON shape follows the entity
 * classes. The location endpoints form a chain: a province id taken from GetProvinces selects its
 * districts, and a district id selects its wards.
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
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using DoContact = SelvoRio.EntityFramework.Models.DoContact;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class StoreController : WebsiteApiControllerBase<DoContact>
    {
        private readonly IDoContactService _service;
        private readonly ICoreEnumService _enumService;
        public StoreController(ILogger<StoreController> logger, IDoContactService service, ICoreEnumService enumService, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _enumService = enumService;
        }
        [HttpGet]
        public IList<DoProvince> GetProvinces()
        {
            return _service.GetProvinces();
        }

        [HttpGet]
        public IList<DoDistrict> GetDistricts(Guid provinceId)
        {
            return _service.GetDistricts(provinceId);
        }

        [HttpGet]
        public IList<DoWard> GetWards(Guid districtId)
        {
            return _service.GetWards(districtId);
        }
        [HttpPost]
        public PagedList<DoContact> Filter(ContactFilter model)
        {
            return _service.Filter(model);
        }

        [HttpGet]
        public DoContact GetHeadOffice()
        {
            return _service.GetHeadOffice();
        }

        /// <summary>
        /// Takes the same ContactFilter model as Filter; how nearness is judged is left to the
        /// service's GetNearBy.
        /// </summary>
        [HttpPost]
        public PagedList<DoContact> GetNearBy(ContactFilter model)
        {
            return _service.GetNearBy(model);
        }
    }
}
