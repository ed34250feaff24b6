/*
 * Manages website customer accounts through the customer domain class. Insert and Update refuse an
 * email already held by another customer, hash the password, and report the domain's affected
 * count as SUCCESS with the record's Id or as ERROR. They replace the base class's versions, and
 * Insert sets only CreatedDate. ForgotPassword sets a random password, saves it through Update,
 * which hashes it, and mails the plain password using the SMTP settings and message texts from the
 * app configuration.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Models;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Enums;
using SelvoRio.Service.Systems.Interfaces;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoCustomerService : BaseService<DoCustomer>, IDoCustomerService
    {
        #region Constructor
        private readonly IDoCustomerDm _dm;
        private readonly IEmailSender _emailSender;
        private readonly ICoreConfigService _configService;

        public DoCustomerService(IDoCustomerDm dm,
            IUserManager userManager,
            IEmailSender emailSender,
            ICoreConfigService configService) : base(dm, userManager)
        {
            this._dm = dm;
            this._emailSender = emailSender;
            this._configService = configService;
        }
        #endregion

        #region Methods
        private string[] ValidateBeForSave(DoCustomer entity)
        {
            var messages = new List<string>();

            // Looked up with CheckEmailExisted. The customer's own record is not a clash, so an
            // update that keeps its email passes.
            var existed = this._dm.CheckEmailExisted(entity.Email);
            if (existed != null && existed.Id != entity.Id)
            {
                messages.Add("Email đã tồn tại trong hệ thống vui lòng sử dụng email khác!");
            }

            return messages.ToArray();
        }

        public override ResultModel Insert(DoCustomer entity)
        {
            var result = new ResultModel();

            result.Messages = ValidateBeForSave(entity);

            // An email clash gives FAIL with the message; a domain write of zero rows gives ERROR
            // with no message.
            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.FAIL;
                return result;
            }

            entity.CreatedDate = DateTime.Now;
            // A non-empty password is always hashed here; a null or empty one is stored as given.
            entity.Password = !string.IsNullOrEmpty(entity.Password) ? EncryptHelper.Hash(entity.Password) : entity.Password;
            int recordAffected = this._dm.Insert(entity);

            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }

            result.Messages = new string[] { "Đăng kí thành công!" };
            result.Status = ResultStatus.SUCCESS;
            result.RecordId = entity.Id;
            return result;
        }

        public override ResultModel Update(DoCustomer entity)
        {
            var result = new ResultModel();

            result.Messages = ValidateBeForSave(entity);

            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.FAIL;
                return result;
            }

            // A value already shaped like a bcrypt hash ($2, an optional a, b, x or y, a two-digit
            // cost, then 53 characters) is kept, so a stored hash sent back unchanged is not
            // hashed again. Any other non-empty value, such as the plain password ForgotPassword
            // sets, is hashed.
            entity.Password = entity.Password != null && entity.Password.Length > 0 && !Regex.IsMatch(entity.Password, @"^\$2[abxy]?\$\d\d\$[./A-Za-z0-9]{53}$") ? EncryptHelper.Hash(entity.Password) : entity.Password;

            int recordAffected = this._dm.Update(entity);

            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }
            result.Messages = new string[] { "Cập nhật thông tin thành công!" };
            result.Status = ResultStatus.SUCCESS;
            result.RecordId = entity.Id;
            return result;
        }

        public ResultModel ForgotPassword(ForgotPasswordVm model)
        {
            var reciver = _dm.CheckEmailExisted(model.Email);

            if (reciver == null)
            {
                return new ResultModel { Status = ResultStatus.ERROR, Messages = new[] { "Email không tồn tại trong hệ thống!" } };
            }

            var newPassword = EncryptHelper.RandomPassword();

            // The plain password goes on the entity so that Update hashes it; newPassword keeps
            // the plain text for the mail.
            reciver.Password = newPassword;

            // Update repeats the email check, which the customer's own record passes.
            var updated = Update(reciver);
            if (updated.Status != ResultStatus.SUCCESS)
            {
                return updated;
            }

            // Mail goes out only after the new password is saved. If saving fails, nothing is sent
            // and Update's result is returned.
            SendMail(reciver, newPassword);

            return new ResultModel() { Status = ResultStatus.SUCCESS };
        }

        public void SendMail(DoCustomer reciverInfo, string newPassword)
        {
            // The app configuration is read again for each mail.
            var settingConfig = _configService.GetAppConfig();

            var mailData = new SendMailModel();
            mailData.SmtpServer = settingConfig.SMTP_SERVER;
            mailData.SmtpEmail = settingConfig.SMTP_EMAIL;
            mailData.SmtpPassword = settingConfig.SMTP_PASSWORD;
            mailData.Sender = settingConfig.EMAIL_SENDER;
            mailData.EnableSsl = true;
            mailData.Recivers = new string[] { reciverInfo.Email };
            mailData.Subject = settingConfig.FORGOT_PASSWORD_EMAIL_SUBJECT;
            // The body's @@NEW_PASSWORD@@ marker carries the plain password, and SSL is always on.
            mailData.Body = settingConfig.FORGOT_PASSWORD_EMAIL_BODY.Replace("@@NEW_PASSWORD@@", newPassword);

            // Blocks until the send task completes, so ForgotPassword returns only after that.
            _emailSender.SendEmailAsync(mailData).GetAwaiter().GetResult();
        }
        #endregion
    }
}
