/*
 * Reads and saves banners together with their detail images. Reads load the details with the
 * banner. An update reconciles the submitted detail list against the stored rows, then clears the
 * whole response output cache. The changes are committed by a single SaveChanges call at the end.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using System;
using System.Linq;
using SelvoRio.Common.MemoryCache;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoBannerDm : BaseDomain<DoBanner>, IDoBannerDm
    {
        private readonly IRepository<DoBannerDetail> _doBannerDetailRep;
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoBannerDm(IRepository<DoBanner> rep, IRepository<DoBannerDetail> doBannerDetailRep, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _doBannerDetailRep = doBannerDetailRep;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        public override DoBanner GetById(System.Guid id)
        {
            // Single throws when no banner has this id, so a missing id fails here rather than
            // returning null.
            return _rep.Include(i => i.DoBannerDetails).Single(s => s.Id == id);
        }

        public override int Update(DoBanner entity)
        {
            // A detail with an empty Guid id is new. For example, with stored details A, B and C,
            // submitting A plus one detail without an id gives one insert, an update of A, and
            // deletes of B and C.
            var newImages = entity.DoBannerDetails.Where(p => p.Id == Guid.Empty).ToList();
            var imageUpdates = entity.DoBannerDetails.Where(p => p.Id != Guid.Empty).ToList();
            var imageUpdateIds = imageUpdates.Select(s => s.Id).ToArray();
            // Stored details of this banner whose ids were not submitted are the removals. ToList
            // runs this query before the inserts and updates are queued.
            var imageRemoves = _doBannerDetailRep.Where(p => p.BannerId == entity.Id && imageUpdateIds.Contains(p.Id) == false).ToList();
            _doBannerDetailRep.Insert(newImages);
            _doBannerDetailRep.Update(imageUpdates);
            _doBannerDetailRep.Delete(imageRemoves);
            _rep.Update(entity);
            _reponseOutputMemoryCache.ClearAllCache();
            return SaveChanges();
        }

        public DoBanner GetBannerByCode(string bannerCode)
        {
            // Returns null when no banner has the code.
            return _rep.Include(i => i.DoBannerDetails).FirstOrDefault(f => f.Code == bannerCode);
        }
    }
}
