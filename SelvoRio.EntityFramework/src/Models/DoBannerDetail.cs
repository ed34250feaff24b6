/*
 * Partial class for one entry of a DoBanner, with a title, image, link and integer Position.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoBannerDetail
    {
        public Guid Id { get; set; }
        public Guid BannerId { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public string Href { get; set; }
        public int Position { get; set; }

        public virtual DoBanner Banner { get; set; }
    }
}
