/*
 * Maps one container line of a cut-and-press seal service registration, recording a container
 * number and an optional service type id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models;

    [Index("SaleOrderCutAndPressSealServiceRegistrationId", "CutAndPressServiceTypeId", Name = "NonClusteredIndex-20230803-215302")]
    public class DoSaleOrderCutAndPressSealServiceRegistrationDetailLine:IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }

        public Guid SaleOrderCutAndPressSealServiceRegistrationId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ContainerNumber { get; set; }

        /// <summary>
        /// Nullable and without a navigation or ForeignKey attribute in this class, so it is a
        /// plain column as mapped here. The composite index lists it after the registration id.
        /// </summary>
        public Guid? CutAndPressServiceTypeId { get; set; }

        [ForeignKey("SaleOrderCutAndPressSealServiceRegistrationId")]
        [InverseProperty("DoSaleOrderCutAndPressSealServiceRegistrationDetailLines")]
        public virtual DoSaleOrderCutAndPressSealServiceRegistration SaleOrderCutAndPressSealServiceRegistration { get; set; }
    }
