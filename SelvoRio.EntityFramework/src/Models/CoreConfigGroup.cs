/*
 * Entity Framework Core entity for a named group of CoreConfig settings, holding the many side of
 * the GroupId relationship in CoreConfigs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreConfigGroup : IEntity<Guid>
    {
        /// <summary>
        /// The collection starts empty rather than null, so settings can be added to a new group at
        /// once; EF Core adds loaded related rows to this set.
        /// </summary>
        public CoreConfigGroup()
        {
            CoreConfigs = new HashSet<CoreConfig>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(100)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        public int? Position { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("Group")]
        public virtual ICollection<CoreConfig> CoreConfigs { get; set; }
    }
}
