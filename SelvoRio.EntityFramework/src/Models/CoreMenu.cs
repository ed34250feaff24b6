/*
 * Entity Framework Core entity for one menu entry with a URL, icon, position and optional parent
 * and module Ids, none of them backed by navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    // Rows of sp_GetMenus are read straight into this class, so the procedure returns every
    // mapped column below (the same columns as sp_GetMenusResult).
    public class CoreMenu : IEntity<Guid>
    {
        /// <summary>
        /// Because sp_GetMenus rows are read into this class, any mapped property added here must
        /// also be returned by that procedure.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Null means no parent Id; there is no navigation to a parent CoreMenu in this class.
        /// </summary>
        public Guid? ParentId { get; set; }

        [StringLength(500)]
        [Unicode(false)]
        public string Url { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string Icon { get; set; }

        public int? Position { get; set; }

        public Guid? ModuleId { get; set; }

        public bool IsActive { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
