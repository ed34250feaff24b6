/*
 * Entity Framework Core entity for a data type identified by Code, referenced by CoreColumn
 * through DataTypeId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreDataType : IEntity<Guid>
    {
        /// <summary>
        /// Starts CoreColumns empty so it is never null on a newly built instance.
        /// </summary>
        public CoreDataType()
        {
            CoreColumns = new HashSet<CoreColumn>();
        }

        [Key]
        public Guid Id { get; set; }

        // NUMBER, TEXT, UNIQUEIDENTIFIER, ...
        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Restrict on CoreColumn.DataType means deleting a data type does not cascade to these
        /// columns; repoint or remove them first.
        /// </summary>
        [InverseProperty("DataType")]
        public virtual ICollection<CoreColumn> CoreColumns { get; set; }
    }
}
