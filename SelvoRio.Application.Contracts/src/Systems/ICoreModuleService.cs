/*
 * Module contract that adds a query for the current user's modules; it takes no user argument.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreModuleService : IBaseApplicationService<CoreModule>
{
    ResultModel<List<CoreModule>> GetModulesByCurrentUser();
}
