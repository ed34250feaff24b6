/*
 * Builds a sale-order report for a date range. It loads sale orders with their services, invoices,
 * receipts and container and inspection records, applies the optional service and status filters,
 * and then turns each order into one report row. External users see only their own customer's
 * orders. Status names and creator names come from lookup lists loaded in separate queries, so the
 * rows are built in memory after the orders are fetched.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Domain;
using SelvoRio.EntityFramework.Models;
using SelvoRio.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Net.WebSockets;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// Both date bounds are inclusive and are checked against EstimatedStartDate, and rows come
        /// back newest-created first.
        /// </summary>
        public ResultModel<List<SOReportDto>> GetSOReport(SOReportRequest request)
        {
            // The filter compares this with true, so any value other than true, null included,
            // leaves every customer's orders visible.
            var isExternal = CurrentUser.IsExternal;
            var query = _uow.Repository<DoSaleOrder>().TableNoTracking
                .Include(x => x.DoSaleOrderServices)
                .ThenInclude(x => x.Service)
                .Include(x => x.DoSaleOrderInvoices)
                .Include(x => x.DoSaleOrderInvoiceInformations)
                .Include(x => x.Customer)
                .Include(x => x.DoSaleOrderReceiptions)
                .Include(x => x.DoSaleOrderReceivingShippingContainers)
                .Include(x => x.DoSaleOrderReceivingEmptyContainers)
                .Include(x => x.DoSaleOrderSealServiceRegistrations)
                .Include(x => x.DoSaleOrderUnloadingShippingContainers)
                .Include(x => x.DoSaleOrderInspections)
                .Include(x => x.DoSaleOrderFumigationRegistrations)
                .Where(x =>
                    (x.EstimatedStartDate >= request.FromDate && x.EstimatedStartDate <= request.ToDate) &&
                    (isExternal != true || (isExternal == true && x.CustomerId == CurrentUser.CustomerId))
                );

            // An order matches when any one of its services is in the list. A null or empty list
            // applies no service filter.
            if (request.ServiceIds != null && request.ServiceIds.Any())
            {
                query = query.Where(x => x.DoSaleOrderServices.Any(a => request.ServiceIds.Contains(a.ServiceId)));
            }
            if (request.Statuses != null && request.Statuses.Any())
            {
                // The requested statuses are turned into status ids by GetSOStatusIds, and those
                // ids are matched against StatusId.
                var statusIds = GetSOStatusIds(request.Statuses);
                query = query.Where(x => statusIds.Contains(x.StatusId));
            }
            // First throws if no enum row has the SOStatus code. All values of that enum are
            // loaded so each row's status name can be looked up in memory.
            var statusEnumId = _uow.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.SOStatus.ToString()).Id;
            var statues = _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.EnumId == statusEnumId).ToList();
            // The filtered query runs here, and every later step works on this loaded list.
            var soDbs = query.OrderByDescending(x => x.CreatedDate).ToList();
            // Gathers the ids of both order creators and invoice creators so that one query can
            // load every user name needed.
            var createdByIds = soDbs.Select(x => x.CreatedBy)
                .Concat(soDbs.SelectMany(x => x.DoSaleOrderInvoices).Select(i => i.CreatedBy))
                .Distinct().ToList();
            var users = _uow.Repository<CoreUser>().TableNoTracking.Where(x => createdByIds.Contains(x.Id)).ToList();
            // Only the first invoice and the first invoice-information record feed the invoice
            // columns, and a missing one gives null. Status uses First, so a StatusId missing from
            // the loaded values throws. ReferenceNumber skips empty parts, so an order with only
            // booking number BK1 gets "BK1".
            var result = soDbs.Select(x => new SOReportDto
            {
                SoNumber = x.Code,
                SoD365Number = x.SaleId,
                CreateDate = x.CreatedDate,
                EstimatedStartDate = x.EstimatedStartDate,
                ServiceName = string.Join(',',x.DoSaleOrderServices.Select(s => s.Service.Name).ToList()),
                Quantity = x.TotalQuantity ?? 0,
                Amount = x.TotalAmountIncTax ?? 0,
                VatInvoiceNumber = x.DoSaleOrderInvoices.FirstOrDefault()?.EinvoiceNum,
                VatInvoiceDate = x.DoSaleOrderInvoices.FirstOrDefault()?.InvoiceDate,
                Status = statues.First(f => f.Id == x.StatusId).Name,
                CreatedBy = users.FirstOrDefault(y => y.Id == x.CreatedBy)?.Name,
                ReferenceNumber = string.Join(", ",new[] {x.BillOfLadingNumber, x.BookingNumber}.Where(s => !string.IsNullOrEmpty(s)).ToList()),
                InvoiceAcc = x.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CustomerAccount,
                CustomerAcc = x.Customer.CustomerAccount,
                InvoiceNumber = x.DoSaleOrderInvoices.FirstOrDefault()?.InvoiceNo,
                PaidAmount = x.DoSaleOrderReceiptions.Sum(cr => cr.Amount),
                Note = GetNote(x),
                PaymentMethod = GetPaymentMethods(x),
                InvoiceCreatedBy = users.FirstOrDefault(y => y.Id == x.DoSaleOrderInvoices.FirstOrDefault()?.CreatedBy)?.Name,
                InvoiceTaxCode = x.DoSaleOrderInvoiceInformations.FirstOrDefault()?.TaxCode,
                InvoiceCustomerName = x.DoSaleOrderInvoiceInformations.FirstOrDefault()?.CompanyName
            }).ToList();
            return ReturnResultModel(result);
        }
    }
}
