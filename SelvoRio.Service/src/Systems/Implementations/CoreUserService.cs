/*
 * Saves user accounts together with their credentials. Insert and Update follow the same order:
 * validate and stop with FAIL on any message, set audit fields through the base class, prepare
 * each credential's secret, then write through the data manager and turn the row count into a
 * ResultModel. Insert hashes every non-empty secret. Update looks up the stored hash for each
 * credential and keeps it when the secret sent is empty or equal to it, so a client can leave the
 * password as it is.
 */
using System.Collections.Generic;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Service.Base;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Common.Enums;
using System.Linq;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreUserService : BaseService<CoreUser>, ICoreUserService
    {
        #region Constructor
        private readonly ICoreUserDm _dm;

        public CoreUserService(ICoreUserDm dm, IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        string[] ValidateBeForSave(CoreUser entity)
        {
            var messages = new List<string>();

            return messages.ToArray();
        }

        public override ResultModel Insert(CoreUser entity)
        {
            var result = new ResultModel();

            result.Messages = ValidateBeForSave(entity);

            // Any validation message ends the call as FAIL before anything is hashed or written.
            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.FAIL;
                return result;
            }

            SetAuditFields(entity);

            foreach (var item in entity.CoreCredentials)
            {
                // An empty secret is stored empty rather than as a hash of an empty string.
                item.Secret = item.Secret.Length > 0 ? EncryptHelper.Hash(item.Secret) : item.Secret;
            }

            int recordAffected = this._dm.Insert(entity);

            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }

            result.Messages = new string[] { "COMMON.MESSAGE_ADD_SUCCESS" };
            result.Status = ResultStatus.SUCCESS;
            // RecordId is read from entity.Id after the insert.
            result.RecordId = entity.Id;
            return result;
        }

        public override ResultModel Update(CoreUser entity)
        {
            var result = new ResultModel();

            result.Messages = ValidateBeForSave(entity);

            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.FAIL;
                return result;
            }

            SetAuditFields(entity);

            foreach (var item in entity.CoreCredentials)
            {
                // An empty secret, or the stored hash sent back, keeps the stored hash.
                var storedSecret = this._dm.GetSecret(item.Id);
                // Example: with stored hash H, sending "" or H stores H, while sending "pw" stores
                // Hash("pw"). When no hash is stored and the secret is empty, the secret becomes
                // whatever GetSecret returned.
                item.Secret = string.IsNullOrEmpty(item.Secret) || item.Secret == storedSecret ? storedSecret : EncryptHelper.Hash(item.Secret);
            }

            int recordAffected = this._dm.Update(entity);

            // No rows affected gives ERROR with no message, and RecordId is left unset.
            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }
            result.Messages = new string[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
            result.Status = ResultStatus.SUCCESS;
            result.RecordId = entity.Id;
            return result;
        }
        #endregion
    }
}
