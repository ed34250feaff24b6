/*
 * Records customer orders and notifies users by email. AddOrder stamps the order with the current
 * time and the New status from the ORDER_STATUS enum, saves it through the data manager, and
 * treats a non-empty order number as success. On success it sends one email to each user returned
 * by GetReciversForNotification, filling subject and body templates from app config. Lookups by
 * number and by customer pass straight to the data manager.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Common.Helpers;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoOrderService : BaseService<DoOrder>, IDoOrderService
    {
        private readonly IDoOrderDm _dm;
        private readonly ICoreEnumDm _coreEnumDm;
        private readonly IEmailSender _emailSender;
        private readonly ICoreConfigService _configService;
        private readonly ICoreUserDm _coreUserDm;

        public DoOrderService(IDoOrderDm dm,
            IUserManager userManager, ICoreEnumDm coreEnumDm,
            IEmailSender emailSender,
            ICoreConfigService configService,
            ICoreUserDm coreUserDm
            ) : base(dm, userManager)
        {
            _dm = dm;
            _coreEnumDm = coreEnumDm;
            _emailSender = emailSender;
            _configService = configService;
            _coreUserDm = coreUserDm;
        }

        /// <summary>
        /// Reads SMTP settings and templates from app config on every call and replaces the @@
        /// placeholders; the order date uses ToShortDateString, so its format follows the current
        /// culture. orderInfo.Customer must be set.
        /// </summary>
        private void SendMail(CoreUser reciverInfo, DoOrder orderInfo)
        {
            var config = _configService.GetAppConfig();
            var sendMailModel = new SendMailModel();
            sendMailModel.SmtpServer = config.SMTP_SERVER;
            sendMailModel.SmtpEmail = config.SMTP_EMAIL;
            sendMailModel.SmtpPassword = config.SMTP_PASSWORD;
            sendMailModel.Sender = config.EMAIL_SENDER;
            sendMailModel.EnableSsl = true;
            sendMailModel.Recivers = new[] { reciverInfo.Email };
            sendMailModel.Subject = config.ORDER_NOTIFY_EMAIL_SUBJECT
                .Replace("@@ORDER_DATE@@", orderInfo.OrderDate.ToShortDateString());
            sendMailModel.Body = config.ORDER_NOTIFY_EMAIL_BODY
                .Replace("@@USER_NAME@@", reciverInfo.Name)
                .Replace("@@ORDER_NO@@", orderInfo.OrderNo)
                .Replace("@@CUSTOMER_NAME@@", orderInfo.Customer.FullName);

            // The call's result is not kept, so SendMail returns without waiting for the send.
            _emailSender.SendEmailAsync(sendMailModel);
        }

        private IList<CoreUser> GetReciversForNotification() => _coreUserDm.GetReciversForNotification();

        public ResultModel AddOrder(DoOrder model)
        {
            // The customer name is captured before saving so the email can use it; the customer
            // object later attached for the mail carries only this name.
            var customer = new DoCustomer { FullName = model.Customer?.FullName };
            model.OrderDate = DateTime.Now;
            var status = _coreEnumDm.GetEnumValuesByEnum("ORDER_STATUS");
            // First throws if ORDER_STATUS has no value with the New code.
            model.Status = status.First(f => f.Code == DataConstants.OrderStatus.New).Id;
            var result = _dm.AddOrder(model);

            if (!string.IsNullOrEmpty(result.OrderNo))
            {
                string[] messages = { "Thêm đơn hàng thành công" };

                var reciverList = GetReciversForNotification();
                // If the submitted order had no customer name, it is read back from the stored
                // order by its number.
                customer.FullName ??= _dm.GetByNo(result.OrderNo)?.Customer?.FullName;
                model.Customer = customer;
                foreach (var reciver in reciverList)
                {
                    SendMail(reciver, model);
                }

                return new ResultModel(model.Id, ResultStatus.Success, messages, new { OrderNo = result.OrderNo });
            }
            else
            {
                string[] messages = { "Thêm đơn hàng thất bại" };
                // Failure returns Guid.Empty and an empty OrderNo, keeping the same payload shape
                // as success.
                return new ResultModel(Guid.Empty, ResultStatus.Error, messages, new { OrderNo = string.Empty });
            }
        }

        public DoOrder GetByNo(string orderNo)
        {
            return _dm.GetByNo(orderNo);
        }

        public IList<DoOrder> GetOrders(Guid customerId)
        {
            return _dm.GetOrders(customerId);
        }
    }
}
