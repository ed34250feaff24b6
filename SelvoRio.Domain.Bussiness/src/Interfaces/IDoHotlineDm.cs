/*
 * Hotline service contract: paged filtering by HotlineFilter, plus province and district lists
 * taken whole, with districts not narrowed by province.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoHotlineDm : IBaseDomain<DoHotline>
    {
        IList<DoProvince> GetAllProvinces();

        IList<DoDistrict> GetAllDistricts();

        PagedList<DoHotline> Filter(HotlineFilter model);
    }
}
