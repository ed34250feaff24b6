using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICorePermissionDm : IBaseDomain<CoreRole>
    {
        IList<CorePermission> GetPermissions();

        /// <summary>The roles this user may see and give: a super admin all, an admin all but super admin roles, others neither kind.</summary>
        IList<CoreRole> GetRoleByUser(Guid userId);
    }
}
