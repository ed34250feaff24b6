/*
 * Maps a cut-and-press seal service registration under one DoSaleOrder, holding a container list,
 * an estimated start date and a note. Its per-container detail lines pair through the
 * SaleOrderCutAndPressSealServiceRegistration navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    /// <summary>
    /// Non-unique index on SaleOrderId speeds loading an order's registrations and allows several
    /// per order.
    /// </summary>
    [Index("SaleOrderId", Name = "NonClusteredIndex-20230803-215312")]
    public class DoSaleOrderCutAndPressSealServiceRegistration:IEntity<Guid>
    {
        public DoSaleOrderCutAndPressSealServiceRegistration()
        {
            DoSaleOrderCutAndPressSealServiceRegistrationDetailLines = new HashSet<DoSaleOrderCutAndPressSealServiceRegistrationDetailLine>();
        }

        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        /// <summary>
        /// One varchar(1000) column for all containers, while each detail line stores a single
        /// ContainerNumber of up to 50 characters.
        /// </summary>
        [StringLength(1000)]
        [Unicode(false)]
        public string ContainerNumbers { get; set; }

        [Column(TypeName = "datetime")]
        public DateTime? EstimatedStartDate { get; set; }

        [StringLength(1000)]
        public string Note { get; set; }

        [ForeignKey("SaleOrderId")]
        [InverseProperty("DoSaleOrderCutAndPressSealServiceRegistrations")]
        public virtual DoSaleOrder SaleOrder { get; set; }

        [InverseProperty("SaleOrderCutAndPressSealServiceRegistration")]
        public virtual ICollection<DoSaleOrderCutAndPressSealServiceRegistrationDetailLine> DoSaleOrderCutAndPressSealServiceRegistrationDetailLines { get; set; }
    }
