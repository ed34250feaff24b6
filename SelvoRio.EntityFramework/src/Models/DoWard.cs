/*
 * Maps a ward row with name, type, location and codes, optionally linked to a DoDistrict through
 * DistrictId.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

public class DoWard : IEntity<Guid>
{
    [Key]
    public Guid Id { get; set; }
    [StringLength(255)]
    public string? Name { get; set; }
    [StringLength(255)]
    public string? Type { get; set; }
    [StringLength(255)]
    public string? Location { get; set; }
    /// <summary>
    /// Nullable, so a ward can exist without a district; DistrictCode is a separate column that
    /// nothing here keeps in step with the linked district.
    /// </summary>
    public Guid? DistrictId { get; set; }
    [Unicode(false)]
    [StringLength(50)]
    public string? DistrictCode { get; set; }
    [Unicode(false)]
    [StringLength(50)]
    public string? Code { get; set; }

    [ForeignKey("DistrictId")]
    [InverseProperty("DoWards")]
    public virtual DoDistrict? District { get; set; }
}
