using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;

namespace SelvoRio.HttpApi.Base
{
    /// <summary>
    ///     The reads and writes of one entity for a signed-in caller, routed api/{controller}/{action}/{id?};
    ///     a controller narrows an action with a policy by overriding it.
    /// </summary>
    [ApiController]
    [Route("api/[controller]/[action]/{id?}")]
    [Authorize]
    public abstract class ModuleApiControllerBase<T> : ControllerBase where T : class
    {
        protected readonly ILogger<ModuleApiControllerBase<T>> _logger;
        protected readonly IBaseApplicationService<T> _baseService;

        protected ModuleApiControllerBase(ILogger<ModuleApiControllerBase<T>> logger, IBaseApplicationService<T> service)
        {
            _logger = logger;
            _baseService = service;
        }

        [HttpGet]
        public virtual ResultModel<T> GetById(Guid id)
        {
            return _baseService.GetById(id);
        }

        [HttpGet]
        public virtual ResultModel<IList<T>> GetAll()
        {
            return _baseService.GetAll();
        }

        [HttpPost]
        public virtual ResultModel<T> Insert(T entity)
        {
            return _baseService.Insert(entity);
        }

        [HttpPost]
        public virtual ResultModel<IEnumerable<T>> Inserts(IEnumerable<T> entities)
        {
            return _baseService.Insert(entities);
        }

        [HttpPost]
        public virtual ResultModel<T> Update(T entity)
        {
            return _baseService.Update(entity);
        }

        [HttpPost]
        public virtual ResultModel<IList<T>> Updates(IEnumerable<T> entities)
        {
            return _baseService.Update(entities.ToList());
        }

        // Deleting is for staff only: the service may delete any record of the entity.
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public virtual ResultModel Delete(T entity)
        {
            return _baseService.Delete(entity);
        }
    }
}
