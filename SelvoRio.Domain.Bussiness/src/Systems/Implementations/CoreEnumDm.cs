/*
 * Keeps the base CoreEnum operations and adds reads of enum values from a second repository.
 * GetEnumValuesByEnum keeps the active values whose parent enum has the given Code, ordered by
 * creation date and then by name. GetEnumValueById passes its nullable id straight to the value
 * repository.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreEnumDm : BaseDomain<CoreEnum>, ICoreEnumDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        public CoreEnumDm(IRepository<CoreEnum> rep, IRepository<CoreEnumValue> enumValueRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
        }

        public IList<CoreEnumValue> GetEnumValuesByEnum(string enumCode)
        {
            return _enumValueRep.TableNoTracking
                .Where(p => p.IsActive && p.Enum.Code == enumCode)
                .OrderBy(o => o.CreatedDate).ThenBy(o => o.Name)
                .ToList();
        }

        public CoreEnumValue GetEnumValueById(Guid? id)
        {
            return _enumValueRep.GetById(id);
        }
    }
}
