/*
 * Partial class for one line of a DoOrder, naming a DoProduct with quantity, unit price and
 * amount.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoOrderDetail
    {
        public Guid Id { get; set; }
        public Guid OrderId { get; set; }
        public Guid ProductId { get; set; }
        public Guid? ProductAttributeId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Amount { get; set; }

        public virtual DoOrder Order { get; set; }
        public virtual DoProduct Product { get; set; }

        /// <summary>
        /// NotMapped, so it is never stored; it stays null until code sets it.
        /// </summary>
        [NotMapped]
        public string ProductAttributeName { get; set; }
    }
}
