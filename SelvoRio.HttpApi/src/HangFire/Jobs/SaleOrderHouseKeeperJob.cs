/*
 * Cancels overdue sale orders and then notifies their customers. The status ids come from the
 * master-data enum SOStatus, whose value rows are keyed by the numeric Status value as a string.
 * The orders and their log rows are tracked by one unit of work and stored in a single SaveChange.
 * Only after that save are the template looked up and the mails sent, so the cancellation is
 * already stored if the template is missing or a mail cannot go out.
 */
using System.Net;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using SelvoRio.Application.Contracts;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Enums;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.HangFire.Jobs
{
    /// <summary>
    /// The daily clean-up of sale orders (a Hangfire recurring job named JobName): an order still New, with
    /// no receipt, whose service day (its estimated start date, else its creation date) has passed is
    /// cancelled, logged and its customer told by the mail NotifyToCustomerWhenCleanUpSO.
    /// </summary>
    public class SaleOrderHouseKeeperJob
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMailService _mailService;
        private readonly ILogger<SaleOrderHouseKeeperJob> _logger;

        public SaleOrderHouseKeeperJob(IUnitOfWork unitOfWork, IMailService mailService, ILogger<SaleOrderHouseKeeperJob> logger)
        {
            _unitOfWork = unitOfWork;
            _mailService = mailService;
            _logger = logger;
        }

        public string JobName => nameof(SaleOrderHouseKeeperJob);

        public async Task CleanUpSaleOrder()
        {
            // First throws when the SOStatus enum row is missing, and the lookups of the New and
            // Cancel codes below throw the same way when those codes are missing, so the job fails
            // before changing anything.
            var statusEnumId = _unitOfWork.Repository<CoreEnum>().TableNoTracking.First(x => x.Code == MasterDataTypeEnum.SOStatus.ToString()).Id;
            var statuses = _unitOfWork.Repository<CoreEnumValue>().TableNoTracking.Where(x => x.EnumId == statusEnumId).ToList();
            var newStatus = statuses.First(x => x.Code == ((int)Status.NEW).ToString());
            var cancelStatus = statuses.First(x => x.Code == ((int)Status.CANCEL).ToString());
            // DateTime.Today is local midnight, so a service day of yesterday 23:00 falls before
            // it and is cancelled, while today 08:00 does not and waits for the next run.
            var today = DateTime.Today;
            // Table rather than TableNoTracking, because the status changes made below reach the
            // database only through change tracking; Customer is loaded for the mails.
            var saleOrders = _unitOfWork.Repository<DoSaleOrder>().Table
                .Include(x => x.Customer)
                .Where(x => x.StatusId == newStatus.Id && !x.DoSaleOrderReceiptions.Any() && (x.EstimatedStartDate ?? x.CreatedDate) < today)
                .ToList();
            // With nothing to cancel, the save, the log line and the mails are all skipped.
            if (saleOrders.Count == 0)
                return;

            foreach (var saleOrder in saleOrders)
            {
                // Keeps the New status id on the order next to its new Cancel status.
                saleOrder.PreviousStatusId = saleOrder.StatusId;
                saleOrder.StatusId = cancelStatus.Id;
                saleOrder.UpdatedDate = DateTime.Now;
                _unitOfWork.Repository<DoSystemLog>().Insert(new DoSystemLog
                {
                    Id = Guid.NewGuid(),
                    ObjectId = saleOrder.Id,
                    Type = (int)SytemLogTypeEnum.SALEORDER,
                    Action = (int)SytemLogActionEnum.UPDATE,
                    State = cancelStatus.Name,
                    Content = "Hệ thống đã hủy SO quá hạn chưa thanh toán",
                    CreatedDate = DateTime.Now
                });
            }
            // Stores the cancellations and their log rows together.
            _unitOfWork.SaveChange();
            _logger.LogInformation("{Job}: {Count} sale orders cancelled", JobName, saleOrders.Count);

            // Read once for all orders.
            var template = _unitOfWork.Repository<DoMailTemplate>().TableNoTracking.FirstOrDefault(x => x.Code == MailTemplateConstants.NotifyToCustomerWhenCleanUpSO);
            if (template == null)
                return;
            // Customer?. covers an order without a customer.
            foreach (var saleOrder in saleOrders.Where(x => !string.IsNullOrWhiteSpace(x.Customer?.Email)))
            {
                // The body gets the SO number HTML-encoded and the subject gets it raw; a null
                // total prints as 0.
                var values = new List<MailTemplateReplacementValue>
                {
                    new MailTemplateReplacementValue(MailTemplateConstants.SONumber, WebUtility.HtmlEncode(saleOrder.Code)),
                    new MailTemplateReplacementValue(MailTemplateConstants.SONumberSubject, saleOrder.Code),
                    new MailTemplateReplacementValue(MailTemplateConstants.SOAmount, $"{saleOrder.TotalAmountIncTax.GetValueOrDefault():n0}"),
                    new MailTemplateReplacementValue(MailTemplateConstants.CurrentFullDateTime, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"))
                };
                // Sends one mail at a time; "a@x; ;b@x" splits into the two addresses a@x and b@x.
                await _mailService.SendAsync(new MailData
                {
                    To = saleOrder.Customer.Email.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList(),
                    Subject = values.Aggregate(template.MailSubject ?? string.Empty, (text, value) => text.Replace(value.ReplacementText, value.Value)),
                    Body = values.Aggregate(template.MailContent ?? string.Empty, (text, value) => text.Replace(value.ReplacementText, value.Value))
                });
            }
        }
    }
}
