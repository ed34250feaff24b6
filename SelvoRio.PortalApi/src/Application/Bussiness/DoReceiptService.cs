/*
 * Serves sale order receipt records through inherited base service behaviour only, adding no
 * members of its own.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Bussiness
{
    public sealed class DoReceiptService : BaseApplicationService<DoSaleOrderReceiption>, IDoReceiptService
    {
        public DoReceiptService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager) { }
    }
}
