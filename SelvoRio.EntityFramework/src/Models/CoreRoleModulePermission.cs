/*
 * Join entity that grants one permission on one module to one role. Each row links a CoreRole, a
 * CoreModule and a CorePermission by their three ids. Each navigation pairs with the
 * CoreRoleModulePermissions collection on the entity it points to.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreRoleModulePermission
    {
        [Key]
        public Guid RoleId { get; set; }
        [Key]
        public Guid ModuleId { get; set; }
        [Key]
        public Guid PermissionId { get; set; }

        [ForeignKey("ModuleId")]
        [InverseProperty("CoreRoleModulePermissions")]
        public virtual CoreModule Module { get; set; }
        [ForeignKey("PermissionId")]
        [InverseProperty("CoreRoleModulePermissions")]
        public virtual CorePermission Permission { get; set; }
        [ForeignKey("RoleId")]
        [InverseProperty("CoreRoleModulePermissions")]
        public virtual CoreRole Role { get; set; }
    }
}
