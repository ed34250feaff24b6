/*
 * Serves the public website's technical-service pages: filtering, lookup by id or slug, related
 * services, service types and sign-ups. Reads go to IDoTechServiceService or ICoreEnumService, and
 * the entity results are turned into view models by the CommonMapper that the base builds from the
 * injected IMapper. Sign-ups skip mapping and go straight to IDoTechServiceRegisterService.
 */
using AutoMapper;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class TechServiceController : WebsiteApiControllerBase<DoTechService>
    {
        /// <summary>
        /// This is the same service the base receives, kept with its specific type so Filter,
        /// GetRelatives and GetBySlug can be called, because the base holds its copy privately as
        /// IBaseService&lt;DoTechService&gt;.
        /// </summary>
        private readonly IDoTechServiceService _service;
        private readonly IDoTechServiceRegisterService _doTechServiceRegisterService;
        private readonly ICoreEnumService _enumService;

        public TechServiceController(ILogger<TechServiceController> logger, 
            IDoTechServiceService service, 
            ICoreEnumService enumService,
            IDoTechServiceRegisterService doTechServiceRegisterService,
            IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _enumService = enumService;
            _doTechServiceRegisterService = doTechServiceRegisterService;
        }

        /// <summary>
        /// The filter arrives in the POST body, and the service's paged entities are mapped to a
        /// paged list of TechServiceSortInfo.
        /// </summary>
        [HttpPost]
        public PagedList<TechServiceSortInfo> Filter(TechServiceFilter model)
        {
            return _commonMapper.MapToPagedListTechServices(_service.Filter(model));
        }

        [HttpGet]
        public IList<EnumValue> Types()
        {
            // The options come from the enum with code TECH_SERVICE_TYPE, so renaming that code
            // empties or breaks this list.
            return _commonMapper.MapToEnumValues(_enumService.GetEnumValuesByEnum("TECH_SERVICE_TYPE"));
        }

        /// <summary>
        /// A request to api/TechService/GetById/{id} fills id from the path; if that segment is not
        /// a Guid, binding fails and [ApiController] returns 400.
        /// </summary>
        [HttpGet]
        public TechService GetById(Guid id)
        {
            return _commonMapper.MapToTechService(_service.GetById(id));
        }

        [HttpGet]
        public IList<TechServiceSortInfo> GetRelatives(Guid id)
        {
            return _commonMapper.MapToTechServices(_service.GetRelatives(id));
        }

        [HttpGet]
        public TechService GetBySlug(string slug)
        {
            return _commonMapper.MapToTechService(_service.GetBySlug(slug));
        }

        /// <summary>
        /// The posted DoTechServiceRegister entity is inserted as sent, with no mapping, and the
        /// service's ResultModel is returned.
        /// </summary>
        [HttpPost]
        public ResultModel Send(DoTechServiceRegister model)
        {
            return _doTechServiceRegisterService.Insert(model);
        }

    }
}
