/*
 * Exposes tech service listings: a paged filter, related services for a given id and a lookup by
 * slug. All three pass their argument to the tech service data manager and return its result as
 * is, alongside the shared BaseService members.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;
using System;
using System.Collections.Generic;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoTechServiceService : BaseService<DoTechService>, IDoTechServiceService
    {
        private readonly IDoTechServiceDm _dm;

        public DoTechServiceService(IDoTechServiceDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }

        public PagedList<DoTechService> Filter(TechServiceFilter model)
        {
            return _dm.Filter(model);
        }

        public IList<DoTechService> GetRelatives(Guid id)
        {
            return _dm.GetRelatives(id);
        }

        public DoTechService GetBySlug(string slug)
        {
            return _dm.GetBySlug(slug);
        }
    }
}
