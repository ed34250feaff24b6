/*
 * Maps an empty-container unloading record that belongs to one DoSaleOrder and owns a set of
 * per-ISO detail lines. SaleOrderId is a non-nullable Guid, so the link to the sale order is
 * required, and by EF Core convention deleting the order cascades to these records. The declared
 * index on SaleOrderId serves lookups of records by sale order.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Index("SaleOrderId", Name = "NonClusteredIndex-20230803-215728")]
public class DoSaleOrderUnloadingEmptyContainer : IEntity<Guid>
{
    public DoSaleOrderUnloadingEmptyContainer()
    {
        // Starts with an empty set so a new record can take detail lines without a null check.
        DoSaleOrderUnloadingEmptyContainerDetailIsos = new HashSet<DoSaleOrderUnloadingEmptyContainerDetailIso>();
    }

    [Key]
    public Guid Id { get; set; }
    public Guid SaleOrderId { get; set; }
    /// <summary>
    /// Unicode(false) makes this a varchar column, so only non-Unicode characters are kept.
    /// </summary>
    [Unicode(false)]
    [StringLength(50)]
    public string? BillOfLadingNumber { get; set; }
    /// <summary>
    /// Stored as SQL Server datetime, which has a narrower range and coarser precision than .NET
    /// DateTime.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime? DueDate { get; set; }
    public Guid? ShippingLinesId { get; set; }
    [Unicode(false)]
    [StringLength(50)]
    public string? ContactPhone { get; set; }
    [Column(TypeName = "datetime")]
    public DateTime? EstimatedStartDate { get; set; }
    [StringLength(1000)]
    public string? Note { get; set; }

    [ForeignKey("SaleOrderId")]
    [InverseProperty("DoSaleOrderUnloadingEmptyContainers")]
    public virtual DoSaleOrder SaleOrder { get; set; } = null!;
    [InverseProperty("SaleOrderUnloadingEmptyContainer")]
    public virtual ICollection<DoSaleOrderUnloadingEmptyContainerDetailIso> DoSaleOrderUnloadingEmptyContainerDetailIsos { get; set; }
}
