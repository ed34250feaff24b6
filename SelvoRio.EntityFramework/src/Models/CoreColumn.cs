/*
 * Entity Framework Core entity for one column of a CoreTable, typed by a CoreDataType; each link
 * uses a foreign-key Guid plus a navigation that InverseProperty pairs with that type's
 * CoreColumns collection.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreColumn : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid TableId { get; set; }

        public Guid DataTypeId { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Unicode(false) requests a non-Unicode column type, unlike Name above.
        /// </summary>
        [StringLength(250)]
        [Unicode(false)]
        public string NameDict { get; set; }

        public Guid? EnumId { get; set; }

        public bool IsForeignKey { get; set; }

        public bool IsPrimaryKey { get; set; }

        public bool IsShowForInternalOnly { get; set; }

        public bool Searchable { get; set; }

        public bool Sortable { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string TableAlias { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string SqlName { get; set; }

        public string SqlScript { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// TableId is a non-nullable Guid, so the link is required and EF Core by convention
        /// cascades a CoreTable delete to its columns.
        /// </summary>
        [ForeignKey("TableId")]
        [InverseProperty("CoreColumns")]
        public virtual CoreTable Table { get; set; }

        /// <summary>
        /// Restrict stops a CoreDataType delete from cascading, so the delete is refused while
        /// columns still reference it.
        /// </summary>
        [ForeignKey("DataTypeId")]
        [DeleteBehavior(DeleteBehavior.Restrict)]
        [InverseProperty("CoreColumns")]
        public virtual CoreDataType DataType { get; set; }
    }
}
