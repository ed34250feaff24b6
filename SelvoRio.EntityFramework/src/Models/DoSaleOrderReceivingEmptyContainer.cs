/*
 * Maps a request to receive empty containers for a sale order and owns its per-ISO quantity rows.
 * It holds a booking number, receiving and planned start dates, shipping line, phone and note. The
 * required SaleOrderId ties each request to a DoSaleOrder and is indexed for per-order lookups.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215540")]
    public partial class DoSaleOrderReceivingEmptyContainer : IEntity<Guid>
    {
        public DoSaleOrderReceivingEmptyContainer()
        {
            // Initialised empty so detail rows can be added to a new request before saving.
            DoSaleOrderReceivingEmptyContainerDetailIsos = new HashSet<DoSaleOrderReceivingEmptyContainerDetailIso>();
        }

        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string BookingNumber { get; set; }
        /// <summary>
        /// ReceivingDate and EstimatedStartDate are separate nullable datetime columns, and nothing
        /// here makes one come before the other.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? ReceivingDate { get; set; }
        public Guid? ShippingLinesId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContactPhone { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderReceivingEmptyContainers")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderReceivingEmptyContainerDetailIso.SaleOrderReceivingEmptyContainer))]
        public virtual ICollection<DoSaleOrderReceivingEmptyContainerDetailIso> DoSaleOrderReceivingEmptyContainerDetailIsos { get; set; }
    }
}
