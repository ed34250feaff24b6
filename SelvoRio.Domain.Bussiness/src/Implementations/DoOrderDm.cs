/*
 * Loads orders with their detail lines, adds display data and creates new orders. The three read
 * methods share one pattern: fetch the order with its details, look up its contact and that
 * contact's province, district and ward names, load the lines' products in one query, then look up
 * each line's attribute value. AddOrder checks quantities and, when given a new customer, saves
 * that customer first. It then prices every line from the stored product price, totals the lines,
 * takes an order number from a stored procedure and inserts the order.
 */
using SelvoRio.Common.Helpers;
using SelvoRio.Domain.Base;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Domain.Bussiness.Implementations
{
    public sealed class DoOrderDm : BaseDomain<DoOrder>, IDoOrderDm
    {
        /// <summary>
        /// Lookup repositories used to fill display fields; the enum value repository is read only
        /// in GetOrders, for the status name.
        /// </summary>
        private readonly IRepository<CoreEnumValue> _enumValueRep;
        private readonly IRepository<DoProvince> _doProvinceRep;
        private readonly IRepository<DoWard> _doWardRep;
        private readonly IRepository<DoDistrict> _doDistrictRep;
        private readonly IRepository<DoContact> _doContactRep;
        private readonly IRepository<DoCustomer> _doCustomerRep;
        private readonly IRepository<DoProduct> _doProductRep;
        private readonly IRepository<DoProductAttribute> _doProductAttributeRep;

        public DoOrderDm(IRepository<DoOrder> rep, IRepository<CoreEnumValue> enumValueRep, IRepository<DoProvince> doProvinceRep, IRepository<DoWard> doWardRep, 
            IRepository<DoDistrict> doDistrictRep, IRepository<DoContact> doContactRep, IRepository<DoCustomer> doCustomerRep, IRepository<DoProduct> doProductRep, IRepository<DoProductAttribute> doProductAttributeRep) : base(rep)
        {
            _enumValueRep = enumValueRep;
            _doProvinceRep = doProvinceRep;
            _doWardRep = doWardRep;
            _doDistrictRep = doDistrictRep;
            _doContactRep = doContactRep;
            _doCustomerRep = doCustomerRep;
            _doProductRep = doProductRep;
            _doProductAttributeRep = doProductAttributeRep;
        }

        public override DoOrder GetById(Guid id)
        {
            // Single throws when no order has this id, unlike GetByNo, which returns null.
            var model = _rep.Include(i => i.DoOrderDetails).Single(s => s.Id == id);
            var contact = _doContactRep.SingleOrDefault(s => s.Id == model.ContactId);
            // Reading through contact?. means an order without a matching contact leaves the
            // region names null instead of throwing here.
            var contactProvince = _doProvinceRep.SingleOrDefault(s => s.Id == contact?.ProvinceId)?.Name;
            var contactDistrict = _doDistrictRep.SingleOrDefault(s => s.Id == contact?.DistrictId)?.Name;
            var contactWard = _doWardRep.SingleOrDefault(s => s.Id == contact?.WardId)?.Name;

            var productIds = model.DoOrderDetails.Select(s => s.ProductId).ToArray();
            // One query loads the products for all lines; Contains also matches when several lines
            // share a product.
            var products = _doProductRep.Where(p => productIds.Contains(p.Id)).ToList();
            foreach (var item in model.DoOrderDetails)
            {
                // Single throws if a line's product is no longer in the product table.
                item.Product = products.Single(s => s.Id == item.ProductId);

                // The attribute lookup runs once per line, so an order with n lines makes n of
                // these queries.
                var attribute = _doProductAttributeRep.SingleOrDefault(s => s.Id == item.ProductAttributeId);
                item.ProductAttributeName = attribute?.Value;
            }

            // Order is province, district, ward, then street: "P", "D", "W" and "A" give "P, D, W,
            // A"; null parts become empty, so a missing contact gives ", , , ".
            model.ContactAddress = contactProvince + ", " + contactDistrict + ", " + contactWard + ", " + contact?.Address;
            return model;
        }

        public AddOrderResult AddOrder(DoOrder model)
        {
            // Checked before anything is written, so a bad quantity leaves no customer or order
            // saved.
            if (model.DoOrderDetails.Any(s => s.Quantity <= 0))
            {
                throw new ArgumentException("Order quantities must be greater than zero.", nameof(model));
            }

            // A customer is created only when one is supplied and no existing CustomerId is set.
            if (model.Customer != null && model.CustomerId == Guid.Empty)
            {
                if (!string.IsNullOrEmpty(model.Customer.Password))
                {
                    // The password is stored hashed; a null or empty password is saved unchanged.
                    model.Customer.Password = EncryptHelper.Hash(model.Customer.Password);
                }
                _doCustomerRep.Insert(model.Customer);
                // The customer is saved on its own before the order, so if the order save later
                // fails, this customer stays saved.
                SaveChanges();

                model.CustomerId = model.Customer.Id;
                // From here the order refers to the customer only through CustomerId.
                model.Customer = null;

                var productIds = model.DoOrderDetails.Select(s => s.ProductId).ToArray();
                var products = _doProductRep.Where(p => productIds.Contains(p.Id)).ToList();
                foreach (var item in model.DoOrderDetails)
                {
                    var product = products.Single(s => s.Id == item.ProductId);
                    // Any price sent by the client is replaced by the stored product price, and a
                    // null price becomes 0. Price 25 with quantity 3 gives Amount 75; lines of 75
                    // and 40 give a TotalAmount of 115.
                    item.UnitPrice = product.Price.GetValueOrDefault();
                    item.Amount = item.UnitPrice * item.Quantity;                    
                }
                model.TotalAmount = model.DoOrderDetails.Sum(s => s.Amount);
                // The number comes from the first row the procedure returns; if it returns no
                // rows, OrderNo stays null.
                model.OrderNo = _rep.ExcuteStoreProcedure<DoOrder>("sp_GenerateOrderNo", null).FirstOrDefault()?.OrderNo;
                _rep.Insert(model);
                SaveChanges();

            }
            else
            {
                // An existing customer is assumed here, so any Customer object passed in is
                // dropped and only CustomerId links the order.
                model.Customer = null;
                var productIds = model.DoOrderDetails.Select(s => s.ProductId).ToArray();
                var products = _doProductRep.Where(p => productIds.Contains(p.Id)).ToList();
                foreach (var item in model.DoOrderDetails)
                {
                    var product = products.Single(s => s.Id == item.ProductId);
                    item.UnitPrice = product.Price.GetValueOrDefault();
                    item.Amount = item.UnitPrice * item.Quantity;
                }
                model.TotalAmount = model.DoOrderDetails.Sum(s => s.Amount);
                model.OrderNo = _rep.ExcuteStoreProcedure<DoOrder>("sp_GenerateOrderNo", null).FirstOrDefault()?.OrderNo;
                _rep.Insert(model);
                SaveChanges();
            }

            // Only the generated order number is returned to the caller.
            return new AddOrderResult
            {
                OrderNo = model.OrderNo
            };
        }

        public DoOrder GetByNo(string orderNo)
        {
            // Customer is loaded as well, and an unknown number returns null rather than throwing.
            var model = _rep.Include(i => i.DoOrderDetails, j => j.Customer).FirstOrDefault(s => s.OrderNo == orderNo);
            if (model == null)
            {
                return null;
            }

            var contact = _doContactRep.SingleOrDefault(s => s.Id == model.ContactId);
            var contactProvince = _doProvinceRep.SingleOrDefault(s => s.Id == contact?.ProvinceId)?.Name;
            var contactDistrict = _doDistrictRep.SingleOrDefault(s => s.Id == contact?.DistrictId)?.Name;
            var contactWard = _doWardRep.SingleOrDefault(s => s.Id == contact?.WardId)?.Name;

            var productIds = model.DoOrderDetails.Select(s => s.ProductId).ToArray();
            var products = _doProductRep.Where(p => productIds.Contains(p.Id)).ToList();
            foreach (var item in model.DoOrderDetails)
            {
                item.Product = products.Single(s => s.Id == item.ProductId);

                var attribute = _doProductAttributeRep.SingleOrDefault(s => s.Id == item.ProductAttributeId);
                item.ProductAttributeName = attribute?.Value;
            }


            // This address runs the other way from GetById: street first, then ward, district and
            // province, as in "A, W, D, P".
            model.ContactAddress = contact?.Address.Trim() + ", " + contactWard + ", " + contactDistrict + ", " + contactProvince;
            // The contact entity is attached so callers get its fields as well as the address
            // text.
            model.Contact = contact;

            return model;
        }

        public IList<DoOrder> GetOrders(Guid customerId)
        {
            // Returns an empty list when the customer has no orders; each order below makes its
            // own contact, region, product and attribute queries.
            var orders = _rep.Include(i => i.DoOrderDetails).Where(p => p.CustomerId == customerId).ToList();
            foreach (var order in orders)
            {
                var contact = _doContactRep.SingleOrDefault(s => s.Id == order.ContactId);
                var contactProvince = _doProvinceRep.SingleOrDefault(s => s.Id == contact?.ProvinceId)?.Name;
                var contactDistrict = _doDistrictRep.SingleOrDefault(s => s.Id == contact?.DistrictId)?.Name;
                var contactWard = _doWardRep.SingleOrDefault(s => s.Id == contact?.WardId)?.Name;

                var productIds = order.DoOrderDetails.Select(s => s.ProductId).ToArray();
                var products = _doProductRep.Where(p => productIds.Contains(p.Id)).ToList();
                foreach (var item in order.DoOrderDetails)
                {
                    item.Product = products.Single(s => s.Id == item.ProductId);

                    var attribute = _doProductAttributeRep.SingleOrDefault(s => s.Id == item.ProductAttributeId);
                    item.ProductAttributeName = attribute?.Value;
                }

                order.ContactAddress = contactProvince + ", " + contactDistrict + ", " + contactWard + ", " + contact?.Address;
                // Status is used as the id of an enum value, and its Name becomes the readable
                // status.
                order.StatusName = _enumValueRep.GetById(order.Status).Name;
            }
            
            return orders;
        }
    }
}
