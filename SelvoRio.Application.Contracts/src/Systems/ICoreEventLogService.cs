/*
 * Service contract for event log rows; it adds nothing to IBaseApplicationService of CoreEventLog.
 */
using SelvoRio.Application.Contracts.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems;

public interface ICoreEventLogService : IBaseApplicationService<CoreEventLog>
{
}
