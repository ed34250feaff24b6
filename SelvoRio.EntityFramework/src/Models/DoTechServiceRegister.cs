/*
 * Stores one registration for a technical service: the contact's name, company, email and phone,
 * three optional interest flags, whether it is finished and by whom, plus create and update
 * stamps.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoTechServiceRegister
    {
        public Guid Id { get; set; }
        public Guid TechServiceId { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool? IsDataService { get; set; }
        public bool? IsInfoTech { get; set; }
        public bool? IsPromotion { get; set; }
        public bool IsFinish { get; set; }
        public Guid? FinishBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        /// <summary>
        /// By convention TechServiceId is the foreign key of this navigation; that Guid is
        /// non-nullable, so the relationship is required.
        /// </summary>
        public virtual DoTechService TechService { get; set; }

        /// <summary>
        /// Not stored or loaded by EF, and null unless code sets it; FinishBy is the stored user
        /// id.
        /// </summary>
        [NotMapped]
        public CoreUser FinishUser { get; set; }
    }
}
