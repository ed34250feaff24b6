/*
 * Stores one payment receipt on a sale order: code and date, the amount with optional before-tax
 * and tax parts, the payment method and its display name, bank, attachment, note, reason, tax code
 * and a payment transaction id. SaleOrderId and the SaleOrder navigation place it in the order's
 * DoSaleOrderReceiptions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderReceiption : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ReceiptCode { get; set; }

        /// <summary>
        /// Non-nullable, unlike the audit dates, so a new receipt holds DateTime.MinValue until a
        /// date is assigned.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime ReceiptDate { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? AmountBeforTax { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? AmountOfTax { get; set; }

        // Cast to PaymentMethodEnum.
        public int PaymentMethod { get; set; }

        /// <summary>
        /// The name is stored as its own text column, next to the PaymentMethod number.
        /// </summary>
        [StringLength(250)]
        public string PaymentMethodName { get; set; }

        public Guid? BankId { get; set; }

        [StringLength(2000)]
        public string Attachment { get; set; }

        [StringLength(500)]
        public string Note { get; set; }

        [StringLength(500)]
        public string Reason { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string TaxCode { get; set; }

        /// <summary>
        /// A plain nullable Guid; this class declares no payment transaction navigation.
        /// </summary>
        public Guid? PaymentTransactionId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string IntegrationKey { get; set; }

        /// <summary>
        /// Required, and false on a new instance.
        /// </summary>
        public bool IsCreatedOnD365 { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderReceiptions")]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
}
