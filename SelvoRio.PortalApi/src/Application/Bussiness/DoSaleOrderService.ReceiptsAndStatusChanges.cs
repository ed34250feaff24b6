/*
 * Handles deletion of sale orders, creation and re-sending of payment receipts to D365, and moves
 * orders between statuses such as cancel, reject, verify, paid and request-info. Receipt creation
 * generates a code through a stored procedure, sends the receipt to D365, records whether D365
 * returned a journal number, saves it, and then checks whether the order is now paid. The status
 * methods load the order, set StatusId from GetSOStatusId, call Update and SaveChange, and write a
 * system log holding the new status name. RequestCancel and RequestInfo store PreviousStatusId,
 * and Reject and CompleteRequestInfo restore it, falling back to CREATE when it is null.
 */
using System;
using System.Collections.Generic;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.EntityFramework.Models;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Models;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.Data.SqlClient;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.Application.Contracts.Base;
using QRCoder;
using System.Drawing.Imaging;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        public override ResultModel Delete(DoSaleOrder entity)
        {
            var paidStatusId = GetSOStatusId(Status.PAID);
            // The order is reloaded by id, so the check uses the stored status and not the one on
            // the passed entity; Single throws when no order matches.
            var saleOerder = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == entity.Id);

            if (saleOerder.StatusId != paidStatusId)
            {
                // Removal on D365 is called before the local delete, so it is attempted even if
                // base.Delete then fails.
                DeleteSaleOrderOnD365(saleOerder);
                return base.Delete(entity);
            }
            else
            {
                return ReturnResultModel(ResultStatus.HAS_REFERRENCE, new string[] { "You cannot delete this data!" });
            }
        }

        public async Task<ResultModel<DoSaleOrderReceiption>> CreateReceiptAsync(DoSaleOrderReceiption entity)
        {
            var resultModel = new ResultModel<DoSaleOrderReceiption>();

            // First throws when the order id does not exist, before any code is generated or D365
            // is called.
            var saleOrder = _uow.Repository<DoSaleOrder>().Table
                .Include(x => x.DoSaleOrderInvoiceInformations)
                .First(x => x.Id == entity.SaleOrderId);

            // Each receipt gets a fresh lowercase GUID, which is passed to D365 with the receipt.
            entity.IntegrationKey = Guid.NewGuid().ToString().ToLower();
            // The stored procedure builds the receipt code from the order's SaleId; only the first
            // returned row is used, and First throws if none comes back.
            entity.ReceiptCode = (await _uow.DbContext.Procedures.sp_GenerateReceiptCodeAsync(saleOrder.SaleId)).First().Code;
            entity.ReceiptDate = GetPaymentDate(entity);

            var customer = _uow.Repository<DoCustomer>().Table.First(x => x.Id == saleOrder.CustomerId);

            // The flag passed to D365 is true only for the EWALLET payment method.
            var isEwalletMethod = entity.PaymentMethod == (int)PaymentMethodEnum.EWALLET;
            var receiptResponse = await CreateReceiptOnD365Async(entity.IntegrationKey, new List<DoSaleOrderReceiption>() { entity }, customer, saleOrder, isEwalletMethod);
            // The flag becomes true when at least one response line has a non-empty JournalNum; an
            // empty Lines list gives false. The receipt is inserted either way, so
            // ReCreateReceiptOnD365Async can send it again later.
            entity.IsCreatedOnD365 = receiptResponse.Lines.Any(x => !string.IsNullOrEmpty(x.JournalNum));

            _uow.Repository<DoSaleOrderReceiption>().Insert(entity);

            // When no rows are written, the method returns CREATE_FAILED and skips the paid check.
            if (_uow.SaveChange() == 0)
            {
                resultModel.Status = ResultStatus.CREATE_FAILED;
                return resultModel;
            }

            resultModel.Messages = new string[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
            resultModel.Status = ResultStatus.SUCCESSED;
            resultModel.Data = entity;

            // This runs only after the receipt is saved, so the check can see the new receipt.
            await CheckSaleOrderPaidAsync(entity.SaleOrderId, (PaymentMethodEnum)entity.PaymentMethod);

            return resultModel;
        }

        /// <summary>
        /// Re-sends an existing receipt to D365 under a new integration key and keeps its
        /// ReceiptCode and ReceiptDate. Unlike creation, it does not call CheckSaleOrderPaidAsync.
        /// </summary>
        public async Task<ResultModel<DoSaleOrderReceiption>> ReCreateReceiptOnD365Async(Guid receiptId)
        {
            var resultModel = new ResultModel<DoSaleOrderReceiption>();

            var entity = _uow.Repository<DoSaleOrderReceiption>().TableNoTracking.First(x => x.Id == receiptId);

            entity.IntegrationKey = Guid.NewGuid().ToString().ToLower();

            var saleOrder = _uow.Repository<DoSaleOrder>().Table
                            .Include(x => x.DoSaleOrderInvoiceInformations)
                            .First(x => x.Id == entity.SaleOrderId);

            var customer = _uow.Repository<DoCustomer>().Table.First(x => x.Id == saleOrder.CustomerId);

            // As on first creation, only EWALLET sets the flag passed to D365.
            var isEwalletMethod = entity.PaymentMethod == (int)PaymentMethodEnum.EWALLET;
            var receiptResponse = await CreateReceiptOnD365Async(entity.IntegrationKey, new List<DoSaleOrderReceiption>() { entity }, customer, saleOrder, isEwalletMethod);
            entity.IsCreatedOnD365 = receiptResponse.Lines.Any(x => !string.IsNullOrEmpty(x.JournalNum));

            // The receipt was read without tracking, so Update is what persists the new key and
            // the D365 flag.
            _uow.Repository<DoSaleOrderReceiption>().Update(entity);

            if (_uow.SaveChange() == 0)
            {
                resultModel.Status = ResultStatus.CREATE_FAILED;
                return resultModel;
            }

            resultModel.Messages = new string[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
            resultModel.Status = ResultStatus.SUCCESSED;
            resultModel.Data = entity;

            return resultModel;
        }

        public ResultModel<List<DoCustomerInvoiceAccount>> GetCustomerInvoiceAccounts(Guid? customerId)
        {
            // A null customerId falls back to the logged-in user's CustomerId; otherwise the
            // accounts of the given customer are returned.
            var customerInvoiceAccounts = new List<DoCustomerInvoiceAccount>();

            if (customerId == null)
            {
                customerInvoiceAccounts = _uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking
                           .Where(x => x.CustomerId == CurrentUser.CustomerId)
                           .ToList();
            }
            else
            {
                customerInvoiceAccounts = _uow.Repository<DoCustomerInvoiceAccount>().TableNoTracking
                          .Where(x => x.CustomerId == customerId)
                          .ToList();
            }

            return ReturnResultModel(customerInvoiceAccounts);
        }

        public ResultModel<List<DoService>> GetServices()
        {
            // Services come back sorted ascending by their Order value.
            var services = _uow.Repository<DoService>().GetAll()
                .OrderBy(x => x.Order)
                .ToList();

            return ReturnResultModel(services);
        }

        /// <summary>
        /// An order that is not PAID goes straight to CANCEL. A PAID order goes to CANCELING and
        /// its previous status is kept, so Reject can return it to PAID. The reason is stored in
        /// both cases.
        /// </summary>
        public ResultModel RequestCancel(CancelRequest model)
        {
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == model.RecordId);
            var paidStatus = GetSOStatusId(Status.PAID);
            if (record.StatusId != paidStatus)
            {
                record.StatusId = GetSOStatusId(Status.CANCEL);
            }
            else
            {
                var cancelingStatus = GetSOStatusId(Status.CANCELING);
                // PreviousStatusId is set only in this branch; a direct cancel leaves whatever
                // value the order already held.
                record.PreviousStatusId = record.StatusId;
                record.StatusId = cancelingStatus;
            }

            record.RequestCancelReason = model.Reason;

            _uow.Repository<DoSaleOrder>().Update(record);
            _uow.SaveChange();

            // The Vietnamese log text records the user's name and the cancel reason; the logged
            // status is the name of the status just saved.
            var sytemLog = this.CurrentUser.Name + " đã yêu cầu hủy SO với lý do: " + model.Reason;
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            return ReturnResultModel();
        }

        /// <summary>
        /// Rejecting restores PreviousStatusId, or CREATE when it is null. For example, after
        /// RequestCancel on a PAID order saved PAID as previous, Reject moves CANCELING back to
        /// PAID.
        /// </summary>
        public ResultModel Reject(RejectRequest model)
        {
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == model.RecordId);

            if (record.PreviousStatusId != null)
            {
                record.StatusId = record.PreviousStatusId.Value;
            }
            else
            {
                record.StatusId = GetSOStatusId(Status.CREATE);
            }

            record.RejectReason = model.Reason;

            _uow.Repository<DoSaleOrder>().Update(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã reject yêu cầu với lý do: " + model.Reason;
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);

            //Check mail
            if (!SOIsNeedApproval(record.Id))
            {
                // The mail is chosen by whether the order needs approval, and the async send is
                // blocked on until it finishes.
                SendMailForSONoNeedApprovalVerifyRejected(record.Id).GetAwaiter().GetResult();
            }
            else
            {
                SendMailForSONeedApprovalVerifyRejected(record.Id).GetAwaiter().GetResult();
            }

            return ReturnResultModel();
        }

        /// <summary>
        /// Sets CANCEL whatever the current status is. When the order has receipts and no refund
        /// request has been created yet (null or false), it flags one as needed with the summed
        /// receipt amounts. For example, receipts of 100 and 250 give a RefundRequestAmount of 350.
        /// When IsCreatedRefundRequest is already true, the refund fields are left unchanged.
        /// </summary>
        public ResultModel Approve(UpdateStatusRequest model)
        {
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Include(x=>x.DoSaleOrderReceiptions).Single(x => x.Id == model.RecordId);
            var status = GetSOStatusId(Status.CANCEL);
            record.StatusId = status;
            if (record.DoSaleOrderReceiptions.Any())
            {
               
                if(record.IsCreatedRefundRequest == null || record.IsCreatedRefundRequest == false)
                {
                    record.IsNeedCreateRefundRequest = true;
                    record.IsCreatedRefundRequest = false;
                    record.RefundRequestAmount = record.DoSaleOrderReceiptions.Sum(x => x.Amount);
                }
            }

            _uow.Repository<DoSaleOrder>().Update(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã chấp nhận hủy SO";
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            return ReturnResultModel();
        }

        /// <summary>
        /// Sets VERIFIED whatever the current status is. The success mail is sent only for orders
        /// that need approval.
        /// </summary>
        public ResultModel Verify(UpdateStatusRequest model)
        {
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == model.RecordId);
            var verifyStatus = GetSOStatusId(Status.VERIFIED);
            record.StatusId = verifyStatus;
            
            _uow.Repository<DoSaleOrder>().Update(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã xác nhận SO";
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);

            //Check mail
            if (SOIsNeedApproval(record.Id))
            {
                SendMailForSONeedApprovalVerifySuccess(record.Id).GetAwaiter().GetResult();
            }

            return ReturnResultModel();
        }

        public ResultModel VerifyMultiple(UpdateStatusMultipleRequest model)
        {
            var createStatus = GetSOStatusId(Status.CREATE);
            // Only the requested ids still in CREATE status are loaded, with their services, so
            // that the approval filter below can read Service.IsNeedApproval.
            var records = _uow.Repository<DoSaleOrder>().Table
                                                        .Include(x => x.DoSaleOrderServices)
                                                        .ThenInclude(x => x.Service)
                                                        .Where(x => model.RecordIds.Contains(x.Id)
                                                                        && x.StatusId == createStatus)
                                                        .ToList();

            //Get record needed approval
            records = records.Where(x => x.DoSaleOrderServices.Any(p => p.Service.IsNeedApproval)).ToList();

            var verifyStatusId = GetSOStatusId(Status.VERIFIED);
            foreach (var item in records)
            {
                item.StatusId = verifyStatusId;
                var sytemLog = this.CurrentUser.Name + " đã xác nhận SO";
                var newStatus = GetSOStatusName(item.StatusId);
                SytemLog(item.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            }

            // All verified orders are written together by one SaveChange, after the logs are
            // written in the loop.
            _uow.Repository<DoSaleOrder>().Update(records);
            _uow.SaveChange();
            return ReturnResultModel();
        }

        /// <summary>
        /// Sets PAID whatever the current status is, then sends the paid mail for orders that need
        /// no approval.
        /// </summary>
        public ResultModel Paid(UpdateStatusRequest model)
        {
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == model.RecordId);
            var paidStatus = GetSOStatusId(Status.PAID);
            record.StatusId = paidStatus;
            
            _uow.Repository<DoSaleOrder>().Update(record);
            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " thanh toán SO";
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);

            //Check mail
            SendMailForSONoNeedApprovalPaidSuccess(record.Id).GetAwaiter().GetResult();

            return ReturnResultModel();
        }

        public ResultModel CompleteRequestInfo(UpdateStatusRequest model) {
            // The request-info histories are loaded with the order so they can all be closed in
            // the same save.
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking
                                                        .Include(x => x.DoSaleOrderRequestInfoHistories)
                                                        .Single(x => x.Id == model.RecordId);
            // As in Reject, the order returns to the status held before RequestInfo, or to CREATE
            // when none was stored.
            if (record.PreviousStatusId != null)
            {
                record.StatusId = record.PreviousStatusId.Value;
            }
            else
            {
                record.StatusId = GetSOStatusId(Status.CREATE);
            }
            
            _uow.Repository<DoSaleOrder>().Update(record);

            foreach (var item in record.DoSaleOrderRequestInfoHistories)
            {
                item.IsCompleted = true;
            }
            // The histories came from an untracked query, so they are passed to Update explicitly;
            // the status change and the closed histories are saved by one SaveChange.
            _uow.Repository<DoSaleOrderRequestInfoHistory>().Update(record.DoSaleOrderRequestInfoHistories);

            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " đã hoàn thành bổ sung thông tin";
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            return ReturnResultModel();
        }

        public ResultModel RequestInfo(InfoRequest model)
        {
            var requestInfoStatus = GetSOStatusId(Status.REQUEST_INFO);
            var record = _uow.Repository<DoSaleOrder>().TableNoTracking.Single(x => x.Id == model.RecordId);

            // An order already in REQUEST_INFO is left unchanged and no history is added. Without
            // this check PreviousStatusId would be overwritten with REQUEST_INFO, and
            // CompleteRequestInfo would then return the order to REQUEST_INFO.
            if (record.StatusId == requestInfoStatus)
            {
                return ReturnResultModel();
            }

            record.PreviousStatusId = record.StatusId;
            record.StatusId = requestInfoStatus;
            _uow.Repository<DoSaleOrder>().Update(record);

            // Each request adds a history row with the local time; CompleteRequestInfo later marks
            // these rows complete.
            DoSaleOrderRequestInfoHistory requestInfoHistory = new DoSaleOrderRequestInfoHistory()
            {
                SaleOrderId = record.Id,
                RequestDate = DateTime.Now,
                RequestDetails = model.RequestDetails,
            };

            _uow.Repository<DoSaleOrderRequestInfoHistory>().Insert(requestInfoHistory);

            _uow.SaveChange();

            var sytemLog = this.CurrentUser.Name + " yêu cầu bổ sung thông tin: " + model.RequestDetails;
            var newStatus = GetSOStatusName(record.StatusId);
            SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            return ReturnResultModel();
        }

        public ResultModel RequestInfoMultiple(InfoRequestMultiple model) 
        {
            var createStatus = GetSOStatusId(Status.CREATE);
            // Only the requested orders that are in CREATE status are changed; the others are
            // skipped, so each changed order gets CREATE as its PreviousStatusId.
            var records = _uow.Repository<DoSaleOrder>().TableNoTracking.Where(x => model.RecordIds.Contains(x.Id)
                                                                                    && x.StatusId == createStatus)
                                                                            .ToList();

            var requestInfoStatus = GetSOStatusId(Status.REQUEST_INFO);
            foreach (var record in records)
            {
                record.PreviousStatusId = record.StatusId;
                record.StatusId = requestInfoStatus;
                _uow.Repository<DoSaleOrder>().Update(record);

                // Every order gets its own history row with the same details, and the log line
                // here leaves the details out.
                DoSaleOrderRequestInfoHistory requestInfoHistory = new DoSaleOrderRequestInfoHistory()
                {
                    SaleOrderId = record.Id,
                    RequestDate = DateTime.Now,
                    RequestDetails = model.RequestDetails,
                };

                _uow.Repository<DoSaleOrderRequestInfoHistory>().Insert(requestInfoHistory);

                var sytemLog = this.CurrentUser.Name + " yêu cầu bổ sung thông tin";
                var newStatus = GetSOStatusName(record.StatusId);
                SytemLog(record.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.UPDATE, newStatus, sytemLog);
            }

            // All status updates and history inserts from the loop are written by this single
            // save.
            _uow.SaveChange();
            return ReturnResultModel();
        }
    }
}
