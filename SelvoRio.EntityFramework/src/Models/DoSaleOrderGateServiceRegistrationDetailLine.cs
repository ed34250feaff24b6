/*
 * Maps one detail line of a gate-service registration: container and booking numbers as
 * non-Unicode strings of at most 50 characters, ship name and trip number of up to 500 Unicode
 * characters, and an optional ShipplingLinesId.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderGateServiceRegistrationId), Name = "NonClusteredIndex-20230803-215414")]
    public partial class DoSaleOrderGateServiceRegistrationDetailLine : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        /// <summary>
        /// Required parent key; the index on it serves loading all lines of one registration.
        /// </summary>
        public Guid SaleOrderGateServiceRegistrationId { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string ContainerNumber { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string BookingNumber { get; set; }
        [StringLength(500)]
        public string ShippingName { get; set; }
        /// <summary>
        /// NumberOfTrip is a string, not a number, so values are stored as entered and compare as
        /// text.
        /// </summary>
        [StringLength(500)]
        public string NumberOfTrip { get; set; }
        public Guid? ShipplingLinesId { get; set; }

        [ForeignKey(nameof(SaleOrderGateServiceRegistrationId))]
        [InverseProperty("DoSaleOrderGateServiceRegistrationDetailLines")]
        public virtual DoSaleOrderGateServiceRegistration SaleOrderGateServiceRegistration { get; set; }
    }
}
