/*
 * Service for DoDescription entities that passes its IDoDescriptionDm and IUserManager to
 * BaseService and defines no methods itself, relying entirely on inherited members.
 */
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoDescriptionService : BaseService<DoDescription>, IDoDescriptionService
    {
        #region Constructor
        private readonly IDoDescriptionDm _dm;

        public DoDescriptionService(IDoDescriptionDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        #endregion
    }
}
