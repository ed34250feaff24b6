/*
 * Entity Framework Core entity placing one CoreColumn in one CoreView, with its position,
 * visibility and optional width.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreViewColumn : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid ViewId { get; set; }

        public Guid ColumnId { get; set; }

        public bool IsActived { get; set; }

        public int Position { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Null leaves the width unset, unlike the non-nullable Position.
        /// </summary>
        public int? Width { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("ViewId")]
        [InverseProperty("CoreViewColumns")]
        public virtual CoreView View { get; set; }

        /// <summary>
        /// No InverseProperty, since CoreColumn has no collection for these rows; ColumnId is
        /// non-nullable, so the link is required.
        /// </summary>
        [ForeignKey("ColumnId")]
        public virtual CoreColumn Column { get; set; }
    }
}
