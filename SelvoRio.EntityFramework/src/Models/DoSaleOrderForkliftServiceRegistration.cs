/*
 * Maps a forklift service registration under one DoSaleOrder. It holds container, bill of lading
 * and booking references, an estimated start and duration, a contact phone, a quantity and a note.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    /// <summary>
    /// Non-unique index on SaleOrderId, so an order may have several forklift registrations and
    /// loading them by order can seek.
    /// </summary>
    [Index("SaleOrderId", Name = "NonClusteredIndex-20230803-215339")]
    public class DoSaleOrderForkliftServiceRegistration:IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        [StringLength(1000)]
        [Unicode(false)]
        public string ContainerNumbers { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string BillOfLadingNumber { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string BookingNumber { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }

        /// <summary>
        /// Nullable int, so a missing hours value is null rather than 0; the same applies to
        /// Quantity below.
        /// </summary>
        public int? EstimatedHours { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ContactPhone { get; set; }

        [StringLength(1000)]
        public string Note { get; set; }

        public int? Quantity { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderForkliftServiceRegistrations")]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
