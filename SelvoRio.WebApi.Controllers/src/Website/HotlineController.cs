/*
 * Website endpoints for the hotline page. Filter returns a paged list of hotlines mapped to
 * HotlineVM, and GetDistricts supplies the districts of a chosen province, presumably for
 * narrowing that list.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Configuration;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using SelvoRio.WebApi.Mapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class HotlineController : WebsiteApiControllerBase<DoHotline>
    {
        private readonly IDoHotlineService _service;
        private readonly ICoreEnumService _enumService;
        /// <summary>
        /// Supplies district lookups; hotlines themselves come from _service.
        /// </summary>
        private readonly IDoContactService _contactService;
        public HotlineController(ILogger<HotlineController> logger, IDoHotlineService service, IDoContactService contactService,ICoreEnumService enumService, IMapper mapper) : base(logger, service, mapper)
        {
            _contactService = contactService;
            _service = service;
            _enumService = enumService;
        }
        [HttpGet]
        public IList<District> GetDistricts(Guid provinceId)
        {
            // Districts are fetched by province id from the contact service, not the hotline
            // service.
            return _commonMapper.MapToDistricts(_contactService.GetDistricts(provinceId));
        }

        [HttpPost]
        public PagedList<HotlineVM> Filter(HotlineFilter model)
        {
            return _commonMapper.MapToPagedListHotlines(_service.Filter(model));
        }        
    }
}
