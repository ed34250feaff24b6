/*
 * Manages tech services along with their images and the cached response output for their pages.
 * Insert and Update derive a unique slug from the title and clear the whole response cache. Update
 * also brings the stored images in line with the submitted ones. Filter and GetRelatives serve
 * listings of visible services ordered by Sort. GetById and GetBySlug load the images with the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoTechServiceDm : BaseDomain<DoTechService>, IDoTechServiceDm
    {
        private readonly IRepository<DoTechServiceImage> _doTechServiceImage;
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoTechServiceDm(IRepository<DoTechService> rep,
        IRepository<DoTechServiceImage> doTechServiceImage, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _doTechServiceImage = doTechServiceImage;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        public override DoTechService GetById(Guid id)
        {
            // Single throws when no service has the id, while GetBySlug returns null instead.
            return _rep.Include(i => i.DoTechServiceImages).Single(s => s.Id == id);
        }

        public override int Insert(DoTechService entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);

            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = slug;

            _reponseOutputMemoryCache.ClearAllCache();

            return base.Insert(entity);
        }

        public override int Update(DoTechService entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);

            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            // The page cached under the slug the record had is cleared too, as the slug follows the title.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.TechServiceDetailPage + entity.Slug);
            entity.Slug = slug;

            // Images come in on the entity. An empty Id marks a new image and any other Id an
            // existing one. Stored images of this service whose Id was not submitted are deleted,
            // so saving a service with no images removes all of its images.
            var adds = entity.DoTechServiceImages.Where(p => p.Id == Guid.Empty).ToList();
            var updates = entity.DoTechServiceImages.Where(p => p.Id != Guid.Empty).ToList();
            var imageUpdateIds = updates.Select(s => s.Id).ToArray();
            var deletes = _doTechServiceImage.Where(p => p.TechServiceId == entity.Id &&
                                                         !imageUpdateIds.Contains(p.Id)).ToList();

            // The images are written through their own repository before the service row itself is
            // updated.
            _doTechServiceImage.Insert(adds);
            _doTechServiceImage.Update(updates);
            _doTechServiceImage.Delete(deletes);

            _reponseOutputMemoryCache.ClearAllCache();
            // entity.Slug now holds the new slug, so this clears the detail page under the new
            // key, while the earlier call cleared the old one.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.TechServiceDetailPage + entity.Slug);

            return base.Update(entity);
        }

        public PagedList<DoTechService> Filter(TechServiceFilter model)
        {
            // Hidden services are excluded, and a null TypeId leaves every type in.
            var query = _rep.Table.Where(p => p.IsVisible);
            if (model.TypeId != null)
            {
                query = query.Where(p => p.DataTypeId == model.TypeId);
            }

            query = query.OrderBy(o => o.Sort);
            return new PagedList<DoTechService>(query, model.PageIndex, model.PageSize, null);
        }

        public IList<DoTechService> GetRelatives(Guid id)
        {
            var currentTechService = _rep.GetById(id);
            const int count = 10;

            // Returns at most 10 other visible services with the same DataTypeId as the given one,
            // lowest Sort first. The given service is loaded first only to read that type.
            return _rep.Table.Where(p => p.IsVisible && p.Id != id)
                .Where(p => p.DataTypeId == currentTechService.DataTypeId)
                .OrderBy(o => o.Sort)
                .Take(count).ToList();
        }

        public DoTechService GetBySlug(string slug)
        {
            return _rep.Include(x => x.DoTechServiceImages).SingleOrDefault(s => s.Slug == slug);
        }
    }
}
