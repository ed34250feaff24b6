/*
 * Maps one detail line of an empty-container unloading record: an optional ISO id and quantity,
 * tied by a required foreign key to its parent DoSaleOrderUnloadingEmptyContainer.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Table("DoSaleOrderUnloadingEmptyContainerDetailISOs")]
[Index("SaleOrderUnloadingEmptyContainerId", Name = "NonClusteredIndex-20230803-215721")]
public class DoSaleOrderUnloadingEmptyContainerDetailIso : IEntity<Guid>
{
    [Key]
    public Guid Id { get; set; }
    /// <summary>
    /// The Column attribute maps this property to the ISOId column, whose casing differs from the
    /// property name.
    /// </summary>
    [Column("ISOId")]
    public Guid? Isoid { get; set; }
    public int? Quantity { get; set; }
    /// <summary>
    /// Non-nullable, so every line must point at an existing parent; the table's index covers this
    /// column.
    /// </summary>
    public Guid SaleOrderUnloadingEmptyContainerId { get; set; }

    [ForeignKey("SaleOrderUnloadingEmptyContainerId")]
    [InverseProperty("DoSaleOrderUnloadingEmptyContainerDetailIsos")]
    public virtual DoSaleOrderUnloadingEmptyContainer SaleOrderUnloadingEmptyContainer { get; set; } = null!;
}
