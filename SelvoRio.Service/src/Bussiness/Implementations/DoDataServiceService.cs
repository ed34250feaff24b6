/*
 * Service for DoDataService entities offering filtered paging, related items by id and lookup by
 * slug on top of BaseService. Each method forwards to the IDoDataServiceDm in _dm and returns its
 * result unchanged, leaving all query logic to the data layer.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Models;
using System;
using SelvoRio.Common.Helpers;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoDataServiceService : BaseService<DoDataService>, IDoDataServiceService
    {
        #region Constructor
        private readonly IDoDataServiceDm _dm;

        public DoDataServiceService(IDoDataServiceDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        public PagedList<DoDataService> Filter(DataServiceFilter model)
        {
            return this._dm.Filter(model);
        }

        public IList<DoDataService> GetRelatives(Guid id)
        {
            return this._dm.GetRelatives(id);
        }

        /// <summary>
        /// The slug is passed as given, with no trimming or case change here.
        /// </summary>
        public DoDataService GetBySlug(string slug)
        {
            return this._dm.GetBySlug(slug);
        }
        #endregion
    }
}
