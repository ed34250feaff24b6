/*
 * Carries the filter option lists for brand, type, OS, resolution and memory as enum values, along
 * with the products to show.
 */
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class ProductPageViewModel : BasePageViewModel
    {
        public IList<EnumValue> ProductBrands { get; set; }
        public IList<EnumValue> ProductTypes { get; set; }
        public IList<EnumValue> ProductOSs { get; set; }
        public IList<EnumValue> ProductResolutions { get; set; }
        public IList<EnumValue> ProductMemories { get; set; }
        /// <summary>
        /// Only the product list is paged; each option list is held whole.
        /// </summary>
        public PagedList<Product> Products { get; set; }
    }
}
