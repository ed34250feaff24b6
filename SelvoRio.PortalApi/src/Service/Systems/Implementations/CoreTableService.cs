/*
 * Table metadata (CoreTable) and the list of column data types.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Service.Systems.Implementations;

/// <summary>
/// Adds one thing to the generic operations over CoreTable: a lookup of the column data types.
/// </summary>
public sealed class CoreTableService : BaseApplicationService<CoreTable>, ICoreTableService
{
    public CoreTableService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public ResultModel<IList<CoreDataType>> GetDataType()
    {
        // Returns every CoreDataType row, unfiltered and unsorted, wrapped in a ResultModel.
        return ReturnResultModel<IList<CoreDataType>>(_uow.Repository<CoreDataType>().TableNoTracking.ToList());
    }
}
