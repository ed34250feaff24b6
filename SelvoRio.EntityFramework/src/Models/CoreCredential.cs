/*
 * Entity Framework Core entity pairing an Identifier and a Secret with one CoreUser through
 * UserId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreCredential : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable, so every credential needs a user, and by EF Core convention deleting that
        /// CoreUser cascades to its credentials.
        /// </summary>
        public Guid UserId { get; set; }

        [StringLength(250)]
        public string Identifier { get; set; }

        /// <summary>
        /// Non-Unicode text capped at 500 characters by the StringLength attribute.
        /// </summary>
        [StringLength(500)]
        [Unicode(false)]
        public string Secret { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("UserId")]
        [InverseProperty("CoreCredentials")]
        public virtual CoreUser User { get; set; }
    }
}
