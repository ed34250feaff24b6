/*
 * Page model whose flag picks the shown result card.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace SelvoRio.Pages
{
    public class PaymentResultModel : PageModel
    {
        /// <summary>
        /// True only when the gateway's return to this page (its shop back URL) brings status 1, the paid
        /// status; otherwise the failure card is shown.
        /// </summary>
        public bool IsSuccess { get; set; }

        public void OnGet(int? status) => IsSuccess = status == 1;
    }
}
