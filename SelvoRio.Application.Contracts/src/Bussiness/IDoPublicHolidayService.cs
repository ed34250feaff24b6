/*
 * Service contract for public holidays; it adds nothing to IBaseApplicationService of
 * DoPublicHoliday.
 */
using SelvoRio.Application.Contracts.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoPublicHolidayService : IBaseApplicationService<DoPublicHoliday>
{
}
