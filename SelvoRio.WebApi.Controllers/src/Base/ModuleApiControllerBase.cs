/*
 * Base for the admin controllers: the route and [Authorize] of NormalApiControllerBase, and the
 * reads and writes of one entity over its IBaseService, each virtual so a controller can narrow it.
 */
using SelvoRio.Common.Models;
using SelvoRio.Service.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.WebApi.Controllers.Base
{
    public abstract class ModuleApiControllerBase<T> : NormalApiControllerBase where T : class
    {
        /// <summary>
        /// Typed on the generic base, so every derived controller logs under this category.
        /// </summary>
        protected readonly ILogger<ModuleApiControllerBase<T>> _logger;
        /// <summary>
        /// Each action forwards to this service, so overrides in concrete services, such as
        /// encryption or hashing on save, take effect for every endpoint.
        /// </summary>
        protected readonly IBaseService<T> _baseService;

        protected ModuleApiControllerBase(ILogger<ModuleApiControllerBase<T>> logger,
            IBaseService<T> service)
        {
            _logger = logger;
            _baseService = service;
        }

        [HttpGet]
        public virtual T GetById(Guid id)
        {
            return _baseService.GetById(id);
        }

        [HttpGet]
        public virtual IList<T> GetAll()
        {
            return _baseService.GetAll();
        }

        [HttpPost]
        public virtual ResultModel Insert(T entity)
        {
            return _baseService.Insert(entity);
        }

        /// <summary>
        /// Returns the service's count rather than a ResultModel, unlike the single Insert.
        /// </summary>
        [HttpPost]
        public virtual int Inserts(IEnumerable<T> entities)
        {
            return _baseService.Insert(entities);
        }

        [HttpPost]
        public virtual ResultModel Update(T entity)
        {
            return _baseService.Update(entity);
        }

        [HttpPost]
        public virtual ResultModel Updates(IEnumerable<T> entities)
        {
            // ToList selects the IList overload of Update, which is the one a service such as
            // CoreConfigService overrides.
            return _baseService.Update(entities.ToList());
        }

        [HttpPost]
        public virtual int Delete(T entity)
        {
            // Returns the service's count; the meaning of zero is up to the service.
            return _baseService.Delete(entity);
        }

        [HttpPost]
        public virtual int Deletes(IEnumerable<T> entities)
        {
            return _baseService.Delete(entities);
        }
    }
}
