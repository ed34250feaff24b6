/*
 * Wraps one SinglePage object together with the shared header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;

namespace SelvoRio.Models.PageViewModels
{
    public class SinglePageViewModel : BasePageViewModel
    {
        public SinglePage Page { get; set; }
    }
}
