/*
 * Single page service contract that adds lookup of one page by slug.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoSinglePageDm : IBaseDomain<DoSinglePage>
    {
        DoSinglePage GetBySlug(string slug);
    }
}
