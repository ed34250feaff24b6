/*
 * Maps an inspection request for a sale order and owns its per-ISO detail rows. It carries bill of
 * lading and booking numbers, a shipping line, contact phone, planned start and note. It hangs off
 * DoSaleOrder through the required SaleOrderId, which is indexed for per-order lookups.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215442")]
    public partial class DoSaleOrderInspection : IEntity<Guid>
    {
        public DoSaleOrderInspection()
        {
            // Starts empty so detail rows can be added to a new inspection before it is saved.
            DoSaleOrderInspectionDetailIsos = new HashSet<DoSaleOrderInspectionDetailIso>();
        }

        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string BillOfLadingNumber { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string BookingNumber { get; set; }
        public Guid? ShippingLinesId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContactPhone { get; set; }
        /// <summary>
        /// Stored as SQL datetime rather than datetime2, so the value keeps only about
        /// three-millisecond precision and must fall within that type's range.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderInspections")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderInspectionDetailIso.SaleOrderInspection))]
        public virtual ICollection<DoSaleOrderInspectionDetailIso> DoSaleOrderInspectionDetailIsos { get; set; }
    }
}
