/*
 * Enum contract whose managed entity is CoreEnum, while most members work on CoreEnumValue. Create
 * and update take their own request models, values come back paged for a GetMasterDataRequest, and
 * single and list deletes mirror the shared Delete. GetCity returns provinces.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Application.Contracts.Base;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreEnumService : IBaseApplicationService<CoreEnum>
{
    ResultModel<CoreEnumValue> CreateEnumValue(CreateEnumValueRequestModel model);
    ResultModel<CoreEnumValue> UpdateEnumValue(UpdateEnumValueRequestModel model);
    ResultModel<PagedList<CoreEnumValue>> GetEnumValues(GetMasterDataRequest request);
    ResultModel<List<DoProvince>> GetCity();

    ResultModel<CoreEnumValue> GetEnumValueById(Guid id);

    ResultModel DeleteEnumValue(CoreEnumValue entity);

    ResultModel DeleteEnumValue(List<CoreEnumValue> entities);
}
