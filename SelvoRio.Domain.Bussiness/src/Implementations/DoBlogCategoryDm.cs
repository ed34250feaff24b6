/*
 * Keeps blog categories as a two-level tree through BlogCategoyParentId and gives each one a
 * unique slug built from its title. Insert and Update derive the slug before the base save. Reads
 * attach child lists by parent id. Either the database or an in-memory list does the grouping.
 */
using SelvoRio.Common.Helpers;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoBlogCategoryDm : BaseDomain<DoBlogCategory>, IDoBlogCategoryDm
    {
        public DoBlogCategoryDm(IRepository<DoBlogCategory> rep) : base(rep)
        {
        }

        public override DoBlogCategory GetById(Guid id)
        {
            var result = base.GetById(id);
            // Only visible children are attached here, loaded without change tracking.
            result.BlogCategoryChildren = _rep.TableNoTracking.Where(x => x.BlogCategoyParentId == result.Id && x.IsVisible).ToList();

            return result;
        }

        public override int Insert(DoBlogCategory entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            // FreeSlug is given a test of whether a slug is already taken, checked against every
            // stored category.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = slug;
            return base.Insert(entity);
        }

        public override int Update(DoBlogCategory entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            // The record's own id is excluded, so an unchanged title can keep its current slug.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            entity.Slug = slug;
            return base.Update(entity);
        }

        public DoBlogCategory GetBySlug(string slug)
        {
            // SingleOrDefault returns null when no category matches and throws if two categories
            // share the slug.
            return _rep.SingleOrDefault(s => s.Slug == slug);
        }

        /// <summary>
        /// Loads every category in one query and groups them in memory. Roots are the rows with no
        /// parent id, and each root gets its direct children whether they are visible or not.
        /// Deeper levels are not attached to those children.
        /// </summary>
        public IList<DoBlogCategory> GetBlogCategoryParent()
        {
            var listResult = _rep.TableNoTracking.ToList();
            var listParent = listResult.Where(x => !x.BlogCategoyParentId.HasValue).ToList();
            foreach (var blogCategory in listParent)
            {
                blogCategory.BlogCategoryChildren = listResult.Where(x => x.BlogCategoyParentId == blogCategory.Id).ToList();
            }
            return listParent;
        }
    }
}
