/*
 * Serves product reads: paged filtering, related products for an id, a batch lookup by ids and a
 * lookup by slug. Each method passes its argument straight to the product data manager and returns
 * its result unchanged, adding no logic beyond BaseService.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;
using System;
using System.Collections.Generic;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoProductService : BaseService<DoProduct>, IDoProductService
    {
        private readonly IDoProductDm _dm;

        public DoProductService(IDoProductDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }

        public PagedList<DoProduct> Filter(ProductFilter model)
        {
            return _dm.Filter(model);
        }

        public IList<DoProduct> GetRelatives(Guid id)
        {
            return _dm.GetRelatives(id);
        }

        public IList<DoProduct> GetProductByIds(IList<Guid> ids)
        {
            return _dm.GetProductByIds(ids);
        }

        public DoProduct GetBySlug(string slug)
        {
            return _dm.GetBySlug(slug);
        }
    }
}
