/*
 * Reads menus for the current user and the top-level menus. GetMenus passes CurrentUserId as a
 * uniqueidentifier parameter named userId to the stored procedure sp_GetMenus and maps its rows to
 * CoreMenu. GetParentMenus reads, without tracking, the menus that have no ParentId, ordered by
 * Name.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.Data.SqlClient;
using System.Data;
using SelvoRio.Common.Models;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Service.Systems.Implementations;
public sealed class CoreMenuService : BaseApplicationService<CoreMenu>, ICoreMenuService
{
    public CoreMenuService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public ResultModel<IList<CoreMenu>> GetMenus()
    {
        var userIdParameter = new SqlParameter()
        {
            ParameterName = "userId",
            SqlDbType = SqlDbType.UniqueIdentifier,
            Value = CurrentUserId
        };
        IList<CoreMenu> result = _uow.Repository<CoreMenu>().ExcuteStoreProcedure<CoreMenu>("sp_GetMenus", userIdParameter);
        return ReturnResultModel(result);
    }

    public ResultModel<List<CoreMenu>> GetParentMenus()
    {
        // Menus with a null ParentId are the roots.
        var menus = _uow.Repository<CoreMenu>().TableNoTracking.Where(p => p.ParentId == null).OrderBy(m => m.Name).ToList();
        return ReturnResultModel(menus);
    }
}
