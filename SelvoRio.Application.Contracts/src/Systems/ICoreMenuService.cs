/*
 * Menu contract that adds a list of all menus and a separate list of parent menus, both inside a
 * ResultModel.
 */
using System.Collections.Generic;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreMenuService : IBaseApplicationService<CoreMenu>
{
    ResultModel<IList<CoreMenu>> GetMenus();
    ResultModel<List<CoreMenu>> GetParentMenus();
}
