/*
 * Adds bulk import for hotlines, taking object-typed input in an ImportInputInfo and returning an
 * ImportResultInfo, alongside a paged filter driven by a HotlineFilter.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.Common.Models;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoHotlineService : IBaseService<DoHotline>
    {
        ImportResultInfo ImportData(ImportInputInfo<object> model);
        PagedList<DoHotline> Filter(HotlineFilter model);
    }
}
