/*
 * Stores one expense of a refund request: a code, a required amount, an optional date and whether
 * it was paid online. RefundRequestId and the RefundRequest navigation place it in the parent's
 * DoRefundRequestExpenses.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoRefundRequestExpense : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable, so an expense cannot exist without its refund request.
        /// </summary>
        public Guid RefundRequestId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        /// <summary>
        /// Required, with at most 16 digits before the point and 2 after.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal Amount { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? ExpenseDate { get; set; }

        public bool IsPaymentOnline { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("RefundRequestId")]
        [InverseProperty("DoRefundRequestExpenses")]
        public virtual DoRefundRequest RefundRequest { get; set; }
    }
}
