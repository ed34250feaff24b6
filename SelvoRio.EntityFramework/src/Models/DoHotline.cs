/*
 * Entity for one hotline entry. Its province, district and category keys are all nullable, so an
 * entry can exist without any of them. It also holds display text and audit stamps. Display names
 * for the keys sit in a second partial.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoHotline
    {
        public Guid Id { get; set; }
        public Guid? ProvinceId { get; set; }
        public Guid? DistrictId { get; set; }
        public Guid? HotlineCategoryId { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Hotline { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }
        /// <summary>
        /// Non-nullable, so a new instance starts as false unless this is set.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}
