/*
 * Helper routines for the sale order service: a rounding-up division, building order detail lines,
 * deep-copying an order with its keys cleared, checking whether an order needs approval, and four
 * customer notification mails. Cloning works in two stages: ObjectBuilder.Clone copies the whole
 * object graph, then ResetIdAndForeginKey clears each child's Id and its link to the parent. Each
 * mail method runs the same pipeline: it looks up a template by its code, loads the order through
 * GetSaleOrderForSendMail, and builds placeholder values from the order plus a status text. It
 * then fills the template's body and subject, attaches the order barcode as a linked image, and
 * awaits SendMailAsync.
 */
using Autofac;
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Common.Specification;
using SelvoRio.D365Client;
using SelvoRio.EntityFramework.Models;
using SelvoRio.PaymentOnlineClient;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        #region Private function

        /// <summary>
        /// Returns the ceiling of value divided by devider. For 7 and 3 the quotient is 2.333, the
        /// truncated part is 2, and the result is 3. For 6 and 3 the quotient is exactly 2.0, so
        /// the result is 2.
        /// </summary>
        private int RoundNumber(int value, int devider)
        {
            // The division is done in double so the fractional part survives; integer division
            // would truncate it before the comparison.
            var rs = (double)value / devider;
            // The cast truncates toward zero, so for -7 and 3 it gives -2 from -2.333. The first
            // branch then returns -2, which is still the ceiling.
            var intRs = (int)rs;
            if (rs <= intRs)
                return intRs;

            if (rs > intRs)
                return intRs + 1;

            // Reached only when rs is NaN (0 divided by 0), because every comparison with NaN is
            // false.
            return intRs;
        }

        /// <summary>
        /// Tạo line detail cho so
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        private DoSaleOrderDetailLine CreateDetailLine(DoProductItem productItem, decimal quantity)
        {
            // The product's id, item number and description are copied onto the line; the quantity
            // comes from the caller unchanged.
            return new DoSaleOrderDetailLine
            {
                ProductId = productItem.Id,
                ItemNumber = productItem.ItemNumber,
                Quantity = quantity,
                ProductName = productItem.ProductDescription
            };
        }

        /// <summary>
        /// Clone các bản ghi khi created merge hoặc split
        /// </summary>
        /// <param name="inputSO"></param>
        /// <returns></returns>
        private DoSaleOrder CloneSO(DoSaleOrder inputSO)
        {
            // The copy shares no object references with inputSO, so the changes below leave the
            // source order untouched.
            var outputSO = ObjectBuilder.Clone<DoSaleOrder>(inputSO);

            // An empty Id makes the copy a new order with no identity yet; every child is reset
            // the same way below.
            outputSO.Id = Guid.Empty;
            outputSO.PreviousStatusId = null;
            outputSO.RejectReason = string.Empty;
            outputSO.RequestCancelReason = string.Empty;
            outputSO.CreatedBy = null;
            outputSO.CreatedDate = null;
            outputSO.UpdatedBy = null;
            outputSO.UpdatedDate = null;
            // The customer navigation object is dropped from the copy; other customer fields on
            // the order are not touched here.
            outputSO.Customer = null;
            // These four collections are emptied rather than re-keyed, so the copy carries no
            // request history, invoices, receipts or credit notes.
            outputSO.DoSaleOrderRequestInfoHistories.Clear();
            outputSO.DoSaleOrderInvoices.Clear();
            outputSO.DoSaleOrderReceiptions.Clear();
            outputSO.DoSaleOrderCreditNotes.Clear();

            // ToList materialises the clone's own child entities, so resetting them in the helper
            // changes the objects held by outputSO. Each call names the property that links a
            // child to its parent.
            ResetIdAndForeginKey(outputSO.DoSaleOrderDetailLines.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderServices.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderInvoiceInformations.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingShippingContainers.ToList(), "SaleOrderId");
            // Nested container details are reached through SelectMany over the already reset
            // containers. They are keyed by their container's foreign-key name, not by
            // SaleOrderId.
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingShippingContainers.SelectMany(x => x.DoSaleOrderReceivingShippingContainerDetailColdContainers).ToList(), "SaleOrderReceivingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingShippingContainers.SelectMany(x => x.DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods).ToList(), "SaleOrderReceivingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingShippingContainers.SelectMany(x => x.DoSaleOrderReceivingShippingContainerDetailIsos).ToList(), "SaleOrderReceivingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingShippingContainers.SelectMany(x => x.DoSaleOrderReceivingShippingContainerDetailOutOfGauges).ToList(), "SaleOrderReceivingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingEmptyContainers.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderReceivingEmptyContainers.SelectMany(x => x.DoSaleOrderReceivingEmptyContainerDetailIsos).ToList(), "SaleOrderReceivingEmptyContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderSealServiceRegistrations.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderSealServiceRegistrations.SelectMany(x => x.DoSaleOrderSealServiceRegistrationDetailLines).ToList(), "SaleOrderSealServiceRegistrationId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingEmptyContainers.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingEmptyContainers.SelectMany(x => x.DoSaleOrderUnloadingEmptyContainerDetailIsos).ToList(), "SaleOrderUnloadingEmptyContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingShippingContainers.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingShippingContainers.SelectMany(x => x.DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods).ToList(), "SaleOrderUnloadingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingShippingContainers.SelectMany(x => x.DoSaleOrderUnloadingShippingContainerDetailIsos).ToList(), "SaleOrderUnloadingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderUnloadingShippingContainers.SelectMany(x => x.DoSaleOrderUnloadingShippingContainerDetailOutOfGauges).ToList(), "SaleOrderUnloadingShippingContainerId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderInspections.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderInspections.SelectMany(x => x.DoSaleOrderInspectionDetailIsos).ToList(), "SaleOrderInspectionId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderGateServiceRegistrations.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderGateServiceRegistrations.SelectMany(x => x.DoSaleOrderGateServiceRegistrationDetailLines).ToList(), "SaleOrderGateServiceRegistrationId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderFumigationRegistrations.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderFumigationRegistrations.SelectMany(x => x.DoSaleOrderFumigationRegistrationDetailIsos).ToList(), "SaleOrderFumigationRegistrationId");
            // Forklift and cut-and-press registrations are reset only at the first level; no
            // nested collection of theirs is visited here.
            ResetIdAndForeginKey(outputSO.DoSaleOrderForkliftServiceRegistrations.ToList(), "SaleOrderId");
            ResetIdAndForeginKey(outputSO.DoSaleOrderCutAndPressSealServiceRegistrations.ToList(), "SaleOrderId");

            return outputSO;
        }

        /// <summary>
        /// For each entity in detailData, sets Id to Guid.Empty and sets the property named by
        /// foreginKey to Guid.Empty. The property is found by name through
        /// ObjectBuilder.SetValueForObject, so the string must match a property on T. An empty list
        /// does nothing.
        /// </summary>
        private void ResetIdAndForeginKey<T>(List<T> detailData, string foreginKey) where T : class, IEntity<Guid>
        {
            foreach (var item in detailData)
            {
                item.Id = Guid.Empty;
                ObjectBuilder.SetValueForObject(item, Guid.Empty, foreginKey);
            }
        }

        /// <summary>
        /// Returns true when at least one service attached to the order has IsNeedApproval set. An
        /// order with no services returns false.
        /// </summary>
        private bool SOIsNeedApproval(Guid id)
        {
            // First throws InvalidOperationException when no order has this id. Include is needed
            // because the service rows are read from the loaded order.
            var saleOrder = _uow.Repository<DoSaleOrder>().Table.Include(x => x.DoSaleOrderServices).First(x => x.Id == id);
            var serviceIds = saleOrder.DoSaleOrderServices.Select(x => x.ServiceId).ToList();
            // The local serviceIds list becomes an IN filter in the database query, so only one
            // existence check runs against the service table.
            return _uow.Repository<DoService>().Table.Any(x => x.IsNeedApproval && serviceIds.Contains(x.Id));
        }

        #endregion

        #region Send Email

        /// <summary>
        /// 1 - Gửi hóa đơn tạm tính đến email khách hàng nếu đơn hàng có dịch vụ cần phê duyệt ở bước xác minh
        /// </summary>
        /// <param name="soId"></param>
        /// <returns></returns>
        private async Task SendMailForSONeedApprovalVerifySuccess(Guid soId)
        {
            // First throws if no template with this code exists, so the mail is never sent without
            // its template.
            var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == MailTemplateConstants.TemplateSONeedApprovalVerifySuccess);
            var so = GetSaleOrderForSendMail(soId);
            // The second argument is the status text passed into the placeholder values; here it
            // is the awaiting-payment status.
            var replacementValues = GetReplacementValues(so, "Chờ thanh toán");
            var data = new MailData
            {
                To = GetMailList(so.Customer.Email, mailTemplate.Ssitemail),
                Body = ReplaceMailBody(replacementValues, mailTemplate.MailContent),
                Subject = ReplaceMailBody(replacementValues, mailTemplate.MailSubject),
                LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) }
            };
            // Awaited so that a failure in sending surfaces to the caller of this method.
            await SendMailAsync(data);
        }

        /// <summary>
        /// 2 - Gửi thông báo đến email khách hàng nếu đơn hàng có dịch vụ cần phê duyệt ở bước tạo hóa đơn
        /// </summary>
        /// <param name="soId"></param>
        /// <returns></returns>
        private async Task SendMailForSONeedApprovalCreateInvoiceSuccess(Guid soId)
        {
            // Same pipeline as the verify-success mail, but with a different template code and the
            // invoiced status text.
            var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == MailTemplateConstants.TemplateSONeedApprovalCreateInvoiceSuccess);
            var so = GetSaleOrderForSendMail(soId);
            var replacementValues = GetReplacementValues(so, "Đã xuất hóa đơn");
            var data = new MailData
            {
                To = GetMailList(so.Customer.Email, mailTemplate.Ssitemail),
                Body = ReplaceMailBody(replacementValues, mailTemplate.MailContent),
                Subject = ReplaceMailBody(replacementValues, mailTemplate.MailSubject),
                LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) }
            };
            await SendMailAsync(data);
        }

        /// <summary>
        /// 3 - Gửi hóa đơn đến email khách hàng nếu đơn hàng không có dịch vụ cần phê duyệt ở bước tạo hóa đơn
        /// </summary>
        /// <param name="soId"></param>
        /// <returns></returns>
        private async Task SendMailForSONoNeedApprovalCreateInvoiceSuccess(Guid soId)
        {
            // Uses the same invoiced status text as the approval case; only the template code
            // differs, so the wording of the mail comes from the template.
            var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == MailTemplateConstants.TemplateSONoNeedApprovalCreateInvoiceSuccess);
            var so = GetSaleOrderForSendMail(soId);
            var replacementValues = GetReplacementValues(so, "Đã xuất hóa đơn");
            var data = new MailData
            {
                To = GetMailList(so.Customer.Email, mailTemplate.Ssitemail),
                Body = ReplaceMailBody(replacementValues, mailTemplate.MailContent),
                Subject = ReplaceMailBody(replacementValues, mailTemplate.MailSubject),
                LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) }
            };
            await SendMailAsync(data);
        }

        /// <summary>
        /// 4 - Gửi thông báo đến email khách hàng đơn hàng bị từ chối ở bước xác minh
        /// </summary>
        /// <param name="soId"></param>
        /// <returns></returns>
        private async Task SendMailForSONeedApprovalVerifyRejected(Guid soId)
        {
            var mailTemplate = _uow.Repository<DoMailTemplate>().TableNoTracking.First(x => x.Code == MailTemplateConstants.TemplateSONeedApprovalVerifyRejected);
            var so = GetSaleOrderForSendMail(soId);
            // The reject reason stored on the order is appended to the status text; a null reason
            // concatenates as an empty string.
            var replacementValues = GetReplacementValues(so, "Giao dịch bị từ chối, lí do: " + so.RejectReason);
            var data = new MailData
            {
                To = GetMailList(so.Customer.Email, mailTemplate.Ssitemail),
                Body = ReplaceMailBody(replacementValues, mailTemplate.MailContent),
                Subject = ReplaceMailBody(replacementValues, mailTemplate.MailSubject),
                LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) }
            };
            await SendMailAsync(data);
        }

        #endregion
    }
}
