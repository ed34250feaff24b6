/*
 * Recruitment entries use the generic BaseService behaviour with no additions; the typed data
 * manager is stored but no member of this class calls it.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Base;
using SelvoRio.Service.Bussiness.Interfaces;

namespace SelvoRio.Service.Bussiness.Implementations
{
    public sealed class DoRecruitmentService : BaseService<DoRecruitment>, IDoRecruitmentService
    {
        private readonly IDoRecruitmentDm _dm;

        public DoRecruitmentService(IDoRecruitmentDm dm,
            IUserManager userManager) : base(dm, userManager)
        {
            _dm = dm;
        }
    }
}
