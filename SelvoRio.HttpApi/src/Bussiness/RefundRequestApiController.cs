/*
 * Handles refund requests, with CRUD supplied by the generic controller. Single-record reads and
 * detail queries are gated by external-user checks from the refund service. The workflow
 * transitions (reject, approve, verify, paid) require the InternalUserAuthen policy. Each
 * transition returns the service's result model unchanged, so the status rules for the transitions
 * live in the service.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace SelvoRio.HttpApi.Bussiness
{
    public class RefundRequestApiController : ModuleApiControllerBase<DoRefundRequest>
    {
        private readonly IDoRefundRequestService _service;
        public RefundRequestApiController(ILogger<ModuleApiControllerBase<DoRefundRequest>> logger, IDoRefundRequestService service) : base(logger, service)
        {
            _service = service;
        }

        [HttpGet]
        public override ResultModel<DoRefundRequest> GetById(Guid id)
        {

            // A true result from the check short-circuits with NoPermission; the base read runs
            // only otherwise.
            if (_service.VerifyRefundDataPermissionOfExternalUser(id))
            {
                return new ResultModel<DoRefundRequest>
                {
                    Status = Common.Enums.ResultStatus.NoPermission
                };
            }
            return base.GetById(id);
        }
        [HttpGet]
        public override ResultModel<IList<DoRefundRequest>> GetAll()
        {
            // Yields a default result model without querying, so the inherited full listing is not
            // available through this controller.
            return new ResultModel<IList<DoRefundRequest>>();
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel Reject(RejectRequest model)
        {
            return _service.Reject(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel Approve(UpdateStatusRequest model)
        {
            return _service.Approve(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel Verify(UpdateStatusRequest model)
        {
            return _service.Verify(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel Paid(PaidRefundRequest model)
        {
            // Paid takes its own request type rather than the UpdateStatusRequest that Approve and
            // Verify use.
            return _service.Paid(model);
        }
        [HttpPost]
        public ResultModel<List<DoRefundRequestDetail>> GetRefundDetails(SaleOrderRefundFilter filter)
        {
            // The sale-order check runs only when the filter names a sale order. A filter without
            // SaleOrderId goes to the service with no permission check here.
            if (filter.SaleOrderId.HasValue)
            {
                if (_service.VerifyDataPermissionOfExternalUser(filter.SaleOrderId.Value))
                {
                    return new ResultModel<List<DoRefundRequestDetail>>()
                    {
                        Status = Common.Enums.ResultStatus.NoPermission
                    };
                }
            }
            return _service.GetRefundDetails(filter);
        }
        [HttpGet]
        public ResultModel<SettingWorkflowRefundDto> SettingRefund(Guid? refundId)
        {
            // The id is optional, so the service receives null when none is given.
            return _service.SettingRefund(refundId);
        }
    }
}
