/*
 * Entity Framework Core entity for a role: CoreUserRole rows link it to users and
 * CoreRoleModulePermission rows give it permissions per module, each paired to this class by
 * InverseProperty("Role").
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreRole : IEntity<Guid>
    {
        public CoreRole()
        {
            // Both collections start empty, so a new role can take users and grants before it is
            // saved.
            CoreRoleModulePermissions = new HashSet<CoreRoleModulePermission>();
            CoreUserRoles = new HashSet<CoreUserRole>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Three independent stored flags; nothing in this class stops more than one from being
        /// true.
        /// </summary>
        public bool IsSuperAdmin { get; set; }

        public bool IsAdmin { get; set; }

        public bool IsExternal { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("Role")]
        public virtual ICollection<CoreRoleModulePermission> CoreRoleModulePermissions { get; set; }

        [InverseProperty("Role")]
        public virtual ICollection<CoreUserRole> CoreUserRoles { get; set; }
    }
}
