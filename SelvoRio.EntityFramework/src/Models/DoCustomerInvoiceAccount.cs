/*
 * Stores a customer's invoicing details: company name, account, tax code, address and email. Each
 * row is tied to one DoCustomer through CustomerId and has optional audit fields for who created
 * and last updated it and when.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public class DoCustomerInvoiceAccount
    {
        [Key]
        public Guid Id { get; set; }
        public Guid CustomerId { get; set; }
        [StringLength(500)]
        public string CompanyName { get; set; }
        /// <summary>
        /// Unicode(false) maps this column and the other marked strings to non-Unicode columns,
        /// while CompanyName and Address stay Unicode.
        /// </summary>
        [StringLength(500)]
        [Unicode(false)]
        public string CustomerAccount { get; set; }
        [StringLength(500)]
        [Unicode(false)]
        public string TaxCode { get; set; }
        [StringLength(1000)]
        public string Address { get; set; }
        [StringLength(2000)]
        [Unicode(false)]
        public string Email { get; set; }
        public Guid? CreatedBy { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("CustomerId")]
        [InverseProperty("DoCustomerInvoiceAccounts")]
        public virtual DoCustomer Customer { get; set; }
    }
}
