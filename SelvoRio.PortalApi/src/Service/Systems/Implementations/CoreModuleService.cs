/*
 * Lists the modules the current user may open, based on the roles loaded on CurrentUser.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Authentication.Jwt;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Service.Systems.Implementations
{
    public sealed class CoreModuleService : BaseApplicationService<CoreModule>, ICoreModuleService
    {
        public CoreModuleService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
        {
        }

        public ResultModel<List<CoreModule>> GetModulesByCurrentUser()
        {
            var roleIdsByUser = CurrentUser.CoreUserRoles.Select(x => x.Role).Select(x => x.Id).ToList();
            // Any role flagged IsSuperAdmin or IsAdmin grants every active module and skips the
            // per-role permissions.
            var isAdmin = CurrentUser.CoreUserRoles.Select(x => x.Role).Any(x => x.IsSuperAdmin || x.IsAdmin);
            var result = new List<CoreModule>();
            if (isAdmin){
                result = _uow.Repository<CoreModule>().TableNoTracking.Where(x => x.IsActived).ToList();
            }
            else
            {
                // Otherwise, modules come from the role-module permission rows for the user's
                // roles. Distinct keeps a module granted by several roles only once. IsActived is
                // not checked on this path.
                result = _uow.Repository<CoreRoleModulePermission>().TableNoTracking.Where(x => roleIdsByUser.Contains(x.RoleId)).Select(x => x.Module).Distinct().ToList();
            }
            return ReturnResultModel(result);
        }
    }
}
