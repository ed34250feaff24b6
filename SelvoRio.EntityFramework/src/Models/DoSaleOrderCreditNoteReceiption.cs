/*
 * Stores one payment recorded on a credit note: the amount, the optional before-tax and tax parts,
 * a payment method number, a bank id and an attachment URL. CreditNoteId and the CreditNote
 * navigation place it in the note's DoSaleOrderCreditNoteReceiptions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderCreditNoteReceiption : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid CreditNoteId { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Both split amounts are nullable, so a row may carry only Amount.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal? AmountBeforTax { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? AmountOfTax { get; set; }

        public int PaymentMethod { get; set; }

        /// <summary>
        /// A plain nullable Guid; this class declares no bank navigation.
        /// </summary>
        public Guid? BankId { get; set; }

        [StringLength(2000)]
        public string Attachment { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("CreditNoteId")]
        [InverseProperty("DoSaleOrderCreditNoteReceiptions")]
        public virtual DoSaleOrderCreditNote CreditNote { get; set; }
    }
}
