/*
 * Menu service contract that adds lookup of one menu by its code.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoWebsiteMenuDm : IBaseDomain<DoWebsiteMenu>
    {
        DoWebsiteMenu GetMenuByCode(string menuCode);
    }
}
