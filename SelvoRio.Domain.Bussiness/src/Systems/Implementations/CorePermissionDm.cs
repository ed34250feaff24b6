/*
 * Manages roles together with their module permissions, the permission list and the roles a user
 * may hand out. GetById loads a role with its permission rows so the editor can send them back
 * whole. Update syncs those rows through a separate repository before the base update saves
 * everything in one SaveChanges call. GetRoleByUser first reads the caller's roles into memory,
 * then filters the role table by the resulting flags.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CorePermissionDm : BaseDomain<CoreRole>, ICorePermissionDm
    {
        private readonly IRepository<CorePermission> _permissionRep;
        private readonly IRepository<CoreRoleModulePermission> _roleModulePermissionRep;
        private readonly IRepository<CoreUserRole> _userRoleRep;

        public CorePermissionDm(IRepository<CoreRole> rep, IRepository<CorePermission> permissionRep,
            IRepository<CoreRoleModulePermission> roleModulePermissionRep, IRepository<CoreUserRole> userRoleRep) : base(rep)
        {
            _permissionRep = permissionRep;
            _roleModulePermissionRep = roleModulePermissionRep;
            _userRoleRep = userRoleRep;
        }

        public override CoreRole GetById(Guid id)
        {
            return _rep.Include(i => i.CoreRoleModulePermissions).SingleOrDefault(s => s.Id == id);
        }

        public override int Update(CoreRole entity)
        {
            // The role's module permissions become the ones sent: pairs not stored are added, stored pairs not sent are removed.
            var permissions = entity.CoreRoleModulePermissions.ToList();
            var stored = _roleModulePermissionRep.Table.Where(p => p.RoleId == entity.Id).ToList();
            // Cleared so that base.Update does not also process the sent rows through the role;
            // the permission table changes only by the inserts and deletes queued on the next
            // lines, all saved by base.Update's SaveChanges.
            entity.CoreRoleModulePermissions.Clear();
            // For example, stored {(M1,P1),(M1,P2)} and sent {(M1,P2),(M2,P1)} inserts (M2,P1) and
            // deletes (M1,P1); (M1,P2) is left untouched, since rows are matched by module and
            // permission, not by row id.
            _roleModulePermissionRep.Insert(permissions.Where(p => !stored.Any(a => a.ModuleId == p.ModuleId && a.PermissionId == p.PermissionId))
                .Select(s => new CoreRoleModulePermission { RoleId = entity.Id, ModuleId = s.ModuleId, PermissionId = s.PermissionId }).ToList());
            _roleModulePermissionRep.Delete(stored.Where(p => !permissions.Any(a => a.ModuleId == p.ModuleId && a.PermissionId == p.PermissionId)).ToList());
            return base.Update(entity);
        }

        public IList<CorePermission> GetPermissions()
        {
            return _permissionRep.TableNoTracking.OrderBy(o => o.Code).ToList();
        }

        public IList<CoreRole> GetRoleByUser(Guid userId)
        {
            var roles = _userRoleRep.TableNoTracking.Where(p => p.UserId == userId).Select(s => s.Role).ToList();
            // A role flagged both admin and super admin counts as super admin in the filter below,
            // so an admin caller never sees it.
            var isSuperAdmin = roles.Any(r => r.IsSuperAdmin);
            var isAdmin = roles.Any(r => r.IsAdmin);
            return _rep.TableNoTracking
                .Where(x => isSuperAdmin || (isAdmin && !x.IsSuperAdmin) || (!x.IsSuperAdmin && !x.IsAdmin))
                .OrderBy(o => o.Name).ToList();
        }
    }
}
