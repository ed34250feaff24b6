/*
 * Maps a shipping-container unloading record on a sale order, with booking, vessel, contact and
 * note fields and four sets of child detail lines: cold, dangerous-goods, per-ISO and out-of-gauge
 * containers. Each child links back through its SaleOrderUnloadingShippingContainerId, and each
 * InverseProperty attribute pairs a collection here with the SaleOrderUnloadingShippingContainer
 * navigation on that child. The IsOutOfGauge, IsColdContainer and IsDangerousGoods flags sit
 * beside the matching child sets, but nothing in this class keeps them in step with what those
 * sets contain.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Index("SaleOrderId", Name = "NonClusteredIndex-20230803-215802")]
public class DoSaleOrderUnloadingShippingContainer : IEntity<Guid>
{
    /// <summary>
    /// All four collections start empty so callers can add details to a new record without null
    /// checks.
    /// </summary>
    public DoSaleOrderUnloadingShippingContainer()
    {
        DoSaleOrderUnloadingShippingContainerDetailColdContainers = new HashSet<DoSaleOrderUnloadingShippingContainerDetailColdContainer>();
        DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods = new HashSet<DoSaleOrderUnloadingShippingContainerDetailDangerousOfGood>();
        DoSaleOrderUnloadingShippingContainerDetailIsos = new HashSet<DoSaleOrderUnloadingShippingContainerDetailIso>();
        DoSaleOrderUnloadingShippingContainerDetailOutOfGauges = new HashSet<DoSaleOrderUnloadingShippingContainerDetailOutOfGauge>();
    }

    [Key]
    public Guid Id { get; set; }
    /// <summary>
    /// Nullable, so a record may exist without a sale order; the declared index on this column
    /// serves lookups by order.
    /// </summary>
    public Guid? SaleOrderId { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? BookingNumber { get; set; }
    [StringLength(500)]
    public string? ShipsNamed { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? ShipsNumber { get; set; }
    public Guid? ShippingLinesId { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? ContactPhone { get; set; }
    /// <summary>
    /// Stored as SQL Server datetime, with its narrower range and coarser precision than .NET
    /// DateTime.
    /// </summary>
    [Column(TypeName = "datetime")]
    public DateTime? EstimatedStartDate { get; set; }
    public bool IsOutOfGauge { get; set; }
    public bool IsColdContainer { get; set; }
    public bool IsDangerousGoods { get; set; }
    [StringLength(1000)]
    public string? Note { get; set; }

    /// <summary>
    /// For an optional relationship, EF Core's default would only null the foreign key of tracked
    /// dependents; this attribute sets cascade, so deleting the sale order also removes these
    /// records.
    /// </summary>
    [ForeignKey("SaleOrderId")]
    [InverseProperty("DoSaleOrderUnloadingShippingContainers")]
    [DeleteBehavior(DeleteBehavior.Cascade)]
    public virtual DoSaleOrder? SaleOrder { get; set; }
    [InverseProperty("SaleOrderUnloadingShippingContainer")]
    public virtual ICollection<DoSaleOrderUnloadingShippingContainerDetailColdContainer> DoSaleOrderUnloadingShippingContainerDetailColdContainers { get; set; }
    [InverseProperty("SaleOrderUnloadingShippingContainer")]
    public virtual ICollection<DoSaleOrderUnloadingShippingContainerDetailDangerousOfGood> DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods { get; set; }
    [InverseProperty("SaleOrderUnloadingShippingContainer")]
    public virtual ICollection<DoSaleOrderUnloadingShippingContainerDetailIso> DoSaleOrderUnloadingShippingContainerDetailIsos { get; set; }
    [InverseProperty("SaleOrderUnloadingShippingContainer")]
    public virtual ICollection<DoSaleOrderUnloadingShippingContainerDetailOutOfGauge> DoSaleOrderUnloadingShippingContainerDetailOutOfGauges { get; set; }
}
