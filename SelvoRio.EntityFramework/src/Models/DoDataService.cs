/*
 * Partial class for a data service entry with slug, content and visibility, holding its detail
 * rows in DoDataServiceDetails.
 */
using System;
using System.Collections.Generic;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoDataService
    {
        /// <summary>
        /// Starts DoDataServiceDetails empty so it is not null on a new instance.
        /// </summary>
        public DoDataService()
        {
            DoDataServiceDetails = new HashSet<DoDataServiceDetail>();
        }

        public Guid Id { get; set; }
        /// <summary>
        /// Nullable with no navigation here, so it is just a stored Guid.
        /// </summary>
        public Guid? DataTypeId { get; set; }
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

        public virtual ICollection<DoDataServiceDetail> DoDataServiceDetails { get; set; }
    }
}
