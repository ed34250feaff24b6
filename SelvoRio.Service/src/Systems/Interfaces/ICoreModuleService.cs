/*
 * Adds a query for the modules tied to the current user, on top of the generic CoreModule
 * operations.
 */
using System.Collections.Generic;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreModuleService : IBaseService<CoreModule>
    {
        IList<CoreModule> GetModulesByCurrentUser();
    }
}
