/*
 * Gives access to description records through the base domain operations, and changes only GetAll.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.ViewModels;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoDescriptionDm : BaseDomain<DoDescription>, IDoDescriptionDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        public DoDescriptionDm(IRepository<DoDescription> rep, IRepository<CoreEnumValue> enumValueRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
        }

        /// <summary>
        /// The repository list is sorted in memory by Position, ascending.
        /// </summary>
        public override IList<DoDescription> GetAll() => _rep.GetAll().OrderBy(o => o.Position).ToList();
    }
}
