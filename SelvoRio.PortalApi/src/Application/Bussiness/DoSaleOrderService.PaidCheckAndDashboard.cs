/*
 * Marks a sale order paid once its receipts cover its tax-inclusive total, and builds a dashboard
 * summary of sale orders and refund-request expenses for a date range. The payment check loads the
 * order with its receipts, flags any overpayment for a refund, saves the new status, then writes a
 * system log and sends a paid-success mail. The dashboard reads the orders once into memory,
 * limited to the current user's customer when the user is external. Its counts, sums, per-service
 * totals and short lists are all computed from that list.
 */
using AutoMapper;
using Autofac;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Authentication;
using SelvoRio.Application.Base;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Models;
using SelvoRio.D365Client;
using SelvoRio.OracleDB;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Microsoft.EntityFrameworkCore;
using System.Net.Mail;
using MimeKit;
using QRCoder;
using SelvoRio.SignalR;
using Microsoft.AspNetCore.SignalR;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        #region Check sale order payment
        /// <summary>
        /// Does nothing if the order is not found or its receipts are still short of the total;
        /// otherwise it moves the order to Paid.
        /// </summary>
        private async Task CheckSaleOrderPaidAsync(Guid saleOrderId, PaymentMethodEnum paymentMethod)
        {
            var saleOrder = _uow.Repository<DoSaleOrder>().Table
                .Include(x => x.Customer)
                .Include(x => x.DoSaleOrderReceiptions)
                .FirstOrDefault(x => x.Id == saleOrderId);

            if (saleOrder is null)
            {
                return;
            }
            var paidAmount = saleOrder.DoSaleOrderReceiptions.Sum(x => x.Amount);

            // TotalAmountIncTax is nullable elsewhere in this class; a null total gives a null
            // remainder, so the check below is false and the order is left as is. Example: total
            // 1,000 with receipts 600 and 500 gives -100.
            var amountRemaining = saleOrder.TotalAmountIncTax - paidAmount;

            if (amountRemaining <= 0)
            {
                if (amountRemaining < 0)
                {
                    // With that -100 overpayment, the order is flagged as needing a refund request
                    // for 100, and marked as not yet having one.
                    saleOrder.IsNeedCreateRefundRequest = true;
                    saleOrder.IsCreatedRefundRequest = false;
                    saleOrder.RefundRequestAmount = Math.Abs((decimal)amountRemaining);
                }
                saleOrder.StatusId = GetSOStatusId(Status.Paid);
                _uow.Repository<DoSaleOrder>().Update(saleOrder);
                // The status change is saved before the log entry and mail are produced.
                await _uow.SaveChangeAsync();
                var contentLog = CurrentUser.Name + " đã thanh toán SO qua " + paymentMethod.GetDescription();
                var state = GetSOStatusName(saleOrder.StatusId);
                SytemLog(saleOrder.Id, SytemLogTypeEnum.Payonline, SytemLogActionEnum.Sale_Paid, state, contentLog);
                // The mail task is waited on synchronously, so this method returns only after the
                // send finishes.
                SendMailForSONoNeedApprovalPaidSuccess(saleOrder.Id).GetAwaiter().GetResult();
            }
        }
        #endregion
        #region Dashboard
        public ResultModel<DashboardDto> GetDashboard(DashboardRequest request)
        {
            // External users see only their own customer's orders and refund requests; other users
            // see all of them.
            var isExternal = CurrentUser.IsExternal;
            var result = new DashboardDto();
            var createStatus = GetSOStatusId(Status.Draft);
            var paidStatus = GetSOStatusId(Status.Paid);
            var canclledStatus = GetSOStatusId(Status.Canceled);
            var aprrovedStatus = GetSOStatusId(Status.Approved);
            // Both date bounds are inclusive. Newest-first order matters, because the top lists
            // below take from the front of this list.
            var sos = _uow.Repository<DoSaleOrder>().TableNoTracking
                .Include(x => x.DoSaleOrderReceiptions)
                .Include(x => x.DoSaleOrderInvoices)
                .Include(x => x.DoSaleOrderServices)
                .Include(x => x.Customer)
                .Where(x => x.CreatedDate >= request.FromDate
                    && x.CreatedDate <= request.ToDate
                    && (isExternal != true || isExternal == true && x.CustomerId == CurrentUser.CustomerId))
                .OrderByDescending(x => x.CreatedDate)
                .ToList();

            // Refund expenses are filtered by their own expense date, not by any order's creation
            // date.
            var refundRequestExpenses = _uow.Repository<DoRefundRequest>().Table
                .Where(x => isExternal != true || isExternal == true && x.CustomerId == CurrentUser.CustomerId)
                .SelectMany(x => x.DoRefundRequestExpenses)
                .Where(x => x.ExpenseDate >= request.FromDate && x.ExpenseDate <= request.ToDate)
                .ToList();

            result.TotalSO = sos.Count;
            result.SONew = sos.Count(x => x.StatusId == createStatus);
            result.SOPaid = sos.Count(x => x.StatusId == paidStatus);
            result.SOCancelled = sos.Count(x => x.StatusId == canclledStatus);
            // Counts orders with at least one invoice, whatever their status.
            result.SOCreatedInvoice = sos.Count(x => x.DoSaleOrderInvoices.Any());
            result.SOApproved = sos.Count(x => x.StatusId == aprrovedStatus);
            result.TotalRefundRequest = refundRequestExpenses.Sum(x => x.Amount);
            result.TotalSales = sos.Sum(x => x.TotalAmountIncTax ?? 0);
            result.TotalRevenue = sos.SelectMany(x => x.DoSaleOrderReceiptions).Sum(x => x.Amount);
            // Example: sales 5,000 and receipts 3,200 give a debt of 1,800. Overpaid orders can
            // push this below zero.
            result.TotalDebt = result.TotalSales - result.TotalRevenue;
            result.SOByService = new List<SaleOrderByServiceDashboard>();

            // Every service gets an entry, even one with zero orders. An order with several
            // services counts toward each of them, so the per-service revenues can add up to more
            // than TotalSales.
            var services = _uow.Repository<DoService>().Table.ToList();
            foreach (var service in services)
            {
                var newSOByService = new SaleOrderByServiceDashboard()
                {
                    ServiceName = service.Name,
                    TotalSO = sos.Count(x => x.DoSaleOrderServices.Any(a => a.ServiceId == service.Id)),
                    TotalRevenue = sos.Where(x => x.DoSaleOrderServices.Any(a => a.ServiceId == service.Id)).Sum(x => x.TotalAmountIncTax ?? 0)
                };
                result.SOByService.Add(newSOByService);
            }

            // The top lists keep only ORIGINAL orders, while the counts above include every type.
            var sosNew = sos.Where(x => x.StatusId == createStatus && x.Type == (int)SaleOrderTypeEnum.ORIGINAL).ToList();
            var sosPaid = sos.Where(x => x.StatusId == paidStatus && x.Type == (int)SaleOrderTypeEnum.ORIGINAL).ToList();
            // Caps each list at five. For example, 3 new orders gives 3, and 8 gives the 5 newest.
            var takeNewSOs = sosNew.Count <= 5 ? sosNew.Count : 5;
            var takePaidSOs = sosPaid.Count <= 5 ? sosPaid.Count : 5;

            result.TopNewSOs = sosNew.Take(takeNewSOs).Select(x => new SaleOrderDashboard()
            {
                Code = x.Code,
                Amount = x.TotalAmountIncTax ?? 0,
                CreatedDate = x.CreatedDate,
                CompanyName = x.Customer.OrganizationName,
                Id = x.Id
            }).ToList();
            result.TopPaidSOs = sosPaid.Take(takePaidSOs).Select(x => new SaleOrderDashboard()
            {
                Code = x.Code,
                Amount = x.TotalAmountIncTax ?? 0,
                CreatedDate = x.CreatedDate,
                CompanyName = x.Customer.OrganizationName,
                Id = x.Id
            }).ToList();
            // Only external users get the list of overpaid orders still waiting for a refund
            // request. For other users the list is left unset.
            if (isExternal)
            {
                result.SONeedCreateRefunds = sos.Where(x => x.IsNeedCreateRefundRequest == true && x.IsCreatedRefundRequest != true && x.Type == (int)SaleOrderTypeEnum.ORIGINAL).Select(x => new SaleOrderDashboard()
                {
                    Code = x.Code,
                    Amount = x.TotalAmountIncTax ?? 0,
                    CreatedDate = x.CreatedDate,
                    CompanyName = x.Customer.OrganizationName,
                    Id = x.Id
                }).ToList();
            }
            return ReturnResultModel(result);
        }
        #endregion
    }
}
