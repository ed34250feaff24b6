/*
 * Maps one dangerous-goods detail line of a shipping-container unloading record: a container
 * number plus optional ISO, IMO class and IMO UN number ids, with a required, indexed link to the
 * parent record.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

[Index("SaleOrderUnloadingShippingContainerId", Name = "NonClusteredIndex-20230803-215738")]
public class DoSaleOrderUnloadingShippingContainerDetailDangerousOfGood : IEntity<Guid>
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
    /// The Column attributes keep the upper-case IMO prefix in the column names while the
    /// properties use the spellings shown.
    /// </summary>
    [Column("IMOClassId")]
    public Guid? ImoclassId { get; set; }
    [Column("IMOUNNumberId")]
    public Guid? ImounnumberId { get; set; }

    [ForeignKey("SaleOrderUnloadingShippingContainerId")]
    [InverseProperty("DoSaleOrderUnloadingShippingContainerDetailDangerousOfGoods")]
    public virtual DoSaleOrderUnloadingShippingContainer SaleOrderUnloadingShippingContainer { get; set; } = null!;
}
