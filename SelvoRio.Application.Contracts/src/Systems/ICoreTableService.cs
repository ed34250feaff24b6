/*
 * Table contract that adds a list of CoreDataType entries alongside the shared CoreTable
 * operations.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreTableService : IBaseApplicationService<CoreTable>
{

    ResultModel<IList<CoreDataType>> GetDataType();
}
