/*
 * Carries hotline categories as enum values and the list of provinces, along with the shared
 * header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;
using System.Collections.Generic;

namespace SelvoRio.Models.PageViewModels
{
    public class HotLinePageViewModel : BasePageViewModel
    {
        public IList<EnumValue> HotlineCategorys { get; set; }
        public IList<Province> Provinces { get; set; }
    }
}
