/*
 * Builds and sends sale-order notification emails, and also holds a payment-date rule, a
 * holiday-skipping date shift and a half-step duration round-up. Each send method loads a mail
 * template by code and loads the order with its customer, invoices, detail lines with products,
 * and services. It then builds replacement values (order link, amounts, an HTML line table,
 * invoice link and a QR image reference) and applies them to the template's content and subject.
 * The QR image is attached under the content id the body's img tag points to, and the configured
 * CC list is set just before sending. The date and duration helpers share no state with the mail
 * code.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain;
using SelvoRio.EntityFramework.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// Mails the customer and the template's own addresses that an order was rejected. The
        /// status text shown in every table row carries the order's RejectReason.
        /// </summary>
        private async Task SendMailForSONoNeedApprovalVerifyRejected(Guid soId)
        {
            // First throws when no template has this code, so the mail is never sent without its
            // template.
            var emailTemplate = _uow.Repository<DoMailTemplate>()
                .TableNoTracking
                .First(x => x.Code == MailTemplateConstants.TemplateSONoNeedApprovalVerifyRejected);

            // Loaded before the replacement values because GetReplacementValues reads the
            // customer, invoices, lines with products and services from this graph.
            var saleOrder = GetSaleOrderForSendMail(soId);
            var replacementValues = GetReplacementValues(saleOrder, $"Giao dịch bị từ chối, lí do: {saleOrder.RejectReason}");
            var mailData = new MailData();
            // Customer.Email and Ssitemail must both be non-null, since GetMailList calls Contains
            // on each.
            mailData.To = GetMailList(saleOrder.Customer.Email, emailTemplate.Ssitemail);
            // The same replacement values fill both body and subject, so a placeholder such as the
            // plain order code can appear in either.
            mailData.Body = ReplaceMailBody(replacementValues, emailTemplate.MailContent);
            mailData.Subject = ReplaceMailBody(replacementValues, emailTemplate.MailSubject);
            // The QR image goes in as a linked image so the body's cid:SOBarcode reference
            // resolves to it inside the mail.
            mailData.LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) };

            await SendMailAsync(mailData);
        }

        /// <summary>
        /// Same flow as the rejection mail, with the paid template and a paid status text in the
        /// table's status column.
        /// </summary>
        private async Task SendMailForSONoNeedApprovalPaidSuccess(Guid soId)
        {
            var emailTemplate = _uow.Repository<DoMailTemplate>()
                .TableNoTracking
                .First(x => x.Code == MailTemplateConstants.TemplateSONoNeedApprovalPaidSuccess);

            var saleOrder = GetSaleOrderForSendMail(soId);
            var replacementValues = GetReplacementValues(saleOrder, $"Đã thanh toán");
            var mailData = new MailData();
            mailData.To = GetMailList(saleOrder.Customer.Email, emailTemplate.Ssitemail);
            mailData.Body = ReplaceMailBody(replacementValues, emailTemplate.MailContent);
            mailData.Subject = ReplaceMailBody(replacementValues, emailTemplate.MailSubject);
            mailData.LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) };

            await SendMailAsync(mailData);
        }

        /// <summary>
        /// Same flow again, with the create-success template for orders that need approval and an
        /// awaiting-confirmation status text.
        /// </summary>
        private async Task SendMailForSONeedApprovalCreateSuccess(Guid soId)
        {
            var emailTemplate = _uow.Repository<DoMailTemplate>()
                .TableNoTracking
                .First(x => x.Code == MailTemplateConstants.TemplateSONeedApprovalCreateSuccess);

            var saleOrder = GetSaleOrderForSendMail(soId);
            var replacementValues = GetReplacementValues(saleOrder, $"Chờ xác nhận");
            var mailData = new MailData();
            mailData.To = GetMailList(saleOrder.Customer.Email, emailTemplate.Ssitemail);
            mailData.Body = ReplaceMailBody(replacementValues, emailTemplate.MailContent);
            mailData.Subject = ReplaceMailBody(replacementValues, emailTemplate.MailSubject);
            mailData.LinkedImages = new List<LinkedImage> { GetSOBarcode(soId) };

            await SendMailAsync(mailData);
        }

        private List<string> GetMailList(string customerEmail, string briladexEmail)
        {
            var mailList = new List<string>();
            if (customerEmail.Contains(";"))
            {
                mailList.AddRange(customerEmail.Split(";").ToList());
            }
            else
            {
                mailList.Add(customerEmail);
            }

            if (briladexEmail.Contains(";"))
            {
                mailList.AddRange(briladexEmail.Split(";").ToList());
            }
            else
            {
                mailList.Add(briladexEmail);
            }
            return mailList;
        }

        /// <summary>
        /// Sets the CC list on every outgoing mail from the app config, replacing any Cc already on
        /// mailData, then hands the mail to the mail service.
        /// </summary>
        private async Task SendMailAsync(MailData mailData)
        {
            var appConfig = _coreConfigService.GetAppConfig();
            // EMAIL_CC is split on ';' when it holds one, otherwise it is used as a single entry;
            // it must be non-null for IndexOf.
            var ccMailList = appConfig.EMAIL_CC.IndexOf(";") > -1 ? appConfig.EMAIL_CC.Split(";").ToList() : new List<string> { appConfig.EMAIL_CC };
            mailData.Cc = ccMailList;
            await _mailservice.SendAsync(mailData);
        }

        /// <summary>
        /// Reads the order without change tracking, because the mail code only reads it. First
        /// throws when the id matches no order.
        /// </summary>
        private DoSaleOrder GetSaleOrderForSendMail(Guid id)
        {
            return _uow.Repository<DoSaleOrder>()
                .TableNoTracking
                .Include(x => x.Customer)
                .Include(x => x.DoSaleOrderInvoices)
                .Include(x => x.DoSaleOrderDetailLines)
                .ThenInclude(x => x.Product)
                .Include(x => x.DoSaleOrderServices)
                .ThenInclude(x => x.Service)
                .First(x => x.Id == id);
        }

        /// <summary>
        /// Encodes the configured SaleOrderBaseUrl, a slash and the order id as a QR code. It
        /// returns that QR code as a linked image whose ContentId must stay "SOBarcode" to match
        /// the img tag built in GetReplacementValues.
        /// </summary>
        private LinkedImage GetSOBarcode(Guid soId)
        {
            var generateSoBaseUrl = $"{_configuration.GetSection("SaleOrderBaseUrl").Value}/{soId}";
            var encodedBase64 = QRCodeHelper.GenerateQRCodeToBase64(generateSoBaseUrl);
            return new LinkedImage
            {
                Image = encodedBase64,
                ContentId = "SOBarcode"
            };
        }

        /// <summary>
        /// Produces the placeholder values the template replacement uses. These are an order link,
        /// the order's stored total, the current local time, an HTML table of lines with subtotal,
        /// VAT and grand total rows, the first service's name, the invoice number (linked when it
        /// has an id), the QR img tag and the plain code for the subject.
        /// </summary>
        private List<MailTemplateReplacementValue> GetReplacementValues(DoSaleOrder saleOrder, string statusName)
        {
            // Local server time in day/month/year order with seconds, fixed regardless of culture
            // by the explicit format.
            var time = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            // Only the first linked service is named; an order with no service, or a service
            // without a Service row, gives an empty string.
            string serviceName = saleOrder.DoSaleOrderServices.FirstOrDefault()?.Service?.Name ?? "";

            // Header row of the five-column table; each body row built below must keep the same
            // five cells and widths to line up under it.
            var tableText = "<table class=\"MsoNormalTable\" style=\"width: 881px;\" border=\"0\" width=\"881\" cellspacing=\"0\" cellpadding=\"0\">\r\n<tbody>\r\n<tr style=\"mso-yfti-irow: 0; mso-yfti-firstrow: yes; height: 15.0pt;\">\r\n<td style=\"width: 169.488px; border-left: 1pt solid windowtext; border-top: 1pt solid windowtext; border-right: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-image: initial; background: #4472c4; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"112\">\r\n<p class=\"MsoNormal\" style=\"mso-margin-top-alt: auto; mso-margin-bottom-alt: auto; text-align: center;\" align=\"center\"><strong><span style=\"font-family: 'Times New Roman',serif; color: white;\">Dịch vụ</span></strong></p>\r\n</td>\r\n<td style=\"width: 132.012px; border-top: 1pt solid windowtext; border-right: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-image: initial; border-left: none; background: #4472c4; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"80\">\r\n<p class=\"MsoNormal\" style=\"mso-margin-top-alt: auto; mso-margin-bottom-alt: auto; text-align: center;\" align=\"center\"><strong><span style=\"font-family: 'Times New Roman',serif; color: white;\">Số lượng</span></strong></p>\r\n</td>\r\n<td style=\"width: 121.113px; border-top: 1pt solid windowtext; border-right: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-image: initial; border-left: none; background: #4472c4; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"73\">\r\n<p class=\"MsoNormal\" style=\"mso-margin-top-alt: auto; mso-margin-bottom-alt: auto; text-align: center;\" align=\"center\"><strong><span style=\"font-family: 'Times New Roman',serif; color: white;\">Đơn gi&aacute;</span></strong></p>\r\n</td>\r\n<td style=\"width: 153.938px; border-top: 1pt solid windowtext; border-right: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-image: initial; border-left: none; background: #4472c4; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"93\">\r\n<p class=\"MsoNormal\" style=\"mso-margin-top-alt: auto; mso-margin-bottom-alt: auto; text-align: center;\" align=\"center\"><strong><span style=\"font-family: 'Times New Roman',serif; color: white;\">Th&agrave;nh tiền</span></strong></p>\r\n</td>\r\n<td style=\"width: 228.45px; border-top: 1pt solid windowtext; border-right: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-image: initial; border-left: none; background: #4472c4; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"148\">\r\n<p class=\"MsoNormal\" style=\"mso-margin-top-alt: auto; mso-margin-bottom-alt: auto; text-align: center;\" align=\"center\"><strong><span style=\"font-family: 'Times New Roman',serif; color: white;\">T&igrave;nh trạng</span></strong></p>\r\n</td>\r\n</tr>";
            var bodyTableText = "";
            // Taken from the first invoice; with no invoice the placeholder is empty rather than
            // null.
            var invoiceNumberText = saleOrder.DoSaleOrderInvoices.FirstOrDefault()?.InvoiceNo ?? "";
            // Encoded once here because the status text, which can hold a free-text reject reason,
            // is inserted raw into every line row.
            var statusNameHtml = WebUtility.HtmlEncode(statusName);

            foreach (var line in saleOrder.DoSaleOrderDetailLines)
            {
                // Each line needs its Product loaded, which GetSaleOrderForSendMail includes; the
                // description is HTML-encoded before insertion.
                var productDescriptionHtml = WebUtility.HtmlEncode(line.Product.ProductDescription);
                // One row per detail line. Unit price and total use the n0 format, so under a
                // culture with comma grouping 150000 shows as 150,000 with no decimals.
                bodyTableText += $"<tr style=\"mso-yfti-irow: 1; height: 15.0pt;\">\r\n<td style=\"width: 169.488px; border-top: none; border-left: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"112\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{productDescriptionHtml}</span></p>\r\n</td>\r\n<td style=\"width: 132.012px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"80\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{line.Quantity}</span></p>\r\n</td>\r\n<td style=\"width: 121.113px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"73\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{line.UnitPrice:n0}</span></p>\r\n</td>\r\n<td style=\"width: 153.938px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"93\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{line.TotalAmount:n0}</span></p>\r\n</td>\r\n<td style=\"width: 228.45px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"148\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{statusNameHtml}</span></p>\r\n</td>\r\n</tr>";
            }

            // The table totals are recomputed from the lines plus the order's TaxAmount. With
            // lines of 100,000 and 50,000 and a tax of 15,000, the rows show 150,000, 15,000 and
            // 165,000. This is independent of the stored TotalAmountIncTax used for SOAmount.
            var subTotalAmount = saleOrder.DoSaleOrderDetailLines.Sum(x => x.TotalAmount);
            var totalTaxAmount = saleOrder.TaxAmount.GetValueOrDefault();
            var totalAmountIncTax = subTotalAmount + totalTaxAmount;

            // Three summary rows with labels in the third column and amounts in the fourth, for
            // subtotal, VAT and total after tax.
            bodyTableText += $"<tr style=\"mso-yfti-irow: 1; height: 15.0pt;\">\r\n<td style=\"width: 169.488px; border-top: none; border-left: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"112\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 132.012px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"80\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 121.113px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"73\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">Tổng cộng</span></p>\r\n</td>\r\n<td style=\"width: 153.938px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"93\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{subTotalAmount:n0}</span></p>\r\n</td>\r\n<td style=\"width: 228.45px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"148\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n</tr>" +
                                  $"<tr style=\"mso-yfti-irow: 1; height: 15.0pt;\">\r\n<td style=\"width: 169.488px; border-top: none; border-left: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"112\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 132.012px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"80\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 121.113px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"73\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">Thuế VAT</span></p>\r\n</td>\r\n<td style=\"width: 153.938px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"93\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{totalTaxAmount:n0}</span></p>\r\n</td>\r\n<td style=\"width: 228.45px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"148\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n</tr>" +
                                  $"<tr style=\"mso-yfti-irow: 1; height: 15.0pt;\">\r\n<td style=\"width: 169.488px; border-top: none; border-left: 1pt solid windowtext; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"112\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 132.012px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"80\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n<td style=\"width: 121.113px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"73\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">Tổng sau thuế</span></p>\r\n</td>\r\n<td style=\"width: 153.938px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt; text-align: right;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"93\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\">{totalAmountIncTax:n0}</span></p>\r\n</td>\r\n<td style=\"width: 228.45px; border-top: none; border-left: none; border-bottom: 1pt solid windowtext; border-right: 1pt solid windowtext; padding: 0in 5.4pt; height: 15pt;\" valign=\"bottom\" nowrap=\"nowrap\" width=\"148\">\r\n<p class=\"MsoNormal\"><span style=\"font-family: 'Times New Roman', serif;\"></span></p>\r\n</td>\r\n</tr>";

            // The table is closed only after all rows are appended, so the whole string is one
            // complete table element.
            tableText += bodyTableText + "</tbody>\r\n</table>";

            // References the linked image by the content id set in GetSOBarcode.
            var soBarcodeImage = "<img src=cid:SOBarcode />";

            //baseUrl
            var contextRequest = _httpContextAccessor.HttpContext.Request;
            // Needs a live HttpContext, so these mails can only be built while handling a request;
            // the link points at the host that served it.
            var host = $"{contextRequest.Scheme}://{contextRequest.Host}";
            var baseUrl = new Uri(host);

            // AbsoluteUri of a host-only Uri ends with a slash, which is why the path continues
            // directly with admin/so/.
            var soDetailUrl = $"{baseUrl.AbsoluteUri}admin/so/{saleOrder.Id}";
            var soDetailLink = $"<a href=\"{soDetailUrl}\" target=\"_blank\">{saleOrder.Code}</a>";

            var invoiceId = saleOrder.DoSaleOrderInvoices.FirstOrDefault()?.InvoiceId;
            if (invoiceId != null)
            {
                // Blocks on the D365 e-invoice lookup only when the first invoice has an
                // InvoiceId; its URL then wraps the invoice number as a link.
                var eInvoiceUrl = GetEInvoiceOnD365Async(saleOrder.Code, saleOrder.SaleId, invoiceId).GetAwaiter().GetResult().URL;
                invoiceNumberText = $"<a href=\"{eInvoiceUrl}\" target=\"_blank\">{invoiceNumberText}</a>";
            }


            // Both SONumber and SONumberSubject carry the order code: the first as an HTML link
            // for the body, the second as plain text.
            return new List<MailTemplateReplacementValue>
            {
                new MailTemplateReplacementValue(MailTemplateConstants.SONumber, soDetailLink),
                new MailTemplateReplacementValue(MailTemplateConstants.SOAmount, $"{saleOrder.TotalAmountIncTax.GetValueOrDefault():n0}"),
                new MailTemplateReplacementValue(MailTemplateConstants.CurrentFullDateTime, time),
                new MailTemplateReplacementValue(MailTemplateConstants.SODetailTable, tableText),
                new MailTemplateReplacementValue(MailTemplateConstants.SOServiceName, serviceName),
                new MailTemplateReplacementValue(MailTemplateConstants.InvoiceNumber, invoiceNumberText),
                new MailTemplateReplacementValue(MailTemplateConstants.SOUrl, soBarcodeImage),
                new MailTemplateReplacementValue(MailTemplateConstants.SONumberSubject, saleOrder.Code),
            };
        }

        /// <summary>
        /// E-wallet receipts are dated at the moment this runs; every other payment method keeps
        /// the receipt's own ReceiptDate.
        /// </summary>
        private DateTime GetPaymentDate(DoSaleOrderReceiption entity)
        {
            if (entity.PaymentMethod == (int)PaymentMethodEnum.EWALLET)
            {
                return DateTime.Now;
            }

            return entity.ReceiptDate;
        }


        /// <summary>
        /// Moves a date forward past public-holiday ranges. A date outside every range comes back
        /// unchanged, even on a weekend. A date inside a range moves one day, jumps to Monday if it
        /// lands on a weekend, and is checked again recursively. For a range covering a Thursday
        /// and Friday and a date on that Thursday: Friday is still in range, Saturday gets +2 to
        /// Monday, and Monday is returned.
        /// </summary>
        private DateTime CheckPublicHoliday(DoPublicHoliday publicHoliday, DateTime date)
        {
            // Compares whole dates only, so the time of day neither affects the match nor changes,
            // since AddDays keeps it.
            var isPublicHoliday = publicHoliday.DoPublicHolidayDetails.Any(x => date.Date >= x.FromDate.Date && date.Date <= x.ToDate.Date);
            if (isPublicHoliday)
            {
                date = date.AddDays(1);
            }
            else
            {
                return date;
            }

            // Saturday adds two days and Sunday adds one, so a shifted date never rests on a
            // weekend before the next holiday check.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Saturday:
                    date = date.AddDays(2);
                    break;
                case DayOfWeek.Sunday:
                    date = date.AddDays(1);
                    break;

            }

            return CheckPublicHoliday(publicHoliday, date);
        }

        /// <summary>
        /// Rounds a duration's fractional part up to the next half or whole unit: 2.3 gives 2.5,
        /// 2.7 gives 3, and 2.0 and 2.5 stay as they are.
        /// </summary>
        private double RoundUpDuration(double duration)
        {
            // Takes the fractional part; for negative input it is negative, matches neither
            // branch, and the value comes back unchanged, so -1.3 stays -1.3.
            var modeValue = duration % 1;

            // Truncates toward zero, so adding the adjusted fraction back rebuilds the rounded
            // value.
            int wholeValue = (int)(duration);
            if (modeValue > 0 && modeValue < 0.5)
            {
                modeValue = 0.5;
            }
            else if (modeValue > 0.5 && modeValue < 1)
            {
                modeValue = 1;
            }

            return wholeValue + modeValue;
        }
    }
}
