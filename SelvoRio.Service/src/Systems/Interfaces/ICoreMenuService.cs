/*
 * Adds to the generic CoreMenu operations a query for menus and a separate query for parent menus.
 */
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreMenuService : IBaseService<CoreMenu>
    {
        IList<CoreMenu> GetMenus();
        IList<CoreMenu> GetParentMenus();
    }
}
