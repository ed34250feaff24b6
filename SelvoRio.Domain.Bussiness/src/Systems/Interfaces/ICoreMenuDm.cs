using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreMenuDm : IBaseDomain<CoreMenu>
    {
        /// <summary>The menus this user may see (sp_GetMenus), with their parents.</summary>
        IList<CoreMenu> GetMenus(Guid userId);

        /// <summary>The root menus (no parent), by name.</summary>
        IList<CoreMenu> GetParentMenus();
    }
}
