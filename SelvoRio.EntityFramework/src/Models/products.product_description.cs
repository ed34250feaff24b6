/*
 * Join row pairing a product with a description entry. Content holds the text for that pair, and
 * both keys are required.
 */
using System;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProductDescription
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Guid DescriptionId { get; set; }
        public string Content { get; set; }

        public virtual DoDescription Description { get; set; }
        public virtual DoProduct Product { get; set; }
    }
}
