/*
 * Maps one ISO detail row, with an optional Isoid and Quantity, under a fumigation registration,
 * in an explicitly named table. The index leads with Isoid, so it serves lookups by Isoid or by
 * Isoid and parent together.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Table("DoSaleOrderFumigationRegistrationDetailISOs")]
    [Index(nameof(Isoid), nameof(SaleOrderFumigationRegistrationId), Name = "NonClusteredIndex-20230803-215351")]
    public partial class DoSaleOrderFumigationRegistrationDetailIso : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        /// <summary>
        /// Null means no quantity was given, which is not the same as zero.
        /// </summary>
        public int? Quantity { get; set; }
        public Guid SaleOrderFumigationRegistrationId { get; set; }

        [ForeignKey(nameof(SaleOrderFumigationRegistrationId))]
        [InverseProperty("DoSaleOrderFumigationRegistrationDetailIsos")]
        public virtual DoSaleOrderFumigationRegistration SaleOrderFumigationRegistration { get; set; }
    }
}
