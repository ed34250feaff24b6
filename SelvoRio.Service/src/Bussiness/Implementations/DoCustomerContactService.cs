/*
 * Service that records customer contact messages, overriding the base Insert to check required
 * fields, stamp the contact date and report the outcome in a ResultModel. ValidateBeForSave runs
 * first, and only an entity with no messages reaches _dm.Insert.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Authentication.Jwt;
using System;
using SelvoRio.Common.Models;
using System.Linq;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoCustomerContactService : BaseService<DoCustomerContact>, IDoCustomerContactService
    {
        #region Constructor
        private readonly IDoCustomerContactDm _dm;

        public DoCustomerContactService(IDoCustomerContactDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds one message per required field that is null or empty; text of only spaces passes.
        /// An empty array means the entity is valid.
        /// </summary>
        private string[] ValidateBeForSave(DoCustomerContact entity)
        {
            var messages = new List<string>();

            if (string.IsNullOrEmpty(entity.ContactName))
                messages.Add("Xin vui lòng nhập Họ và tên");
            if (string.IsNullOrEmpty(entity.Email))
                messages.Add("Xin vui lòng nhập Email");
            if (string.IsNullOrEmpty(entity.Title))
                messages.Add("Xin vui lòng nhập Tiêu đề");
            if (string.IsNullOrEmpty(entity.Content))
                messages.Add("Xin vui lòng nhập Nội dung");


            return messages.ToArray();
        }

        public override ResultModel Insert(DoCustomerContact entity)
        {
            var result = new ResultModel();

            result.Messages = ValidateBeForSave(entity);

            // Example: an entity with an empty Email and Title yields two messages, so the method
            // returns FAIL before ContactDate is set or the data layer is called.
            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.FAIL;
                return result;
            }
            // Local server time, set only after validation has passed.
            entity.ContactDate = DateTime.Now;
            int recordAffected = this._dm.Insert(entity);

            // Zero affected rows signals failure; Messages then stays the empty array from
            // validation.
            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }

            result.Messages = new string[] { "Gửi liên hệ thành công" };
            result.Status = ResultStatus.SUCCESS;
            // Read after the insert, so it holds whatever Id the entity has once _dm.Insert
            // returns.
            result.RecordId = entity.Id;
            return result;
        }
        #endregion
    }
}
