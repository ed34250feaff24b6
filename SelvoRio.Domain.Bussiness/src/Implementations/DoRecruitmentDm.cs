/*
 * Manages recruitment entries: GetAll returns only visible ones ordered by Sort, and Insert and
 * Update clear all cached response output before the base class writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoRecruitmentDm : BaseDomain<DoRecruitment>, IDoRecruitmentDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoRecruitmentDm(IRepository<DoRecruitment> rep
            , IRepository<CoreEnumValue> enumValueRep
            , IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _enumValueRep = enumValueRep;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        public override IList<DoRecruitment> GetAll()
        {
            // This override hides invisible entries from every caller of GetAll on this class, and
            // it orders the rest by Sort.
            return _rep.Where(p => p.IsVisible).OrderBy(o => o.Sort).ToList();
        }

        public override int Insert(DoRecruitment entity)
        {
            // The cache is cleared before base.Insert runs, so it is cleared even if the save then
            // fails.
            _reponseOutputMemoryCache.ClearAllCache();
            return base.Insert(entity);
        }

        public override int Update(DoRecruitment entity)
        {
            // Same order as Insert: the cache is cleared first, then the base update runs.
            _reponseOutputMemoryCache.ClearAllCache();
            return base.Update(entity);
        }

    }

}
