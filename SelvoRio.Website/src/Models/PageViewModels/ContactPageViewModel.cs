/*
 * Adds nothing to the base, so the page carries only the header and footer.
 */
using SelvoRio.Service.Models.Base;

namespace SelvoRio.Models.PageViewModels
{
    public class ContactPageViewModel : BasePageViewModel
    {
    }
}
