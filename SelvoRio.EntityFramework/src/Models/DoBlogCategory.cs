/*
 * Partial class for a blog category with a slug, visibility and a nullable parent Id in
 * BlogCategoyParentId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoBlogCategory
    {
        public Guid Id { get; set; }
        public Guid? BlogCategoyParentId { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public bool IsVisible { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        /// <summary>
        /// NotMapped, so EF Core neither stores nor loads it, and with no initializer it stays null
        /// until code sets it.
        /// </summary>
        [NotMapped]
        public IList<DoBlogCategory> BlogCategoryChildren { get; set; }
    }
}
