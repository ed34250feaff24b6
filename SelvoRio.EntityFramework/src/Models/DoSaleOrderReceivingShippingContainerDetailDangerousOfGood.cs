/*
 * Maps one dangerous-goods container line under a shipping-container receiving request. It holds
 * the container number and optional ISO, ImoclassId and ImounnumberId ids, and rows are indexed by
 * the parent key.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderReceivingShippingContainerId), Name = "NonClusteredIndex-20230803-215604")]
    public partial class DoSaleOrderReceivingShippingContainerDetailDangerousOfGood : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderReceivingShippingContainerId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContainerNumber { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        /// <summary>
        /// Properties ImoclassId and ImounnumberId map to columns IMOClassId and IMOUNNumberId, so
        /// renaming a property leaves the column name unchanged.
        /// </summary>
        [Column("IMOClassId")]
        public Guid? ImoclassId { get; set; }
        [Column("IMOUNNumberId")]
        public Guid? ImounnumberId { get; set; }

        [ForeignKey(nameof(SaleOrderReceivingShippingContainerId))]
        [InverseProperty("DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods")]
        public virtual DoSaleOrderReceivingShippingContainer SaleOrderReceivingShippingContainer { get; set; }
    }
}
