/*
 * Extends the generic blog category operations with a lookup by slug and a query for parent
 * categories.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using System.Collections.Generic;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoBlogCategoryService : IBaseService<DoBlogCategory>
    {
        DoBlogCategory GetBySlug(string slug);
        IList<DoBlogCategory> GetBlogCategoryParent();
    }
}
