/*
 * Maps one ISO quantity row under an empty-container receiving request, stored in an explicitly
 * named table and indexed by its parent key.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Table("DoSaleOrderReceivingEmptyContainerDetailISOs")]
    [Index(nameof(SaleOrderReceivingEmptyContainerId), Name = "NonClusteredIndex-20230803-215530")]
    public partial class DoSaleOrderReceivingEmptyContainerDetailIso : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        public int? Quantity { get; set; }
        /// <summary>
        /// Required key of the owning request; EF Core sets it from the parent when the row is
        /// added through that request's collection.
        /// </summary>
        public Guid SaleOrderReceivingEmptyContainerId { get; set; }

        [ForeignKey(nameof(SaleOrderReceivingEmptyContainerId))]
        [InverseProperty("DoSaleOrderReceivingEmptyContainerDetailIsos")]
        public virtual DoSaleOrderReceivingEmptyContainer SaleOrderReceivingEmptyContainer { get; set; }
    }
}
