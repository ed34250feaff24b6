/*
 * Carries customer master data and copies it onto a DoCustomer entity. UpdateToEntity writes the
 * mapped fields onto the entity it is given and stamps it with the integration key passed in, so
 * the caller supplies the entity and decides when it is saved.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class CustomerDto
    {
        public string DataAreaId { get; set; }
        public string CustomerAccount { get; set; }
        public string OrganizationName { get; set; }
        public string FullPrimaryAddress { get; set; }
        public string TaxExemptNumber { get; set; }
        public string SalesTaxGroup { get; set; }
        public string CustomerGroupId { get; set; }
        public string SalesCurrencyCode { get; set; }
        public string BeneficiaryName { get; set; }
        public string BankAccount { get; set; }
        public string BankName { get; set; }
        public string PhoneNumber { get; set; }
        public string InvoiceAccount { get; set; }
        public string Email { get; set; }
        public string CustAccount { get; set; }

        /// <summary>
        /// Overwrites the entity's fields in place, null values included, and returns nothing; the
        /// CustomerAccount property of this object is not read here.
        /// </summary>
        public void UpdateToEntity(DoCustomer entity, string intergrationKey)
        {
            entity.DataAreaId = this.DataAreaId;
            // The entity's customer account comes from CustAccount, so a caller filling this
            // object for an update must set CustAccount.
            entity.CustomerAccount = this.CustAccount;
            entity.OrganizationName = this.OrganizationName;
            entity.FullPrimaryAddress = this.FullPrimaryAddress;
            entity.TaxExemptNumber = this.TaxExemptNumber;
            entity.SalesTaxGroup = this.SalesTaxGroup;
            entity.CustomerGroupId = this.CustomerGroupId;
            entity.SalesCurrencyCode = this.SalesCurrencyCode;
            entity.BeneficiaryName = this.BeneficiaryName;
            entity.BankAccount = this.BankAccount;
            entity.BankName = this.BankName;
            entity.PhoneNumber = this.PhoneNumber;
            entity.InvoiceAccount = this.InvoiceAccount;
            entity.Email = this.Email;
            // The key comes in as an argument rather than from a property, so each call can stamp
            // the entity with a different key.
            entity.IntegrationKey = intergrationKey;
        }
    }
}
