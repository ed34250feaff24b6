/*
 * Domain service for DoAttribute records; it overrides only the listing and holds a second
 * repository for CoreEnumValue rows next to the base one.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoAttributeDm : BaseDomain<DoAttribute>, IDoAttributeDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        public DoAttributeDm(IRepository<DoAttribute> rep, IRepository<CoreEnumValue> enumValueRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
        }

        /// <summary>
        /// ToList runs the repository query here, so callers get a filled list rather than a
        /// deferred query.
        /// </summary>
        public override IList<DoAttribute> GetAll()
        {
            return _rep.GetAll().ToList();
        }
    
    }
}
