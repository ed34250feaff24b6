/*
 * Serves configuration rows, some of which are stored encrypted. GetAppConfig reads every row from
 * the data manager and fills one ConfigData object from each row's name and value. Rows flagged
 * IsNeedEncrypt are decrypted on the way out. Insert encrypts a flagged value before handing it to
 * the base insert. Update sends single and list updates through one path that encrypts new values
 * of flagged rows but leaves an unchanged stored ciphertext alone, so a value sent back as read is
 * not encrypted twice.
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
    public sealed class CoreConfigService : BaseService<CoreConfig>, ICoreConfigService
    {
        #region Constructor
        /// <summary>
        /// Kept as ICoreConfigDm so the overrides can read stored rows and write lists directly.
        /// </summary>
        private readonly ICoreConfigDm _dm;

        public CoreConfigService(ICoreConfigDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        public ConfigData GetAppConfig()
        {
            var coreConfigs = this._dm.GetAll();
            var configData = new ConfigData();
            foreach (var item in coreConfigs)
            {
                // Rows without the flag were stored in clear and go into ConfigData as read.
                if (item.IsNeedEncrypt)
                {
                    ObjectBuilder.SetValueForObject(configData, EncryptHelper.StringDecrypt(item.Value), item.Name);
                }
                else
                {
                    ObjectBuilder.SetValueForObject(configData, item.Value, item.Name);
                }
            }
            return configData;
        }

        // A row saved on its own is encrypted as the config screen's list is, so GetAppConfig reads it back in clear.
        public override ResultModel Insert(CoreConfig entity)
        {
            entity.Value = entity.IsNeedEncrypt ? EncryptHelper.StringEncrypt(entity.Value) : entity.Value;
            return base.Insert(entity);
        }

        /// <summary>
        /// Wrapping the entity in a one-item list sends it through the same encryption check and
        /// result as a list update.
        /// </summary>
        public override ResultModel Update(CoreConfig entity) => Update(new List<CoreConfig> { entity });

        public override ResultModel Update(IList<CoreConfig> entities)
        {
            var result = new ResultModel();

            // Rows without the flag go to the write unchanged.
            foreach (var item in entities.Where(p => p.IsNeedEncrypt))
            {
                // Only the encrypted value already stored is kept as it is; any other value is encrypted.
                var stored = this._dm.GetById(item.Id);
                // Example: the stored flagged row holds ciphertext C. Sending C back keeps C, and
                // sending "abc" stores the encryption of "abc". A missing stored row, or one
                // stored without the flag, also gets its value encrypted.
                item.Value = stored != null && stored.IsNeedEncrypt && stored.Value == item.Value ? item.Value : EncryptHelper.StringEncrypt(item.Value);
            }

            int recordAffected = this._dm.Update(entities);

            // No rows affected gives ERROR with no message.
            if (recordAffected == 0)
            {
                result.Status = ResultStatus.ERROR;
                return result;
            }
            result.Messages = new string[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
            result.Status = ResultStatus.SUCCESS;
            return result;
        }
    }
}
