/*
 * Lists the active modules a user may open in two steps. The user's roles are first loaded into
 * memory through the user-role repository, and their flags and ids then shape a single module
 * query. If any role is admin or super admin, every active module passes; otherwise a module needs
 * a role-module permission row whose RoleId is one of the user's roles, so a user with no roles
 * gets an empty list.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreModuleDm : BaseDomain<CoreModule>, ICoreModuleDm
    {
        private readonly IRepository<CoreUserRole> _userRoleRep;

        public CoreModuleDm(IRepository<CoreModule> rep, IRepository<CoreUserRole> userRoleRep) : base(rep)
        {
            _userRoleRep = userRoleRep;
        }

        public IList<CoreModule> GetModulesByUser(Guid userId)
        {
            // An admin or super admin role opens every module; other roles open the modules they have a permission on.
            var roles = _userRoleRep.TableNoTracking.Where(p => p.UserId == userId).Select(s => s.Role).ToList();
            var isAdmin = roles.Any(r => r.IsAdmin || r.IsSuperAdmin);
            var roleIds = roles.Select(s => s.Id).ToList();
            return _rep.TableNoTracking
                .Where(p => p.IsActived && (isAdmin || p.CoreRoleModulePermissions.Any(a => roleIds.Contains(a.RoleId))))
                .OrderBy(o => o.Name).ToList();
        }
    }
}
