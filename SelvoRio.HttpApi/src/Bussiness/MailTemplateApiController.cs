/*
 * Exposes mail templates through the inherited generic actions, all gated at class level by the
 * InternalUserAuthen policy. It adds one read of the replacement entries the service supplies for
 * templates.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    [Authorize(Policy = "InternalUserAuthen")]
    public class MailTemplateApiController: ModuleApiControllerBase<DoMailTemplate>
    {
        private readonly IDoMailTemplateService _service;
        public MailTemplateApiController(ILogger<ModuleApiControllerBase<DoMailTemplate>> logger, IDoMailTemplateService service) : base(logger, service)
        {
            _service= service;
        }

        /// <summary>
        /// Takes no input; the list comes straight from the service, already wrapped in its result
        /// model.
        /// </summary>
        [HttpGet]
        public ResultModel<List<Application.Contracts.MailTemplateReplacementDto>> GetMailTemplateReplacements()
        {
           return this._service.GetMailTemplateReplacements();
        }
    }
}
