/*
 * Entity Framework Core entity recording one event as an EventType string plus free Content, with
 * no navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreEventLog : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable, so an event can be saved with no user attached.
        /// </summary>
        public Guid? UserId { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string EventType { get; set; }

        /// <summary>
        /// No StringLength, so Content is unbounded text.
        /// </summary>
        public string Content { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
