/*
 * Entity Framework Core entity for a named list identified by Code, whose entries are
 * CoreEnumValue rows linked through their EnumId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreEnum : IEntity<Guid>
    {
        /// <summary>
        /// Starts CoreEnumValues empty so callers can add entries to a new instance without a null
        /// check.
        /// </summary>
        public CoreEnum()
        {
            CoreEnumValues = new HashSet<CoreEnumValue>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(100)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// A stored flag only; nothing in this class enforces it or IsActive.
        /// </summary>
        public bool IsAllowDeleteValue { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("Enum")]
        public virtual ICollection<CoreEnumValue> CoreEnumValues { get; set; }
    }
}
