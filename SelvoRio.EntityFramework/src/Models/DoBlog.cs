/*
 * Partial class for a blog post with slug, content and visibility, linked to a DoBlogCategory
 * through BlogCategoryId.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoBlog
    {
        public Guid Id { get; set; }
        public Guid? BlogCategoryId { get; set; }
        /// <summary>
        /// A second category Id with no navigation here; only BlogCategoryId has one.
        /// </summary>
        public Guid? SubBlogCategoryId { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        public int? Sort { get; set; }
        public bool IsVisible { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        public virtual DoBlogCategory BlogCategory { get; set; }
    }
}
