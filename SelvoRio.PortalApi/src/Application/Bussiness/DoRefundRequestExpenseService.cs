/*
 * Serves refund request expense records solely through behaviour inherited from the base
 * application service; the constructor only passes its dependencies on.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Bussiness
{
    public sealed class DoRefundRequestExpenseService : BaseApplicationService<DoRefundRequestExpense>, IDoRefundRequestExpenseService
    {
        public DoRefundRequestExpenseService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager) { }
    }
}
