/*
 * Creates sale-order invoices in the external accounting system through CreateInvoiceOnD365Async,
 * stores each one locally with the outcome, and on success moves the order to the invoiced status,
 * writes a system log and sends a mail that depends on whether the order needs approval. A failed
 * invoice keeps IsCreatedOnD365 false and can be re-sent later with a fresh integration key.
 * Payment callbacks find the transaction by order number. A Processing status records a receipt,
 * pushes it to the accounting system, flags any overpayment for refund and notifies the caller's
 * SignalR connection. Payment links are reused while the pending transaction is unexpired;
 * otherwise the old transaction is expired and a new link is stored.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Common.Models.PaymentModels;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.PaymentOnlineClient;
using SelvoRio.PaymentOnlineClient.Interfaces;
using SelvoRio.SignalR.Hubs;
using SelvoRio.SignalR.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using QRCoder;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq.Expressions;

namespace SelvoRio.Application.Bussiness;
public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
{
    /// <summary>
    /// Fills fixed invoice defaults, takes the next number from sp_GenerateInvoiceCodeAsync and
    /// sends the invoice. The local row is inserted whether or not the remote call succeeds, so a
    /// failure leaves a record that ReCreateInvoiceOnD365Async can retry.
    /// </summary>
    public async Task<ResultModel<DoSaleOrderInvoice>> CreateInvoiceAsync(DoSaleOrderInvoice model)
    {
        SetAuditFields(model);
        model.InvoiceType = 2;
        model.FormFormat = "1";
        model.FormNum = "1";
        model.CancelOrgInvoice = false;
        model.AdjustReduceQty = false;
        model.IsForCreditNote = false;
        // A new lower-case GUID keys each attempt against the accounting system; the retry path
        // replaces it as well.
        model.IntegrationKey = Guid.NewGuid().ToString().ToLower();
        model.InvoiceNo = _uow.DbContext.Procedures.sp_GenerateInvoiceCodeAsync().GetAwaiter().GetResult().First().Code;

        // First throws when SaleOrderId matches no order. Customer and the invoice information are
        // loaded because CreateInvoiceOnD365Async receives them.
        var saleOrder = _uow.Repository<DoSaleOrder>().Include(x => x.Customer).Include(x => x.DoSaleOrderInvoiceInformations).First(x => x.Id == model.SaleOrderId);

        var result = await CreateInvoiceOnD365Async(saleOrder, model, saleOrder.Customer);

        // Success is judged only by an empty IntegrationLog. Any logged text marks the attempt
        // failed and leaves InvoiceId, Amount and the order status unchanged.
        model.IsCreatedOnD365 = string.IsNullOrEmpty(result.IntegrationLog);
        if (model.IsCreatedOnD365)
        {
            model.InvoiceId = result.InvoiceId;
            model.Amount = result.InvoiceAmount;
            saleOrder.StatusId = GetSOStatusId(Status.SOHadCreatedInvoice);
            _uow.Repository<DoSaleOrder>().Update(saleOrder);
        }

        _uow.Repository<DoSaleOrderInvoice>().Insert(model);

        // One SaveChange commits the order update and the invoice insert together.
        _uow.SaveChange();

        // The log and mail run after the save, so an exception from them cannot roll back the
        // stored invoice.
        if (model.IsCreatedOnD365)
        {
            string contentLog = $"{CurrentUser.Name} đã tạo hóa đơn";
            string state = GetSOStatusName(saleOrder.StatusId);
            SytemLog(saleOrder.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.Update, state, contentLog);
            if (!SOIsNeedApproval(saleOrder.Id))
            {
                SendMailForSONoNeedApprovalCreateInvoiceSuccess(saleOrder.Id).GetAwaiter().GetResult();
            }
            else
            {
                SendMailForSONeedApprovalCreateInvoiceSuccess(saleOrder.Id).GetAwaiter().GetResult();
            }
        }

        return ReturnResultModel(model);
    }

    /// <summary>
    /// Loads the invoice without tracking, so the Update call is what attaches it. On failure
    /// nothing is saved: the new IntegrationKey is discarded and Failed is returned.
    /// </summary>
    public async Task<ResultModel> ReCreateInvoiceOnD365Async(Guid saleOrderInvoiceId)
    {
        var saleOrderInvoice = _uow.Repository<DoSaleOrderInvoice>().TableNoTracking.First(x => x.Id == saleOrderInvoiceId);

        var saleOrder = _uow.Repository<DoSaleOrder>().Include(x => x.Customer).Include(x => x.DoSaleOrderInvoiceInformations).First(x => x.Id == saleOrderInvoice.SaleOrderId);

        saleOrderInvoice.IntegrationKey = Guid.NewGuid().ToString().ToLower();
        var result = await CreateInvoiceOnD365Async(saleOrder, saleOrderInvoice, saleOrder.Customer);

        saleOrderInvoice.IsCreatedOnD365 = string.IsNullOrEmpty(result.IntegrationLog);
        if (saleOrderInvoice.IsCreatedOnD365)
        {
            saleOrderInvoice.InvoiceId = result.InvoiceId;
            saleOrderInvoice.Amount = result.InvoiceAmount;
            saleOrder.StatusId = GetSOStatusId(Status.SOHadCreatedInvoice);
            _uow.Repository<DoSaleOrder>().Update(saleOrder);
            _uow.Repository<DoSaleOrderInvoice>().Update(saleOrderInvoice);
            _uow.SaveChange();

            string contentLog = $"{CurrentUser.Name} đã tạo hóa đơn";
            string state = GetSOStatusName(saleOrder.StatusId);
            SytemLog(saleOrder.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.Update, state, contentLog);

            if (!SOIsNeedApproval(saleOrder.Id))
            {
                SendMailForSONoNeedApprovalCreateInvoiceSuccess(saleOrder.Id).GetAwaiter().GetResult();
            }
            else
            {
                SendMailForSONeedApprovalCreateInvoiceSuccess(saleOrder.Id).GetAwaiter().GetResult();
            }

            return ReturnResultModel(ResultStatus.Success);
        }

        return ReturnResultModel(ResultStatus.Failed);
    }

    /// <summary>
    /// Unlike CreateInvoiceAsync, this keeps InvoiceType and the cancel and adjust flags as the
    /// caller set them. It copies InvoiceId and Amount even when the remote call failed. It does
    /// not touch the order status, log or mail. saleOrder.Customer is passed on as loaded by the
    /// caller.
    /// </summary>
    public async Task<DoSaleOrderInvoice> CreateInvoiceForCreditNoteAsync(DoSaleOrderInvoice model, DoSaleOrder saleOrder)
    {
        SetAuditFields(model);
        model.FormFormat = "1";
        model.FormNum = "1";
        model.IsForCreditNote = true;
        model.IntegrationKey = Guid.NewGuid().ToString().ToLower();
        model.InvoiceNo = _uow.DbContext.Procedures.sp_GenerateInvoiceCodeAsync().GetAwaiter().GetResult().First().Code;

        var result = await CreateInvoiceOnD365ForCreditNoteAsync(saleOrder, model, saleOrder.Customer);

        model.IsCreatedOnD365 = string.IsNullOrEmpty(result.IntegrationLog);

        model.InvoiceId = result.InvoiceId;
        model.Amount = result.InvoiceAmount;

        _uow.Repository<DoSaleOrderInvoice>().Insert(model);

        _uow.SaveChange();

        return model;
    }

    /// <summary>
    /// Always returns true. CreatePaymentLinkAsync reads the transaction's Id right after this
    /// call.
    /// </summary>
    public bool CreatePaymentTransaction(DoPaymentTransaction model)
    {
        SetAuditFields(model);
        _uow.Repository<DoPaymentTransaction>().Insert(model);
        _uow.SaveChange();
        return true;
    }

    #region payment online
    public async Task<bool> UpdatePaymentTransactionStatus(UpdatePaymentTransactionStatusRequest model)
    {
        // Only the order number, status and amount are logged, not ResponseData or Token.
        _logger.LogInformation($"UpdatePaymentTransactionStatus: {JsonConvert.SerializeObject(new { model.OrderNo, model.Status, model.TotalAmount })}");
        // A null result means the transaction was already updated or not found. The callback then
        // returns false without notifying anyone.
        DoPaymentTransaction? paymentTransaction = _transactionService.GetPaymentTransactionByOrderNo(model.OrderNo, model.Status, model.ResponseData);
        if (paymentTransaction == null)
        {
            _logger.LogInformation($"UpdatePaymentTransactionStatus: Transaction already updated or not found!");
            return false;
        }

        try
        {
            SetAuditFields(paymentTransaction);
            // Only Processing books a receipt; every other status is just forwarded to the
            // browser.
            if (model.Status == (int)PaymentStatusEnum.Processing)
            {
                var saleOrder = _uow.Repository<DoSaleOrder>().Table.Include(x => x.DoSaleOrderInvoiceInformations).First(x => x.Id == paymentTransaction.SaleOrderId);

                var customer = _uow.Repository<DoCustomer>().Table.First(x => x.Id == saleOrder.CustomerId);
                // An empty token leaves the customer's stored PaymentToken as it was.
                if (!string.IsNullOrEmpty(model.Token))
                {
                    customer.PaymentToken = model.Token;
                    _uow.Repository<DoCustomer>().Update(customer);
                }

                var sysCodes = await _uow.DbContext.Procedures.sp_GenerateReceiptCodeAsync(saleOrder.SaleId);

                // When the procedure returns no code, the receipt is stored with an empty
                // ReceiptCode.
                var sysCode = (sysCodes != null && sysCodes.Any()) ? sysCodes.FirstOrDefault()?.Code : null;
                var receipt = new DoSaleOrderReceiption
                {
                    ReceiptCode = sysCode ?? "",
                    Amount = model.TotalAmount,
                    PaymentMethod = (int)PaymentMethodEnum.EWALLET,
                    PaymentMethodName = "Payoo",
                    Note = "Payment online",
                    Reason = $"Payment SO {saleOrder.Code}",
                    SaleOrderId = saleOrder.Id,
                    TaxCode = customer.TaxExemptNumber,
                    PaymentTransactionId = paymentTransaction.Id,
                };

                receipt.ReceiptDate = this.GetPaymentDate(receipt);

                // The receipt list is replaced with just this receipt, so the list handed to
                // CreateReceiptOnD365Async holds only this payment.
                saleOrder.DoSaleOrderReceiptions = new List<DoSaleOrderReceiption>
                {
                    receipt
                };

                receipt.IntegrationKey = Guid.NewGuid().ToString().ToLower();
                var receiptResult = await CreateReceiptOnD365Async(receipt.IntegrationKey, saleOrder.DoSaleOrderReceiptions.ToList(), saleOrder.Customer, saleOrder, true);
                // The receipt counts as created when any returned line carries a JournalNum.
                receipt.IsCreatedOnD365 = receiptResult.Lines.Any(x => !string.IsNullOrEmpty(x.JournalNum));

                // The order's earlier receipts count with this payment, as in CheckSaleOrderPaidAsync.
                // Example: TotalAmountIncTax 1,000,000 and receipts of 1,200,000 give -200,000, which
                // flags a refund request of 200,000. A balance of zero or less marks the order Paid. A
                // null TotalAmountIncTax makes the comparisons false, so no refund is flagged.
                decimal paidAmount = receipt.Amount + _uow.Repository<DoSaleOrderReceiption>().Table.Where(x => x.SaleOrderId == saleOrder.Id).Sum(x => x.Amount);
                decimal? amountRemaining = saleOrder.TotalAmountIncTax - paidAmount;
                saleOrder.StatusId = GetSOStatusId(amountRemaining <= 0 ? Status.Paid : Status.SOHadCreatedReceiepted);
                if (amountRemaining < 0)
                {
                    saleOrder.IsNeedCreateRefundRequest = true;
                    saleOrder.IsCreatedRefundRequest = false;
                    saleOrder.RefundRequestAmount = Math.Abs((decimal)amountRemaining!);
                }

                _uow.Repository<DoSaleOrderReceiption>().Insert(receipt);
                _uow.Repository<DoSaleOrder>().Update(saleOrder);

                // The receipt insert, the status change, the refund flags and any token update are
                // saved together.
                _uow.SaveChange();

                // Errors from the log or mail are only logged, so the saved receipt and the true
                // result still stand.
                try
                {
                    // The log entry names the order's creator.
                    var user = _uow.Repository<CoreUser>().Table.First(x => x.Id == saleOrder.CreatedBy);
                    var userName = $"{user.Name} đã thanh toán SO qua Payoo";

                    var status = GetSOStatusName(saleOrder.StatusId);
                    SytemLog(saleOrder.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.Update, status, userName);
                    SendMailForSONoNeedApprovalPaidSuccess(saleOrder.Id).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    _logger.LogError($"Send mail got error: {JsonConvert.SerializeObject(ex)}");
                }
            }

            var noti = new NotifyPaymentMessage
            {
                Status = model.Status,
            };
            // ConnectionId was stored when the link was created, so the result reaches the client
            // that asked for the link.
            await _hubContext.Clients.Client(paymentTransaction.ConnectionId).SendAsync("receivePaymentResult", noti);

            return true;
        }
        catch (Exception)
        {
            // Nothing unsaved of the booking is kept; the transaction is recorded as Failed unless
            // its receipt was saved before the error, and the original exception is rethrown.
            _uow.DbContext.ChangeTracker.Clear();
            var failed = _uow.Repository<DoPaymentTransaction>().Table.First(x => x.Id == paymentTransaction.Id);
            if (!_uow.Repository<DoSaleOrderReceiption>().Table.Any(x => x.PaymentTransactionId == failed.Id))
            {
                failed.Status = (int)PaymentStatusEnum.Failed;
                failed.StatusName = PaymentStatusEnum.Failed.ToString();
                _uow.SaveChange();
            }
            throw;
        }
    }

    /// <summary>
    /// Keeps at most one usable New transaction per sale order. An unexpired one is reused, and an
    /// expired one is closed before a new link is requested.
    /// </summary>
    public async Task<PaymentLinkDto> CreatePaymentLinkAsync(CreatePaymentLinkRequestModel model)
    {
        // check current transaction
        var currentTransaction = _uow.Repository<DoPaymentTransaction>().Table
            .FirstOrDefault(x => x.SaleOrderId == model.SaleOrderId && x.Status == (int)PaymentStatusEnum.New);

        if (currentTransaction != null)
        {
            // check expiry date
            if (currentTransaction.ExpiryDate > DateTime.Now)
            {
                // old transaction, return current link, user continue pay old transaction
                return new PaymentLinkDto
                {
                    Link = currentTransaction.PaymentLink,
                    TransactionId = currentTransaction.Id
                };
            }
            else
            {
                // expiry transaction, create new transaction
                // old transaction status update - expiryDate
                currentTransaction.Status = (int)PaymentStatusEnum.ExpiryDate;
                currentTransaction.StatusName = PaymentStatusEnum.ExpiryDate.ToString();
                _uow.Repository<DoPaymentTransaction>().Update(currentTransaction);
                // Saved before the new link is requested, so the old transaction stays expired
                // even if the request below fails.
                _uow.SaveChange();
            }
        }

        var result = await _paymentOnlineService.CreatePaymentLink(model);
        // When the gateway returns nothing or no order, no transaction is stored. The error
        // message is null if the result itself is null.
        if (result == null || result.Order == null)
        {
            return new PaymentLinkDto 
            {
                ErrorMessage = result?.Message
            };
        }

        // ExpiryDate must match dd/MM/yyyy HH:mm:ss exactly; any other non-empty text makes
        // ParseExact throw.
        var transaction = new DoPaymentTransaction
        {
            SaleOrderId = model.SaleOrderId,
            PaymentRequestJsonString = result.PaymentRequestJsonString,
            PaymentLink = result.Order.PaymentUrl,
            TotalAmount = model.Amount,
            OrderNo = model.OrderCode,
            Status = (int)PaymentStatusEnum.New,
            StatusName = PaymentStatusEnum.New.ToString(),
            ConnectionId = model.ConnectionId,
            ExpiryDate = string.IsNullOrEmpty(result.Order?.ExpiryDate) ? null : DateTime.ParseExact(result.Order.ExpiryDate, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
        };

        CreatePaymentTransaction(transaction);
        return new PaymentLinkDto
        {
            Link = result?.Order?.PaymentUrl ?? string.Empty,
            TransactionId = transaction.Id
        };
    }

    #endregion
}
