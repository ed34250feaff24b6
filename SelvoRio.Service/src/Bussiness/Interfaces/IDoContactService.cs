/*
 * Extends contact operations with province, district and ward lookups that form a three-level
 * address chain, each level narrowed by the id of its parent.
 */
using System;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using System.Collections.Generic;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoContactService : IBaseService<DoContact>
    {
        IList<DoProvince> GetProvinces();
        IList<DoDistrict> GetDistricts(Guid provinceId);
        IList<DoWard> GetWards(Guid districtId);
        PagedList<DoContact> Filter(ContactFilter model);
        DoContact GetHeadOffice();
        /// <summary>
        /// Takes the same ContactFilter as Filter and likewise returns a paged list.
        /// </summary>
        PagedList<DoContact> GetNearBy(ContactFilter model);
    }
}
