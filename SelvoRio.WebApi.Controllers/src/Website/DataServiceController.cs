/*
 * Read-only website endpoints for data services. Filter, Types, GetById, GetBySlug and
 * GetRelatives each fetch from a service and convert the result through the base class's
 * _commonMapper into view models. GetSyntax returns the value of one configuration row as stored.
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

namespace SelvoRio.WebApi.Controllers.Website
{
    public class DataServiceController : WebsiteApiControllerBase<DoDataService>
    {
        private readonly IDoDataServiceService _service;
        /// <summary>
        /// Used only to list the values of the DATA_SERVICE_TYPE enum.
        /// </summary>
        private readonly ICoreEnumService _enumService;
        /// <summary>
        /// Used only to read the configuration row behind GetSyntax.
        /// </summary>
        private readonly ICoreConfigService _coreConfigService;
        public DataServiceController(ILogger<DataServiceController> logger, IDoDataServiceService service, ICoreEnumService enumService, IMapper mapper, ICoreConfigService coreConfigService) : base(logger, service, mapper)
        {
            _service = service;
            _enumService = enumService;
            _coreConfigService = coreConfigService;
        }

        [HttpPost]
        public PagedList<DataServiceSortInfo> Filter(DataServiceFilter model)
        {
            // The filter's paged result is converted as a whole, so paging data travels with the
            // mapped items.
            return _commonMapper.MapToPagedListDataServices(_service.Filter(model));
        }

        [HttpGet]
        public IList<EnumValue> Types()
        {
            return _commonMapper.MapToEnumValues(_enumService.GetEnumValuesByEnum("DATA_SERVICE_TYPE"));
        }

        [HttpGet]
        public DataService GetById(Guid id)
        {
            return _commonMapper.MapToDataService(_service.GetById(id));
        }

        [HttpGet]
        public IList<DataServiceSortInfo> GetRelatives(Guid id)
        {
            // Relatives are looked up from the id of the data service being viewed.
            return _commonMapper.MapToDataServices(_service.GetRelatives(id));
        }

        [HttpGet]
        public DataService GetBySlug(string slug)
        {
            return _commonMapper.MapToDataService(_service.GetBySlug(slug));
        }

        [HttpGet]
        public string GetSyntax()
        {
            // Reads one fixed configuration row by its id through the generic GetById and returns
            // its Value field, not the decoded ConfigData of GetAppConfig.
            return _coreConfigService.GetById(new Guid("270222ad-d0aa-4f6c-a422-5063f28ba49b")).Value;
        }
    }
}
