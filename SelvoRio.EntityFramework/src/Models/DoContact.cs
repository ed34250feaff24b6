/*
 * Partial class for a contact location with address, phone, coordinates and flags, plus two
 * NotMapped values that are never stored.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoContact
    {
        public Guid Id { get; set; }
        public Guid? ProvinceId { get; set; }
        public Guid? DistrictId { get; set; }
        public Guid? WardId { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Lat and Long are strings, so any distance math needs them parsed first.
        /// </summary>
        public string Lat { get; set; }
        public string Long { get; set; }
        public bool IsHeadOffice { get; set; }
        public bool IsEquipment { get; set; }
        public bool IsVisible { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        [NotMapped]
        public string ProviceName { get; set; }
        /// <summary>
        /// Not stored or loaded; it stays 0 until code sets it.
        /// </summary>
        [NotMapped]
        public double Distance { get; set; }
    }
}
