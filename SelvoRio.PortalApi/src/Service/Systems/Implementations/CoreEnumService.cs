/*
 * Manages lookup categories (CoreEnum), keyed by Code, and their values (CoreEnumValue) through
 * the unit of work. Creating a value finds or creates its category from the request's enum code,
 * then inserts the value, and one SaveChange saves both. Reads use no-tracking queries with paging
 * done by PagedList. Deletes first check the owning category's IsAllowDeleteValue flag; when it is
 * off they do nothing but still return a result.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Service.Systems.Implementations;
public sealed class CoreEnumService : BaseApplicationService<CoreEnum>, ICoreEnumService
{
    public CoreEnumService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }
    public ResultModel<CoreEnumValue> CreateEnumValue(CreateEnumValueRequestModel model)
    {
        // The category is looked up through the tracked Table, so a newly inserted category and
        // its first value are saved together by the single SaveChange below.
        var masterData = _uow.Repository<CoreEnum>().Table.FirstOrDefault(x => x.Code == model.EnumCode.ToString());
        if (masterData == null)
        {
            masterData = new CoreEnum()
            {
                Id = Guid.NewGuid(),
                Code = model.EnumCode.ToString(),
                IsActive = true,
                Name = model.EnumCode.GetDescription(),
                CoreEnumValues = null
            };
            SetAuditFields(masterData);
            _uow.Repository<CoreEnum>().Insert(masterData);
        }

        // EnumId must be set before ToEntity so the new value links to the found or newly created
        // category.
        model.EnumId = masterData.Id;
        var entity = model.ToEntity();
        SetAuditFields(entity);
        _uow.Repository<CoreEnumValue>().Insert(entity);
        _uow.SaveChange();
        return ReturnResultModel(entity);
    }

    public ResultModel<CoreEnumValue> UpdateEnumValue(UpdateEnumValueRequestModel model)
    {
        var entity = _uow.Repository<CoreEnumValue>().GetById(model.Id);
        entity = model.UpdateEntity(entity);
        _uow.Repository<CoreEnumValue>().Update(entity);
        _uow.SaveChange();
        return ReturnResultModel(entity);
    }
    public ResultModel<PagedList<CoreEnumValue>> GetEnumValues(Application.Contracts.Bussiness.Request.GetMasterDataRequest request)
    {

        var enumData = _uow.Repository<CoreEnum>().TableNoTracking.FirstOrDefault(x => x.Code == request.EnumCode.ToString());
        if (enumData == null)
        {
            // An unknown enum code gives an empty page with the requested index and size rather
            // than an error.
            return ReturnResultModel(new PagedList<CoreEnumValue>(request.PageIndex, request.PageSize));
        }

        var query = _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.EnumId == enumData.Id);

        if (request.SelectedValues.Any())
        {
            // Selected ids get sort key 0 and the rest get 1, so selected values come first and
            // each group is ordered by Name; for example, selecting C among A, B, C gives C, A, B.
            query = query.OrderBy(x => request.SelectedValues.Contains(x.Id) ? 0 : 1).ThenBy(x => x.Name); // put selected option at beginning
        }
        else
        {
            query = query.OrderBy(x => x.Name);
        }
        if (!string.IsNullOrEmpty(request.Keyword))
        {
            // The keyword filter is added after the ordering and matches Code, Name or NameEng by
            // substring.
            query = query.Where(x => x.Code.Contains(request.Keyword) || x.Name.Contains(request.Keyword) || x.NameEng.Contains(request.Keyword));
        }
        var result = new PagedList<CoreEnumValue>(query, request.PageIndex, request.PageSize);
        // The fetched page is sorted again by Name, so the selected-first order decides which rows
        // land on the page, not their order within it; in the example above, a page of size 2
        // holds C and A but returns A, C.
        result.Items = result.Items.OrderBy(x => x.Name).ToList();
        return ReturnResultModel(result);
    }

    public ResultModel<CoreEnumValue> GetEnumValueById(Guid id)
    {
        var result = _uow.Repository<CoreEnumValue>().GetById(id);
        return ReturnResultModel(result);
    }

    public ResultModel<List<DoProvince>> GetCity()
    {
        var result = _uow.Repository<DoProvince>().Table.ToList();
        return ReturnResultModel(result);
    }

    public ResultModel DeleteEnumValue(CoreEnumValue entity)
    {
        // When the category forbids deleting values, nothing is deleted and a plain result is
        // still returned.
        if (CheckAllowToDelete(entity.Id))
        {
            var enumValueEntity = _uow.Repository<CoreEnumValue>().GetById(entity.Id);

            _uow.Repository<CoreEnumValue>().Delete(enumValueEntity);
            _uow.SaveChange();
        }

        return ReturnResultModel();
    }

    public ResultModel DeleteEnumValue(List<CoreEnumValue> entities)
    {
        // Permission is taken from the first item's category only, and the list must not be empty
        // because First throws on an empty list.
        if (CheckAllowToDelete(entities.First().Id))
        {
            var entityIds = entities.Select(x => x.Id).ToList();
            // Values are reloaded by id so the tracked entities are deleted rather than the
            // passed-in ones; ids that are not found are simply left out.
            var enumValueEntities = _uow.Repository<CoreEnumValue>().Table.Where(x => entityIds.Contains(x.Id)).ToList();
            _uow.Repository<CoreEnumValue>().Delete(enumValueEntities);
            _uow.SaveChange();
        }
        return ReturnResultModel();
    }

    /// <summary>
    /// Loads the value, then its category by EnumId, and returns that category's IsAllowDeleteValue
    /// flag.
    /// </summary>
    private bool CheckAllowToDelete(Guid enumValueId)
    {
        var enumValueEntity = _uow.Repository<CoreEnumValue>().GetById(enumValueId);
        var enumEntiy = _uow.Repository<CoreEnum>().GetById(enumValueEntity.EnumId);
        return enumEntiy.IsAllowDeleteValue;
    }
}
