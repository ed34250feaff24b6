using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreUserDm : BaseDomain<CoreUser>, ICoreUserDm
    {
        public CoreUserDm(IRepository<CoreUser> rep) : base(rep)
        {
        }

        public IList<CoreUser> GetReciversForNotification()
        {
            return _rep.TableNoTracking
                .Where(p => !p.IsExternal && p.Email != null && p.Email != "" &&
                            p.CoreUserRoles.Any(r => r.Role.IsAdmin || r.Role.IsSuperAdmin))
                .ToList();
        }
    }
}
