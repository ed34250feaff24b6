/*
 * Serves CoreConfig rows through the base domain alone: plain reads, and writes that save
 * immediately, with nothing overridden.
 */
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Systems.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Systems.Implementations
{
    public sealed class CoreConfigDm : BaseDomain<CoreConfig>, ICoreConfigDm
    {
        public CoreConfigDm(IRepository<CoreConfig> rep) : base(rep)
        {
        }
    }
}
