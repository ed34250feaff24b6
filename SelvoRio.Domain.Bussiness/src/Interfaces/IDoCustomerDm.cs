/*
 * Customer service contract: a logon check by email and password, and an email check, each
 * returning a DoCustomer.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoCustomerDm : IBaseDomain<DoCustomer>
    {
        DoCustomer CheckLogon(string email, string password);

        DoCustomer CheckEmailExisted(string email);
    }
}
