/*
 * Entity Framework Core entity for one entry of a CoreEnum, carrying a Code and names, and tied to
 * its list through the required EnumId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreEnumValue : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable, so each value must belong to a CoreEnum, and by EF Core convention
        /// deleting the CoreEnum cascades to its values.
        /// </summary>
        public Guid EnumId { get; set; }

        [StringLength(100)]
        public string Code { get; set; }

        [StringLength(500)]
        public string Name { get; set; }

        [StringLength(500)]
        public string NameEng { get; set; }

        public bool IsActive { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("EnumId")]
        [InverseProperty("CoreEnumValues")]
        public virtual CoreEnum Enum { get; set; }
    }
}
