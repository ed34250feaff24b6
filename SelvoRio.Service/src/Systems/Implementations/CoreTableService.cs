/*
 * Wraps the table data manager in the generic base service for core table rows. It adds one read,
 * GetDataType, which returns the data manager's list of data types as it is.
 */
using System.Collections.Generic;
using SelvoRio.Service.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.Authentication.Jwt;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreTableService : BaseService<CoreTable>, ICoreTableService
    {
        #region Constructor
        private readonly ICoreTableDm _dm;

        public CoreTableService(ICoreTableDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            this._dm = dm;
        }
        #endregion

        public IList<CoreDataType> GetDataType()
        {
            return this._dm.GetDataType();
        }
    }
}
