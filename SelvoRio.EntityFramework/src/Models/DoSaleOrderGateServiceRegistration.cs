/*
 * Maps a gate-service registration for a sale order, holding only a note and the link to its
 * DoSaleOrder, and owns a set of detail lines. The index on SaleOrderId supports fetching all
 * registrations of one sale order.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215426")]
    public partial class DoSaleOrderGateServiceRegistration : IEntity<Guid>
    {
        public DoSaleOrderGateServiceRegistration()
        {
            // An empty set from construction lets callers add detail lines to a new registration
            // without a null check.
            DoSaleOrderGateServiceRegistrationDetailLines = new HashSet<DoSaleOrderGateServiceRegistrationDetailLine>();
        }

        [Key]
        public Guid Id { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }
        public Guid SaleOrderId { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderGateServiceRegistrations")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderGateServiceRegistrationDetailLine.SaleOrderGateServiceRegistration))]
        public virtual ICollection<DoSaleOrderGateServiceRegistrationDetailLine> DoSaleOrderGateServiceRegistrationDetailLines { get; set; }
    }
}
