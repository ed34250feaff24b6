/*
 * Stores one request for further information on a sale order: when it was made, its text of up to
 * 2000 characters and whether it is completed. SaleOrderId and the SaleOrder navigation place it
 * in the order's DoSaleOrderRequestInfoHistories.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Common.Specification;

namespace SelvoRio.EntityFramework.Models
{
    public class DoSaleOrderRequestInfoHistory : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue until a date is assigned.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime RequestDate { get; set; }

        [StringLength(2000)]
        public string RequestDetails { get; set; }

        public bool IsCompleted { get; set; }

        public Guid? CreatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedBy { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? UpdatedDate { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderRequestInfoHistories")]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
}
