/*
 * Maps one cold-container line under a shipping-container receiving request: container number,
 * ISO, power-off time, duration and plug-in state, indexed by the parent key.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderReceivingShippingContainerId), Name = "NonClusteredIndex-20230803-215555")]
    public partial class DoSaleOrderReceivingShippingContainerDetailColdContainer : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContainerNumber { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? PowerOffTime { get; set; }
        /// <summary>
        /// decimal(18, 1) keeps one digit after the point, so a duration such as 2.25 cannot be
        /// stored exactly and comes back with a single decimal.
        /// </summary>
        [Column(TypeName = "decimal(18, 1)")]
        public decimal? Duration { get; set; }
        public Guid SaleOrderReceivingShippingContainerId { get; set; }
        /// <summary>
        /// Nullable, so unknown is distinct from false.
        /// </summary>
        public bool? IsPlugIn { get; set; }

        [ForeignKey(nameof(SaleOrderReceivingShippingContainerId))]
        [InverseProperty("DoSaleOrderReceivingShippingContainerDetailColdContainers")]
        public virtual DoSaleOrderReceivingShippingContainer SaleOrderReceivingShippingContainer { get; set; }
    }
}
