/*
 * Product service contract: paged filtering by ProductFilter, related products for an id, lookup
 * by slug, and a batch fetch for a given list of ids.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoProductDm : IBaseDomain<DoProduct>
    {
        PagedList<DoProduct> Filter(ProductFilter model);
        
        IList<DoProduct> GetRelatives(Guid id);

        IList<DoProduct> GetProductByIds(IList<System.Guid> ids);

        DoProduct GetBySlug(string slug);
    }
}
