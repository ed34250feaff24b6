/*
 * Maps one per-ISO quantity line of a shipping-container unloading record, stored in the
 * DoSaleOrderUnloadingShippingContainerDetailISOs table with an index on its parent link.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Table("DoSaleOrderUnloadingShippingContainerDetailISOs")]
[Index("SaleOrderUnloadingShippingContainerId", Name = "NonClusteredIndex-20230803-215746")]
public class DoSaleOrderUnloadingShippingContainerDetailIso : IEntity<Guid>
{
    [Key]
    public Guid Id { get; set; }
    /// <summary>
    /// Unlike the nullable ISO ids on the other detail lines, Isoid and Quantity are non-nullable
    /// here, so an unset value is saved as the type's default rather than null.
    /// </summary>
    [Column("ISOId")]
    public Guid Isoid { get; set; }
    public Guid SaleOrderUnloadingShippingContainerId { get; set; }
    public int Quantity { get; set; }

    [ForeignKey("SaleOrderUnloadingShippingContainerId")]
    [InverseProperty("DoSaleOrderUnloadingShippingContainerDetailIsos")]
    public virtual DoSaleOrderUnloadingShippingContainer SaleOrderUnloadingShippingContainer { get; set; } = null!;
}
