/*
 * Lists data service types, each holding its own page of services, plus a second banner and a
 * SyntaxRegister string.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class DataServicePageViewModel : BasePageViewModel
    {
        public Banner BannerSecond { get; set; }
        public string SyntaxRegister { get; set; }
        /// <summary>
        /// Each element pages its services separately, so a single page can show several paged
        /// lists.
        /// </summary>
        public IList<DataServiceTypeViewModel> DataServiceTypes { get; set; }
    }
}
