/*
 * Maps one container line under a seal-service registration: container number and optional ISO and
 * shipping-line ids, indexed by the parent key.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderSealServiceRegistrationId), Name = "NonClusteredIndex-20230803-215649")]
    public partial class DoSaleOrderSealServiceRegistrationDetailLine : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        /// <summary>
        /// Required; each line belongs to exactly one registration.
        /// </summary>
        public Guid SaleOrderSealServiceRegistrationId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContainerNumber { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        /// <summary>
        /// Stored as a bare id with no navigation or foreign key declared here.
        /// </summary>
        public Guid? ShippingLinesId { get; set; }

        [ForeignKey(nameof(SaleOrderSealServiceRegistrationId))]
        [InverseProperty("DoSaleOrderSealServiceRegistrationDetailLines")]
        public virtual DoSaleOrderSealServiceRegistration SaleOrderSealServiceRegistration { get; set; }
    }
}
