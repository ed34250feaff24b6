/*
 * Maps the HangFire-schema AggregatedCounter table, where each row is one string key of at most
 * 100 characters with a long value and an optional expiry time.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models;

[Table("AggregatedCounter", Schema = "HangFire")]
public class AggregatedCounter
{
    [Key]
    [StringLength(100)]
    public string Key { get; set; } = null!;
    public long Value { get; set; }
    [Column(TypeName = "datetime")]
    public DateTime? ExpireAt { get; set; }
}
