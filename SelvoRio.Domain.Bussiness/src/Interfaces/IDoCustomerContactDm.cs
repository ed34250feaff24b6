/*
 * Exposes the shared base reads and saving writes for DoCustomerContact entities.
 */
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoCustomerContactDm : IBaseDomain<DoCustomerContact>
    {
    }
}
