/*
 * Declares CoreTable access plus a list of every CoreDataType.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreTableDm : IBaseDomain<CoreTable>
    {
        IList<CoreDataType> GetDataType();
    }
}
