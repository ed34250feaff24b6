/*
 * Sale order contract, the widest here. Beyond the shared operations, it drives an order's
 * workflow through cancel requests, reject, approve, verify, paid and information requests. It
 * creates receipts, invoices, credit notes, payment transactions and payment links, and has
 * methods named for creating or re-creating records on D365. It also serves container and vessel
 * visit searches, dashboard data, and SO and SO line reports with exports.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models;
using SelvoRio.Common.Models.D365Model;
using SelvoRio.Common.Models.PaymentModels;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoSaleOrderService : IBaseApplicationService<DoSaleOrder>
{
    Task<ResultModel<DoSaleOrderReceiption>> CreateReceiptAsync(DoSaleOrderReceiption entity);

    ResultModel<List<DoService>> GetServices();
    ResultModel RequestCancel(CancelRequest model);
    ResultModel Reject(RejectRequest model);
    ResultModel Approve(UpdateStatusRequest model);
    ResultModel Verify(UpdateStatusRequest model);
    /// <summary>
    /// VerifyMultiple and RequestInfoMultiple each take one request model that covers several
    /// orders, alongside the single-order Verify and RequestInfo.
    /// </summary>
    ResultModel VerifyMultiple(UpdateStatusMultipleRequest model);
    ResultModel Paid(UpdateStatusRequest model);
    ResultModel RequestInfo(InfoRequest model);
    ResultModel RequestInfoMultiple(InfoRequestMultiple model);
    Task<ResultModel<DoSaleOrderCreditNote>> CreateCreditNoteAsync(DoSaleOrderCreditNote model);
    Task<ResultModel<DoSaleOrderInvoice>> CreateInvoiceAsync(DoSaleOrderInvoice model);
    ResultModel CompleteRequestInfo(UpdateStatusRequest model);
    /// <summary>
    /// Creating a payment transaction returns a bare bool, and updating its status returns a Task
    /// of bool, so neither carries a ResultModel message.
    /// </summary>
    bool CreatePaymentTransaction(DoPaymentTransaction model);
    Task<bool> UpdatePaymentTransactionStatus(UpdatePaymentTransactionStatusRequest model);
    Task<PaymentLinkDto> CreatePaymentLinkAsync(CreatePaymentLinkRequestModel model);
    ResultModel<SettingWorkflowSaleOrderDto> SettingSaleOrder(Guid saleOrderId);
    ResultModel<List<ContainerDto>> SearchContainer(SearchContainerRequest model);
    ResultModel<List<VesselVisitDto>> SearchVesselVisit(SearchVesselVisitRequest model);

    ResultModel<DoSaleOrder> CreateSaleOrderOnD365(Guid id);
    ResultModel<DashboardDto> GetDashboard(DashboardRequest request);

    ResultModel<List<SOReportDto>> GetSOReport(SOReportRequest request);
    /// <summary>
    /// Export wraps a single string in a ResultModel, while GetSOReport returns the report rows for
    /// the same request type.
    /// </summary>
    ResultModel<string> ExportSOReport(SOReportRequest request);
    ResultModel<List<CreditNoteDto>> GetCreditNotes(Guid saleOrderId);
    ResultModel<List<InvoiceDto>> GetInvoices(Guid saleOrderId);
    ResultModel<double> CalculateContainerTime(CalculateContainerTimeRequest model);

    ResultModel<List<DoSaleOrderDetailLine>> AutoAddDetailLines(AutoAddDetailLineRequest request);
    ResultModel<List<VesselVisitDto>> VesselVisitNameAutoComplete(string input);

    ResultModel<List<DoCustomerInvoiceAccount>> GetCustomerInvoiceAccounts(Guid? customerId);
    ResultModel UpdateSaleOrderInvoiceInformations(List<DoSaleOrderInvoiceInformation> entities);
    ResultModel UpdateBillOfLadingNumberAndBookingNumber();

    Task<ResultModel> ReCreateInvoiceOnD365Async(Guid saleOrderInvoiceId);
    Task<ResultModel<DoSaleOrderReceiption>> ReCreateReceiptOnD365Async(Guid receiptId);
    ResultModel<List<SOLineReportDto>> GetSOLineReport(SOLineReportRequest request);
    ResultModel<string> ExportSOLineReport(SOLineReportRequest request);
}
