/*
 * Exposes the generic base operations for DoType records; the constructor hands the data manager
 * and user manager to the base class, and nothing else is added.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoTypeService : BaseService<DoType>, IDoTypeService
    {
        private readonly IDoTypeDm _dm;

        public DoTypeService(IDoTypeDm dm, IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }
    }
}
