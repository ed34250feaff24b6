/*
 * Module service over BaseService that lists modules for the signed-in user by passing the
 * inherited CurrentUserId to ICoreModuleDm.GetModulesByUser. Callers never supply a user id, so
 * results follow whichever user the base class reports as current.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreModuleService : BaseService<CoreModule>, ICoreModuleService
    {
        #region Constructor
        private readonly ICoreModuleDm _dm;

        public CoreModuleService(ICoreModuleDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        public IList<CoreModule> GetModulesByCurrentUser()
        {
            return this._dm.GetModulesByUser(this.CurrentUserId);
        }
    }
}
