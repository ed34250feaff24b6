/*
 * Maps a province row identified by a Guid key and a non-Unicode code. It is the parent side of
 * the district relation, whose Province navigation pairs with DoDistricts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography.X509Certificates;
using SelvoRio.Common.Specification;


namespace SelvoRio.EntityFramework.Models;

    public class DoProvince:IEntity<Guid>
    {
        /// <summary>
        /// Starts DoDistricts empty so it is never null on a new instance.
        /// </summary>
        public DoProvince()
        {
            DoDistricts = new HashSet<DoDistrict>();
        }
        [Key]
        public Guid Id { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(255)]
        public string Type { get; set; }

        [InverseProperty("Province")]
        public virtual ICollection<DoDistrict> DoDistricts { get; set; }
    }
