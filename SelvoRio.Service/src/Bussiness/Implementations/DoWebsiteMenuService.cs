/*
 * Provides the generic base operations for website menus plus a lookup by menu code. The lookup
 * goes straight to the data manager kept from the constructor.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoWebsiteMenuService : BaseService<DoWebsiteMenu>, IDoWebsiteMenuService
    {
        private readonly IDoWebsiteMenuDm _dm;

        public DoWebsiteMenuService(IDoWebsiteMenuDm dm, IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }

        /// <summary>
        /// Returns whatever the data manager yields for the code, with no checks or caching here.
        /// </summary>
        public DoWebsiteMenu GetMenuByCode(string menuCode)
        {
            return _dm.GetMenuByCode(menuCode);
        }
    }
}
