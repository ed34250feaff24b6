/*
 * Menu service over BaseService whose main query is scoped to the signed-in user. GetMenus reads
 * CurrentUserId from the base class and passes it to ICoreMenuDm, while GetParentMenus takes no
 * user and so is not scoped by who is calling.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreMenuService : BaseService<CoreMenu>, ICoreMenuService
    {
        #region Constructor
        private readonly ICoreMenuDm _dm;

        public CoreMenuService(ICoreMenuDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        public IList<CoreMenu> GetMenus()
        {
            return this._dm.GetMenus(this.CurrentUserId);
        }

        public IList<CoreMenu> GetParentMenus()
        {
            return this._dm.GetParentMenus();
        }
        #endregion
    }
}
