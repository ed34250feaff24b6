using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Common.Specification;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Base;

/// <summary>
/// The reads and writes of one entity through the unit of work, each save ending in SaveChange, with
/// the audit fields set from the signed-in user and the checks that keep an external user to his
/// customer's records.
/// </summary>
public abstract class BaseApplicationService<T> : IBaseApplicationService<T> where T : class
{
    protected readonly IUnitOfWork _uow;
    protected readonly IUserManager _userManager;

    protected BaseApplicationService(IUnitOfWork uow, IUserManager userManager)
    {
        _uow = uow;
        _userManager = userManager;
    }

    /// <summary>The signed-in user's id, Guid.Empty for a visitor.</summary>
    protected Guid CurrentUserId => _userManager.GetCurrentUserId();

    /// <summary>The signed-in CoreUser with its roles and credentials, tracked by this request's unit of work.</summary>
    protected CoreUser CurrentUser => _userManager.GetCurrentUser();

    public virtual ResultModel<T> GetById(Guid id)
    {
        return ReturnResultModel(_uow.Repository<T>().GetById(id));
    }

    public virtual Task<ResultModel<T>> GetByIdAsync(Guid id) => Task.FromResult(GetById(id));

    public virtual ResultModel<IList<T>> GetAll()
    {
        return ReturnResultModel<IList<T>>(_uow.Repository<T>().TableNoTracking.ToList());
    }

    public virtual Task<ResultModel<IList<T>>> GetAllAsync() => Task.FromResult(GetAll());

    public virtual ResultModel<T> Insert(T entity)
    {
        var messages = ValidateBeForSave(entity);
        if (messages?.Length > 0)
            return new ResultModel<T>(ResultStatus.INVALID, entity, messages);
        SetAuditFields(entity);
        _uow.Repository<T>().Insert(entity);
        if (_uow.SaveChange() == 0)
            return new ResultModel<T>(ResultStatus.FAIL, entity, null);
        return new ResultModel<T>(ResultStatus.SUCCESS, entity, new[] { "COMMON.MESSAGE_ADD_SUCCESS" }) { RecordId = IdOf(entity) };
    }

    public virtual Task<ResultModel<T>> InsertAsync(T entity) => Task.FromResult(Insert(entity));

    /// <summary>Each entity goes through Insert(T), so the rules of a subclass hold for a batch too.</summary>
    public virtual ResultModel<IEnumerable<T>> Insert(IEnumerable<T> entities)
    {
        var results = entities.Select(Insert).ToList();
        var failed = results.FirstOrDefault(r => r.Status != ResultStatus.SUCCESS);
        return new ResultModel<IEnumerable<T>>(failed?.Status ?? ResultStatus.SUCCESS, results.Select(r => r.Data).ToList(), results.SelectMany(r => r.Messages ?? Array.Empty<string>()).Distinct().ToArray());
    }

    public virtual Task<ResultModel<IEnumerable<T>>> InsertAsync(IEnumerable<T> entities) => Task.FromResult(Insert(entities));

    public virtual ResultModel<T> Update(T entity)
    {
        var messages = ValidateBeForSave(entity);
        if (messages?.Length > 0)
            return new ResultModel<T>(ResultStatus.INVALID, entity, messages);
        SetAuditFields(entity);
        // Only the entity itself: a subclass saves the child rows it keeps in step.
        _uow.DbContext.Entry(entity).State = EntityState.Modified;
        KeepCreationFields(entity);
        if (_uow.SaveChange() == 0)
            return new ResultModel<T>(ResultStatus.FAIL, entity, null);
        return new ResultModel<T>(ResultStatus.SUCCESS, entity, new[] { "COMMON.MESSAGE_UPDATE_SUCCESS" }) { RecordId = IdOf(entity) };
    }

    public virtual Task<ResultModel<T>> UpdateAsync(T entity) => Task.FromResult(Update(entity));

    /// <summary>Each entity goes through Update(T), so the rules of a subclass hold for a batch too.</summary>
    public virtual ResultModel<IList<T>> Update(IList<T> entities)
    {
        var results = entities.Select(Update).ToList();
        var failed = results.FirstOrDefault(r => r.Status != ResultStatus.SUCCESS);
        return new ResultModel<IList<T>>(failed?.Status ?? ResultStatus.SUCCESS, results.Select(r => r.Data).ToList(), results.SelectMany(r => r.Messages ?? Array.Empty<string>()).Distinct().ToArray());
    }

    public virtual Task<ResultModel<IList<T>>> UpdateAsync(IList<T> entities) => Task.FromResult(Update(entities));

    public virtual ResultModel Delete(T entity)
    {
        _uow.Repository<T>().Delete(entity);
        if (_uow.SaveChange() == 0)
            return ReturnResultModel(ResultStatus.FAIL);
        return new ResultModel(ResultStatus.SUCCESS, null, new[] { "COMMON.MESSAGE_DELETE_SUCCESS" }) { RecordId = IdOf(entity) };
    }

    public virtual Task<ResultModel> DeleteAsync(T entity) => Task.FromResult(Delete(entity));

    public virtual ResultModel Delete(IEnumerable<T> entities)
    {
        _uow.Repository<T>().Delete(entities);
        if (_uow.SaveChange() == 0)
            return ReturnResultModel(ResultStatus.FAIL);
        return new ResultModel(ResultStatus.SUCCESS, null, new[] { "COMMON.MESSAGE_DELETE_SUCCESS" });
    }

    public virtual Task<ResultModel> DeleteAsync(IEnumerable<T> entities) => Task.FromResult(Delete(entities));

    /// <summary>The messages that stop a save; none by default.</summary>
    public virtual string[] ValidateBeForSave(T entity)
    {
        return Array.Empty<string>();
    }

    // The Verify* checks answer true when the signed-in user is external and the record (or the sale
    // order, refund or user it belongs to) is not his customer's: the caller then refuses.

    public bool VerifyDataPermissionOfExternalUser(Guid id)
    {
        return IsRefusedToExternalUser(customerId => _uow.Repository<DoSaleOrder>().TableNoTracking.Any(x => x.Id == id && x.CustomerId == customerId));
    }

    public bool VerifyRefundDataPermissionOfExternalUser(Guid id)
    {
        return IsRefusedToExternalUser(customerId => _uow.Repository<DoRefundRequest>().TableNoTracking.Any(x => x.Id == id && x.CustomerId == customerId));
    }

    public bool VerifyReceiptDataPermissionOfExternalUser(Guid id)
    {
        return IsRefusedToExternalUser(customerId => _uow.Repository<DoSaleOrderReceiption>().TableNoTracking.Any(x => x.Id == id && x.SaleOrder.CustomerId == customerId));
    }

    public bool VerifyExpenseDataPermissionOfExternalUser(Guid id)
    {
        return IsRefusedToExternalUser(customerId => _uow.Repository<DoRefundRequestExpense>().TableNoTracking.Any(x => x.Id == id && x.RefundRequest.CustomerId == customerId));
    }

    public bool VerifyUserDataPermissionOfExternalUser(Guid id)
    {
        return IsRefusedToExternalUser(customerId => _uow.Repository<CoreUser>().TableNoTracking.Any(x => x.Id == id && x.CustomerId == customerId));
    }

    private bool IsRefusedToExternalUser(Func<Guid, bool> isOfCustomer)
    {
        var user = CurrentUser;
        if (user == null || !user.IsExternal)
            return false;
        return !user.CustomerId.HasValue || !isOfCustomer(user.CustomerId.Value);
    }

    /// <summary>Sets UpdatedBy/UpdatedDate, and CreatedBy/CreatedDate where not set yet, on any entity or model that has them.</summary>
    protected void SetAuditFields(object entity)
    {
        if (entity == null)
            return;
        var now = DateTime.Now;
        Guid? userId = CurrentUserId == Guid.Empty ? null : CurrentUserId;
        var type = entity.GetType();
        var createdDate = type.GetProperty("CreatedDate");
        if (createdDate != null && createdDate.GetValue(entity) is null or DateTime { Ticks: 0 })
        {
            createdDate.SetValue(entity, now);
            SetIfPresent(entity, "CreatedBy", userId);
        }
        SetIfPresent(entity, "UpdatedDate", now);
        SetIfPresent(entity, "UpdatedBy", userId);
    }

    private static void SetIfPresent(object entity, string name, object value)
    {
        var property = entity.GetType().GetProperty(name);
        if (property != null && property.CanWrite && (value != null || Nullable.GetUnderlyingType(property.PropertyType) != null || !property.PropertyType.IsValueType))
            property.SetValue(entity, value);
    }

    // An update from a client need not carry the creation fields: the stored ones stay.
    private void KeepCreationFields(T entity)
    {
        var entry = _uow.DbContext.Entry(entity);
        foreach (var name in new[] { "CreatedBy", "CreatedDate" })
        {
            var property = entry.Metadata.FindProperty(name);
            if (property != null)
                entry.Property(name).IsModified = false;
        }
    }

    private static Guid IdOf(object entity)
    {
        return entity is IEntity<Guid> withId ? withId.Id : entity?.GetType().GetProperty("Id")?.GetValue(entity) as Guid? ?? Guid.Empty;
    }

    /// <summary>
    /// Makes the stored detail rows under the predicate the given ones: rows no longer given are
    /// deleted, given rows already stored are updated, the others inserted.
    /// </summary>
    protected void UpdateDetailData<TDetail>(List<TDetail> details, Expression<Func<TDetail, bool>> predicate) where TDetail : class, IEntity<Guid>
    {
        var repository = _uow.Repository<TDetail>();
        var storedIds = repository.TableNoTracking.Where(predicate).Select(x => x.Id).ToList();
        var givenIds = details.Select(x => x.Id).ToList();
        var deletedIds = storedIds.Where(id => !givenIds.Contains(id)).ToList();
        repository.Delete(repository.TableNoTracking.Where(x => deletedIds.Contains(x.Id)).ToList());
        foreach (var detail in details)
        {
            SetAuditFields(detail);
            if (storedIds.Contains(detail.Id))
                repository.Update(detail);
            else
                repository.Insert(detail);
        }
    }

    /// <summary>Writes one history row of an object and saves it.</summary>
    protected void SytemLog(Guid objectId, SytemLogTypeEnum type, SytemLogActionEnum action, string state, string content)
    {
        var log = new DoSystemLog { Id = Guid.NewGuid(), ObjectId = objectId, Type = (int)type, Action = (int)action, State = state, Content = content };
        SetAuditFields(log);
        _uow.Repository<DoSystemLog>().Insert(log);
        _uow.SaveChange();
    }

    /// <summary>A mail template with each placeholder replaced by its value.</summary>
    protected static string ReplaceMailBody(List<MailTemplateReplacementValue> values, string template)
    {
        return values.Aggregate(template ?? string.Empty, (text, value) => text.Replace(value.ReplacementText, value.Value ?? string.Empty));
    }

    protected ResultModel ReturnResultModel()
    {
        return ReturnResultModel(ResultStatus.SUCCESS);
    }

    protected ResultModel ReturnResultModel(ResultStatus status)
    {
        return new ResultModel(status, null, null);
    }

    protected ResultModel ReturnResultModel(ResultStatus status, string[] messages)
    {
        return new ResultModel(status, null, messages);
    }

    protected ResultModel ReturnResultModel(ResultStatus status, object data, string message)
    {
        return new ResultModel(status, data, message == null ? null : new[] { message });
    }

    protected ResultModel<TData> ReturnResultModel<TData>(TData data)
    {
        return new ResultModel<TData>(ResultStatus.SUCCESS, data, null);
    }

    protected ResultModel<TData> ReturnResultModel<TData>(ResultStatus status, TData data, string message)
    {
        return new ResultModel<TData>(status, data, message == null ? null : new[] { message });
    }
}
