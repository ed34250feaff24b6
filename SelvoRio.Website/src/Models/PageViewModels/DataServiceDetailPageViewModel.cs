/*
 * Carries one full data service and its related services as summaries, plus a SyntaxRegister
 * string, beside the shared header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class DataServiceDetailPageViewModel : BasePageViewModel
    {
        public string SyntaxRegister { get; set; }
        public DataService Detail { get; set; }
        public IList<DataServiceSortInfo> Relatives { get; set; }
    }
}
