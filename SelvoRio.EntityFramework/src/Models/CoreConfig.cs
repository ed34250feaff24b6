/*
 * Entity Framework Core entity for one stored setting: a Name, a text Value and an optional
 * CoreConfigGroup reached through GroupId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreConfig : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        // The name of the ConfigData property the value is poured into.
        [StringLength(250)]
        [Unicode(false)]
        public string Name { get; set; }

        /// <summary>
        /// No StringLength, so the value is unbounded text, matching ConfigData where every setting
        /// is a string.
        /// </summary>
        public string Value { get; set; }

        public bool IsNeedEncrypt { get; set; }

        [StringLength(500)]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a setting may belong to no group, in which case the Group navigation is
        /// null.
        /// </summary>
        public Guid? GroupId { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("GroupId")]
        [InverseProperty("CoreConfigs")]
        public virtual CoreConfigGroup Group { get; set; }
    }
}
