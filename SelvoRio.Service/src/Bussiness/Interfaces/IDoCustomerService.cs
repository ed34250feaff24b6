/*
 * Adds a forgot-password operation to the generic customer operations; it takes a view model and
 * reports its outcome as a ResultModel.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Base;

namespace SelvoRio.Service.Bussiness.Interfaces
{
    public interface IDoCustomerService : IBaseService<DoCustomer>
    {
        ResultModel ForgotPassword(ForgotPasswordVm model);
    }
}
