/*
 * Builds request models from sale order entities and sends them through the D365 sale order client
 * to create, update or delete an order, create a normal or credit-note invoice, fetch an e-invoice
 * and post payment receipts. It also works out which workflow buttons and sections the portal
 * shows for one order, from its draft flag, status, approval need and whether the current user is
 * external. The D365 helpers read navigation collections such as DoSaleOrderDetailLines and
 * DoSaleOrderInvoiceInformations directly, so callers must load them first. All dates go out as
 * dd/MM/yyyy strings, and most requests carry the fixed legal entity "BRILADEX".
 */
using Autofac;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.PaymentOnlineClient.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using QRCoder;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SelvoRio.Common.Models.D365Model;
using Microsoft.Extensions.Configuration;
using SelvoRio.Common.Extentions;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using Microsoft.AspNetCore.Http;
using SelvoRio.Common.Specification;
using SelvoRio.Application.Contracts.Base;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// Sends the order to D365, as a create or, with isUpdate, an update built from the same
        /// request body. An order is a credit note when OrgSalesId is non-empty, which sets
        /// SalesOrderType to 1 and fills OrigSalesId and OrgWebDocument; otherwise the type is 0
        /// and both are empty.
        /// </summary>
        private async Task<SOResponseModel> CreateOrUpdateSaleOrderOnD365Async(DoSaleOrder saleOrder, DoCustomer customer, bool isUpdate = false)
        {
            // Running counter for line numbers, advanced once per detail line in collection order,
            // whether or not that line already has a LineNum.
            decimal lineNum = 0;
            var request = new CreateSORequestModel();
            var productItemIds = saleOrder.DoSaleOrderDetailLines.Select(x => x.ProductId).ToList();
            // Fetches every referenced product in one query; the First lookup below throws
            // InvalidOperationException if a detail line points at a product not found here.
            var productItems = _uow.Repository<DoProductItem>().Table.Where(x => productItemIds.Contains(x.Id)).ToList();

            var invoiceInformation = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault();

            // Account on the first invoice information row wins; the customer's own account is
            // used when no row exists or its CustomerAccount is null.
            string customerAccount = invoiceInformation?.CustomerAccount ?? customer.CustomerAccount;

            bool isCreditNote = !string.IsNullOrEmpty(saleOrder.OrgSalesId);
            request.Header = new List<HeaderModel>()
                {
                    new HeaderModel()
                    {
                        // A missing SaleId is sent as an empty string rather than null.
                        SalesId = saleOrder.SaleId ?? "",
                        ExchRate = 1,
                        Currency = "VND",
                        Site = "BRILADEX",
                        CustInvoiceAccount = customer.InvoiceAccount,
                        CustAccount = customerAccount,
                        DueDate = "",
                        DocumentDate = saleOrder.CreatedDate?.ToString("dd/MM/yyyy") ?? "",
                        WebDocument = saleOrder.Code,
                        CheckLines = saleOrder.DoSaleOrderDetailLines.Count(),
                        Lines = saleOrder.DoSaleOrderDetailLines.Select(x =>
                        {
                            // The lambda runs during ToList inside the initializer, so the LineNum
                            // writes below happen before the request is sent.
                            var p = productItems.First(p => p.Id == x.ProductId);
                            lineNum += 1;
                            // Writes back to the detail line entity: an existing LineNum is kept
                            // and a null one takes the counter value. Example: three lines with
                            // LineNum null, 5, null become 1, 5, 3, because the counter still
                            // advances past the second line.
                            x.LineNum = x.LineNum ?? lineNum;
                            return new LineModel
                            {
                                TaxCode = "10",
                                TaxItemGroup = p.SalesTaxItemGroupCode,
                                TaxGroup = customer.SalesTaxGroup ?? null,
                                SalesQty = x.Quantity,
                                SalesUnit = p.SalesUnit,
                                ItemId = x.ItemNumber,
                                LineNum = x.LineNum ?? 1,
                                Description = x.Description,
                            };
                        }).ToList(),
                        OrigSalesId = isCreditNote ? saleOrder.OrgSalesId : "",
                        OrgWebDocument = isCreditNote ? saleOrder.Code : "",
                    }
                };

            // Reuses the order's own IntegrationKey, so repeated calls for the same order send the
            // same key.
            request.IntegrationKey = saleOrder.IntegrationKey;
            request.LegalEntityID = "BRILADEX";
            request.SalesOrderType = isCreditNote ? 1 : 0;

            if (isUpdate)
            {
                // Update and create share one request shape; only the client method differs.
                return await _saleOrderD365Service.UpdateSO(request);
            }
            return await _saleOrderD365Service.CreateSO(request);
        }

        /// <summary>
        /// Synchronous, unlike the other D365 helpers. Identifies the order only by its web
        /// document code, with SalesId sent empty.
        /// </summary>
        private DeleteSOResponseModel DeleteSaleOrderOnD365(DoSaleOrder saleOrder)
        {
            // Each delete call gets a fresh lowercase GUID as its integration key.
            var request = new DeleteSORequestModel()
            {
                LegalEntityID = "BRILADEX",
                Data = new List<DeleteSOItem>()
                {
                    new DeleteSOItem() { SalesId = "", WebDocument = saleOrder.Code }
                },
                IntegrationKey = Guid.NewGuid().ToString().ToLower()
            };
            return _saleOrderD365Service.DeleteSO(request);
        }

        /// <summary>
        /// Normal invoice: OrgWebDocument and OrgSalesId are sent empty. Buyer fields come from the
        /// first invoice information row and are null when the order has none.
        /// </summary>
        private async Task<InvoiceResponseModel> CreateInvoiceOnD365Async(DoSaleOrder saleOrder, DoSaleOrderInvoice invoice, DoCustomer customer)
        {
            // ReplaceOrgInvoice falls back to its type's default when null; a null InvoiceDate
            // stays null instead of becoming a formatted string.
            var request = new CreateInvoiceRequestModel
            {
                IntegrationKey = invoice.IntegrationKey,
                InvoiceId = invoice.InvoiceNo,
                SalesId = saleOrder.SaleId,
                OrgWebDocument = "",
                WebDocument = saleOrder.Code,
                InvoiceReason = invoice.InvoiceReason,
                AdjustReduceQty = invoice.AdjustReduceQty,
                OrgSalesId = "",
                CancelOrgInvoice = invoice.CancelOrgInvoice,
                ReplaceOrgInvoice = invoice.ReplaceOrgInvoice ?? default,
                FormFormat = invoice.FormFormat,
                FormNum = invoice.FormNum,
                InvoiceDate = invoice.InvoiceDate?.ToString("dd/MM/yyyy"),
                LegalEntityID = "BRILADEX",
                SerialNum = "",
                TaxTransTxt = invoice.TaxTransTxt,
                UseEInvoice = true,
                PurchaserName = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount,
                InvoiceAccount = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount,
                InvoiceAddress = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.Address,
                TaxCompanyName = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CompanyName,
                TaxRegNum = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.TaxCode
            };

            return await _saleOrderD365Service.CreateInvoice(request);
        }

        /// <summary>
        /// Same request as CreateInvoiceOnD365Async except that OrgWebDocument carries the order
        /// code and OrgSalesId carries the original order id, linking the invoice to the order
        /// being credited.
        /// </summary>
        private async Task<InvoiceResponseModel> CreateInvoiceOnD365ForCreditNoteAsync(DoSaleOrder saleOrder, DoSaleOrderInvoice invoice, DoCustomer customer)
        {
            var request = new CreateInvoiceRequestModel
            {
                IntegrationKey = invoice.IntegrationKey,
                InvoiceId = invoice.InvoiceNo,
                SalesId = saleOrder.SaleId,
                OrgWebDocument = saleOrder.Code,
                WebDocument = saleOrder.Code,
                InvoiceReason = invoice.InvoiceReason,
                AdjustReduceQty = invoice.AdjustReduceQty,
                OrgSalesId = saleOrder.OrgSalesId,
                CancelOrgInvoice = invoice.CancelOrgInvoice,
                ReplaceOrgInvoice = invoice.ReplaceOrgInvoice ?? default,
                FormFormat = invoice.FormFormat,
                FormNum = invoice.FormNum,
                InvoiceDate = invoice.InvoiceDate?.ToString("dd/MM/yyyy"),
                LegalEntityID = "BRILADEX",
                SerialNum = "",
                TaxTransTxt = invoice.TaxTransTxt,
                UseEInvoice = true,
                PurchaserName = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount,
                InvoiceAccount = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount,
                InvoiceAddress = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.Address,
                TaxCompanyName = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CompanyName,
                TaxRegNum = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.TaxCode
            };

            return await _saleOrderD365Service.CreateInvoice(request);
        }

        /// <summary>
        /// Looks up an e-invoice by web document, sales id and invoice id.
        /// </summary>
        private async Task<EInvoiceResponseModel> GetEInvoiceOnD365Async(string webDocument, string saleId, string invoiceId)
        {
            // Failures do not propagate: callers get an empty response model and must check its
            // fields rather than catch exceptions.
            try
            {
                // A new GUID key per lookup, not lowercased as in the delete request.
                var request = new GetEInvoiceRequestModel
                {
                    IntegrationKey = Guid.NewGuid().ToString(),
                    LegalEntityID = "BRILADEX",
                    SalesId = saleId,
                    WebDocument = webDocument,
                    InvoiceId = invoiceId
                };

                return await _saleOrderD365Service.GetEInvoice(request);
            }
            catch (Exception ex)
            {
                // The whole exception object is serialized to JSON so the log keeps its nested
                // details.
                _logger.LogError("Get EInvoice got an error: " + JsonConvert.SerializeObject(ex));
                return new EInvoiceResponseModel();
            }
        }

        /// <summary>
        /// Posts one receipt line per DoSaleOrderReceiption, all tied to the order's SaleId and the
        /// same customer account. isPaymentOnline selects the bank account config value, the
        /// Paymethod code ("CK" or "TM") and which ledger flag decides AccountType.
        /// </summary>
        private async Task<ReceiptResponseModel> CreateReceiptOnD365Async(string integrationKey, List<DoSaleOrderReceiption> orderReceiptions, DoCustomer customer, DoSaleOrder saleOrder, bool isPaymentOnline)
        {
            var config = _coreConfigService.GetAppConfig();
            var customerAccount = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount ?? customer.CustomerAccount;
            // The flag is true only for the exact string "true", so "True" or a missing value
            // gives AccountType "Bank".
            var isLedger = isPaymentOnline ? config.BRILADEX_BANK_ACCOUNT_RECEIPT_IS_LEDGER == "true" : config.BRILADEX_BANK_ACCOUNT_RECEIPT_CASH_IS_LEDGER == "true";
            var request = new CreateReceiptRequestModel
            {
                IntegrationKey = integrationKey,
                DataAreaId = "BRILADEX",
                IntegrationType = 0,
                Lines = orderReceiptions.Select(x => new LineRequestModel
                {
                    WebPortalVoucher = x.ReceiptCode,
                    Sonumber = saleOrder.SaleId,
                    CustomerAccount = customerAccount,
                    Date = x.ReceiptDate.ToString("dd/MM/yyyy"),
                    Description = $"Payment receipt for SO No: {saleOrder.SaleId}./Thu tiền dịch vụ SO số: {saleOrder.SaleId}.",
                    ExchangeRate = 1,
                    Amount = x.Amount,
                    BankAccountId = isPaymentOnline ? config.BRILADEX_BANK_ACCOUNT_RECEIPT : config.BRILADEX_BANK_ACCOUNT_RECEIPT_CASH,
                    Paymethod = isPaymentOnline ? "CK" : "TM",
                    CurrencyCode = "VND"
                }).ToList(),
                AccountType = isLedger ? "Ledger" : "Bank",
            };

            return await _saleOrderD365Service.CreateReceipt(request);
        }

        /// <summary>
        /// Works out the UI settings for one order. Draft orders return early; otherwise the parsed
        /// status, the user type and ownership switch flags and buttons on from an all-default
        /// result.
        /// </summary>
        public ResultModel<SettingWorkflowSaleOrderDto> SettingSaleOrder(Guid saleOrderId)
        {
            var result = new SettingWorkflowSaleOrderDto();
            // Read-only load of receipts, invoices and services with their Service, the data
            // needed for totals and the approval check. Single throws if the id does not exist.
            var soEntity = _uow.Repository<DoSaleOrder>().TableNoTracking
                        .Include(x => x.DoSaleOrderReceiptions).Include(x => x.DoSaleOrderInvoices).Include(x => x.DoSaleOrderServices).ThenInclude(ti => ti.Service)
                        .Single(x => x.Id == saleOrderId);

            // Drafts are always editable and skip the status lookup; only the external user who
            // owns the order also gets the booking button.
            if (soEntity.IsDraft)
            {
                result.isEditable = true;
                if (CurrentUser.IsExternal)
                {
                    if (soEntity.CustomerId == CurrentUser.CustomerId)
                    {
                        result.BtnBooking = new SettingBtnDto()
                        {
                            Label = $"BTN.BOOKING",
                            Color = "#3d3f94",
                            Icon = "check"
                        };
                    }
                }

                return ReturnResultModel(result);
            }

            var totalReceipt = soEntity.DoSaleOrderReceiptions.Sum(x => x.Amount);
            var totalInvoice = soEntity.DoSaleOrderInvoices.Sum(x => x.Amount);
            // The status is stored as a CoreEnumValue row whose Code is the numeric value of
            // Status. First throws if the row is missing and int.Parse throws if the Code is not
            // numeric.
            var status = (Status)int.Parse(_uow.Repository<CoreEnumValue>().TableNoTracking.First(x => soEntity.StatusId == x.Id).Code);
            // Approval is needed when any attached service requires it.
            var isNeedApproval = soEntity.DoSaleOrderServices.Any(x => x.Service.IsNeedApproval);

            // Receipts are shown to every user as soon as the receipt amounts sum above zero.
            if (totalReceipt > 0)
            {
                result.showReceiption = true;
            }

            // External users get nothing beyond the receipt flag unless they own the order. Status
            // holds one value, so at most one of the status blocks below applies.
            if (CurrentUser.IsExternal)
            {
                if (soEntity.CustomerId == CurrentUser.CustomerId)
                {
                    if (status == Status.PendingPayment)
                    {
                        result.isEditableInvoiceInfo = true;

                        result.showInvoice = true;

                        result.BtnRequestCancel = new SettingBtnDto()
                        {
                            Label = $"SO_BUTTON.EXTERNAL.CANCEL",
                            Color = "#d9534f",
                            Icon = "close",
                            TitlePopup = "Reason Cancel"
                        };

                        // With no approval needed the customer can pay straight from
                        // PendingPayment; otherwise payment stays hidden until a later status.
                        if (!isNeedApproval)
                            result.showPayment = true;
                    }


                    if (status == Status.PaymentReceived)
                    {
                        result.showPayment = true;
                        result.showInvoice = true;
                        result.isEditableInvoiceInfo = true;
                        result.BtnRequestCancel = new SettingBtnDto()
                        {
                            Label = $"SO_BUTTON.EXTERNAL.CANCEL",
                            Color = "#d9534f",
                            Icon = "close",
                            TitlePopup = "Reason Cancel"
                        };
                    }

                    // Once waiting for approval the invoice info is locked, and the cancel button
                    // becomes a cancel request with its own label, icon and popup title.
                    if (status == Status.WaitingApprove)
                    {
                        result.isEditableInvoiceInfo = false;
                        result.showInvoice = true;
                        result.showPayment = true;

                        result.BtnRequestCancel = new SettingBtnDto()
                        {
                            Label = $"SO_BUTTON.EXTERNAL.REQUEST_CANCEL",
                            Color = "#d9534f",
                            Icon = "cancel_schedule_send",
                            TitlePopup = "Request Cancel"
                        };
                    }

                    if (status == Status.WaitingPayment)
                    {
                        result.isEditable = true;
                    }
                    if (status == Status.Invoiced)
                    {
                        result.showInvoice = true;
                    }

                    // Refund creation is offered to the owning customer in any non-draft status
                    // when a refund is needed and none has been created yet; null flags count as
                    // false.
                    if (soEntity.IsNeedCreateRefundRequest.GetValueOrDefault())
                    {
                        if (!soEntity.IsCreatedRefundRequest.GetValueOrDefault())
                        {
                            result.BtnCreateRefund = new SettingBtnDto()
                            {
                                Label = $"SO_BUTTON.EXTERNAL.CREATE_REFUND",
                                Color = "#0275d8",
                                Icon = "currency_exchange"
                            };
                        }
                    }
                }
            }

            if (!CurrentUser.IsExternal)
            {
                // Internal users start with edit rights; Verified and Invoiced turn them back off
                // below.
                result.isEditable = true;

                if (status == Status.PendingPayment)
                {
                    result.showPayment = true;

                    // Orders needing approval swap payment for invoice view plus verify and cancel
                    // buttons. The early return skips only blocks for other statuses, so the
                    // result matches falling through.
                    if (isNeedApproval)
                    {
                        result.showPayment = false;
                        result.showInvoice = true;
                        result.BtnVerify = new SettingBtnDto()
                        {
                            Label = $"SO_BUTTON.INTERNAL.VERIFY",
                            Color = "#0275d8",
                            Icon = "verified"
                        };

                        result.BtnRequestCancel = new SettingBtnDto()
                        {
                            Label = $"SO_BUTTON.INTERNAL.CANCEL",
                            Color = "#d9534f",
                            Icon = "close",
                            TitlePopup = "Reason Cancel"
                        };
                        return ReturnResultModel(result);
                    }
                }

                if (status == Status.PaymentReceived)
                {
                    result.showPayment = true;

                    result.BtnRequestCancel = new SettingBtnDto()
                    {
                        Label = $"SO_BUTTON.INTERNAL.CANCEL",
                        Color = "#d9534f",
                        Icon = "close",
                        TitlePopup = "Reason Cancel"
                    };
                }

                if (status == Status.WaitingApprove)
                {
                    result.showPayment = true;
                    result.showInvoice = true;

                    result.BtnCreateInvoice = new SettingBtnDto()
                    {
                        Label = $"SO_BUTTON.INTERNAL.CREATE_INVOICE",
                        Color = "#0275d8",
                        Icon = "add"
                    };
                }

                // A verified order is read-only for internal users and offers approve and reject.
                if (status == Status.Verified)
                {
                    result.isEditable = false;
                    result.BtnApprove = new SettingBtnDto()
                    {
                        Label = $"SO_BUTTON.INTERNAL.APPROVE",
                        Color = "#f0ad4e",
                        Icon = "done"
                    };

                    result.BtnReject = new SettingBtnDto()
                    {
                        Label = $"SO_BUTTON.INTERNAL.REJECT",
                        Color = "#d9534f",
                        Icon = "close"
                    };
                }

                // Invoiced orders are locked and expose the credit note and invoice sections.
                if (status == Status.Invoiced)
                {
                    result.isEditable = false;
                    result.showCreditNote = true;
                    result.showInvoice = true;
                }
            }

            return ReturnResultModel(result);
        }
    }
}
