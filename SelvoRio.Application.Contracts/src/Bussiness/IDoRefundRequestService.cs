/*
 * Refund request contract that moves a refund through reject, approve, verify and paid steps. Each
 * step takes its own request model and returns a plain ResultModel.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoRefundRequestService : IBaseApplicationService<DoRefundRequest>
{
    ResultModel Reject(RejectRequest model);
    ResultModel Approve(UpdateStatusRequest model);
    ResultModel Verify(UpdateStatusRequest model);
    ResultModel Paid(PaidRefundRequest model);

    ResultModel<List<DoRefundRequestDetail>> GetRefundDetails(SaleOrderRefundFilter filter);
    /// <summary>
    /// The refund id is nullable, so workflow settings can be requested without naming a refund.
    /// </summary>
    ResultModel<SettingWorkflowRefundDto> SettingRefund(Guid? refundId);
}
