/*
 * Built on the generic CoreRole operations, it adds a permission list and a query for the roles
 * belonging to the current user.
 */
using System.Collections.Generic;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICorePermissionService : IBaseService<CoreRole>
    {
        IList<CorePermission> GetPermissions();
        IList<CoreRole> GetRoleByCurrentUser();
    }
}
