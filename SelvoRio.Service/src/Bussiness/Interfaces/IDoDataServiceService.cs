/*
 * Gives DoDataService records the same extra queries as blogs: a paged filter from a
 * DataServiceFilter, the records related to a given id, and lookup by slug.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoDataServiceService : IBaseService<DoDataService>
    {
        PagedList<DoDataService> Filter(DataServiceFilter model);
        IList<DoDataService> GetRelatives(Guid id);
        DoDataService GetBySlug(string slug);
    }
}
