/*
 * Service for CoreEnum entities that adds one query to BaseService: listing the CoreEnumValue
 * entries of an enum identified by its code string, forwarded to the ICoreEnumDm in _dm.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreEnumService : BaseService<CoreEnum>, ICoreEnumService
    {
        #region Constructor
        private readonly ICoreEnumDm _dm;

        public CoreEnumService(ICoreEnumDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The list comes back from _dm unchanged; no caching or filtering happens here.
        /// </summary>
        public IList<CoreEnumValue> GetEnumValuesByEnum(string enumCode)
        {
            return this._dm.GetEnumValuesByEnum(enumCode);
        }
        #endregion
    }
}
