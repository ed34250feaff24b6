/*
 * Maps a public-holiday header keyed by Guid and holding a year and audit fields. Its individual
 * holiday ranges are kept as DoPublicHolidayDetail rows linked through PublicHolidayId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    public class DoPublicHoliday:IEntity<Guid>
    {
        public DoPublicHoliday()
        {
            DoPublicHolidayDetails = new HashSet<DoPublicHolidayDetail>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable int, so a header always stores a year; it is 0 on a new instance until set.
        /// </summary>
        public int Year { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [InverseProperty("PublicHoliday")]
        public virtual ICollection<DoPublicHolidayDetail> DoPublicHolidayDetails { get; set; }
    }
