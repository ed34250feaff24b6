/*
 * Stores one file attached to a credit note: its storage URL and an optional type number.
 * CreditNoteId and the CreditNote navigation make it one of the note's
 * DoSaleOrderCreditNoteAttachments.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderCreditNoteAttachment : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid CreditNoteId { get; set; }

        /// <summary>
        /// Up to 2000 characters, the same limit as EinvoiceFileUrl and the receipt Attachment
        /// columns.
        /// </summary>
        [StringLength(2000)]
        public string StorageUrl { get; set; }

        public int? Type { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("CreditNoteId")]
        [InverseProperty("DoSaleOrderCreditNoteAttachments")]
        public virtual DoSaleOrderCreditNote CreditNote { get; set; }
    }
}
