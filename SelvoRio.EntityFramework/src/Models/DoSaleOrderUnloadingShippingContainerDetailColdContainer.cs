/*
 * Maps one cold-container detail line of a shipping-container unloading record, holding a
 * container number, ISO id, power-off time, duration and plug-in flag.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

public class DoSaleOrderUnloadingShippingContainerDetailColdContainer : IEntity<Guid>
{
    [Key]
    public Guid Id { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? ContainerNumber { get; set; }
    [Column("ISOId")]
    public Guid? Isoid { get; set; }
    [Column(TypeName = "datetime")]
    public DateTime? PowerOffTime { get; set; }
    /// <summary>
    /// decimal(18, 1) keeps one digit after the point, so 2.5 fits exactly but 2.25 cannot keep its
    /// last digit.
    /// </summary>
    [Column(TypeName = "decimal(18, 1)")]
    public decimal? Duration { get; set; }
    /// <summary>
    /// Required link to the parent record; unlike the other detail classes shown, no index is
    /// declared on it here.
    /// </summary>
    public Guid SaleOrderUnloadingShippingContainerId { get; set; }
    /// <summary>
    /// Nullable, so null is stored apart from an explicit false.
    /// </summary>
    public bool? IsPlugIn { get; set; }

    [ForeignKey("SaleOrderUnloadingShippingContainerId")]
    [InverseProperty("DoSaleOrderUnloadingShippingContainerDetailColdContainers")]
    public virtual DoSaleOrderUnloadingShippingContainer SaleOrderUnloadingShippingContainer { get; set; } = null!;
}
