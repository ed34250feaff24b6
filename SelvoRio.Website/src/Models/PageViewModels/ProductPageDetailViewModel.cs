/*
 * Carries one product and its related products, both as full Product objects rather than
 * summaries.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class ProductPageDetailViewModel : BasePageViewModel
    {
        public Product Detail { get; set; }
        public IList<Product> Relatives { get; set; }
    }
}
