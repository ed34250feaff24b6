/*
 * Blog category service contract that adds lookup by slug and a list call named
 * GetBlogCategoryParent.
 */
using System.Collections.Generic;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoBlogCategoryDm : IBaseDomain<DoBlogCategory>
    {
        DoBlogCategory GetBySlug(string slug);
        
        IList<DoBlogCategory> GetBlogCategoryParent();
    }
}
