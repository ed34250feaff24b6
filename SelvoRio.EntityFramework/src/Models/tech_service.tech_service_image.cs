/*
 * One image URL attached to a tech service through a required key.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoTechServiceImage
    {
        public Guid Id { get; set; }
        public Guid TechServiceId { get; set; }
        public string Url { get; set; }

        public virtual DoTechService TechService { get; set; }
    }
}
