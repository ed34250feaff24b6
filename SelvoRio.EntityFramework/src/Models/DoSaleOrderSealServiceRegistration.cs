/*
 * Maps a seal-service registration for a sale order, with an optional seal service type, planned
 * start, contact phone and note, and owns its container detail lines. The required SaleOrderId
 * ties it to DoSaleOrder and is indexed for per-order lookups.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215700")]
    public partial class DoSaleOrderSealServiceRegistration : IEntity<Guid>
    {
        public DoSaleOrderSealServiceRegistration()
        {
            // Starts empty so lines can be added to a new registration before saving.
            DoSaleOrderSealServiceRegistrationDetailLines = new HashSet<DoSaleOrderSealServiceRegistrationDetailLine>();
        }

        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        /// <summary>
        /// Only the id is stored; no navigation or foreign key for it is declared here.
        /// </summary>
        public Guid? SealServiceTypeId { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContactPhone { get; set; }
        [StringLength(1000)]
        public string Note { get; set; }

        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderSealServiceRegistrations")]
        public virtual DoSaleOrder SaleOrder { get; set; }
        [InverseProperty(nameof(DoSaleOrderSealServiceRegistrationDetailLine.SaleOrderSealServiceRegistration))]
        public virtual ICollection<DoSaleOrderSealServiceRegistrationDetailLine> DoSaleOrderSealServiceRegistrationDetailLines { get; set; }
    }
}
