/*
 * Provides generic create, read, update and delete over the domain class it is given
 * (IBaseDomain<T>). Single writes return a ResultModel; batch writes return affected counts.
 * Insert and Update first stamp the audit fields by reflection, then turn the domain's
 * affected-row count into SUCCESS with the record's identity or ERROR. The batch Insert and
 * Update(IList) go record by record through the virtual single-record methods so that a derived
 * service's overrides apply, while UpdateAsync of many stamps the records and hands the whole list
 * to the domain at once. The Async variants wrap the synchronous calls in completed tasks.
 */
using Microsoft.AspNetCore.JsonPatch;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;

namespace SelvoRio.Service.Base
{
    /// <summary>The generic operations of IBaseService over the entity's domain class; writes stamp the audit fields.</summary>
    public abstract class BaseService<T> : IBaseService<T> where T : class
    {
        private readonly IBaseDomain<T> _baseDm;
        protected readonly IUserManager _userManager;

        protected BaseService(IBaseDomain<T> dm, IUserManager userManager)
        {
            _baseDm = dm;
            _userManager = userManager;
        }

        /// <summary>The signed-in user's id, Guid.Empty for a visitor.</summary>
        protected Guid CurrentUserId => _userManager.GetCurrentUserId();

        /// <summary>Sets CreatedDate/CreatedBy of a record not yet created, and UpdatedDate/UpdatedBy, where the entity has them.</summary>
        protected void SetAuditFields(T entity)
        {
            // A visitor (Guid.Empty) is written as null in CreatedBy and UpdatedBy rather than as
            // an empty Guid.
            Guid? userId = CurrentUserId == Guid.Empty ? null : CurrentUserId;
            var createdDate = entity.GetType().GetProperty("CreatedDate");
            // The created pair is set only once: a null or default(DateTime) CreatedDate counts as
            // new. A record loaded with its CreatedDate keeps it, and only its updated pair
            // changes.
            if (createdDate != null && (createdDate.GetValue(entity) == null || (createdDate.GetValue(entity) as DateTime?) == default(DateTime)))
            {
                ObjectBuilder.SetValueForObject(entity, DateTime.Now, "CreatedDate");
                ObjectBuilder.SetValueForObject(entity, userId, "CreatedBy");
            }
            // The updated pair is stamped on every save, inserts included.
            ObjectBuilder.SetValueForObject(entity, DateTime.Now, "UpdatedDate");
            ObjectBuilder.SetValueForObject(entity, userId, "UpdatedBy");
        }

        private static ResultModel Result(int recordAffected, T entity, string message)
        {
            // Zero affected rows gives ERROR with no message. Otherwise the entity's identity
            // field (FieldConstants.IdentityField) is read back into the result together with the
            // message.
            if (recordAffected == 0)
                return new ResultModel { Status = ResultStatus.ERROR, StatusName = ResultStatus.ERROR.ToString() };
            return new ResultModel(ObjectBuilder.GetValueOfObject<Guid>(entity, FieldConstants.IdentityField), ResultStatus.SUCCESS, new[] { message }, null);
        }

        public virtual ResultModel Insert(T entity)
        {
            SetAuditFields(entity);
            return Result(_baseDm.Insert(entity), entity, "COMMON.MESSAGE_ADD_SUCCESS");
        }

        /// <summary>Each record through Insert(T), so a service's or domain class's rules for one record (hashes, slugs, cache) hold for many; the records inserted.</summary>
        public virtual int Insert(IEnumerable<T> entities)
        {
            // ToList fixes the sequence so a lazy source is enumerated once. The result counts
            // successes: three records with one rejected give 2.
            return entities.ToList().Count(entity => Insert(entity).Status == ResultStatus.SUCCESS);
        }

        public virtual Task<ResultModel> InsertAsync(T entity) => Task.FromResult(Insert(entity));

        public virtual Task<int> InsertAsync(IEnumerable<T> entities) => Task.FromResult(Insert(entities));

        public virtual void Patch(T entity, JsonPatchDocument<T> patchDto)
        {
            // The patch is applied in memory, then the virtual Update runs, so a derived service's
            // validation and hashing see the patched values.
            patchDto.ApplyTo(entity);
            Update(entity);
        }

        public virtual ResultModel Update(T entity)
        {
            SetAuditFields(entity);
            return Result(_baseDm.Update(entity), entity, "COMMON.MESSAGE_UPDATE_SUCCESS");
        }

        public virtual Task<ResultModel> UpdateAsync(T entity) => Task.FromResult(Update(entity));

        public virtual Task<int> UpdateAsync(IEnumerable<T> entities)
        {
            // Unlike Update(IList), this stamps every record and hands the list to the domain in
            // one call, so overrides of Update(T) do not run. The count returned is the domain's.
            var list = entities.ToList();
            list.ForEach(SetAuditFields);
            return Task.FromResult(_baseDm.Update(list));
        }

        /// <summary>Each record through Update(T), as Insert does; the first result that is not a success, if any.</summary>
        public virtual ResultModel Update(IList<T> entities)
        {
            // ToList makes every update run before the first failure is picked. Without it,
            // FirstOrDefault would stop at the first failed record and skip the rest.
            var failed = entities.Select(Update).ToList().FirstOrDefault(r => r.Status != ResultStatus.SUCCESS);
            return failed ?? new ResultModel(ResultStatus.SUCCESS, null, new[] { "COMMON.MESSAGE_UPDATE_SUCCESS" });
        }

        /// <summary>
        /// Deletes go straight to the domain without audit stamping.
        /// </summary>
        public virtual int Delete(T entity) => _baseDm.Delete(entity);

        public virtual int Delete(IEnumerable<T> entities) => _baseDm.Delete(entities);

        public virtual T GetById(Guid id) => _baseDm.GetById(id);

        public virtual Task<T> GetByIdAsync(Guid id) => Task.FromResult(GetById(id));

        public virtual IList<T> GetAll() => _baseDm.GetAll();

        public virtual Task<IList<T>> GetAllAsync() => Task.FromResult(GetAll());

        public virtual Task<int> DeleteAsync(T entity) => Task.FromResult(Delete(entity));

        public virtual Task<int> DeleteAsync(IEnumerable<T> entities) => Task.FromResult(Delete(entities));
    }
}
