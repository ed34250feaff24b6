/*
 * Maps a request to receive shipping containers for a sale order and is the parent of four detail
 * sets: ISO quantities, cold containers, dangerous-goods containers and out-of-gauge containers.
 * Each detail type points back through SaleOrderReceivingShippingContainerId. The InverseProperty
 * attributes pair each collection with that navigation, so EF Core builds one relationship per
 * detail type. The required SaleOrderId links the request to DoSaleOrder and is indexed for
 * per-order lookups.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215630")]
    public partial class DoSaleOrderReceivingShippingContainer : IEntity<Guid>
    {
        /// <summary>
        /// All four collections start empty, so a new request can take detail rows of any kind
        /// before it is saved, and code can enumerate them without null checks.
        /// </summary>
        public DoSaleOrderReceivingShippingContainer()
        {
            DoSaleOrderReceivingShippingContainerDetailColdContainers = new HashSet<DoSaleOrderReceivingShippingContainerDetailColdContainer>();
            DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods = new HashSet<DoSaleOrderReceivingShippingContainerDetailDangerousOfGood>();
            DoSaleOrderReceivingShippingContainerDetailIsos = new HashSet<DoSaleOrderReceivingShippingContainerDetailIso>();
            DoSaleOrderReceivingShippingContainerDetailOutOfGauges = new HashSet<DoSaleOrderReceivingShippingContainerDetailOutOfGauge>();
        }

        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string BillOfLadingNumber { get; set; }
        public Guid? ShippingLinesId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContactPhone { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }
        /// <summary>
        /// The three flags are NOT NULL columns and are false on a new object. They are stored on
        /// their own, and this class does not derive them from whether the matching detail
        /// collection has rows.
        /// </summary>
        public bool IsColdContainer { get; set; }
        public bool IsOutOfGauge { get; set; }
        public bool IsDangerousGoods { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }

        /// <summary>
        /// Points to the owning DoSaleOrder; InverseProperty names its
        /// DoSaleOrderReceivingShippingContainers collection.
        /// </summary>
        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderReceivingShippingContainers")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderReceivingShippingContainerDetailColdContainer.SaleOrderReceivingShippingContainer))]
        public virtual ICollection<DoSaleOrderReceivingShippingContainerDetailColdContainer> DoSaleOrderReceivingShippingContainerDetailColdContainers { get; set; }
        [InverseProperty(nameof(DoSaleOrderReceivingShippingContainerDetailDangerousOfGood.SaleOrderReceivingShippingContainer))]
        public virtual ICollection<DoSaleOrderReceivingShippingContainerDetailDangerousOfGood> DoSaleOrderReceivingShippingContainerDetailDangerousOfGoods { get; set; }
        [InverseProperty(nameof(DoSaleOrderReceivingShippingContainerDetailIso.SaleOrderReceivingShippingContainer))]
        public virtual ICollection<DoSaleOrderReceivingShippingContainerDetailIso> DoSaleOrderReceivingShippingContainerDetailIsos { get; set; }
        [InverseProperty(nameof(DoSaleOrderReceivingShippingContainerDetailOutOfGauge.SaleOrderReceivingShippingContainer))]
        public virtual ICollection<DoSaleOrderReceivingShippingContainerDetailOutOfGauge> DoSaleOrderReceivingShippingContainerDetailOutOfGauges { get; set; }
    }
}
