/*
 * Serves system log entries through the generic controller and adds a lookup of one object's logs,
 * filtered by log type.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Enums;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    public class SystemLogApiController : ModuleApiControllerBase<DoSystemLog>
    {
        private readonly IDoSystemLogService _service;
        public SystemLogApiController(ILogger<ModuleApiControllerBase<DoSystemLog>> logger, IDoSystemLogService service) : base(logger, service)
        {
            _service = service;
        }

        /// <summary>
        /// Unlike the other actions, this returns the bare list rather than a ResultModel, so no
        /// status travels with it.
        /// </summary>
        [HttpGet]
        public List<DoSystemLog> GetSystemLogByType(Guid objectId, SytemLogTypeEnum type)
        {
            return _service.GetSystemLogByType(objectId, type);
        }
    }
}
