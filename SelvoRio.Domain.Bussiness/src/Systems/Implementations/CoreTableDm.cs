/*
 * Adds to the base CoreTable operations a read of every CoreDataType, sorted by name, through a
 * second repository injected alongside the table one.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreTableDm : BaseDomain<CoreTable>, ICoreTableDm
    {
        private readonly IRepository<CoreDataType> _dataTypeRep;

        public CoreTableDm(IRepository<CoreTable> rep, IRepository<CoreDataType> dataTypeRep) : base(rep)
        {
            _dataTypeRep = dataTypeRep;
        }

        public IList<CoreDataType> GetDataType()
        {
            return _dataTypeRep.TableNoTracking.OrderBy(o => o.Name).ToList();
        }
    }
}
