/*
 * Builds the sale-order line report and turns it, or the sale-order report, into Excel files.
 * GetSOLineReport filters detail lines by order date, by customer for external users, by quantity
 * and by optional service, item and status filters. Before projecting rows through
 * SelectExpression, it loads the sale-order status values and the distinct creator ids into the
 * instance fields statues and createdByIds. Both export methods build one column list from the
 * request's Name values to fill the data table, and another from DisplayName for the headers.
 * GetType maps each column's type string to a CLR type.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Common.Specification;
using SelvoRio.EntityFramework.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using Newtonsoft.Json;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        public ResultModel<List<SOLineReportDto>> GetSOLineReport(SOLineReportRequest request)
        {
            var isExternal = CurrentUser.IsExternal;
            // Both date bounds are inclusive. External users see only orders of their own
            // CustomerId. Lines with zero or negative Quantity are always dropped.
            var query = _uow.Repository<DoSaleOrderDetailLine>().TableNoTracking
                .Include(x => x.SaleOrder).ThenInclude(x => x.Customer)
                .Include(x => x.SaleOrder).ThenInclude(x => x.DoSaleOrderInvoiceInformations)
                .Include(x => x.SaleOrder).ThenInclude(x => x.DoSaleOrderInvoices)
                .Where(x => x.SaleOrder.CreatedDate >= request.FromDate && x.SaleOrder.CreatedDate <= request.ToDate && (isExternal != true || (isExternal == true && x.SaleOrder.CustomerId == CurrentUser.CustomerId)) && x.Quantity > 0);
            // A null or empty filter list means no filtering on that field. The same holds for
            // items and statuses below.
            if (request.ServiceIds != null && request.ServiceIds.Any())
            {
                // A line is kept when its order has at least one registered service whose
                // ServiceId is in the requested list.
                query = query.Where(x => x.SaleOrder.DoSaleOrderServices.Any(a => request.ServiceIds.Contains(a.ServiceId)));

            }
            if (request.ItemIds != null && request.ItemIds.Any())
            {
                query = query.Where(x => request.ItemIds.Contains(x.ProductId));
            }
            if (request.Statuses != null && request.Statuses.Any())
            {
                // Requested statuses are turned into status ids by GetSOStatusIds, then matched
                // against the order's StatusId.
                var statusIds = GetSOStatusIds(request.Statuses);
                query = query.Where(x => statusIds.Contains(x.SaleOrder.StatusId));

            }
            // Loads the sale-order status values once per call into the statues field; First
            // throws if no enum row has the SOStatus code.
            var enumId = _uow.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.SOStatus.ToString()).Id;
            this.statues = _uow.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.EnumId == enumId).ToList();
            // The query runs here, with the newest orders first. Lines of the same order stay next
            // to one another only because they share the same CreatedDate.
            var res = query.OrderByDescending(x => x.SaleOrder.CreatedDate).ToList();
            // Creator ids are de-duplicated, so ten lines from one user add a single id.
            this.createdByIds = res.Select(x => x.SaleOrder.CreatedBy).Distinct().ToList();
            var users = _uow.Repository<CoreUser>().TableNoTracking.Where(x => createdByIds.Contains(x.Id)).ToList();
            List<SOLineReportDto> data = res.Select(SelectExpression).ToList();
            // No is the 1-based position after sorting. For example, the third row gets "3",
            // whatever its order.
            for (int i = 0; i < data.Count; i++)
            {
                data[i].No = $"{i + 1}";
            }
            return ReturnResultModel(data);
        }


        /// <summary>
        /// Takes the note of the first entry in each of six service collections and joins the
        /// non-empty ones with ", ". For example, "A", null, "", "B" gives "A, B". If there are no
        /// notes, the result is an empty string.
        /// </summary>
        private string GetNote(DoSaleOrder so)
        {
            List<string> ss = new List<string>()
            {
                so.DoSaleOrderReceivingShippingContainers.FirstOrDefault()?.Note,
                so.DoSaleOrderReceivingEmptyContainers.FirstOrDefault()?.Note,
                so.DoSaleOrderSealServiceRegistrations.FirstOrDefault()?.Note,
                so.DoSaleOrderUnloadingShippingContainers.FirstOrDefault()?.Note,
                so.DoSaleOrderInspections.FirstOrDefault()?.Note,
                so.DoSaleOrderFumigationRegistrations.FirstOrDefault()?.Note};
            return string.Join(", ", ss.Where(x => !string.IsNullOrEmpty(x)).ToList());
        }
        private string GetPaymentMethods(DoSaleOrder so)
        {
            // Each receipt's numeric PaymentMethod is cast to PaymentMethodEnum and shown by its
            // description. Duplicates are removed, so two cash receipts give one entry.
            List<string> ss = so.DoSaleOrderReceiptions.Select(x => (PaymentMethodEnum)x.PaymentMethod).Select(x => x.GetDescription()).ToList();
            return string.Join(", ", ss.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList());
        }

        public ResultModel<string> ExportSOReport(SOReportRequest request)
        {
            var result = GetSOReport(request).Data;
            ExportViewModel exportModel = new ExportViewModel();
            // Columns keyed by Name choose which properties go into the data table. Columns of
            // type "decimal" are formatted as "#,##0.00", so 1234.5 shows as 1,234.50.
            var columns = request.DynamicColumns.Select(x => new ColumnViewModel(x.Name, GetType(x.Type)) { IsFormatter = x.Type == "decimal", FormatPattern = "#,##0.00" }).ToList();
            exportModel.DataExport = ExcelHelper.ConvertToDataTable(result, columns);

            // Headers reuse the same order and types but use DisplayName, so they line up with the
            // data columns by position.
            exportModel.Columns = request.DynamicColumns.Select(x => new ColumnViewModel(x.DisplayName, GetType(x.Type)) { IsFormatter = x.Type == "decimal", FormatPattern = "#,##0.00" }).ToList();
            exportModel.FileName = "SO_Report";
            // WriteData writes the file and returns its path, which is passed back to the caller.
            var path = ExcelHelper.WriteData(exportModel);
            return ReturnResultModel(path);
        }
        public ResultModel<string> ExportSOLineReport(SOLineReportRequest request)
        {
            var result = GetSOLineReport(request).Data;
            ExportViewModel exportModel = new ExportViewModel();
            var columns = request.DynamicColumns.Select(x => new ColumnViewModel(x.Name, GetType(x.Type)) { IsFormatter = x.Type == "decimal", FormatPattern = "#,##0.00" }).ToList();
            exportModel.DataExport = ExcelHelper.ConvertToDataTable(result, columns);

            exportModel.Columns = request.DynamicColumns.Select(x => new ColumnViewModel(x.DisplayName, GetType(x.Type)) { IsFormatter = x.Type == "decimal", FormatPattern = "#,##0.00" }).ToList();
            exportModel.FileName = "SO_Line_Report";
            var path = ExcelHelper.WriteData(exportModel);
            return ReturnResultModel(path);
        }

        /// <summary>
        /// Any unknown type string, including null, falls back to string.
        /// </summary>
        private Type GetType(string type)
        {
            switch (type)
            {
                case "string":
                    return typeof(string);
                case "int":
                    return typeof(int);
                case "decimal":
                    return typeof(decimal);
                default:
                    return typeof(string);
            }
        }
    }
}
