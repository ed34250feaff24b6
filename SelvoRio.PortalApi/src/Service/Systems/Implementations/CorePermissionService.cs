/*
 * Serves role and permission data scoped to the signed-in user. Role listings use the user's super
 * admin and admin flags to hide roles above that level. Module access merges the permissions of
 * all the user's roles. Saving a role syncs its module-permission rows with the database before
 * the base update.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Systems;
using SelvoRio.Application.Contracts.Systems.RequestModels;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Service.Systems.Implementations
{
	public sealed class CorePermissionService : BaseApplicationService<CoreRole>, ICorePermissionService
	{
		public CorePermissionService(
			IUnitOfWork uow,
			IUserManager userManager) : base(uow, userManager)
		{

		}

		public override ResultModel<CoreRole> GetById(Guid id)
		{
			// Single throws when no role has this id, so an unknown id ends in an exception, not
			// an empty result.
			var entity = _uow.Repository<CoreRole>().Include(x => x.CoreRoleModulePermissions).Single(x => x.Id == id);
			return ReturnResultModel(entity);
		}

		public ResultModel<IList<CorePermission>> GetPermissions()
		{
			var data = _uow.Repository<CorePermission>().GetAll();
			return ReturnResultModel(data);
		}

		public ResultModel<List<CoreRole>> GetRoleByCurrentUser()
		{
			var isSuperAdmin = CurrentUser.CoreUserRoles.Select(x => x.Role).Any(x => x.IsSuperAdmin);
			var isAdmin = CurrentUser.CoreUserRoles.Select(x => x.Role).Any(x => x.IsAdmin);
			// A super admin sees every role, an admin sees all but super admin roles, and anyone
			// else sees only roles that are neither.
			IQueryable<CoreRole> dataQuery = _uow.Repository<CoreRole>().TableNoTracking
				.Where(x => isSuperAdmin || (isAdmin && !x.IsSuperAdmin) || ((!isSuperAdmin && !isAdmin) && !x.IsSuperAdmin && !x.IsAdmin));
			return ReturnResultModel(dataQuery.ToList());
		}

		public ResultModel<Dictionary<string, bool>> GetModulePermissionByCurrentUser(Guid moduleId)
		{
			var roleIds = CurrentUser.CoreUserRoles.Select(x => x.Role).Select(x => x.Id).ToList();
			// Rows from every role the user holds count, so roles A granting VIEW and B granting
			// EDIT give VIEW and EDIT true and ADD false; a user with no roles gets all false.
			var roleModulePermissionNotFilter = _uow.Repository<CoreRoleModulePermission>().TableNoTracking.Include(x => x.Module).Include(x => x.Permission).Include(x => x.Role).Where(x => x.ModuleId == moduleId && roleIds.Contains(x.RoleId)).ToList();
			var return_result = new Dictionary<string, bool>
			{
				{ "VIEW", roleModulePermissionNotFilter.Any(x => x.Permission.Code == "VIEW") },
				{ "ADD", roleModulePermissionNotFilter.Any(x => x.Permission.Code == "ADD") },
				{ "EDIT", roleModulePermissionNotFilter.Any(x => x.Permission.Code == "EDIT") },
				{ "DELETE", roleModulePermissionNotFilter.Any(x => x.Permission.Code == "DELETE") },
				{ "LOCK_EDIT", roleModulePermissionNotFilter.Any(x => x.Permission.Code == "LOCK_EDIT") }
			};
			return ReturnResultModel(return_result);
		}

		public override ResultModel<CoreRole> Update(CoreRole entity)
		{
			// Pairs match on module and permission: incoming pairs not stored are inserted, stored
			// pairs missing from the incoming role are deleted, and shared pairs stay untouched.
			var permissionFromDb = _uow.Repository<CoreRoleModulePermission>().Table.Where(p => p.RoleId == entity.Id).ToList();
			var setAdd = entity.CoreRoleModulePermissions.Where(p => !permissionFromDb.Any(a => a.ModuleId == p.ModuleId && a.PermissionId == p.PermissionId));
			var setDelete = permissionFromDb.Where(p => !entity.CoreRoleModulePermissions.Any(a => a.ModuleId == p.ModuleId && a.PermissionId == p.PermissionId));
			_uow.Repository<CoreRoleModulePermission>().Insert(setAdd);
			_uow.Repository<CoreRoleModulePermission>().Delete(setDelete);
			return base.Update(entity);
		}

		public ResultModel<List<CoreRole>> Filter(RoleFilterRequestModel filter)
		{
			var isSuperAdmin = CurrentUser.CoreUserRoles.Select(x => x.Role).Any(x => x.IsSuperAdmin);
			var isAdmin = CurrentUser.CoreUserRoles.Select(x => x.Role).Any(x => x.IsAdmin);
			IQueryable<CoreRole> dataQuery = _uow.Repository<CoreRole>().TableNoTracking
				.Where(x => isSuperAdmin || (isAdmin && !x.IsSuperAdmin) || ((!isSuperAdmin && !isAdmin) && !x.IsSuperAdmin && !x.IsAdmin));
			// A null IsExternal leaves the list unfiltered; otherwise only matching roles remain,
			// after the same visibility rule as above.
			if (filter.IsExternal.HasValue)
				dataQuery = dataQuery.Where(x => x.IsExternal == filter.IsExternal);
			return ReturnResultModel(dataQuery.ToList());
		}
	}
}
