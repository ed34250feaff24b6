using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace SelvoRio.Application.Bussiness
{
    /// <summary>
    /// Refund requests of the money received on sale orders flagged for a refund: sent by the customer
    /// or by staff, verified or rejected by the gate, approved, rejected or paid by finance. The Paid
    /// step records the refund expense.
    /// </summary>
    public sealed class DoRefundRequestService : BaseApplicationService<DoRefundRequest>, IDoRefundRequestService
    {
        private readonly IMailService _mailservice;
        private readonly ICoreConfigService _coreConfigService;

        public DoRefundRequestService(IUnitOfWork uow, IUserManager userManager, IMailService mailservice, ICoreConfigService coreConfigService) : base(uow, userManager)
        {
            _mailservice = mailservice;
            _coreConfigService = coreConfigService;
        }

        /// <summary>
        /// The request with its expenses and its details, each with its SO number and invoice; no
        /// data for an unknown id.
        /// </summary>
        public override ResultModel<DoRefundRequest> GetById(Guid id)
        {
            var refund = _uow.Repository<DoRefundRequest>().TableNoTracking
                .Include(x => x.DoRefundRequestDetails)
                .Include(x => x.DoRefundRequestExpenses)
                .FirstOrDefault(x => x.Id == id);
            if (refund != null)
            {
                FillSaleOrderInfo(refund.DoRefundRequestDetails.ToList());
            }
            return ReturnResultModel(refund);
        }

        /// <summary>
        /// A new request for the sale orders of its details: the details, their amounts and the
        /// customer come from the sale orders still to be refunded, the code from
        /// sp_GenerateRefundRequestCode. Mails the customer and the terminal.
        /// </summary>
        public override ResultModel<DoRefundRequest> Insert(DoRefundRequest entity)
        {
            var saleOrderIds = (entity.DoRefundRequestDetails ?? new List<DoRefundRequestDetail>()).Select(x => x.SaleOrderId).Distinct().ToArray();
            var refundDetails = GetRefundDetails(new SaleOrderRefundFilter { SelectedIds = saleOrderIds });
            if (refundDetails.Status == ResultStatus.NoPermission)
            {
                return ReturnResultModel<DoRefundRequest>(ResultStatus.NoPermission, null, null);
            }

            // Every sale order must still have money to refund, and one request is for one customer.
            var details = refundDetails.Data;
            var saleOrders = _uow.Repository<DoSaleOrder>().Table.Where(x => saleOrderIds.Contains(x.Id)).ToList();
            if (details.Count == 0 || details.Count != saleOrderIds.Length || saleOrders.Select(x => x.CustomerId).Distinct().Count() != 1)
            {
                return ReturnResultModel(ResultStatus.INVALID, entity, "The sale orders have no money to refund in one request.");
            }

            foreach (var detail in details)
            {
                detail.Description = entity.DoRefundRequestDetails.First(x => x.SaleOrderId == detail.SaleOrderId).Description;
            }
            entity.DoRefundRequestDetails = details;
            // Expenses are recorded by the Paid step only.
            entity.DoRefundRequestExpenses = new List<DoRefundRequestExpense>();
            entity.Code = _uow.DbContext.Procedures.sp_GenerateRefundRequestCodeAsync().GetAwaiter().GetResult().First().Code;
            entity.CustomerId = saleOrders.First().CustomerId;
            entity.StatusId = GetRefundStatusId(RefundRequestStatusEnum.New);
            entity.TotalAmount = details.Sum(x => x.RefundAmount);
            entity.RejectReason = null;

            // The sale orders leave the list to refund; saved together with the request.
            foreach (var saleOrder in saleOrders)
            {
                saleOrder.IsCreatedRefundRequest = true;
            }

            var result = base.Insert(entity);
            if (result.Status != ResultStatus.SUCCESS)
            {
                return result;
            }

            var sytemLog = this.CurrentUser.Name + " đã tạo yêu cầu hoàn tiền " + entity.Code;
            SytemLog(entity.Id, SytemLogTypeEnum.RefundRequest, SytemLogActionEnum.Add, GetRefundStatusName(entity.StatusId), sytemLog);

            SendMailForRefundRequest(entity.Id, MailTemplateConstants.TemplateCreateRefundRequestToCustomer, true, "Chờ xác nhận").GetAwaiter().GetResult();
            SendMailForRefundRequest(entity.Id, MailTemplateConstants.TemplateCreateRefundRequestToBriladex, false, "Chờ xác nhận").GetAwaiter().GetResult();
            return result;
        }

        /// <summary>
        /// Gate or finance rejects a new or verified request with its reason; its sale orders may be
        /// requested again. Mails the customer.
        /// </summary>
        public ResultModel Reject(RejectRequest model)
        {
            var record = GetRefundInStatus(model.RecordId, RefundRequestStatusEnum.New, RefundRequestStatusEnum.Verified);
            if (record == null)
            {
                return ReturnResultModel(ResultStatus.INVALID, new string[] { InvalidStatusMessage });
            }

            record.StatusId = GetRefundStatusId(RefundRequestStatusEnum.Rejected);
            record.RejectReason = model.Reason;
            SetAuditFields(record);
            var saleOrderIds = record.DoRefundRequestDetails.Select(x => x.SaleOrderId).ToList();
            foreach (var saleOrder in _uow.Repository<DoSaleOrder>().Table.Where(x => saleOrderIds.Contains(x.Id)).ToList())
            {
                saleOrder.IsCreatedRefundRequest = false;
            }
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã từ chối yêu cầu hoàn tiền với lý do: " + model.Reason;
            SytemLog(record.Id, SytemLogTypeEnum.RefundRequest, SytemLogActionEnum.UPDATE, GetRefundStatusName(record.StatusId), sytemLog);

            SendMailForRefundRequest(record.Id, MailTemplateConstants.TemplateRejectRefundRequest, true, "Bị từ chối, lí do: " + model.Reason).GetAwaiter().GetResult();
            return ReturnResultModel();
        }

        /// <summary>
        /// Finance approves a verified request.
        /// </summary>
        public ResultModel Approve(UpdateStatusRequest model)
        {
            return MoveStatus(model.RecordId, RefundRequestStatusEnum.Verified, RefundRequestStatusEnum.Approved, " đã duyệt yêu cầu hoàn tiền");
        }

        /// <summary>
        /// The gate verifies a new request.
        /// </summary>
        public ResultModel Verify(UpdateStatusRequest model)
        {
            return MoveStatus(model.RecordId, RefundRequestStatusEnum.New, RefundRequestStatusEnum.Verified, " đã xác nhận yêu cầu hoàn tiền");
        }

        /// <summary>
        /// Finance pays an approved request: the expense of its total amount is recorded with its
        /// date (today when none is given), a code from sp_GenerateExpenseCode and the way it was paid.
        /// </summary>
        public ResultModel Paid(PaidRefundRequest model)
        {
            var record = GetRefundInStatus(model.RecordId, RefundRequestStatusEnum.Approved);
            if (record == null)
            {
                return ReturnResultModel(ResultStatus.INVALID, new string[] { InvalidStatusMessage });
            }

            var expense = new DoRefundRequestExpense
            {
                RefundRequestId = record.Id,
                Code = _uow.DbContext.Procedures.sp_GenerateExpenseCodeAsync().GetAwaiter().GetResult().First().Code,
                Amount = record.TotalAmount.GetValueOrDefault(),
                ExpenseDate = model.ExpenseDate == default ? DateTime.Now : model.ExpenseDate,
                IsPaymentOnline = model.IsPaymentOnline
            };
            SetAuditFields(expense);
            _uow.Repository<DoRefundRequestExpense>().Insert(expense);

            record.StatusId = GetRefundStatusId(RefundRequestStatusEnum.Paid);
            SetAuditFields(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã chi hoàn tiền " + expense.Code + (model.IsPaymentOnline ? " (trực tuyến)" : " (thủ công)");
            SytemLog(record.Id, SytemLogTypeEnum.RefundRequest, SytemLogActionEnum.UPDATE, GetRefundStatusName(record.StatusId), sytemLog);
            return ReturnResultModel();
        }

        /// <summary>
        /// The refundable lines of one sale order or of the selected sale orders: those flagged for
        /// a refund with no request yet, with the amount to refund, SO number and first invoice. An
        /// external user is refused another customer's sale order.
        /// </summary>
        public ResultModel<List<DoRefundRequestDetail>> GetRefundDetails(SaleOrderRefundFilter filter)
        {
            var saleOrderIds = filter.SaleOrderId.HasValue ? new[] { filter.SaleOrderId.Value } : filter.SelectedIds ?? Array.Empty<Guid>();
            if (saleOrderIds.Any(VerifyDataPermissionOfExternalUser))
            {
                return ReturnResultModel<List<DoRefundRequestDetail>>(ResultStatus.NoPermission, null, null);
            }

            var details = _uow.Repository<DoSaleOrder>().TableNoTracking
                .Where(x => saleOrderIds.Contains(x.Id) && x.IsNeedCreateRefundRequest == true && x.IsCreatedRefundRequest != true && x.RefundRequestAmount > 0)
                .OrderBy(x => x.Code)
                .Select(x => new DoRefundRequestDetail { SaleOrderId = x.Id, RefundAmount = x.RefundRequestAmount })
                .ToList();
            FillSaleOrderInfo(details);
            return ReturnResultModel(details);
        }

        /// <summary>
        /// The buttons the signed-in user may press: anyone may send a new request; on a stored one
        /// only staff act, the gate on a new request, finance on a verified or approved one. An
        /// external user is refused another customer's request.
        /// </summary>
        public ResultModel<SettingWorkflowRefundDto> SettingRefund(Guid? refundId)
        {
            var result = new SettingWorkflowRefundDto();
            if (!refundId.HasValue)
            {
                result.BtnSendRequest = new SettingBtnDto()
                {
                    Label = $"REFUND_BUTTON.SEND_REQUEST",
                    Color = "#0275d8",
                    Icon = "send"
                };
                return ReturnResultModel(result);
            }

            if (VerifyRefundDataPermissionOfExternalUser(refundId.Value))
            {
                return ReturnResultModel<SettingWorkflowRefundDto>(ResultStatus.NoPermission, null, null);
            }

            var refund = _uow.Repository<DoRefundRequest>().TableNoTracking.FirstOrDefault(x => x.Id == refundId.Value);
            var status = refund == null ? null : GetRefundStatus(refund.StatusId);
            if (status == null)
            {
                return ReturnResultModel<SettingWorkflowRefundDto>(ResultStatus.INVALID, null, null);
            }
            result.Status = status.ToString();

            if (!CurrentUser.IsExternal)
            {
                if (status == RefundRequestStatusEnum.New)
                {
                    result.BtnGateVerify = new SettingBtnDto()
                    {
                        Label = $"REFUND_BUTTON.GATE.VERIFY",
                        Color = "#0275d8",
                        Icon = "verified"
                    };
                    result.BtnGateReject = new SettingBtnDto()
                    {
                        Label = $"REFUND_BUTTON.GATE.REJECT",
                        Color = "#d9534f",
                        Icon = "close",
                        TitlePopup = "Reason Reject"
                    };
                }

                if (status == RefundRequestStatusEnum.Verified)
                {
                    result.BtnFinApprove = new SettingBtnDto()
                    {
                        Label = $"REFUND_BUTTON.FIN.APPROVE",
                        Color = "#f0ad4e",
                        Icon = "done"
                    };
                    result.BtnFinReject = new SettingBtnDto()
                    {
                        Label = $"REFUND_BUTTON.FIN.REJECT",
                        Color = "#d9534f",
                        Icon = "close",
                        TitlePopup = "Reason Reject"
                    };
                }

                if (status == RefundRequestStatusEnum.Approved)
                {
                    result.BtnFinPaid = new SettingBtnDto()
                    {
                        Label = $"REFUND_BUTTON.FIN.PAID",
                        Color = "#5cb85c",
                        Icon = "payments",
                        TitlePopup = "Paid"
                    };
                }
            }

            return ReturnResultModel(result);
        }

        #region Status

        private const string InvalidStatusMessage = "The refund request is not in a status for this step.";

        private ResultModel MoveStatus(Guid id, RefundRequestStatusEnum fromStatus, RefundRequestStatusEnum toStatus, string action)
        {
            var record = GetRefundInStatus(id, fromStatus);
            if (record == null)
            {
                return ReturnResultModel(ResultStatus.INVALID, new string[] { InvalidStatusMessage });
            }

            record.StatusId = GetRefundStatusId(toStatus);
            SetAuditFields(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + action;
            SytemLog(record.Id, SytemLogTypeEnum.RefundRequest, SytemLogActionEnum.UPDATE, GetRefundStatusName(record.StatusId), sytemLog);
            return ReturnResultModel();
        }

        /// <summary>
        /// The tracked request with its details when it is in one of the statuses, otherwise null.
        /// </summary>
        private DoRefundRequest GetRefundInStatus(Guid id, params RefundRequestStatusEnum[] statuses)
        {
            var record = _uow.Repository<DoRefundRequest>().Table.Include(x => x.DoRefundRequestDetails).FirstOrDefault(x => x.Id == id);
            if (record == null)
            {
                return null;
            }
            var status = GetRefundStatus(record.StatusId);
            return status.HasValue && statuses.Contains(status.Value) ? record : null;
        }

        private Guid GetRefundStatusId(RefundRequestStatusEnum status)
        {
            // Status ids are resolved through the master-data enum RefundRequestStatus, whose value
            // rows are keyed by the numeric enum value as a string.
            var enumId = _uow.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.RefundRequestStatus.ToString()).Id;
            var statusCode = ((int)status).ToString();
            return _uow.Repository<CoreEnumValue>().TableNoTracking.First(x => x.Code == statusCode && x.EnumId == enumId).Id;
        }

        private RefundRequestStatusEnum? GetRefundStatus(Guid statusId)
        {
            var code = _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.Id == statusId).Select(x => x.Code).FirstOrDefault();
            return int.TryParse(code, out var value) ? (RefundRequestStatusEnum)value : null;
        }

        private string GetRefundStatusName(Guid statusId)
        {
            return _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.Id == statusId).Select(x => x.Name).FirstOrDefault();
        }

        /// <summary>
        /// Fills SONo, InvoiceNo and InvoiceDate of each detail from its sale order and the first
        /// invoice that is not for a credit note.
        /// </summary>
        private void FillSaleOrderInfo(List<DoRefundRequestDetail> details)
        {
            var saleOrderIds = details.Select(x => x.SaleOrderId).ToList();
            var saleOrders = _uow.Repository<DoSaleOrder>().TableNoTracking
                .Include(x => x.DoSaleOrderInvoices)
                .Where(x => saleOrderIds.Contains(x.Id))
                .ToList();
            foreach (var detail in details)
            {
                var saleOrder = saleOrders.First(x => x.Id == detail.SaleOrderId);
                var invoice = saleOrder.DoSaleOrderInvoices.Where(x => !x.IsForCreditNote).OrderBy(x => x.CreatedDate).FirstOrDefault();
                detail.SONo = saleOrder.Code;
                detail.InvoiceNo = invoice?.InvoiceNo;
                detail.InvoiceDate = invoice?.InvoiceDate;
            }
        }

        #endregion

        #region Send Email

        /// <summary>
        /// Mails the request by the template of the code to the template's terminal addresses, and
        /// to the customer when toCustomer; the status text goes into the detail table.
        /// </summary>
        private async Task SendMailForRefundRequest(Guid refundId, string templateCode, bool toCustomer, string statusName)
        {
            var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == templateCode);
            var refund = _uow.Repository<DoRefundRequest>().TableNoTracking
                .Include(x => x.Customer)
                .Include(x => x.DoRefundRequestDetails)
                .First(x => x.Id == refundId);
            var details = refund.DoRefundRequestDetails.ToList();
            FillSaleOrderInfo(details);
            details = details.OrderBy(x => x.SONo).ToList();

            var replacementValues = GetReplacementValues(refund, details, statusName);
            var data = new MailData
            {
                To = GetMailList(toCustomer ? refund.Customer.Email : null, mailTemplate.Ssitemail),
                Body = ReplaceMailBody(replacementValues, mailTemplate.MailContent),
                Subject = ReplaceMailBody(replacementValues, mailTemplate.MailSubject)
            };
            if (data.To.Count > 0)
            {
                await SendMailAsync(data);
            }
        }

        private async Task SendMailAsync(MailData mailData)
        {
            mailData.Cc = GetMailList(_coreConfigService.GetAppConfig().EMAIL_CC);
            await _mailservice.SendAsync(mailData);
        }

        /// <summary>
        /// The addresses of the lists, each list separated by ';'; empty lists are left out.
        /// </summary>
        private static List<string> GetMailList(params string[] mailLists)
        {
            return mailLists.Where(x => !string.IsNullOrWhiteSpace(x))
                .SelectMany(x => x.Split(';'))
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();
        }

        private static List<MailTemplateReplacementValue> GetReplacementValues(DoRefundRequest refund, List<DoRefundRequestDetail> details, string statusName)
        {
            var time = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            var soNumbers = string.Join(", ", details.Select(x => x.SONo));
            var invoiceNumbers = string.Join(", ", details.Select(x => x.InvoiceNo).Where(x => !string.IsNullOrEmpty(x)).Distinct());
            var statusNameHtml = WebUtility.HtmlEncode(statusName);

            var tableText = $"<p>Mã yêu cầu hoàn tiền: {WebUtility.HtmlEncode(refund.Code)}</p>"
                + "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tbody>"
                + "<tr><th>Số SO</th><th>Số hóa đơn</th><th>Ngày hóa đơn</th><th>Số tiền hoàn</th><th>Tình trạng</th></tr>";
            foreach (var detail in details)
            {
                tableText += $"<tr><td>{WebUtility.HtmlEncode(detail.SONo)}</td><td>{WebUtility.HtmlEncode(detail.InvoiceNo)}</td><td>{detail.InvoiceDate?.ToString("dd/MM/yyyy")}</td>"
                    + $"<td style=\"text-align: right;\">{detail.RefundAmount.GetValueOrDefault():n0}</td><td>{statusNameHtml}</td></tr>";
            }
            tableText += $"<tr><td colspan=\"3\" style=\"text-align: right;\">Tổng cộng</td><td style=\"text-align: right;\">{refund.TotalAmount.GetValueOrDefault():n0}</td><td></td></tr></tbody></table>";

            return new List<MailTemplateReplacementValue>
            {
                new MailTemplateReplacementValue(MailTemplateConstants.SONumber, WebUtility.HtmlEncode(soNumbers)),
                new MailTemplateReplacementValue(MailTemplateConstants.SONumberSubject, soNumbers),
                new MailTemplateReplacementValue(MailTemplateConstants.RefundAmount, $"{refund.TotalAmount.GetValueOrDefault():n0}"),
                new MailTemplateReplacementValue(MailTemplateConstants.InvoiceNumber, WebUtility.HtmlEncode(invoiceNumbers)),
                new MailTemplateReplacementValue(MailTemplateConstants.CurrentFullDateTime, time),
                new MailTemplateReplacementValue(MailTemplateConstants.SODetailTable, tableText),
            };
        }

        #endregion
    }
}
