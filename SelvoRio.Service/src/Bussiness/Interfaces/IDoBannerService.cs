/*
 * Adds a lookup of a single banner by its code to the generic banner operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoBannerService : IBaseService<DoBanner>
    {
        DoBanner GetBannerByCode(string bannerCode);
    }
}
