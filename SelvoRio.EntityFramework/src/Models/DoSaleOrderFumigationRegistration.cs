/*
 * Maps one fumigation registration for a sale order to a database row and owns its per-ISO detail
 * lines. Each row hangs off a DoSaleOrder through the required SaleOrderId. The composite index
 * leads with SaleOrderId and then ShippingLinesId, so it serves lookups by sale order alone or by
 * sale order and shipping line together.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), nameof(ShippingLinesId), Name = "NonClusteredIndex-20230803-215402")]
    public partial class DoSaleOrderFumigationRegistration : IEntity<Guid>
    {
        public DoSaleOrderFumigationRegistration()
        {
            // Starts the detail set empty so a new registration can take detail lines before
            // saving, and EF Core fills each child's foreign key from this parent when they are
            // saved together.
            DoSaleOrderFumigationRegistrationDetailIsos = new HashSet<DoSaleOrderFumigationRegistrationDetailIso>();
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
        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderFumigationRegistrations")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderFumigationRegistrationDetailIso.SaleOrderFumigationRegistration))]
        public virtual ICollection<DoSaleOrderFumigationRegistrationDetailIso> DoSaleOrderFumigationRegistrationDetailIsos { get; set; }
    }
}
