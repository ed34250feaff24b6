/*
 * Serves sale orders over HTTP on top of the generic module controller. It covers reads, workflow
 * transitions, invoicing and receipts, container and vessel searches, reports and exports, and
 * scheduling of a housekeeping job. Almost every action hands its request to the sale order
 * service and returns that service's result as is. Reads of one order, and of its credit notes and
 * invoices, first run an external-user check that turns a true result into a NoPermission
 * response. The unit of work, mail service and job logger are held only to build the housekeeping
 * job.
 */
using AutoMapper;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.HttpApi.Models;
using SelvoRio.HttpApi.Base;
using SelvoRio.Authentication;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Common.Models.PaymentModels;
using SelvoRio.EntityFramework.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Hangfire;
using SelvoRio.HangFire.Jobs;
using SelvoRio.Domain.Uow;

namespace SelvoRio.HttpApi.Bussiness
{

    
    public class SaleOrderApiController : ModuleApiControllerBase<DoSaleOrder>
    {
        private readonly IDoSaleOrderService _service;
        /// <summary>
        /// Used only to construct SaleOrderHouseKeeperJob in the start and stop actions; no other
        /// action touches these three fields.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
		private readonly IMailService _mailservice;
		private readonly ILogger<SaleOrderHouseKeeperJob> _jobLogger;
		public SaleOrderApiController(ILogger<ModuleApiControllerBase<DoSaleOrder>> logger,
            IDoSaleOrderService service,
            IUnitOfWork unitOfWork,
			IMailService mailservice,
			ILogger<SaleOrderHouseKeeperJob> jobLogger) : base(logger, service)
        {
            _service = service;
            _unitOfWork = unitOfWork;
            _mailservice = mailservice;
            _jobLogger = jobLogger;

        }

        [HttpGet]
        public override ResultModel<DoSaleOrder> GetById(Guid id)
        {
            // A true result means the caller is refused: the response carries only NoPermission,
            // and base.GetById is skipped.
            if (_service.VerifyDataPermissionOfExternalUser(id))
            {
                return new ResultModel<DoSaleOrder>
                {
                    Status = ResultStatus.NoPermission
                };
            }

            return base.GetById(id);
        }
        [HttpGet]
        public override ResultModel<IList<DoSaleOrder>> GetAll()
        {
            // Returns a default result model without reading any orders, replacing the inherited
            // listing.
            return new ResultModel<IList<DoSaleOrder>>();
        }
        [HttpPost]
        public async Task<PaymentLinkDto> CreatePaymentLink(CreatePaymentLinkRequestModel model)
        {
            // Awaits the service and returns the payment link DTO itself, not a ResultModel
            // wrapper like the other actions.
            return await _service.CreatePaymentLinkAsync(model);
        }
        [HttpGet]
        public ResultModel<List<DoService>> GetServices()
        {
            return _service.GetServices();
        }
        /// <summary>
        /// RequestCancel has no Authorize attribute here, unlike Reject, Approve, Verify and Paid
        /// below, which demand the InternalUserAuthen policy.
        /// </summary>
        [HttpPost]
        public ResultModel RequestCancel(CancelRequest model)
        {
            return _service.RequestCancel(model);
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
        /// <summary>
        /// Batch counterpart of Verify: it takes a multiple-request model that the service
        /// processes in one call.
        /// </summary>
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel VerifyMultiple(UpdateStatusMultipleRequest model)
        {
            return _service.VerifyMultiple(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel Paid(UpdateStatusRequest model)
        {
            return _service.Paid(model);
        }
        /// <summary>
        /// RequestInfo, RequestInfoMultiple and CompleteRequestInfo carry no policy attribute of
        /// their own.
        /// </summary>
        [HttpPost]
        public ResultModel RequestInfo(InfoRequest model)
        {
            return _service.RequestInfo(model);
        }
        [HttpPost]
        public ResultModel RequestInfoMultiple(InfoRequestMultiple model)
        {
            return _service.RequestInfoMultiple(model);
        }
        [HttpPost]
        public ResultModel CompleteRequestInfo(UpdateStatusRequest model)
        {
            return _service.CompleteRequestInfo(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public Task<ResultModel<DoSaleOrderCreditNote>> CreateCreditNoteAsync(DoSaleOrderCreditNote model)
        {
            // Hands back the service task unawaited; ASP.NET Core awaits it before writing the
            // response.
            return _service.CreateCreditNoteAsync(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public async Task<ResultModel<DoSaleOrderReceiption>> CreateReceiptAsync(DoSaleOrderReceiption model)
        {
            return await _service.CreateReceiptAsync(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public async Task<ResultModel<DoSaleOrderInvoice>> CreateInvoiceForSOAsync(DoSaleOrderInvoice model)
        {
            // Forces the flag to false whatever the client posted, so invoices created through
            // this action are never marked as credit-note invoices.
            model.IsForCreditNote = false;
            return await _service.CreateInvoiceAsync(model);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public async Task<ResultModel> ReCreateInvoiceOnD365Async(CommonRequestModel model)
        {
            // Only the Id of the common request model is used; any other fields it carries are
            // ignored.
            return await _service.ReCreateInvoiceOnD365Async(model.Id);
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel<DoSaleOrder> CreateSaleOrderOnD365(CommonRequestModel model)
        {
            return _service.CreateSaleOrderOnD365(model.Id);
        }
        [HttpGet]
        public ResultModel<SettingWorkflowSaleOrderDto> SettingSaleOrder(Guid saleOrderId)
        {
            return _service.SettingSaleOrder(saleOrderId);
        }
        [HttpPost]
        public ResultModel<List<ContainerDto>> SearchContainer(SearchContainerRequest model)
        {
            return _service.SearchContainer(model);
        }
        [HttpPost]
        public ResultModel<List<VesselVisitDto>> SearchVesselVisit(SearchVesselVisitRequest model)
        {
            return _service.SearchVesselVisit(model);
        }
        [HttpPost]
        public ResultModel<DashboardDto> GetDashboard(DashboardRequest request)
        {
            return _service.GetDashboard(request);
        }
        [HttpPost]
        public ResultModel<List<SOReportDto>> GetSOReport(SOReportRequest request)
        {
            return _service.GetSOReport(request);
        }
        [HttpPost]
        public ResultModel<List<SOLineReportDto>> GetSOLineReport(SOLineReportRequest request)
        {
            return _service.GetSOLineReport(request);
        }
        /// <summary>
        /// Both export actions return a string inside the result model, produced by the service
        /// from the same request types that the report queries use.
        /// </summary>
        [HttpPost]
        public ResultModel<string> ExportSOReport(SOReportRequest request)
        {
            return  _service.ExportSOReport(request);
        }
        [HttpPost]
        public ResultModel<string> ExportSOLineReport(SOLineReportRequest request)
        {
            return _service.ExportSOLineReport(request);
        }
        [HttpGet]
        public ResultModel<List<CreditNoteDto>> GetCreditNotes(Guid saleOrderId)
        {
            // Same gate as GetById: a true check result returns NoPermission before any credit
            // note is read.
            if (_service.VerifyDataPermissionOfExternalUser(saleOrderId))
            {
                return new ResultModel<List<CreditNoteDto>>()
                {
                    Status = ResultStatus.NoPermission
                };
            }
            return _service.GetCreditNotes(saleOrderId);
        }
        [HttpGet]
        public ResultModel<List<InvoiceDto>> GetInvoices(Guid saleOrderId)
        {
            // The same gate is applied to the invoice listing.
            if (_service.VerifyDataPermissionOfExternalUser(saleOrderId))
            {
                return new ResultModel<List<InvoiceDto>>()
                {
                    Status = ResultStatus.NoPermission
                };
            }
            return _service.GetInvoices(saleOrderId);
        }
        [HttpPost]
        public ResultModel<double> CalculateContainerTime(CalculateContainerTimeRequest model)
        {
            return _service.CalculateContainerTime(model);
        }

        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public ResultModel StartSaleOrderHouseKeeperJob()
        {
			// Each call builds a fresh job instance from the injected dependencies. AddOrUpdate
			// keys the recurring entry by JobName, so a repeated start replaces the daily schedule
			// rather than adding a second one.
			var job = new SaleOrderHouseKeeperJob(_unitOfWork, _mailservice, _jobLogger);
			RecurringJob.AddOrUpdate(job.JobName, () => job.CleanUpSaleOrder(), Cron.Daily);
			return new ResultModel();
		}
		[Authorize(Policy = "InternalUserAuthen")]
		[HttpPost]
		public ResultModel StopSaleOrderHouseKeeperJob()
		{
			// The job is built here only to read JobName, which must match the name used at start
			// for RemoveIfExists to find the entry. When nothing is scheduled, removal does
			// nothing and the call still returns a default result.
			var job = new SaleOrderHouseKeeperJob(_unitOfWork, _mailservice, _jobLogger);
			RecurringJob.RemoveIfExists(job.JobName);
			return new ResultModel();
		}
        [HttpPost]
        public ResultModel<List<DoSaleOrderDetailLine>> AutoAddDetailLines(AutoAddDetailLineRequest request)
        {
            return _service.AutoAddDetailLines(request);
        }

        [HttpGet]
        public ResultModel<List<VesselVisitDto>> VesselVisitNameAutoComplete(string input)
        {
            // The autocomplete text is forwarded unchecked, including null or empty strings.
            return _service.VesselVisitNameAutoComplete(input);
        }

        [HttpGet]
        public ResultModel<List<DoCustomerInvoiceAccount>> GetCustomerInvoiceAccounts(Guid? id)
        {
            // A null id is forwarded to the service as is.
            return _service.GetCustomerInvoiceAccounts(id);
        }
        [HttpPost]
        public ResultModel UpdateSaleOrderInvoiceInformations(IEnumerable<DoSaleOrderInvoiceInformation> data)
        {
            // ToList materializes the posted sequence before it reaches the service; a null body
            // would make ToList throw ArgumentNullException.
            return _service.UpdateSaleOrderInvoiceInformations(data.ToList());
        }
        [HttpPost]
        public ResultModel UpdateBillOfLadingNumberAndBookingNumber()
        {
            // Takes no request data; the service decides which orders the update touches.
            return _service.UpdateBillOfLadingNumberAndBookingNumber();
        }
        [Authorize(Policy = "InternalUserAuthen")]
        [HttpPost]
        public Task<ResultModel<DoSaleOrderReceiption>> ReCreateReceiptOnD365Async(CommonRequestModel model)
        {
            // Like ReCreateInvoiceOnD365Async, only model.Id is forwarded, but this one returns
            // the service task unawaited.
            return _service.ReCreateReceiptOnD365Async(model.Id);
        }
    }
}
