/*
 * Serves hotline entries, and also lists every province and district through the unit of work.
 * Filter starts from visible hotlines and narrows them by province, district and category. Each of
 * these is applied only when set, and all set conditions must hold. The results are sorted by
 * title and paged.
 */
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.ViewModels;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoHotlineDm : BaseDomain<DoHotline>, IDoHotlineDm
    {
        private readonly IUnitOfWork _unitOfWork;

        public DoHotlineDm(IRepository<DoHotline> rep, IUnitOfWork unitOfWork) : base(rep)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Provinces and districts come from the unit of work, because only the hotline repository
        /// is injected.
        /// </summary>
        public IList<DoProvince> GetAllProvinces() => _unitOfWork.Repository<DoProvince>().GetAll();

        public IList<DoDistrict> GetAllDistricts() => _unitOfWork.Repository<DoDistrict>().GetAll();

        public PagedList<DoHotline> Filter(HotlineFilter model)
        {
            var query = _rep.Table.Where(p => p.IsVisible);
            // A null filter value skips its condition. For example, a ProvinceId with no
            // DistrictId returns every visible hotline in that province.
            if (model.ProvinceId.HasValue)
            {
                query = query.Where(p => p.ProvinceId == model.ProvinceId);
            }

            if (model.DistrictId.HasValue)
            {
                query = query.Where(p => p.DistrictId == model.DistrictId);
            }

            if (model.HotlineCategoryId.HasValue)
            {
                query = query.Where(p => p.HotlineCategoryId == model.HotlineCategoryId);
            }
            // Title order keeps page contents stable from one request to the next.
            query = query.OrderBy(o => o.Title);

            return new PagedList<DoHotline>(query, model.PageIndex, model.PageSize, null);
        }
    }
}
