/*
 * Payment transaction contract with one lookup that takes an order number, a status and response
 * data, and returns the entity without a wrapper.
 */
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoPaymentTransactionService : IBaseApplicationService<DoPaymentTransaction>
{
    DoPaymentTransaction GetPaymentTransactionByOrderNo(string orderNo, int status, string responseData);
}
