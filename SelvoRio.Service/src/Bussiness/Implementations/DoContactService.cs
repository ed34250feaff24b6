/*
 * Service for contact locations that adds address lookups and location queries to BaseService. The
 * address lists form a chain: a province id from GetProvinces selects districts, and a district id
 * from GetDistricts selects wards. Every method forwards to the IDoContactDm in _dm and returns
 * its result unchanged.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Models;
using System;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Enums;
using SelvoRio.Service.Systems.Interfaces;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoContactService : BaseService<DoContact>, IDoContactService
    {
        #region Constructor
        private readonly IDoContactDm _dm;

        public DoContactService(IDoContactDm dm,
            IUserManager userManager
            ) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        public IList<DoProvince> GetProvinces()
        {
            return this._dm.GetProvinces();
        }

        public IList<DoDistrict> GetDistricts(Guid provinceId)
        {
            return this._dm.GetDistricts(provinceId);
        }

        public IList<DoWard> GetWards(Guid districtId)
        {
            return this._dm.GetWards(districtId);
        }

        public PagedList<DoContact> Filter(ContactFilter model)
        {
            return this._dm.Filter(model);
        }

        /// <summary>
        /// Returns a single contact; what marks it as the head office is defined in the data layer.
        /// </summary>
        public DoContact GetHeadOffice()
        {
            return this._dm.GetHeadOffice();
        }

        /// <summary>
        /// Uses the same ContactFilter type as Filter; how nearness is measured and paged is left
        /// to _dm.
        /// </summary>
        public PagedList<DoContact> GetNearBy(ContactFilter model)
        {
            return this._dm.GetNearBy(model);
        }
        #endregion
    }
}
