/*
 * Adds a query for the available CoreDataType entries to the generic CoreTable operations.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using System.Collections.Generic;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreTableService : IBaseService<CoreTable>
    {
        IList<CoreDataType> GetDataType();
    }
}
