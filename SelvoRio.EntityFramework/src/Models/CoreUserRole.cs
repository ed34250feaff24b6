/*
 * Join entity that assigns one role to one user, linking CoreUser and CoreRole by their ids. Both
 * ids carry [Key], and each navigation pairs with the CoreUserRoles collection on the other side.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public class CoreUserRole
    {
        [Key]
        public Guid UserId { get; set; }
        [Key]
        public Guid RoleId { get; set; }

        [ForeignKey("RoleId")]
        [InverseProperty("CoreUserRoles")]
        public virtual CoreRole Role { get; set; }
        [ForeignKey("UserId")]
        [InverseProperty("CoreUserRoles")]
        public virtual CoreUser User { get; set; }
    }
}
