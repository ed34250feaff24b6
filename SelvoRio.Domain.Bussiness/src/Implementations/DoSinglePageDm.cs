/*
 * Gives single pages a unique slug built from the title and reads them back by that slug. Insert
 * and Update both rebuild the slug from the current title before handing the entity to the base
 * save.
 */
using System;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Common.Helpers;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoSinglePageDm : BaseDomain<DoSinglePage>, IDoSinglePageDm
    {
        public DoSinglePageDm(IRepository<DoSinglePage> rep) : base(rep)
        {
        }

        public override int Insert(DoSinglePage entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);

            // The predicate tells FreeSlug whether a candidate slug is already used by any stored
            // page.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = slug;
            return base.Insert(entity);
        }

        public override int Update(DoSinglePage entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);

            // The page's own row is left out of the check, so a page whose title has not changed
            // can keep its own slug.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            entity.Slug = slug;
            return base.Update(entity);
        }

        public DoSinglePage GetBySlug(string slug)
        {
            // Returns null when no page has the slug.
            return _rep.SingleOrDefault(s => s.Slug == slug);
        }
    }
}
