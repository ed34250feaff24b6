/*
 * Returns all types, each carrying the enum values it offers as choices, ordered by Position.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoTypeDm : BaseDomain<DoType>, IDoTypeDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        public DoTypeDm(IRepository<DoType> rep,
            IRepository<CoreEnumValue> enumValueRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
        }

        public override IList<DoType> GetAll()
        {
            var query = _rep.GetAll();

            var enumIds = query.Select(s => s.EnumId).ToArray();
            // One query fetches the values for every type at once. The loop then gives each type
            // the subset that matches its EnumId, and a type with no matching values gets an empty
            // list.
            var enumValues = _enumValueRep.Where(p => enumIds.Contains(p.EnumId)).ToList();

            foreach (var item in query)
            {
                item.SelectList = enumValues.Where(p => p.EnumId == item.EnumId).ToList();
            }

            // Sorting is done on the already loaded types after their lists are attached.
            return query.OrderBy(o => o.Position).ToList();
        }
    }
}
