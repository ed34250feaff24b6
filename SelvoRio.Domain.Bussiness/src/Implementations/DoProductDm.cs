/*
 * Manages products and their child rows. Reads load a product with its images, types, attributes
 * and descriptions, and fill each description's title from the description table. Writes give the
 * product a slug from its title that no other product uses, and clear cached response output.
 * Update also brings each child collection in line with the stored rows before saving. Filter,
 * GetRelatives and GetProductByIds return only visible products, and Filter and GetRelatives order
 * them by Sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoProductDm : BaseDomain<DoProduct>, IDoProductDm
    {
        private readonly IRepository<DoProductImage> _doProductImageRep;
        private readonly IRepository<DoProductType> _doProductTypeRep;
        private readonly IRepository<DoProductAttribute> _doProducAttributeRep;
        private readonly IRepository<DoProductDescription> _doProducDescription;
        private readonly IRepository<DoDescription> _doDescription;
        /// <summary>
        /// Cleared by both Insert and Update in this class.
        /// </summary>
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoProductDm(IRepository<DoProduct> rep
            , IRepository<DoProductImage> doProductImageRep
            , IRepository<DoProductType> doProductTypeRep
            , IRepository<DoProductAttribute> doProducAttributeRep
            , IRepository<DoProductDescription> doProducDescription
            , IRepository<DoDescription> doDescription
            , IReponseOutputMemoryCache reponseOutputMemoryCache) : base(rep)
        {
            _doProductImageRep = doProductImageRep;
            _doProductTypeRep = doProductTypeRep;
            _doProducAttributeRep = doProducAttributeRep;
            _doProducDescription = doProducDescription;
            _doDescription = doDescription;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
        }

        public override DoProduct GetById(Guid id)
        {
            // Single throws when no product has this id, so GetRelatives fails for an unknown id
            // instead of getting null, unlike GetBySlug.
            var item = _rep.Include(i => i.DoProductImages, t => t.DoProductTypes, a => a.DoProductAttributes, d => d.DoProductDescriptions).Single(s => s.Id == id);
            // All descriptions are loaded once and matched in memory; the Single in the loop
            // throws if a product description has a DescriptionId that is not among them.
            var descriptions = _doDescription.GetAll();
            foreach (var description in item.DoProductDescriptions)
            {
                description.DescriptionTitle = descriptions.Single(s => s.Id == description.DescriptionId).Name;
            }
            return item;
        }

        public override int Insert(DoProduct entity)
        {
            // The slug is built from the title with the helper's 80 argument. FreeSlug then gets a
            // predicate that reports whether a candidate slug is already used by any product,
            // visible or not.
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = slug;
            // The cache is cleared before the base insert runs.
            _reponseOutputMemoryCache.ClearAllCache();
            return base.Insert(entity);
        }

        public override int Update(DoProduct entity)
        {
            var slug = UrlHelper.GenerateSlug(entity.Title, 80);
            // Unlike Insert, the predicate skips this product's own row, so saving with an
            // unchanged title can keep the current slug.
            slug = UrlHelper.FreeSlug(slug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            // The page cached under the slug the record had is cleared too, as the slug follows the title.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.ProductDetailPage + entity.Slug);
            entity.Slug = slug;

            #region DoProductImage

            // Children are split by Id: Guid.Empty marks a new row to insert, and any other Id an
            // existing row to update. Stored rows of this product whose Id is not sent are
            // deleted. For example, stored images A, B, C with incoming B plus one new image: the
            // new one is inserted, B is updated, and A and C are deleted. An empty incoming
            // collection deletes every stored image.
            var listProduceImagesInsert = entity.DoProductImages.Where(p => p.Id == Guid.Empty).ToList();
            var listProduceImagesUpdate = entity.DoProductImages.Where(p => p.Id != Guid.Empty).ToList();
            var imageUpdateIds = listProduceImagesUpdate.Select(s => s.Id).ToArray();
            var produceImagesDelete =
                _doProductImageRep.Where(p => p.ProductId == entity.Id && !imageUpdateIds.Contains(p.Id))
                    .ToList();
            _doProductImageRep.Insert(listProduceImagesInsert);
            _doProductImageRep.Update(listProduceImagesUpdate);
            _doProductImageRep.Delete(produceImagesDelete);

            #endregion DoProductImage

            #region DoProductType

            // Same insert, update and delete handling as for images, applied to types.
            var listProduceTypesInsert = entity.DoProductTypes.Where(p => p.Id == Guid.Empty).ToList();
            var listProduceTypessUpdate = entity.DoProductTypes.Where(p => p.Id != Guid.Empty).ToList();
            var typeUpdateIds = listProduceTypessUpdate.Select(s => s.Id).ToArray();
            var produceTypesDelete =
                _doProductTypeRep.Where(p => p.ProductId == entity.Id && !typeUpdateIds.Contains(p.Id)).ToList();
            _doProductTypeRep.Insert(listProduceTypesInsert);
            _doProductTypeRep.Update(listProduceTypessUpdate);
            _doProductTypeRep.Delete(produceTypesDelete);

            #endregion DoProductType

            #region DoProductAttribute

            // Same handling again, for attributes.
            var listProduceAttributeInsert = entity.DoProductAttributes.Where(p => p.Id == Guid.Empty).ToList();
            var listProduceAttributeUpdate = entity.DoProductAttributes.Where(p => p.Id != Guid.Empty).ToList();
            var attributeUpdateIds = listProduceAttributeUpdate.Select(s => s.Id).ToArray();
            var produceAttributeDelete =
                _doProducAttributeRep.Where(p => p.ProductId == entity.Id && !attributeUpdateIds.Contains(p.Id)).ToList();
            _doProducAttributeRep.Insert(listProduceAttributeInsert);
            _doProducAttributeRep.Update(listProduceAttributeUpdate);
            _doProducAttributeRep.Delete(produceAttributeDelete);

            #endregion DoProductAttribute

            #region DoProductDescription

            // Same handling again, for descriptions.
            var listDesInsert = entity.DoProductDescriptions.Where(p => p.Id == Guid.Empty).ToList();
            var listDesUpdate = entity.DoProductDescriptions.Where(p => p.Id != Guid.Empty).ToList();
            var descUpdateIds = listDesUpdate.Select(s => s.Id).ToArray();
            var desDelete =
                _doProducDescription.Where(p => p.ProductId == entity.Id && !descUpdateIds.Contains(p.Id)).ToList();
            _doProducDescription.Insert(listDesInsert);
            _doProducDescription.Update(listDesUpdate);
            _doProducDescription.Delete(desDelete);

            #endregion DoProductDescription

            // The product row is updated after its children, and the result of SaveChanges is
            // returned.
            _rep.Update(entity);
            _reponseOutputMemoryCache.ClearAllCache();
            // Clears the detail page under the new slug; the earlier clear used the slug the
            // record had before it was reassigned.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.ProductDetailPage + entity.Slug);
            return SaveChanges();
        }




        public PagedList<DoProduct> Filter(ProductFilter model)
        {
            // Starts from visible products only; each optional filter below narrows the query
            // further, so all given filters must hold.
            var query = _rep.Table.Where(p => p.IsVisible);

            if (model.TypeId.HasValue)
            {
                query = query.Where(p => p.DoProductTypes.Any(a => a.ValueId == model.TypeId));
            }

            // Keeps products with at least one type whose ValueId is in AttributeIds; a null or
            // empty list skips this filter.
            if (model.AttributeIds != null && model.AttributeIds.Any())
            {
                query = query.Where(p => p.DoProductTypes.Any(a => model.AttributeIds.Contains(a.ValueId)));
            }

            // Both price bounds are inclusive. For example, PriceFrom 10 with PriceTo 20 keeps
            // prices from 10 through 20.
            if (model.PriceFrom.HasValue)
            {
                query = query.Where((p => p.Price >= model.PriceFrom));
            }

            if (model.PriceTo.HasValue)
            {
                query = query.Where((p => p.Price <= model.PriceTo));
            }

            // Only true filters; false or null leaves new and not-new products alike.
            if (model.IsNew == true)
            {
                query = query.Where((p => p.IsNew == model.IsNew));
            }

            query = query.OrderBy(o => o.Sort);

            // Paging uses the caller's PageIndex and PageSize.
            return new PagedList<DoProduct>(query, model.PageIndex, model.PageSize);
        }

        /// <summary>
        /// Returns visible products other than this one that share at least one type ValueId with
        /// it, taking the first 10 by Sort. A product with no types gets an empty list.
        /// </summary>
        public IList<DoProduct> GetRelatives(Guid id)
        {
            var item = GetById(id);
            var productTypeValueIds = item.DoProductTypes.Select(s => s.ValueId).ToArray();
            return _rep.Table.Where(p => p.IsVisible && p.Id != id)
                .Where(p => p.DoProductTypes.Any(a => productTypeValueIds.Contains(a.ValueId)))
                .OrderBy(o => o.Sort).Take(10).ToList();
        }

        public IList<DoProduct> GetProductByIds(IList<Guid> ids)
        {
            // Ids that are unknown or belong to invisible products are left out, and no order is
            // applied.
            return _rep.Where((p => p.IsVisible && ids.Contains(p.Id))).ToList();
        }


        public DoProduct GetBySlug(string slug)
        {

            // Types are not loaded here, unlike GetById. SingleOrDefault gives null for an unknown
            // slug but throws if two products share it.
            var item = _rep.Include(i => i.DoProductDescriptions, im => im.DoProductImages, ia => ia.DoProductAttributes)
                .SingleOrDefault(s => s.Slug == slug);
            if (item == null)
            {
                return null;
            }
            // Fills description titles the same way as GetById.
            var descriptions = _doDescription.GetAll();
            foreach (var description in item.DoProductDescriptions)
            {
                description.DescriptionTitle = descriptions.Single(s => s.Id == description.DescriptionId).Name;
            }

            return item;
        }
    }
}
