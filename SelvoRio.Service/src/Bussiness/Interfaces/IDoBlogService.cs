/*
 * Adds to the generic blog operations a paged filter driven by a BlogFilter, a list of blogs
 * related to a given id, and lookup by slug.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoBlogService : IBaseService<DoBlog>
    {
        PagedList<DoBlog> Filter(BlogFilter model);
        IList<DoBlog> GetRelatives(Guid id);
        DoBlog GetBySlug(string slug);
    }
}
