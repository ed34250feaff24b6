/*
 * Service contract for DoType records, with only the generic base operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoTypeService : IBaseService<DoType>
    {
    }
}
