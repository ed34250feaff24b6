/*
 * Stores one invoice issued for a sale order: its numbers and ids, type, date, reason, form
 * fields, tax text, amount, adjustment flags and electronic-invoice number and file URL.
 * SaleOrderId and the SaleOrder navigation place it in the order's DoSaleOrderInvoices.
 * IsCreatedOnD365 and IsForCreditNote are non-nullable, so a new instance starts with both false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderInvoice : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string InvoiceNo { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string InvoiceId { get; set; }

        /// <summary>
        /// A plain int; this class gives no enum or range for it.
        /// </summary>
        public int InvoiceType { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? InvoiceDate { get; set; }

        [StringLength(500)]
        public string InvoiceReason { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string FormFormat { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string FormNum { get; set; }

        [StringLength(500)]
        public string TaxTransTxt { get; set; }

        /// <summary>
        /// AdjustReduceQty and CancelOrgInvoice are required flags and start as false.
        /// </summary>
        public bool AdjustReduceQty { get; set; }

        public bool CancelOrgInvoice { get; set; }

        /// <summary>
        /// Nullable, unlike the two flags above, so it has a third state, null, besides true and
        /// false.
        /// </summary>
        public bool? ReplaceOrgInvoice { get; set; }

        /// <summary>
        /// Required, with at most 16 digits before the point and 2 after.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }

        public bool IsCreatedOnD365 { get; set; }

        public bool IsForCreditNote { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string IntegrationKey { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string VatinvoiceNumber { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string EinvoiceNum { get; set; }

        /// <summary>
        /// Non-Unicode in the model and up to 2000 characters; like every string, it ends up as
        /// citext.
        /// </summary>
        [StringLength(2000)]
        [Unicode(false)]
        public string EinvoiceFileUrl { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderInvoices")]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
}
