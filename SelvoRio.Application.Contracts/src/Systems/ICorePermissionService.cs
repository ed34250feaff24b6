/*
 * Permission contract whose managed entity is CoreRole. It lists permissions, the current user's
 * roles, and roles matched by a filter model.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICorePermissionService : IBaseApplicationService<CoreRole>
{

    ResultModel<IList<CorePermission>> GetPermissions();
    ResultModel<List<CoreRole>> GetRoleByCurrentUser();

    /// <summary>
    /// For one module id, maps string keys to bool flags for the current user.
    /// </summary>
    ResultModel<Dictionary<string, bool>> GetModulePermissionByCurrentUser(Guid moduleId);

    ResultModel<List<CoreRole>> Filter(RoleFilterRequestModel filter);
}
