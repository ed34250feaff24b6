/*
 * Maps one named holiday range under a DoPublicHoliday header, stored as FromDate and ToDate
 * datetime columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    public class DoPublicHolidayDetail:IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable Guid, so every detail row must point at a header through the ForeignKey
        /// below.
        /// </summary>
        public Guid PublicHolidayId { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime FromDate { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime ToDate { get; set; }

        [ForeignKey("PublicHolidayId")]
        [InverseProperty("DoPublicHolidayDetails")]
        public virtual DoPublicHoliday PublicHoliday { get; set; }
    }
