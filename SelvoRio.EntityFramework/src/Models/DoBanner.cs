/*
 * Partial class for a banner identified by Code, with its entries held as DoBannerDetail rows in
 * DoBannerDetails.
 */
using System;
using System.Collections.Generic;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoBanner
    {
        /// <summary>
        /// Starts DoBannerDetails empty so it is not null on a new instance.
        /// </summary>
        public DoBanner()
        {
            DoBannerDetails = new HashSet<DoBannerDetail>();
        }

        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        public virtual ICollection<DoBannerDetail> DoBannerDetails { get; set; }
    }
}
