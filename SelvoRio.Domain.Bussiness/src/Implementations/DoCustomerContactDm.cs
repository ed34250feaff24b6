/*
 * Domain service for DoCustomerContact records that adds no members beyond those BaseDomain
 * provides over the injected repository; the enum value repository is only stored.
 */
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoCustomerContactDm : BaseDomain<DoCustomerContact>, IDoCustomerContactDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        public DoCustomerContactDm(IRepository<DoCustomerContact> rep,
            IRepository<CoreEnumValue> enumValueRep)
            : base(rep)
        {
            _enumValueRep = enumValueRep;
        }
    }
}
