/*
 * Gives DoTechService records a paged filter from a TechServiceFilter, the records related to a
 * given id, and lookup by slug, on top of the generic operations.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoTechServiceService : IBaseService<DoTechService>
    {
        PagedList<DoTechService> Filter(TechServiceFilter model);
        IList<DoTechService> GetRelatives(Guid id);
        DoTechService GetBySlug(string slug);
    }
}
