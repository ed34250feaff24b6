/*
 * Exposes CoreEventLog records only through the actions inherited from ModuleApiControllerBase.
 * The class-level Authorize attribute applies the InternalUserAuthen policy to every action of
 * this controller, inherited ones included.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;

namespace SelvoRio.HttpApi.Systems;


[Authorize(Policy = "InternalUserAuthen")]
public class CoreEventLogApiController : ModuleApiControllerBase<CoreEventLog>
{
    private readonly ICoreEventLogService _service;
    public CoreEventLogApiController(ILogger<CoreEventLogApiController> logger, ICoreEventLogService service) : base(logger, service)
    {
        _service = service;
    }

}
