/*
 * Service for blog posts on top of BaseService, with filtered paging, related-post and slug
 * lookups. Each method delegates to the IDoBlogDm in _dm and returns its result as is, so paging,
 * ordering and matching all live in the data layer.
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
    public sealed class DoBlogService : BaseService<DoBlog>, IDoBlogService
    {
        #region Constructor
        private readonly IDoBlogDm _dm;

        public DoBlogService(IDoBlogDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        public PagedList<DoBlog> Filter(BlogFilter model)
        {
            return this._dm.Filter(model);
        }

        /// <summary>
        /// The id names the post whose relatives are wanted; the list comes straight from _dm.
        /// </summary>
        public IList<DoBlog> GetRelatives(Guid id)
        {
            return this._dm.GetRelatives(id);
        }

        public DoBlog GetBySlug(string slug)
        {

            return this._dm.GetBySlug(slug);
        }
        #endregion
    }
}
