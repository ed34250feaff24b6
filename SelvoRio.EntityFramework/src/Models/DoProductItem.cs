/*
 * Stores one sellable item keyed by Id, with its item number, product group, tax group and sales
 * unit, and lists the sale order lines that use it. Those lines reach this item through their
 * Product navigation, which the InverseProperty below pairs with the collection here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoProductItem : IEntity<Guid>
    {
        public DoProductItem()
        {
            DoSaleOrderDetailLines = new HashSet<DoSaleOrderDetailLine>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// The model marks this column non-Unicode with a 50-character limit, but SelvoRioDbContext
        /// later sets the column type of every string property to citext.
        /// </summary>
        [StringLength(50)]
        [Unicode(false)]
        public string DataAreaId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ItemNumber { get; set; }

        [StringLength(500)]
        public string ProductDescription { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ProductGroupId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string SalesTaxItemGroupCode { get; set; }

        [StringLength(50)]
        public string SalesUnit { get; set; }

        [StringLength(50)]
        public string SalesUnitSymbol { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string IntegrationKey { get; set; }

        public Guid? CreatedBy { get; set; }

        /// <summary>
        /// OnModelCreating replaces the datetime type named here with timestamp without time zone.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Names DoSaleOrderDetailLine.Product as the other end, so both navigations describe one
        /// relationship rather than two.
        /// </summary>
        [InverseProperty("Product")]
        public virtual ICollection<DoSaleOrderDetailLine> DoSaleOrderDetailLines { get; set; }
    }
}
