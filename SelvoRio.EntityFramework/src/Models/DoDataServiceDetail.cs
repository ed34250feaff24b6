/*
 * Partial class for one titled block of content under a DoDataService, tied by DataServiceId.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoDataServiceDetail
    {
        public Guid Id { get; set; }
        public Guid DataServiceId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }

        public virtual DoDataService DataService { get; set; }
    }
}
