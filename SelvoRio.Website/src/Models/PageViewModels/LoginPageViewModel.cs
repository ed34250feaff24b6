/*
 * Adds no fields, so the page carries only the shared header and footer.
 */
using SelvoRio.Service.Models.Base;

namespace SelvoRio.Models.PageViewModels
{
    public class LoginPageViewModel : BasePageViewModel
    {
    }
}
