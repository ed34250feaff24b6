/*
 * Entity Framework Core entity storing one search rule for a view: a column Id, a Condition, an
 * Operator and a Value kept as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreViewSearchCondition : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// ViewId and ColumnId are bare Guids; this class has no navigation to CoreView or
        /// CoreColumn.
        /// </summary>
        public Guid ViewId { get; set; }

        public Guid ColumnId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Condition { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Operator { get; set; }

        /// <summary>
        /// Up to 4000 characters, held as a string whatever the type of the column it is compared
        /// with.
        /// </summary>
        [StringLength(4000)]
        public string Value { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
