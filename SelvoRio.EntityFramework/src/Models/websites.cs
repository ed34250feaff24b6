/*
 * Two linked entities: a menu with a code, a title and audit stamps, and the links listed under
 * it. Each link carries a required WebsiteMenuId, a target, an image and an int Position for
 * ordering.
 */
using System;
using System.Collections.Generic;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoWebsiteLink
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Required, so every link belongs to exactly one menu.
        /// </summary>
        public Guid WebsiteMenuId { get; set; }
        public string Title { get; set; }
        public string Href { get; set; }
        public string Target { get; set; }
        public int Position { get; set; }
        public string Image { get; set; }

        public virtual DoWebsiteMenu WebsiteMenu { get; set; }
    }
    public partial class DoWebsiteMenu
    {
        public DoWebsiteMenu()
        {
            // An empty set lets links be added to an unsaved menu without a null check.
            DoWebsiteLinks = new HashSet<DoWebsiteLink>();
        }

        public Guid Id { get; set; }
        /// <summary>
        /// Nullable, and has no navigation property in this entity.
        /// </summary>
        public Guid? ParentId { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        public virtual ICollection<DoWebsiteLink> DoWebsiteLinks { get; set; }
    }
}
