/*
 * Maps a customer row for Entity Framework Core. Attributes set each column's key, length, Unicode
 * setting and SQL type. Four collection navigations pair with a Customer property on the related
 * entities through InverseProperty. Besides the mapped columns, it has a computed display name and
 * several NotMapped values that exist only on the in-memory object. It also holds account fields
 * and province, district and ward ids, with no navigation property declared for them here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography.X509Certificates;
using SelvoRio.Common.Specification;


namespace SelvoRio.EntityFramework.Models
{
    public class DoCustomer:IEntity<Guid>
    {
        /// <summary>
        /// Creates every collection navigation as an empty HashSet. A new customer can then have
        /// related rows added before anything is loaded, and code can enumerate the collections
        /// without a null check.
        /// </summary>
        public DoCustomer()
        {
            CoreUsers = new HashSet<CoreUser>();
            DoCustomerInvoiceAccounts = new HashSet<DoCustomerInvoiceAccount>();
            DoRefundRequests = new HashSet<DoRefundRequest>();
            DoSaleOrders = new HashSet<DoSaleOrder>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Unicode(false) maps the column as non-Unicode, so characters outside the database code
        /// page can't be kept. The same holds for each string marked this way below.
        /// </summary>
        [StringLength(50)]
        [Unicode(false)]
        public string DataAreaId { get; set; }

        [StringLength(20)]
        [Unicode(false)]
        public string CustomerAccount { get; set; }

        [StringLength(500)]
        public string OrganizationName { get; set; }

        [StringLength(1000)]
        public string FullPrimaryAddress { get; set; }

        [StringLength(500)]
        [Unicode(false)]
        public string TaxExemptNumber { get; set; }

        [StringLength(10)]
        [Unicode(false)]
        public string SalesTaxGroup { get; set; }

        [StringLength(10)]
        [Unicode(false)]
        public string CustomerGroupId { get; set; }

        [StringLength(3)]
        [Unicode(false)]
        public string SalesCurrencyCode { get; set; }

        [StringLength(500)]
        [Unicode(false)]
        public string InvoiceAccount { get; set; }

        public Guid? CreatedBy { get; set; }

        /// <summary>
        /// The datetime SQL type rounds fractional seconds to steps of about 3 ms, so a value read
        /// back may differ slightly from the one saved.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string IntegrationKey { get; set; }

        [StringLength(250)]
        public string BeneficiaryName { get; set; }

        [StringLength(250)]
        public string BankAccount { get; set; }

        [StringLength(250)]
        public string BankName { get; set; }

        [StringLength(250)]
        public string PhoneNumber { get; set; }

        [StringLength(2000)]
        [Unicode(false)]
        public string Email { get; set; }

        [StringLength(4000)]
        [Unicode(false)]
        public string PaymentToken { get; set; }

        [InverseProperty("Customer")]
        public virtual ICollection<CoreUser> CoreUsers { get; set; }
        [InverseProperty("Customer")]
        public virtual ICollection<DoCustomerInvoiceAccount> DoCustomerInvoiceAccounts { get; set; }
        [InverseProperty("Customer")]
        public virtual ICollection<DoRefundRequest> DoRefundRequests { get; set; }
        [InverseProperty("Customer")]
        public virtual ICollection<DoSaleOrder> DoSaleOrders { get; set; }
        /// <summary>
        /// Computed on each read and not a column, so queries can't filter or sort on it in the
        /// database. A null part becomes empty: OrganizationName "Acme" with a null TaxExemptNumber
        /// gives "Acme - ".
        /// </summary>
        [NotMapped]
        public string NameDisplay => this.OrganizationName + " - " + this.TaxExemptNumber;

        // Website account (public sign-up, login and shop orders)
        public string Password { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// Plain nullable ids with no navigation or ForeignKey attribute in this class. The
        /// matching names below are NotMapped and hold only what is set in memory.
        /// </summary>
        public Guid? ProvinceId { get; set; }

        public Guid? DistrictId { get; set; }

        public Guid? WardId { get; set; }

        [NotMapped]
        public string ProvinceName { get; set; }
        [NotMapped]
        public string DistrictName { get; set; }
        [NotMapped]
        public string WardName { get; set; }
        [NotMapped]
        public string CaptchaCode { get; set; }
        [NotMapped]
        public string NewPassword { get; set; }
    }
}
