/*
 * Tech service contract with paged filtering by TechServiceFilter, related items for a given id,
 * and lookup by slug.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoTechServiceDm : IBaseDomain<DoTechService>
    {
        PagedList<DoTechService> Filter(TechServiceFilter model);
        
        IList<DoTechService> GetRelatives(Guid id);

        DoTechService GetBySlug(string slug);
    }
}
