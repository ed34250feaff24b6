/*
 * Declares the menu-code lookup that DoWebsiteMenuService implements, on top of the generic menu
 * operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoWebsiteMenuService : IBaseService<DoWebsiteMenu>
    {
        DoWebsiteMenu GetMenuByCode(string menuCode);
    }
}
