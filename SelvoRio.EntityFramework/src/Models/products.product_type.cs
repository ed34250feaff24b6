/*
 * Links a product to a type and records a chosen ValueId. ValueId has no navigation property here.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProductType
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Guid TypeId { get; set; }
        public Guid ValueId { get; set; }

        public virtual DoProduct Product { get; set; }
        public virtual DoType Type { get; set; }
    }
}
