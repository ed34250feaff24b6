/*
 * Lists handbook types, each with its own page of blog summaries, plus a second banner and the
 * same form title, text and flag as the detail page.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Models.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class HandBookPageViewModel : BasePageViewModel
    {
        public Banner BannerSecond { get; set; }
        public IList<HandBookTypeViewModel> HandBookTypes { get; set; }
        public bool IsMailChimp { get; set; }
        public string TextBottomForm { get; set; }
        public string TitleForm { get; set; }
    }
}
