/*
 * Adds lookup of a single page by its slug to the generic page operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoSinglePageService : IBaseService<DoSinglePage>
    {
        DoSinglePage GetBySlug(string slug);
    }
}
