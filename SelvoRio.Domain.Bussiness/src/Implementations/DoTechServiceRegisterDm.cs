/*
 * Reads tech service registrations with their linked tech service. A single registration also gets
 * the user who finished it, and the list can be narrowed to the day a record was created.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoTechServiceRegisterDm : BaseDomain<DoTechServiceRegister>, IDoTechServiceRegisterDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;
        private readonly IRepository<CoreUser> _userRep;

        public DoTechServiceRegisterDm(IRepository<DoTechServiceRegister> rep,
            IRepository<CoreEnumValue> enumValueRep, IRepository<CoreUser> userRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
            _userRep = userRep;
        }

        public override DoTechServiceRegister GetById(System.Guid id)
        {
            var item = _rep.Include(x => x.TechService).Single(x => x.Id == id);
            if (item.IsFinish)
            {
                // FinishUser is filled only for finished registrations, using the user id stored
                // in FinishBy.
                item.FinishUser = _userRep.GetById(item.FinishBy);
            }

            return item;
        }

        public IList<DoTechServiceRegister> Filter(TechServiceRegisterFilter filter)
        {
            // Every registration is loaded into memory first, so the date test runs on the loaded
            // list rather than in the query.
            var lst = _rep.Include(x => x.TechService).ToList();
            if (filter.Date != null)
            {
                // Only the date part is compared, so a record created late in a day matches a
                // filter value holding any time on that same day.
                lst = lst.Where(x => x.CreatedDate.Value.Date == filter.Date.Value.Date).ToList();
            }

            return lst;
        }
    }
}
