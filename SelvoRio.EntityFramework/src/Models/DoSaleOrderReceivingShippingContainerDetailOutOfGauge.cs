/*
 * Maps one out-of-gauge container line under a shipping-container receiving request, with
 * container number, optional ISO, and Long, Wide and Height measurements, indexed by the parent
 * key.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderReceivingShippingContainerId), Name = "NonClusteredIndex-20230803-215623")]
    public partial class DoSaleOrderReceivingShippingContainerDetailOutOfGauge : IEntity<Guid>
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
        /// decimal(18, 0) keeps no fractional digits, so Long, Wide and Height hold whole numbers
        /// only, and a value like 12.6 is not kept as given. This class does not fix the unit.
        /// </summary>
        [Column(TypeName = "decimal(18, 0)")]
        public decimal? Long { get; set; }
        [Column(TypeName = "decimal(18, 0)")]
        public decimal? Wide { get; set; }
        [Column(TypeName = "decimal(18, 0)")]
        public decimal? Height { get; set; }

        [ForeignKey(nameof(SaleOrderReceivingShippingContainerId))]
        [InverseProperty("DoSaleOrderReceivingShippingContainerDetailOutOfGauges")]
        public virtual DoSaleOrderReceivingShippingContainer SaleOrderReceivingShippingContainer { get; set; }
    }
}
