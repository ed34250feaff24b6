/*
 * Adds unmapped province, district and category name fields to DoHotline. EF neither loads nor
 * saves them, so they stay null unless code sets them.
 */
using System.ComponentModel.DataAnnotations.Schema;

using SelvoRio.Common;
using SelvoRio.Common.Models;


namespace SelvoRio.EntityFramework.Models
{
    public partial class DoHotline
    {
        [NotMapped]
        public string ProvinceName { get; set; }
        [NotMapped]
        public string DistrictName { get; set; }
        [NotMapped]
        public string HotlineCategoryName { get; set; }
    }
}
