/*
 * Maps one line of a refund request, linking a DoRefundRequest to a DoSaleOrder with an optional
 * amount and description. Three NotMapped fields carry order and invoice values on the in-memory
 * object only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    /// <summary>
    /// The composite index leads with RefundRequestId, so it serves lookups by refund request alone
    /// or by both ids, but not by SaleOrderId alone. It is not unique, so one order may appear
    /// twice under one request.
    /// </summary>
    [Index("RefundRequestId", "SaleOrderId", Name = "NonClusteredIndex-20230803-215903")]
    public class DoRefundRequestDetail:IEntity<Guid>
    {
        [NotMapped]
        public string SONo { get; set; }

        [NotMapped]
        public string InvoiceNo { get; set; }

        [NotMapped]
        public DateTime? InvoiceDate { get; set; }

        [Key]
        public Guid Id { get; set; }

        public Guid RefundRequestId { get; set; }

        public Guid SaleOrderId { get; set; }

        [Column(TypeName = "decimal(18, 2)")]
        public decimal? RefundAmount { get; set; }

        [StringLength(500)]
        public string Description { get; set; }

        [ForeignKey("RefundRequestId")]
        [InverseProperty("DoRefundRequestDetails")]
        public virtual DoRefundRequest RefundRequest { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoRefundRequestDetails")]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
