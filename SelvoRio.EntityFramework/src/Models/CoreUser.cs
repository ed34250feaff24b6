/*
 * Entity Framework Core entity for a user, holding its credentials and role memberships as
 * collections and an optional link to a DoCustomer through CustomerId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreUser : IEntity<Guid>
    {
        /// <summary>
        /// Both collections start empty so a new user can take credentials and roles before saving;
        /// deleting a saved user cascades to credentials because CoreCredential.UserId is required.
        /// </summary>
        public CoreUser()
        {
            CoreCredentials = new HashSet<CoreCredential>();
            CoreUserRoles = new HashSet<CoreUserRole>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string Email { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Tel { get; set; }

        [StringLength(500)]
        public string Address { get; set; }

        public bool IsExternal { get; set; }

        /// <summary>
        /// Nullable, so a user may have no customer; Customer is then null and the relationship is
        /// optional.
        /// </summary>
        public Guid? CustomerId { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("CustomerId")]
        [InverseProperty("CoreUsers")]
        public virtual DoCustomer Customer { get; set; }

        [InverseProperty("User")]
        public virtual ICollection<CoreCredential> CoreCredentials { get; set; }

        [InverseProperty("User")]
        public virtual ICollection<CoreUserRole> CoreUserRoles { get; set; }
    }
}
