/*
 * Carries a single order for its detail page, beside the header and footer.
 */
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Models.Base;

namespace SelvoRio.Models.PageViewModels
{
    public class OrderDetailPageViewModel : BasePageViewModel
    {
        public Order Detail { get; set; }
    }
}
