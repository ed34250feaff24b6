/*
 * Entity Framework Core entity for a module, linked to roles and permissions through
 * CoreRoleModulePermission rows whose Module navigation pairs with CoreRoleModulePermissions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreModule : IEntity<Guid>
    {
        /// <summary>
        /// Starts the collection empty so it is not null on a new instance; EF Core adds loaded
        /// rows to it.
        /// </summary>
        public CoreModule()
        {
            CoreRoleModulePermissions = new HashSet<CoreRoleModulePermission>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        public bool IsActived { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [InverseProperty("Module")]
        public virtual ICollection<CoreRoleModulePermission> CoreRoleModulePermissions { get; set; }
    }
}
