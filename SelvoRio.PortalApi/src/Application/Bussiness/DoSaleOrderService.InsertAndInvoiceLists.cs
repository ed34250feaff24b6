/*
 * Backfills bill-of-lading and booking numbers on orders that have neither, lists the credit notes
 * and invoices of one sale order, creates sale orders, sends an order to the accounting system and
 * updates invoice information. While listing, the e-invoice number and file URL fetched for each
 * invoice are written back onto the stored invoice rows. The remote calls are async but are
 * blocked on, so every public method here runs synchronously. Every method saves through the
 * shared unit of work.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        public ResultModel UpdateBillOfLadingNumberAndBookingNumber()
        {
            // The query is not run here. Each Load below runs it again with one include and fills
            // that child collection on the tracked orders, so the ToList in the loop returns
            // orders with all eight collections populated. This works only because Table tracks
            // entities.
            var saleOrders = _uow.Repository<DoSaleOrder>().Table.Where(x => x.BookingNumber == null && x.BillOfLadingNumber == null);
            saleOrders.Include(x => x.DoSaleOrderReceivingShippingContainers).Load();
            saleOrders.Include(x => x.DoSaleOrderForkliftServiceRegistrations).Load();
            saleOrders.Include(x => x.DoSaleOrderUnloadingEmptyContainers).Load();
            saleOrders.Include(x => x.DoSaleOrderReceivingEmptyContainers).Load();
            saleOrders.Include(x => x.DoSaleOrderSealServiceRegistrations).Load();
            saleOrders.Include(x => x.DoSaleOrderUnloadingShippingContainers).Load();
            saleOrders.Include(x => x.DoSaleOrderInspections).Load();
            saleOrders.Include(x => x.DoSaleOrderFumigationRegistrations).Load();

            foreach (var saleOrder in saleOrders.ToList())
            {
                // Both helpers receive the order with its child collections already loaded.
                saleOrder.BillOfLadingNumber = GetBillOfLadingNumber(saleOrder);
                saleOrder.BookingNumber = GetBookingNumber(saleOrder);
                this._uow.Repository<DoSaleOrder>().Update(saleOrder);
            }

            // One save commits every order, and the message reports the count SaveChange returns.
            int numrow = this._uow.SaveChange();
            return ReturnResultModel(ResultStatus.SUCCESS, messages: new string[] { $"Already updated success {numrow} SO" });
        }

        public ResultModel<List<CreditNoteDto>> GetCreditNotes(Guid saleOrderId)
        {
            // Every credit note has the same SaleOrderId, so creditNoteSOIds holds that one id,
            // repeated once per note.
            var creditNotes = _uow.Repository<DoSaleOrderCreditNote>().TableNoTracking.Where(x => x.SaleOrderId == saleOrderId).Include(x => x.DoSaleOrderCreditNoteDetails).ToList();
            var creditNoteSOIds = creditNotes.Select(x => x.SaleOrderId).ToList();
            var creditNoteSaleOrders = _uow.Repository<DoSaleOrder>().TableNoTracking.Where(x => creditNoteSOIds.Contains(x.Id)).Include(x => x.DoSaleOrderInvoiceInformations).Include(x => x.DoSaleOrderInvoices).ToList();
            var userIds = creditNotes.Select(x => x.CreatedBy).ToList();
            var users = _uow.Repository<CoreUser>().TableNoTracking.Where(x => userIds.Contains(x.Id)).ToList();
            var result = new List<CreditNoteDto>();
            creditNotes.ForEach(cr =>
            {
                // First throws if a note's creator has no CoreUser row.
                var creator = users.First(x => x.Id == cr.CreatedBy);
                var creditedSaleOrder = creditNoteSaleOrders.First(x => x.Id == cr.SaleOrderId);
                // Only an invoice marked IsForCreditNote with the same InvoiceId counts. When none
                // matches, the amount and VAT number in the DTO stay null and nothing is written
                // back.
                var creditedInvoice = creditedSaleOrder.DoSaleOrderInvoices.FirstOrDefault(x => x.IsForCreditNote && x.InvoiceId == cr.InvoiceId);
                // One blocking remote call is made for each credit note.
                var eInvoiceResponse = this.GetEInvoiceOnD365Async(creditedSaleOrder.Code, creditedSaleOrder.SaleId, cr.InvoiceId).GetAwaiter().GetResult();
                // CompanyName takes the first invoice-information row and throws if the order has
                // none.
                var dto = new CreditNoteDto
                {
                    CreditNoteNumber = cr.InvoiceId,
                    CreatedBy = creator.Name,
                    CreatedDate = cr.CreatedDate,
                    CompanyName = creditedSaleOrder.DoSaleOrderInvoiceInformations.First().CompanyName,
                    Date = cr.CreatedDate,
                    InvoiceAmount = creditedInvoice?.Amount,
                    VATInvoiceNumber = creditedInvoice?.VatinvoiceNumber,
                    PDFFile = eInvoiceResponse.URL,
                    EInvoiceNum = eInvoiceResponse.EInvoiceNum
                };
                // The order was loaded without tracking, so Update attaches the invoice to store
                // the fetched number and URL.
                if (creditedInvoice != null)
                {
                    creditedInvoice.EinvoiceNum = eInvoiceResponse.EInvoiceNum;
                    creditedInvoice.EinvoiceFileUrl = eInvoiceResponse.URL;
                    _uow.Repository<DoSaleOrderInvoice>().Update(creditedInvoice);
                }
                result.Add(dto);
            });
            // A single save covers every write-back, and it runs even when no credit notes were
            // found.
            _uow.SaveChange();
            return ReturnResultModel(result);
        }

        public ResultModel<List<InvoiceDto>> GetInvoices(Guid saleOrderId)
        {
            // Table tracks the invoices, so the values set below are saved. Update on the whole
            // list then marks every row modified.
            var invoices = _uow.Repository<DoSaleOrderInvoice>().Table.Where(x => x.SaleOrderId == saleOrderId).Include(x => x.SaleOrder).ThenInclude(x => x.DoSaleOrderInvoiceInformations).ToList();
            var userIds = invoices.Select(x => x.CreatedBy).ToList();
            var users = _uow.Repository<CoreUser>().TableNoTracking.Where(x => userIds.Contains(x.Id)).ToList();
            var result = new List<InvoiceDto>();
            invoices.ForEach(invoice =>
            {
                var creator = users.First(x => x.Id == invoice.CreatedBy);
                // Like the credit-note list, this makes one blocking remote call per invoice. A
                // missing creator or missing invoice information throws.
                var eInvoiceResponse = this.GetEInvoiceOnD365Async(invoice.SaleOrder.Code, invoice.SaleOrder.SaleId, invoice.InvoiceId).GetAwaiter().GetResult();
                var dto = new InvoiceDto
                {
                    CreatedBy = creator.Name,
                    CreatedDate = invoice.CreatedDate,
                    CompanyName = invoice.SaleOrder.DoSaleOrderInvoiceInformations.First().CompanyName,
                    Date = invoice.CreatedDate,
                    InvoiceAmount = invoice.Amount,
                    VATInvoiceNumber = invoice.VatinvoiceNumber,
                    PDFFile = eInvoiceResponse.URL,
                    InvoiceId = invoice.InvoiceId,
                    EInvoiceNum = eInvoiceResponse.EInvoiceNum,
                    Id = invoice.Id,
                    CreatedOnD365 = invoice.IsCreatedOnD365 ? "Yes" : "No",
                    IsCreatedOnD365 = invoice.IsCreatedOnD365
                };
                result.Add(dto);
                invoice.EinvoiceNum = eInvoiceResponse.EInvoiceNum;
                invoice.EinvoiceFileUrl = eInvoiceResponse.URL;
            });
            _uow.Repository<DoSaleOrderInvoice>().Update(invoices);
            _uow.SaveChange();
            return ReturnResultModel(result);
        }

        public override ResultModel<DoSaleOrder> Insert(DoSaleOrder entity)
        {
            // A new order always starts in the NEW status, whatever StatusId the caller sent.
            var newStatusId = GetSOStatusId(Status.NEW);
            SetAuditFields(entity);
            entity.StatusId = newStatusId;
            // The stored procedure supplies the order code. First throws if it returns no row.
            var aa = this._uow.DbContext.Procedures.sp_GenerateSaleOrderCodeAsync().GetAwaiter().GetResult().ToList();
            entity.Code = aa.First().Code;
            // Type falls back to ORIGINAL only when the caller left it null.
            entity.Type ??= (int)SaleOrderTypeEnum.ORIGINAL;
            // The derived fields are set before base.Insert, so they are stored with the row.
            entity.EstimatedStartDate = this.GetEstimatedStartDate(entity);
            entity.BillOfLadingNumber = this.GetBillOfLadingNumber(entity);
            entity.BookingNumber = this.GetBookingNumber(entity);
            entity.TotalQuantity = this.CalculateTotalQuantity(entity);
            entity.IntegrationKey = Guid.NewGuid().ToString().ToLower();
            this._uow.Repository<DoCustomer>().GetById(entity.CustomerId);

            // The log below uses the Id from the inserted entity.
            var returnResult = base.Insert(entity);
            var contentLog = CurrentUser.Name + " đã tạo SO";
            var state = this.GetSOStatusName(entity.StatusId);
            this.SytemLog(returnResult.Data.Id, SytemLogTypeEnum.System, SytemLogActionEnum.Add, state, contentLog);
            // DoSaleOrderServices must not be null, or Select throws.
            var serviceIds = entity.DoSaleOrderServices.Select(x => x.ServiceId).ToList();
            // The approval mail goes out only if at least one chosen service has IsNeedApproval
            // set.
            if (this._uow.Repository<DoService>().Table.Any(x => x.IsNeedApproval && serviceIds.Contains(x.Id)))
            {
                this.SendMailForSONeedApprovalCreateSuccess(entity.Id).GetAwaiter().GetResult();
            }
            return returnResult;
        }

        /// <summary>
        /// Description: Gửi 1 sale order đã tạo sang D365 và cập nhật đơn giá các line
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ResultModel<DoSaleOrder> CreateSaleOrderOnD365(Guid id)
        {
            var result = new ResultModel<DoSaleOrder>();

            //Lấy thông tin SO
            var saleOrder = this._uow.Repository<DoSaleOrder>().Table.Include(x => x.DoSaleOrderDetailLines).Include(x => x.DoSaleOrderInvoiceInformations).Single(x => x.Id == id);
            // Each send gets a fresh integration key. On the failure path it is left unsaved.
            saleOrder.IntegrationKey = Guid.NewGuid().ToString().ToLower();
            var customer = this._uow.Repository<DoCustomer>().GetById(saleOrder.CustomerId);

            //Gỡi thông tin SO qua D365
            var soResponse = CreateOrUpdateSaleOrderOnD365Async(saleOrder, customer, false).Result;

            //Kiểm tra gửi qua D365 có thành công hay không
            if (soResponse.SuccessRows > 0)
            {
                //Cập nhật lại đơn giá và tổng giá trị line vào trong bảng DO_SaleOrderLine
                saleOrder.IsCreatedOnD365 = soResponse.SuccessRows > 0;
                // Only the first returned header is read, both for SalesId and for the lines.
                saleOrder.SaleId = soResponse.Header.First().SalesId;
                foreach (var item in saleOrder.DoSaleOrderDetailLines)
                {
                    // Lines are paired by ItemNumber and LineNum. First throws if any local line
                    // has no match in the response.
                    var d365Line = soResponse.Header.First().Lines.First(x => x.ItemId == item.ItemNumber && x.LineNum == item.LineNum);
                    item.UnitPrice = d365Line.SalesPrice;
                    item.TotalAmount = d365Line.LineAmount;
                    // NetAmount is recomputed locally, while TotalAmount keeps the remote
                    // LineAmount. For example, a SalesPrice of 50,000 and a Quantity of 3 give a
                    // NetAmount of 150,000.
                    item.NetAmount = item.UnitPrice * item.Quantity;
                }
                this._uow.Repository<DoSaleOrderDetailLine>().Update(saleOrder.DoSaleOrderDetailLines);
            }
            else
            {
                // On failure nothing is saved, and the caller receives the first header's
                // IntegrationLog as the error.
                result.Messages = new string[] { soResponse.Header.First().IntegrationLog };
                result.Status = ResultStatus.ERROR;
                return result;
            }

            //Update lại thông tin SO
            SetAuditFields(saleOrder);
            this._uow.Repository<DoSaleOrder>().Update(saleOrder);
            // A save that writes no rows is reported as an error with no message.
            if (this._uow.SaveChange() == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }

            result.Messages = new string[] { "COMMON.MESSAGE_ADD_SUCCESS" };
            result.Status = ResultStatus.SUCCESS;
            result.Data = saleOrder;
            return result;
        }

        /// <summary>
        /// Description: Cập nhật thông tin hóa đơn để gửi và D365/E-invoice
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public ResultModel UpdateSaleOrderInvoiceInformations(List<DoSaleOrderInvoiceInformation> entities)
        {
            // Every entity in the list is marked modified, and a non-zero save count counts as
            // success.
            this._uow.Repository<DoSaleOrderInvoiceInformation>().Update(entities);
            if (this._uow.SaveChange() > 0)
            {
                var contentLog = CurrentUser.Name + " đã cập nhật thông tin hóa đơn";
                // Only the first entity's order is logged. A null SaleOrderId is logged under
                // Guid.Empty.
                SytemLog(entities.First().SaleOrderId ?? Guid.Empty, SytemLogTypeEnum.System, SytemLogActionEnum.Update, "Invoice Information", contentLog);
                return ReturnResultModel(ResultStatus.SUCCESS);
            }
            else
            {
                return ReturnResultModel(ResultStatus.ERROR);
            }
        }
    }
}
