/*
 * Paged product query with an optional type, price range, new flag and attribute key array.
 */
using SelvoRio.Common;
using SelvoRio.Common.Models;

using System;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class ProductFilter : PagedQueryModel
    {
        public Guid? TypeId { get; set; }
        public decimal? PriceFrom { get; set; }
        public decimal? PriceTo { get; set; }
        public bool? IsNew { get; set; }
        public Guid[] AttributeIds { get; set; }
    }
}
