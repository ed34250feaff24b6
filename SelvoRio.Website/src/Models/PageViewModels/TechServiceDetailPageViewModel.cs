/*
 * Carries one full tech service and its related services as summaries, plus a banner and the form
 * title, text and flag, beside the shared header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class TechServiceDetailPageViewModel : BasePageViewModel
    {
        public Banner Banner { get; set; }
        public TechService Detail { get; set; }
        public IList<TechServiceSortInfo> Relatives { get; set; }
        public bool IsMailChimp { get; set; }
        public string TextBottomForm { get; set; }
        public string TitleForm { get; set; }
    }
}
