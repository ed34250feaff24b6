/*
 * Serves users with their credentials and roles while keeping stored secrets out of ordinary
 * reads. GetAll and GetById both load users with credentials and roles, then overwrite every
 * credential Secret in memory; GetSecret is the one path that returns a stored secret. Update
 * syncs the user's role rows by RoleId before the base update saves. GetReciversForNotification
 * picks non-external users with an email and an admin or super admin role.
 */
using Microsoft.EntityFrameworkCore;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreUserDm : BaseDomain<CoreUser>, ICoreUserDm
    {
        private readonly IRepository<CoreCredential> _credentialRep;
        private readonly IRepository<CoreUserRole> _userRoleRep;

        public CoreUserDm(IRepository<CoreUser> rep, IRepository<CoreCredential> credentialRep, IRepository<CoreUserRole> userRoleRep) : base(rep)
        {
            _credentialRep = credentialRep;
            _userRoleRep = userRoleRep;
        }

        /// <summary>The users with their credentials (secrets left empty) and roles, as the user screens edit them.</summary>
        public override IList<CoreUser> GetAll() => WithoutSecrets(WithLogins().ToList());

        /// <summary>
        /// Filters in the query, materializes, blanks the secrets, then applies SingleOrDefault:
        /// null for an unknown id, and an exception if more than one user matches.
        /// </summary>
        public override CoreUser GetById(Guid id) => WithoutSecrets(WithLogins().Where(p => p.Id == id).ToList()).SingleOrDefault();

        private IQueryable<CoreUser> WithLogins() => _rep.TableNoTracking.Include(i => i.CoreCredentials).Include(i => i.CoreUserRoles);

        /// <summary>
        /// Mutates the loaded credentials in place and returns the same list, so callers of GetAll
        /// and GetById never see a stored Secret.
        /// </summary>
        private static IList<CoreUser> WithoutSecrets(IList<CoreUser> users)
        {
            foreach (var credential in users.SelectMany(s => s.CoreCredentials))
                credential.Secret = string.Empty;
            return users;
        }

        public override int Update(CoreUser entity)
        {
            // The user's roles become the ones sent (a row of keys alone is never updated): new ones are added, missing ones removed.
            var roleIds = entity.CoreUserRoles.Select(s => s.RoleId).ToList();
            var stored = _userRoleRep.Table.Where(p => p.UserId == entity.Id).ToList();
            // Cleared before base.Update so the sent role rows are not processed through the user;
            // for example, stored roles {A,B} and sent {B,C} queue an insert of C and a delete of
            // A, while B stays.
            entity.CoreUserRoles.Clear();
            _userRoleRep.Insert(roleIds.Where(id => stored.All(a => a.RoleId != id)).Select(id => new CoreUserRole { UserId = entity.Id, RoleId = id }).ToList());
            _userRoleRep.Delete(stored.Where(p => !roleIds.Contains(p.RoleId)).ToList());
            return base.Update(entity);
        }

        public IList<CoreUser> GetReciversForNotification()
        {
            // A null and an empty Email are both excluded; a user with several admin roles still
            // appears once, because Any filters users rather than joining them to roles.
            return _rep.TableNoTracking
                .Where(p => !p.IsExternal && p.Email != null && p.Email != "" &&
                            p.CoreUserRoles.Any(r => r.Role.IsAdmin || r.Role.IsSuperAdmin))
                .ToList();
        }

        public string GetSecret(Guid credentialId)
        {
            // Projects only the Secret value, and FirstOrDefault yields null when no credential
            // has this id.
            return _credentialRep.TableNoTracking.Where(p => p.Id == credentialId).Select(s => s.Secret).FirstOrDefault();
        }
    }
}
