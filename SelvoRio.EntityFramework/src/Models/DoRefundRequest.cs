/*
 * Stores one customer's refund request with its code, status id, optional total and reject reason,
 * and owns its detail and expense rows. CustomerId and the Customer navigation tie it to the
 * customer. Rows whose RefundRequest navigation points back here fill the two collections.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoRefundRequest : IEntity<Guid>
    {
        public DoRefundRequest()
        {
            DoRefundRequestDetails = new HashSet<DoRefundRequestDetail>();
            DoRefundRequestExpenses = new HashSet<DoRefundRequestExpense>();
        }

        [Key]
        public Guid Id { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        /// <summary>
        /// A non-nullable Guid, so every request must belong to a customer and the relationship is
        /// required.
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// A plain Guid; this class declares no navigation for the status.
        /// </summary>
        public Guid StatusId { get; set; }

        /// <summary>
        /// Holds up to 16 digits before the point and 2 after; null means no total is set.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal? TotalAmount { get; set; }

        [StringLength(500)]
        public string RejectReason { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Pairs with the DoRefundRequests collection on DoCustomer.
        /// </summary>
        [ForeignKey("CustomerId")]
        [InverseProperty("DoRefundRequests")]
        public virtual DoCustomer Customer { get; set; }

        [InverseProperty("RefundRequest")]
        public virtual ICollection<DoRefundRequestDetail> DoRefundRequestDetails { get; set; }

        [InverseProperty("RefundRequest")]
        public virtual ICollection<DoRefundRequestExpense> DoRefundRequestExpenses { get; set; }
    }
}
