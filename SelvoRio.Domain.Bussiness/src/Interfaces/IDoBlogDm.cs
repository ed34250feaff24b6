/*
 * Blog service contract: paged filtering by BlogFilter, related blogs for a given blog id, and
 * lookup of one blog by slug.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoBlogDm : IBaseDomain<DoBlog>
    {
        PagedList<DoBlog> Filter(BlogFilter model);
        
        IList<DoBlog> GetRelatives(Guid id);

        DoBlog GetBySlug(string slug);
    }
}
