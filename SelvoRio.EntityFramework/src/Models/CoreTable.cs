/*
 * Entity Framework Core entity for a table description whose columns are CoreColumn rows; deleting
 * a table cascades to them because their TableId is required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreTable : IEntity<Guid>
    {
        public CoreTable()
        {
            // Starts CoreColumns empty so it is never null on a new instance.
            CoreColumns = new HashSet<CoreColumn>();
        }

        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// A plain Guid with no navigation in this class.
        /// </summary>
        public Guid ModuleId { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string Name { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("Table")]
        public virtual ICollection<CoreColumn> CoreColumns { get; set; }
    }
}
