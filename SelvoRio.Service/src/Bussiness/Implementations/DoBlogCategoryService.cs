/*
 * Service for blog categories that adds two read methods to BaseService, each forwarding to the
 * IDoBlogCategoryDm stored in _dm without changing arguments or results. The same object is also
 * handed to the base constructor, so inherited and added members share one data layer.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Models;
using SelvoRio.Common.Helpers;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoBlogCategoryService : BaseService<DoBlogCategory>, IDoBlogCategoryService
    {
        #region Constructor
        private readonly IDoBlogCategoryDm _dm;

        public DoBlogCategoryService(IDoBlogCategoryDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        public DoBlogCategory GetBySlug(string slug)
        {
            return this._dm.GetBySlug(slug);
        }

        /// <summary>
        /// Takes no filter or id; which categories count as parents is decided entirely in the data
        /// layer.
        /// </summary>
        public IList<DoBlogCategory> GetBlogCategoryParent()
        {
            return this._dm.GetBlogCategoryParent();
        }
        #endregion
    }
}
