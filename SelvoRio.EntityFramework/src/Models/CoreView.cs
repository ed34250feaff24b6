/*
 * Entity Framework Core entity for a named view whose column layout is given by CoreViewColumn
 * rows linked through ViewId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreView : IEntity<Guid>
    {
        /// <summary>
        /// Starts CoreViewColumns empty so it is not null on a new instance.
        /// </summary>
        public CoreView()
        {
            CoreViewColumns = new HashSet<CoreViewColumn>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// A plain Guid with no navigation in this class.
        /// </summary>
        public Guid ModuleId { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("View")]
        public virtual ICollection<CoreViewColumn> CoreViewColumns { get; set; }
    }
}
