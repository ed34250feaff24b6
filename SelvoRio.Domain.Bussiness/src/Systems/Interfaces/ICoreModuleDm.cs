using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreModuleDm : IBaseDomain<CoreModule>
    {
        /// <summary>The active modules this user may open.</summary>
        IList<CoreModule> GetModulesByUser(Guid userId);
    }
}
