/*
 * Maps one out-of-gauge detail line of a shipping-container unloading record: a container number,
 * ISO id and long, wide and height measures, with a required, indexed link to the parent record.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Index("SaleOrderUnloadingShippingContainerId", Name = "NonClusteredIndex-20230803-215753")]
public class DoSaleOrderUnloadingShippingContainerDetailOutOfGauge : IEntity<Guid>
{
    [Key]
    public Guid Id { get; set; }
    public Guid SaleOrderUnloadingShippingContainerId { get; set; }
    [Unicode(false)]
    [StringLength(50)]
    public string? ContainerNumber { get; set; }
    [Column("ISOId")]
    public Guid? Isoid { get; set; }
    /// <summary>
    /// decimal(18, 0) keeps no fractional part, so a measure such as 12.7 cannot be stored as
    /// given; the same holds for Wide and Height.
    /// </summary>
    [Column(TypeName = "decimal(18, 0)")]
    public decimal? Long { get; set; }
    [Column(TypeName = "decimal(18, 0)")]
    public decimal? Wide { get; set; }
    [Column(TypeName = "decimal(18, 0)")]
    public decimal? Height { get; set; }

    [ForeignKey("SaleOrderUnloadingShippingContainerId")]
    [InverseProperty("DoSaleOrderUnloadingShippingContainerDetailOutOfGauges")]
    public virtual DoSaleOrderUnloadingShippingContainer SaleOrderUnloadingShippingContainer { get; set; } = null!;
}
