/*
 * Maps one product line of a sale order, tying a DoSaleOrder to a DoProductItem with quantity,
 * price and amount columns. It is the parent of credit note details through the
 * SaleOrderDetailLine navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    [Index("SaleOrderId", "ProductId", Name = "NonClusteredIndex-20230803-215323")]
    public class DoSaleOrderDetailLine:IEntity<Guid>
    {
        public DoSaleOrderDetailLine()
        {
            DoSaleOrderCreditNoteDetails = new HashSet<DoSaleOrderCreditNoteDetail>();
        }
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        public Guid ProductId { get; set; }

        /// <summary>
        /// Required makes the column NOT NULL and fails DataAnnotations validation on a null or
        /// empty value.
        /// </summary>
        [Required]
        [StringLength(50)]
        [Unicode(false)]
        public string ItemNumber { get; set; }

        [StringLength(500)]
        public string ProductName { get; set; }

        /// <summary>
        /// Quantity keeps one decimal place, so 2.5 fits the column exactly while 2.55 has more
        /// scale than it holds. The money columns below keep two.
        /// </summary>
        [Column(TypeName = "decimal(18, 1)")]
        public decimal Quantity { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal UnitPrice { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal NetAmount { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Nullable with no navigation here, so a line may have no currency id.
        /// </summary>
        public Guid? CurrencyId { get; set; }

        /// <summary>
        /// decimal(18, 0) stores whole numbers only, so a line number such as 3 fits but 3.5 does
        /// not.
        /// </summary>
        [Column(TypeName = "decimal(18, 0)")]
        public decimal? LineNum { get; set; }

        [StringLength(2000)]
        public string Description { get; set; }

        [ForeignKey("ProductId")]
        [InverseProperty("DoSaleOrderDetailLines")]
        public virtual DoProductItem Product { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderDetailLines")]
        public virtual DoSaleOrder SaleOrder { get; set; }

        [InverseProperty("SaleOrderDetailLine")]
        public virtual ICollection<DoSaleOrderCreditNoteDetail> DoSaleOrderCreditNoteDetails { get; set; }
    }
