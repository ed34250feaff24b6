/*
 * System log contract that adds a lookup of logs for one object id, narrowed by a SytemLogTypeEnum
 * value and returned as a bare list.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Enums;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoSystemLogService : IBaseApplicationService<DoSystemLog>
{
    List<DoSystemLog> GetSystemLogByType(Guid objectId, SytemLogTypeEnum type);
}
