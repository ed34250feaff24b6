/*
 * Maps a district row that can belong to one province through ProvinceId and owns a collection of
 * wards, whose District navigation pairs with DoWards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography.X509Certificates;
using SelvoRio.Common.Specification;


namespace SelvoRio.EntityFramework.Models;

    public class DoDistrict:IEntity<Guid>
    {
        /// <summary>
        /// Starts DoWards empty so wards can be added to a new district without a null check.
        /// </summary>
        public DoDistrict()
        {
            DoWards = new HashSet<DoWard>();
        }
        [Key]
        public Guid Id { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(255)]
        public string Type { get; set; }

        [StringLength(255)]
        public string Location { get; set; }

        /// <summary>
        /// Nullable, so a district may exist without a province. The Province navigation below is
        /// tied to this id, not to ProviceCode.
        /// </summary>
        public Guid? ProvinceId { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string ProviceCode { get; set; }

        [StringLength(50)]
        [Unicode(false)]
        public string Code { get; set; }

        [ForeignKey("ProvinceId")]
        [InverseProperty("DoDistricts")]
        public virtual DoProvince Province { get; set; }

        [InverseProperty("District")]
        public virtual ICollection<DoWard> DoWards { get; set; }
    }
