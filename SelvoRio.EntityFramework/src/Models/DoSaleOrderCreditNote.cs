/*
 * Stores a credit note raised against one sale order, with its code, invoice id, status,
 * organization and reason, and owns attachment, detail and receipt rows. The NotMapped properties
 * are never read from or written to a table. Status links to a CoreEnumValue, and each owned row
 * points back through its CreditNote navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderCreditNote : IEntity<Guid>
    {
        public DoSaleOrderCreditNote()
        {
            // Only the three mapped collections are created here; the NotMapped collections stay
            // null until a caller sets them.
            DoSaleOrderCreditNoteAttachments = new HashSet<DoSaleOrderCreditNoteAttachment>();
            DoSaleOrderCreditNoteDetails = new HashSet<DoSaleOrderCreditNoteDetail>();
            DoSaleOrderCreditNoteReceiptions = new HashSet<DoSaleOrderCreditNoteReceiption>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Required; the SaleOrder navigation below uses it as its foreign key.
        /// </summary>
        public Guid SaleOrderId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string InvoiceId { get; set; }

        public Guid StatusId { get; set; }

        /// <summary>
        /// A plain Guid; this class declares no navigation for the organization.
        /// </summary>
        public Guid OrganizationId { get; set; }

        [StringLength(500)]
        public string Reason { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        // Request data of the credit-note form: the source order, its lines, attachments and
        // receipts, copied into the mapped collections below when the note is created.
        [NotMapped]
        public DoSaleOrder DoSaleOrder { get; set; }

        /// <summary>
        /// Holds DoSaleOrderDetailLine items, not DoSaleOrderCreditNoteDetail rows.
        /// </summary>
        [NotMapped]
        public ICollection<DoSaleOrderDetailLine> DoSaleOrderDetail { get; set; }

        [NotMapped]
        public ICollection<DoSaleOrderAttachment> DoSaleOrderAttachments { get; set; }

        [NotMapped]
        public ICollection<DoSaleOrderReceiption> DoSaleOrderReceiptions { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderCreditNotes")]
        public virtual DoSaleOrder SaleOrder { get; set; }

        /// <summary>
        /// Restrict stops a delete from cascading: a CoreEnumValue cannot be removed while credit
        /// notes still use it as their status.
        /// </summary>
        [ForeignKey("StatusId")]
        [DeleteBehavior(DeleteBehavior.Restrict)]
        public virtual CoreEnumValue Status { get; set; }

        /// <summary>
        /// The attachment, detail and receipt collections each pair with a CreditNote navigation on
        /// the child class.
        /// </summary>
        [InverseProperty("CreditNote")]
        public virtual ICollection<DoSaleOrderCreditNoteAttachment> DoSaleOrderCreditNoteAttachments { get; set; }

        [InverseProperty("CreditNote")]
        public virtual ICollection<DoSaleOrderCreditNoteDetail> DoSaleOrderCreditNoteDetails { get; set; }

        [InverseProperty("CreditNote")]
        public virtual ICollection<DoSaleOrderCreditNoteReceiption> DoSaleOrderCreditNoteReceiptions { get; set; }
    }
}
