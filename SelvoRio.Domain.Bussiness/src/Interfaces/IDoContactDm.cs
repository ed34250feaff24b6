/*
 * Contact service contract covering address lookups, where districts are fetched per province id
 * and wards per district id, plus filtered and nearby paged contact queries and one head office
 * record.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoContactDm : IBaseDomain<DoContact>
    {
        IList<DoProvince> GetProvinces();

        IList<DoDistrict> GetDistricts(Guid provinceId);

        IList<DoWard> GetWards(Guid districtId);

        PagedList<DoContact> Filter(ContactFilter model);

        DoContact GetHeadOffice();

        PagedList<DoContact> GetNearBy(ContactFilter model);
    }
}
