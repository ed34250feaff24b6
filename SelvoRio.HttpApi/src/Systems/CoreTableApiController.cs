/*
 * Serves CoreTable records through the inherited base actions plus GetDataType, which lists
 * CoreDataType entries from ICoreTableService. The class-level attribute requires the
 * InternalUserAuthen policy for all of these actions.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Systems;

[Authorize(Policy = "InternalUserAuthen")]
public class CoreTableApiController : ModuleApiControllerBase<CoreTable>
{
    private readonly ICoreTableService _service;
    public CoreTableApiController(ILogger<CoreTableApiController> logger, ICoreTableService service) : base(logger, service)
    {
        _service = service;
    }

    [HttpGet]
    public ResultModel<IList<CoreDataType>> GetDataType()
    {
        return _service.GetDataType();
    }


}
