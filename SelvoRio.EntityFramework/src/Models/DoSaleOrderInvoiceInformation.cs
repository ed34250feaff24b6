/*
 * Maps invoice details recorded for a sale order (company, account, tax code, address, email),
 * indexed by SaleOrderId.
 */
using SelvoRio.Common.Specification;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    [Index(nameof(SaleOrderId), Name = "NonClusteredIndex-20230803-215454")]
    public partial class DoSaleOrderInvoiceInformation : IEntity<Guid>
    {
        [Key]
        public Guid Id { get; set; }
        /// <summary>
        /// Nullable, so an invoice row may exist without a sale order and the relationship is
        /// optional.
        /// </summary>
        public Guid? SaleOrderId { get; set; }
        [StringLength(500)]
        public string CompanyName { get; set; }
        [StringLength(500)]
        [Unicode(false)]
        public string CustomerAccount { get; set; }
        [StringLength(500)]
        [Unicode(false)]
        public string TaxCode { get; set; }
        [StringLength(1000)]
        public string Address { get; set; }
        [StringLength(2000)]
        [Unicode(false)]
        public string Email { get; set; }
        public bool? IsOtherInvoiceInformation { get; set; }

        /// <summary>
        /// With a nullable key, EF Core would otherwise only clear SaleOrderId on tracked
        /// dependents; this setting makes deleting a DoSaleOrder also delete its invoice rows.
        /// </summary>
        [ForeignKey(nameof(SaleOrderId))]
        [InverseProperty("DoSaleOrderInvoiceInformations")]
        [DeleteBehavior(DeleteBehavior.Cascade)]
        public virtual DoSaleOrder SaleOrder { get; set; }
    }
}
