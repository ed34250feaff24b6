/*
 * Service for DoBanner entities built on BaseService that adds a lookup of one banner by its code,
 * passed straight to the IDoBannerDm held in _dm.
 */
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoBannerService : BaseService<DoBanner>, IDoBannerService
    {
        #region Constructor
        private readonly IDoBannerDm _dm;

        public DoBannerService(IDoBannerDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns whatever the data layer finds for the code, without any check or change here.
        /// </summary>
        public DoBanner GetBannerByCode(string bannerCode)
        {
            return this._dm.GetBannerByCode(bannerCode);
        }
        #endregion
    }
}
