/*
 * Reads customer accounts. It resolves area names for a single customer, matches a login by email
 * and password hash, and finds an account by email regardless of case.
 */
using SelvoRio.Common.Helpers;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoCustomerDm : BaseDomain<DoCustomer>, IDoCustomerDm
    {
        private readonly IRepository<CoreEnumValue> _enumValueRep;

        private readonly IRepository<DoProvince> _doProvinceRep;
        private readonly IRepository<DoWard> _doWardRep;
        private readonly IRepository<DoDistrict> _doDistrictRep;

        public DoCustomerDm(IRepository<DoCustomer> rep,
            IRepository<CoreEnumValue> enumValueRep,
            IRepository<DoProvince> doProvinceRep,
            IRepository<DoWard> doWardRep,
            IRepository<DoDistrict> doDistrictRep)
            : base(rep)
        {
            _enumValueRep = enumValueRep;
            _doProvinceRep = doProvinceRep;
            _doWardRep = doWardRep;
            _doDistrictRep = doDistrictRep;
        }

        /// <summary>
        /// Loads the customer by id, then fills the three display names with separate lookups. An
        /// unmatched or null area id leaves that name null.
        /// </summary>
        public override DoCustomer GetById(Guid id)
        {
            var model = _rep.GetById(id);

            model.ProvinceName = _doProvinceRep.SingleOrDefault(s => s.Id == model.ProvinceId)?.Name;
            model.DistrictName = _doDistrictRep.SingleOrDefault(s => s.Id == model.DistrictId)?.Name;
            model.WardName = _doWardRep.SingleOrDefault(s => s.Id == model.WardId)?.Name;

            return model;
        }

        /// <summary>
        /// Returns the first customer whose email equals the given one ignoring case and whose
        /// stored hash validates against the plain password, or null when none does.
        /// </summary>
        public DoCustomer CheckLogon(string email, string password)
        {
            return _rep.FirstOrDefault(f => string.Equals(f.Email, email, StringComparison.OrdinalIgnoreCase)
                                            && EncryptHelper.ValidateHash(password, f.Password));
        }

        /// <summary>
        /// Both sides are lowercased before comparing. A customer with a null Email never matches,
        /// because ?. makes the left side null.
        /// </summary>
        public DoCustomer CheckEmailExisted(string email)
        {
            return _rep.FirstOrDefault(f => f.Email?.ToLower() == email.ToLower());
        }
    }
}
