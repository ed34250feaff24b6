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
        /// False by default, which shows the failure card.
        /// </summary>
        public bool IsSuccess { get; set; }
    }
}
