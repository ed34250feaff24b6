/*
 * Service for DoAttribute entities that hands its IDoAttributeDm and IUserManager to BaseService
 * and declares no methods of its own, so all its behaviour comes from the base class.
 */
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Models;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoAttributeService : BaseService<DoAttribute>, IDoAttributeService
    {
        #region Constructor
        private readonly IDoAttributeDm _dm;

        public DoAttributeService(IDoAttributeDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        #endregion
    }
}
