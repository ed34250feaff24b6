/*
 * Holds a mail template identified by a short code and a name, with its subject, body content and
 * optional audit fields; it has no navigation properties.
 */
#nullable disable
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public class DoMailTemplate
    {
        [Key]
        public Guid Id { get; set; }
        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        /// <summary>
        /// There is no StringLength here, so the body gets the provider's unbounded string type.
        /// </summary>
        public string MailContent { get; set; }
        [StringLength(4000)]
        public string MailSubject { get; set; }
        /// <summary>
        /// The Column attribute maps this property to a column with a different name.
        /// </summary>
        [Column("BRILADEXEmail")]
        [StringLength(2000)]
        [Unicode(false)]
        public string Ssitemail { get; set; }
        public Guid? CreatedBy { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
