/*
 * Lists, filters and saves blog posts and keeps the response output cache in step with them. Each
 * save first derives a unique slug from the title and clears cached output before calling the base
 * save. Reads filter on IsVisible, except for the slug lookup.
 */
using SelvoRio.Common.Helpers;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoBlogDm : BaseDomain<DoBlog>, IDoBlogDm
    {
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoBlogDm(IRepository<DoBlog> rep, IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        /// <summary>
        /// Filters stack on top of each other. If TypeId and TypeExceptId hold the same value, no
        /// post can match. The query stays unexecuted until PagedList applies PageIndex and
        /// PageSize to it.
        /// </summary>
        public PagedList<DoBlog> Filter(BlogFilter model)
        {
            var query = _rep.Table.Include(i => i.BlogCategory).Where(p => p.IsVisible);
            if (model.TypeId.HasValue)
            {
                query = query.Where(p => p.BlogCategoryId == model.TypeId);
            }

            if (model.SubTypeId.HasValue)
            {
                query = query.Where(p => p.SubBlogCategoryId == model.SubTypeId);
            }

            if (model.TypeExceptId.HasValue)
            {
                query = query.Where(p => p.BlogCategoryId != model.TypeExceptId);
            }

            query = query.OrderByDescending(o => o.CreatedDate);
            
            return new PagedList<DoBlog>(query, model.PageIndex, model.PageSize);
        }

        /// <summary>
        /// Returns up to 10 other visible posts in the same category as the given post, highest
        /// Sort value first.
        /// </summary>
        public IList<DoBlog> GetRelatives(Guid id)
        {
            var currentBlog = _rep.GetById(id);

            return _rep.Table.Include(i => i.BlogCategory).Where(p => p.IsVisible && p.Id != id)
                .Where(p => p.BlogCategoryId == currentBlog.BlogCategoryId)
                .OrderByDescending(o => o.Sort).Take(10).ToList();
        }


        public override int Insert(DoBlog entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = slug;
            
            // The cache is cleared before the insert is saved.
            _reponseOutputMemoryCache.ClearAllCache();

            return base.Insert(entity);
        }

        public override int Update(DoBlog entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            // The post's own id is excluded, so an unchanged title can keep its current slug.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            // The page cached under the slug the record had is cleared too, as the slug follows the title.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.BlogDetailPage + entity.Slug);
            entity.Slug = slug;

            _reponseOutputMemoryCache.ClearAllCache();
            // Clears the key under the new slug, which was just set on the entity.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.BlogDetailPage + entity.Slug);
            return base.Update(entity);
        }

        public DoBlog GetBySlug(string slug)
        {
            // Visibility is not checked here, and SingleOrDefault returns null when no post has
            // the slug.
            return _rep.SingleOrDefault(s => s.Slug == slug);
        }
    }
}
