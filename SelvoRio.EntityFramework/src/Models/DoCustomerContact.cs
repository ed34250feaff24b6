/*
 * Partial class for a message sent by a customer, with its own ContactDate beside the audit dates.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoCustomerContact
    {
        public Guid Id { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue when never set.
        /// </summary>
        public DateTime ContactDate { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }
    }
}
