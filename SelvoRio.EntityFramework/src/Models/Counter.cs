/*
 * Maps the Counter table in the HangFire schema: a named counter row with an integer value and an
 * optional expiry time, where both Key and Id are marked as keys.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    [Table("Counter", Schema = "HangFire")]
    public class Counter
    {
        [Key]
        [StringLength(100)]
        public string Key { get; set; }
        public int Value { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? ExpireAt { get; set; }
        [Key]
        public long Id { get; set; }
    }
}
