/*
 * Stores one line of a credit note: product, item number, quantity, unit price, net and total
 * amounts and currency. CreditNoteId ties it to its note, and it can also point at the sale order
 * line it credits.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderCreditNoteDetail : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid CreditNoteId { get; set; }

        /// <summary>
        /// Nullable, so a credit note line can exist with no sale order line behind it, and that
        /// relationship is optional.
        /// </summary>
        public Guid? SaleOrderDetailLineId { get; set; }

        /// <summary>
        /// A plain Guid; this class declares no product navigation.
        /// </summary>
        public Guid ProductId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ItemNumber { get; set; }

        /// <summary>
        /// Keeps one decimal place: 2.5 is stored as given, while 2.25 is rounded to one place by
        /// the database.
        /// </summary>
        [Column(TypeName = "decimal(18, 1)")]
        public decimal Quantity { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Both amounts are required, with up to 16 digits before the point and 2 after.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal NetAmount { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal TotalAmount { get; set; }

        public Guid? CurrencyId { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("CreditNoteId")]
        [InverseProperty("DoSaleOrderCreditNoteDetails")]
        public virtual DoSaleOrderCreditNote CreditNote { get; set; }

        [ForeignKey("SaleOrderDetailLineId")]
        [InverseProperty("DoSaleOrderCreditNoteDetails")]
        public virtual DoSaleOrderDetailLine SaleOrderDetailLine { get; set; }
    }
}
