/*
 * Serves master-data lists stored as CoreEnum types with CoreEnumValue entries, each list chosen
 * by a MasterDataTypeEnum code. The Create* actions stamp the code onto the request with
 * SetEnumCode and pass it to CreateEnumValue. The Get* actions assign request.EnumCode and pass it
 * to GetEnumValues for a paged result. Because the code is set on the server, any category a
 * client sends in the body is replaced by the one the action implies. Writes require the
 * InternalUserAuthen policy, while the reads here carry no Authorize attribute of their own. CRUD
 * on CoreEnum itself goes through ModuleApiControllerBase with the same service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.EntityFramework.Models;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.Common.Models;
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using System.Linq;
using System;
using SelvoRio.Common.Enums;

namespace SelvoRio.HttpApi.Systems
{
    public class CoreEnumApiController : ModuleApiControllerBase<CoreEnum>
    {
        /// <summary>
        /// Same service instance handed to base, held with its ICoreEnumService type for the
        /// enum-value methods.
        /// </summary>
        private readonly ICoreEnumService _service;

        public CoreEnumApiController(ILogger<CoreEnumApiController> logger, ICoreEnumService service) : base(logger, service)
        {
            _service = service;
        }


        /// <summary>
        /// The four overrides only add the InternalUserAuthen policy; the write itself runs in
        /// ModuleApiControllerBase.
        /// </summary>
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreEnum> Insert(CoreEnum entity)
        {
            return base.Insert(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IEnumerable<CoreEnum>> Inserts(IEnumerable<CoreEnum> entities)
        {
            return base.Inserts(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<CoreEnum> Update(CoreEnum entity)
        {
            return base.Update(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public override ResultModel<IList<CoreEnum>> Updates(IEnumerable<CoreEnum> entities)
        {
            return base.Updates(entities);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateIso(CreateEnumValueRequestModel model)
        {
            // SetEnumCode runs before CreateEnumValue, so the new value is filed under Iso
            // whatever the body carried. Each Create* action below repeats this with its own code;
            // for example, CreateVAT uses MasterDataTypeEnum.Vat and CreateShippingLines uses
            // MasterDataTypeEnum.ShippingLines.
            model.SetEnumCode(MasterDataTypeEnum.Iso);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateSOStatus(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.SOStatus);
            return _service.CreateEnumValue(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateLOP(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.LOP);
            return _service.CreateEnumValue(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateGender(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.Gender);
            return _service.CreateEnumValue(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateVAT(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.Vat);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateCurrencyUnit(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.CurrencyUnit);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateSealServiceType(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.SealServiceType);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateShippingLines(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.ShippingLines);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateIMOClass(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.IMOClass);
            return _service.CreateEnumValue(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> CreateIMOUNNumber(CreateEnumValueRequestModel model)
        {
            model.SetEnumCode(MasterDataTypeEnum.IMOUNNumber);
            return _service.CreateEnumValue(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<CoreEnumValue> UpdateEnumValue(UpdateEnumValueRequestModel model)
        {
            // Unlike the Create* actions, no enum code is set here, so the target category comes
            // only from the model as sent.
            return _service.UpdateEnumValue(model);
        }

        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetIso(GetMasterDataRequest request)
        {
            // Assigning EnumCode overwrites any value in the posted filter, so paging and
            // filtering stay within Iso. The sibling Get* actions differ only in the code they
            // assign; for example, GetVAT assigns Vat and GetLOP assigns LOP.
            request.EnumCode = MasterDataTypeEnum.Iso;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetSOStatus(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.SOStatus;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetGender(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.Gender;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetCurrencyUnit(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.CurrencyUnit;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetVAT(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.Vat;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetLOP(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.LOP;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetSealServiceType(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.SealServiceType;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetShippingLines(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.ShippingLines;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetIMOClass(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.IMOClass;
            return _service.GetEnumValues(request);
        }
        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetIMOUNNumber(GetMasterDataRequest request)
        {
            request.EnumCode = MasterDataTypeEnum.IMOUNNumber;
            return _service.GetEnumValues(request);
        }

        [HttpGet]
        public ResultModel<List<DoProvince>> GetCity()
        {
            // Returns provinces as DoProvince rather than CoreEnumValue, so this list does not go
            // through the MasterDataTypeEnum paging path.
            return _service.GetCity();
        }


        [HttpGet]
        public ResultModel<CoreEnumValue> GetEnumValueById(Guid id)
        {
            // No enum code is applied here; the lookup is by id alone.
            return _service.GetEnumValueById(id);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel DeleteEnumValue(CoreEnumValue entity)
        {
            // Deletes one value; the action below reaches the same service method name with a list
            // instead.
            return _service.DeleteEnumValue(entity);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel DeleteEnumValues(IEnumerable<CoreEnumValue> entities)
        {
            // ToList materializes the posted sequence once, so the list overload of
            // DeleteEnumValue receives a concrete List. If entities is null, ToList throws
            // ArgumentNullException before the service is reached.
            return _service.DeleteEnumValue(entities.ToList());
        }

        [HttpPost]
        public ResultModel<PagedList<CoreEnumValue>> GetCutAndPressServiceType(GetMasterDataRequest request)
        {
            // Follows the same pattern as the Get* actions above, scoped to
            // CutAndPressServiceType.
            request.EnumCode = MasterDataTypeEnum.CutAndPressServiceType;
            return _service.GetEnumValues(request);
        }
    }
}
