/*
 * Maps one ISO quantity row under a shipping-container receiving request, in the explicitly named
 * ISOs table, with an index on the parent key for loading one request's rows.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Table("DoSaleOrderReceivingShippingContainerDetailISOs")]
    [Index(nameof(SaleOrderReceivingShippingContainerId), Name = "NonClusteredIndex-20230803-215614")]
    public partial class DoSaleOrderReceivingShippingContainerDetailIso : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        /// <summary>
        /// Nullable: a row may name an ISO without a count, which is not the same as a count of
        /// zero.
        /// </summary>
        public int? Quantity { get; set; }
        public Guid SaleOrderReceivingShippingContainerId { get; set; }

        [ForeignKey(nameof(SaleOrderReceivingShippingContainerId))]
        [InverseProperty("DoSaleOrderReceivingShippingContainerDetailIsos")]
        public virtual DoSaleOrderReceivingShippingContainer SaleOrderReceivingShippingContainer { get; set; }
    }
}
