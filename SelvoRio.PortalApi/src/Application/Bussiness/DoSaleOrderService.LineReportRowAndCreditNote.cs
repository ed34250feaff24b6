/*
 * The status values and creator ids the SO line report keeps while it builds its rows, that report's
 * row for one detail line, and the creation of a credit note.
 */
using Microsoft.EntityFrameworkCore;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        // The sale-order status values and the ids of the orders' creators of the SO line report being built.
        private List<CoreEnumValue> statues;
        private List<Guid?> createdByIds;

        /// <summary>
        /// The SO line report's row of one detail line, read with its order, the order's customer, invoice
        /// information and invoices; the invoice fields come from the order's first invoice.
        /// </summary>
        private SOLineReportDto SelectExpression(DoSaleOrderDetailLine line)
        {
            var saleOrder = line.SaleOrder;
            var invoiceInformation = saleOrder.DoSaleOrderInvoiceInformations.FirstOrDefault();
            var invoice = saleOrder.DoSaleOrderInvoices.FirstOrDefault();
            return new SOLineReportDto
            {
                SoNumber = saleOrder.Code,
                SoD365Number = saleOrder.SaleId,
                CreateDate = saleOrder.CreatedDate,
                CustomerAcc = saleOrder.Customer?.CustomerAccount,
                NameOfCustomer = saleOrder.Customer?.OrganizationName,
                InvoiceAcc = invoiceInformation?.CustomerAccount,
                NameOfInvoiceAcc = invoiceInformation?.CompanyName,
                EInvoiceNumber = invoice?.EinvoiceNum,
                EInvoiceDate = invoice?.InvoiceDate,
                ItemNumber = line.ItemNumber,
                Quantity = line.Quantity,
                SalesPrice = line.UnitPrice,
                Amount = line.TotalAmount,
                BookingNumber = saleOrder.BookingNumber,
                Status = this.statues.FirstOrDefault(x => x.Id == saleOrder.StatusId)?.Name
            };
        }

        /// <summary>
        /// Stores a credit note with its detail lines against its sale order, once its invoice has been
        /// created on D365 (CreateInvoiceForCreditNoteAsync); the note keeps that invoice's id. Lines
        /// sent as the order's detail lines (DoSaleOrderDetail) are copied into the note's lines.
        /// </summary>
        public async Task<ResultModel<DoSaleOrderCreditNote>> CreateCreditNoteAsync(DoSaleOrderCreditNote model)
        {
            var saleOrder = _uow.Repository<DoSaleOrder>().Table
                .Include(x => x.Customer)
                .Include(x => x.DoSaleOrderInvoiceInformations)
                .First(x => x.Id == model.SaleOrderId);
            var invoice = await CreateInvoiceForCreditNoteAsync(new DoSaleOrderInvoice { SaleOrderId = saleOrder.Id, InvoiceReason = model.Reason, InvoiceDate = DateTime.Now }, saleOrder);
            if (!invoice.IsCreatedOnD365)
            {
                return ReturnResultModel(ResultStatus.ERROR, model, "The credit note's invoice was not created on D365");
            }

            model.InvoiceId = invoice.InvoiceId;
            model.StatusId = saleOrder.StatusId;
            model.OrganizationId = saleOrder.CustomerId;
            SetAuditFields(model);
            foreach (var x in model.DoSaleOrderDetail ?? new List<DoSaleOrderDetailLine>())
            {
                model.DoSaleOrderCreditNoteDetails.Add(new DoSaleOrderCreditNoteDetail
                {
                    CurrencyId = x.CurrencyId,
                    ItemNumber = x.ItemNumber,
                    NetAmount = x.NetAmount,
                    ProductId = x.ProductId,
                    Quantity = x.Quantity,
                    TotalAmount = x.TotalAmount,
                    UnitPrice = x.UnitPrice
                });
            }
            foreach (var detail in model.DoSaleOrderCreditNoteDetails)
            {
                SetAuditFields(detail);
            }
            _uow.Repository<DoSaleOrderCreditNote>().Insert(model);
            _uow.SaveChange();

            SytemLog(saleOrder.Id, SytemLogTypeEnum.SALEORDER, SytemLogActionEnum.Add, GetSOStatusName(saleOrder.StatusId), CurrentUser.Name + " đã tạo credit note " + model.InvoiceId);
            return ReturnResultModel(model);
        }
    }
}
