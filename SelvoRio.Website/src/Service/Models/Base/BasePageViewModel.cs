/*
 * Holds the header and footer that every page model inherits.
 */
namespace SelvoRio.Service.Models.Base
{
    public class BasePageViewModel
    {
        public HeaderViewModel Header { get; set; }
        public FooterViewModel Footer { get; set; }
    }
}
