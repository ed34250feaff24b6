/*
 * Banner service contract that adds lookup of one banner by its code.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoBannerDm : IBaseDomain<DoBanner>
    {
        DoBanner GetBannerByCode(string bannerCode);
    }
}
