/*
 * Links a sale order to a service as a join row with an optional Order value. The composite index
 * leads with SaleOrderId, so it serves listing one order's services.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), nameof(ServiceId), Name = "NonClusteredIndex-20230803-215712")]
    public partial class DoSaleOrderService : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        public Guid ServiceId { get; set; }
        public int? Order { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderServices")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        /// <summary>
        /// Both navigations use InverseProperty("DoSaleOrderServices"), naming the collection on
        /// DoSaleOrder for the first and on DoService for this one.
        /// </summary>
        [ForeignKey(nameof(ServiceId))]
        [InverseProperty("DoSaleOrderServices")]
        public virtual DoService Service { get; set; }
    }
}
