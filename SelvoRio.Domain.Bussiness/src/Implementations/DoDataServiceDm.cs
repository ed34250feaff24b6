/*
 * Reads and writes data-service records together with their detail rows, and keeps the response
 * output cache in step with changes. Insert and Update both turn the title into a slug, make it
 * unique against the stored records, and clear cached output before saving. Update also syncs the
 * detail rows: rows with an empty Id are inserted, rows with an Id are updated, and stored rows
 * missing from the incoming list are deleted. The read methods eager-load details and filter on
 * IsVisible, type and Sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Common.Helpers;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.ViewModels;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoDataServiceDm : BaseDomain<DoDataService>, IDoDataServiceDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;
        private readonly IRepository<CoreConfig> _coreConfig;
        private readonly IRepository<DoDataServiceDetail> _dataServiceDetailRep;
        private readonly IReponseOutputMemoryCache _reponseOutputMemoryCache;

        public DoDataServiceDm(IRepository<DoDataService> rep, IRepository<CoreEnumValue> enumValueRep, IRepository<DoDataServiceDetail> dataServiceDetailRep, IReponseOutputMemoryCache reponseOutputMemoryCache, IRepository<CoreConfig> coreConfig) : base(rep)
        {
            _enumValueRep = enumValueRep;
            _dataServiceDetailRep = dataServiceDetailRep;
            _reponseOutputMemoryCache = reponseOutputMemoryCache;
            _coreConfig = coreConfig;
        }

        public override DoDataService GetById(Guid id)
        {
            // Single throws when no record has this id, whereas GetBySlug returns null for an
            // unknown slug.
            return (from s in _rep.Include(i => i.DoDataServiceDetails) where s.Id == id select s).Single();
        }

        public override int Insert(DoDataService entity)
        {
            var dataServiceSlug = UrlHelper.GenerateSlug(entity.Title, 80);


            // FreeSlug is given a check for whether a candidate slug already exists on any record,
            // and uses it to choose a slug that is not taken.
            dataServiceSlug = UrlHelper.FreeSlug(dataServiceSlug, s => _rep.Table.Any(p => p.Slug == s));
            entity.Slug = dataServiceSlug;
            _reponseOutputMemoryCache.ClearAllCache();
            return base.Insert(entity);
        }

        public override int Update(DoDataService entity)
        {

            var dataServiceSlug = UrlHelper.GenerateSlug(entity.Title, 80); ;
            // The record's own row is excluded from the check, so saving without changing the
            // title can keep the current slug.
            dataServiceSlug = UrlHelper.FreeSlug(dataServiceSlug, s => _rep.Table.Any(p => p.Slug == s && p.Id != entity.Id));
            // The page cached under the slug the record had is cleared too, as the slug follows the title.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.DataServiceDetailPage + entity.Slug);
            entity.Slug = dataServiceSlug;

            // An empty Id marks a detail added on the client. For example, if A, B and C are
            // stored and A plus a new X arrive, X is inserted, A is updated, and B and C are
            // deleted.
            var listNewDetail = entity.DoDataServiceDetails.Where(p => p.Id == Guid.Empty).ToList();
            var listUpdateDetail = entity.DoDataServiceDetails.Where(p => p.Id != Guid.Empty).ToList();
            var detailUpdateIds = listUpdateDetail.Select(s => s.Id).ToArray();
            // This reads the stored details of this record whose ids are not among the incoming
            // ones.
            var listDeleteDetail = _dataServiceDetailRep.Where(p =>
                p.DataServiceId == entity.Id && !detailUpdateIds.Contains(p.Id)).ToList();

            // The detail changes are issued before base.Update saves the parent record.
            _dataServiceDetailRep.Insert(listNewDetail);
            _dataServiceDetailRep.Update(listUpdateDetail);
            _dataServiceDetailRep.Delete(listDeleteDetail);

            _reponseOutputMemoryCache.ClearAllCache();
            // entity.Slug now holds the new slug, so this targets the page under the new address.
            _reponseOutputMemoryCache.ClearCache(CacheKeys.DataServiceDetailPage + entity.Slug);
            return base.Update(entity);
        }

        public PagedList<DoDataService> Filter(DataServiceFilter model)
        {
            var query = _rep.Table.Include(i => i.DoDataServiceDetails)
                .Where(p => p.IsVisible);
            if (model.TypeId.HasValue)
            {
                query = query.Where(p => p.DataTypeId == model.TypeId);
            }
            // Sort gives a fixed order before PagedList slices the query by PageIndex and
            // PageSize.
            query = query.OrderBy(o => o.Sort);
            var result = new PagedList<DoDataService>(query, model.PageIndex, model.PageSize, null);
            // The Value of the config row with this fixed id is attached to the page; Single
            // throws if that row is absent.
            result.ExtendData = _coreConfig.TableNoTracking.Single(x => x.Id == new Guid("270222ad-d0aa-4f6c-a422-5063f28ba49b")).Value;
            return result;
        }

        public IList<DoDataService> GetRelatives(Guid id)
        {
            // The current record is read only for its DataTypeId.
            var currentDataService = _rep.GetById(id);
            // At most 10 other visible records of the same type are returned, in Sort order.
            return _rep.Table.Include(i => i.DoDataServiceDetails).Where(p => p.IsVisible && p.Id != id)
                .Where(p=>p.DataTypeId == currentDataService.DataTypeId)
                .OrderBy(o => o.Sort).Take(10).ToList();
        }

        public DoDataService GetBySlug(string slug)
        {
            // SingleOrDefault returns null when no record matches and throws if two records share
            // the slug.
            return _rep.Include(i => i.DoDataServiceDetails).SingleOrDefault(s => s.Slug == slug);
        }
    }
}
