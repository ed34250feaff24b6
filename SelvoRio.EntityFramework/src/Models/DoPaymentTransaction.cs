/*
 * Entity Framework Core entity for one payment transaction on a sale order, storing status, total,
 * payment link and raw request and response text. RowVersion is a concurrency token: EF Core puts
 * its original value in the WHERE clause of each update and delete and throws
 * DbUpdateConcurrencyException when no row matches.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoPaymentTransaction : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string OrderNo { get; set; }

        // (int)PaymentStatusEnum
        public int Status { get; set; }

        /// <summary>
        /// Stored apart from Status; nothing here keeps them in step.
        /// </summary>
        [StringLength(50)]
        [Unicode(false)]
        public string StatusName { get; set; }

        /// <summary>
        /// decimal(18, 2) keeps two digits after the point, so a value like 10.125 is not stored
        /// exactly.
        /// </summary>
        [Column(TypeName = "decimal(18, 2)")]
        public decimal TotalAmount { get; set; }

        [StringLength(2000)]
        [Unicode(false)]
        public string PaymentLink { get; set; }

        public string PaymentRequestJsonString { get; set; }

        public string ResponseData { get; set; }

        [StringLength(250)]
        [Unicode(false)]
        public string ConnectionId { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? ExpiryDate { get; set; }

        // Optimistic-concurrency token; the context gives it a new value on every save
        // (PostgreSQL has no rowversion).
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }
    }
}
