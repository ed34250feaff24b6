/*
 * Lists tech service types, each with its own page of services, plus a second banner and the form
 * title, text and flag that the detail page also carries.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class TechServicePageViewModel : BasePageViewModel
    {
        public Banner BannerSecond { get; set; }
        public IList<TechServiceTypeViewModel> TechServiceTypes { get; set; }
        public bool IsMailChimp { get; set; }
        public string TextBottomForm { get; set; }
        public string TitleForm { get; set; }
    }
}
