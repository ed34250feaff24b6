/*
 * Provides single-page content on top of BaseService, adding only a lookup by slug that returns
 * whatever the single-page data manager finds, without further checks.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoSinglePageService : BaseService<DoSinglePage>, IDoSinglePageService
    {
        private readonly IDoSinglePageDm _dm;

        public DoSinglePageService(IDoSinglePageDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }

        public DoSinglePage GetBySlug(string slug)
        {
            return _dm.GetBySlug(slug);
        }
    }
}
