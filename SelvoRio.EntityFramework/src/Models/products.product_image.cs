/*
 * One image URL attached to a product through a required ProductId.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProductImage
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public string Url { get; set; }

        public virtual DoProduct Product { get; set; }
    }
}
