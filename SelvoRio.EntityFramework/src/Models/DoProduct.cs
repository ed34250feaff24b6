/*
 * Holds one product with its texts, image, price, sort position and visibility, and links it to
 * attribute, description, image and type rows through four collections. EF maps it by convention
 * alone, with Id as the key.
 */
using System;
using System.Collections.Generic;

namespace SelvoRio.EntityFramework.Models
{
    public partial class DoProduct
    {
        public DoProduct()
        {
            // The four sets start empty, so callers can add related rows without a null check
            // before anything is loaded.
            DoProductAttributes = new HashSet<DoProductAttribute>();
            DoProductDescriptions = new HashSet<DoProductDescription>();
            DoProductImages = new HashSet<DoProductImage>();
            DoProductTypes = new HashSet<DoProductType>();
        }

        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Slug { get; set; }
        public string ShortDescription { get; set; }
        public string Content { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Nullable, so "no price" is kept apart from a price of 0.
        /// </summary>
        public decimal? Price { get; set; }
        public bool? IsNew { get; set; }
        public int? Sort { get; set; }
        public bool IsVisible { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UpdatedBy { get; set; }

        public virtual ICollection<DoProductAttribute> DoProductAttributes { get; set; }
        public virtual ICollection<DoProductDescription> DoProductDescriptions { get; set; }
        public virtual ICollection<DoProductImage> DoProductImages { get; set; }
        public virtual ICollection<DoProductType> DoProductTypes { get; set; }
    }
}
