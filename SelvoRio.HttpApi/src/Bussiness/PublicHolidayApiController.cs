/*
 * Exposes public holiday records solely through the inherited generic actions; the class holds
 * nothing beyond the stored service.
 */
using SelvoRio.Application.Contracts.Bussiness;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Authentication;
using SelvoRio.Common.Models;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;

namespace SelvoRio.HttpApi.Bussiness
{
    /// <summary>
    /// The class-level policy applies to every inherited action, so no override is needed to
    /// protect them.
    /// </summary>
    [Authorize(Policy = "InternalUserAuthen")]
    public class PublicHolidayApiController : ModuleApiControllerBase<DoPublicHoliday>
    {
        private readonly IDoPublicHolidayService _service;
        public PublicHolidayApiController(ILogger<ModuleApiControllerBase<DoPublicHoliday>> logger, IDoPublicHolidayService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
