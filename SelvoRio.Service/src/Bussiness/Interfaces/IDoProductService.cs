/*
 * Extends product operations with a paged filter from a ProductFilter, the products related to a
 * given id, and lookup by slug.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoProductService : IBaseService<DoProduct>
    {
        PagedList<DoProduct> Filter(ProductFilter model);
        IList<DoProduct> GetRelatives(Guid id);
        /// <summary>
        /// Fetches several products in one call from a list of Guid ids.
        /// </summary>
        IList<DoProduct> GetProductByIds(IList<Guid> ids);
        DoProduct GetBySlug(string slug);
    }
}
