/*
 * Data service contract with the same shape as the blog one: paged filtering by DataServiceFilter,
 * related items for an id, and lookup by slug.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoDataServiceDm : IBaseDomain<DoDataService>
    {
        PagedList<DoDataService> Filter(DataServiceFilter model);
        
        IList<DoDataService> GetRelatives(Guid id);

        DoDataService GetBySlug(string slug);
    }
}
