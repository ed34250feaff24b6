/*
 * Maps a service row with name, type, language key, group and order fields, and created/updated
 * ids and times. DoSaleOrderService rows point to it through their Service navigation, which the
 * InverseProperty attribute pairs with the collection here.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

public class DoService : IEntity<Guid>
{
    public DoService()
    {
        // Starts empty so a new service exposes a non-null collection.
        DoSaleOrderServices = new HashSet<DoSaleOrderService>();
    }

    [Key]
    public Guid Id { get; set; }
    [StringLength(500)]
    public string? Name { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? Type { get; set; }
    public Guid? CreatedBy { get; set; }
    [Column(TypeName = "datetime")]
    public DateTime? CreatedDate { get; set; }
    public Guid? UpdatedBy { get; set; }
    [Column(TypeName = "datetime")]
    public DateTime? UpdatedDate { get; set; }
    /// <summary>
    /// Non-nullable, so every row stores an explicit true or false.
    /// </summary>
    public bool IsNeedApproval { get; set; }
    public int? Group { get; set; }
    public int? Order { get; set; }
    [StringLength(50)]
    [Unicode(false)]
    public string? LanguageKey { get; set; }

    [InverseProperty("Service")]
    public virtual ICollection<DoSaleOrderService> DoSaleOrderServices { get; set; }
}
