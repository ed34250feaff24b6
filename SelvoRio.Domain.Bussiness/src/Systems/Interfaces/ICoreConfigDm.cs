/*
 * Declares CoreConfig access with only the shared base domain operations.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreConfigDm : IBaseDomain<CoreConfig>
    {
    }
}
