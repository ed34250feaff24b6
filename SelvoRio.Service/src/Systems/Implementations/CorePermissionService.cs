/*
 * Permission service built on BaseService<CoreRole>, so inherited members work on roles while the
 * added methods read permissions and roles. GetPermissions takes no user or filter, whereas
 * GetRoleByCurrentUser passes the inherited CurrentUserId to ICorePermissionDm to fetch the
 * caller's roles.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CorePermissionService : BaseService<CoreRole>, ICorePermissionService
    {
        #region Constructor
        private readonly ICorePermissionDm _dm;

        public CorePermissionService(ICorePermissionDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods

        public IList<CorePermission> GetPermissions()
        {
            return this._dm.GetPermissions();
        }

        public IList<CoreRole> GetRoleByCurrentUser()
        {
            return this._dm.GetRoleByUser(CurrentUserId);
        }
        #endregion
    }
}
