/*
 * Join row between a product and an attribute. Both keys are required, and the pair's value is
 * held as free text in Value.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProductAttribute
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Guid AttributeId { get; set; }
        public string Value { get; set; }

        public virtual DoAttribute Attribute { get; set; }
        public virtual DoProduct Product { get; set; }
    }
}
