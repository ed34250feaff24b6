/*
 * Maps one ISO detail row of an inspection, with an optional Isoid and Quantity, to an explicitly
 * named table, indexed on the parent key for loading one inspection's rows.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Table("DoSaleOrderInspectionDetailISOs")]
    [Index(nameof(SaleOrderInspectionId), Name = "NonClusteredIndex-20230803-215433")]
    public partial class DoSaleOrderInspectionDetailIso : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        public Guid SaleOrderInspectionId { get; set; }
        /// <summary>
        /// Property Isoid maps to column ISOId.
        /// </summary>
        [Column("ISOId")]
        public Guid? Isoid { get; set; }
        public int? Quantity { get; set; }

        [ForeignKey(nameof(SaleOrderInspectionId))]
        [InverseProperty("DoSaleOrderInspectionDetailIsos")]
        public virtual DoSaleOrderInspection SaleOrderInspection { get; set; }
    }
}
