/*
 * Paged hotline query with optional category, province and district keys.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class HotlineFilter : PagedQueryModel
    {
        public Guid? HotlineCategoryId { get; set; }
        public Guid? ProvinceId { get; set; }
        public Guid? DistrictId { get; set; }
    }
}
