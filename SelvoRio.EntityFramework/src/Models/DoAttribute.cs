/*
 * Plain partial class for a named record with audit fields; this part carries no mapping
 * attributes.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoAttribute
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }
    }
}
