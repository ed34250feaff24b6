/*
 * Gathers the home page sections: data service types with a banner and service summaries, product
 * types with full products, news as blog summaries, a second banner and a SyntaxRegister string.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class HomePageViewModel : BasePageViewModel
    {
        public Banner BannerSecond { get; set; }
        /// <summary>
        /// These types are plain enum values, not the grouped type models used on the data service
        /// page.
        /// </summary>
        public IList<EnumValue> DataServiceTypes { get; set; }
        public Banner DataServiceBanner { get; set; }
        public IList<DataServiceSortInfo> DataServices { get; set; }
        public IList<EnumValue> ProductTypes { get; set; }
        public IList<Product> Products { get; set; }
        public IList<BlogSortInfo> News { get; set; }
        public string SyntaxRegister { get; set; }
    }
}
