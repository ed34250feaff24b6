/*
 * Carries recruitment summaries as an unpaged list, along with the shared header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class RecruitmentPageViewModel : BasePageViewModel
    {
        public IList<RecruitmentSortInfo> Recruitments { get; set; }
    }
}
