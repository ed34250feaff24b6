/*
 * Renders the not-found page view without any model or data.
 */
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.Controllers
{
    public class ErrorController : Controller
    {
        public ActionResult Page404()
        {
            return View();
        }
    }
}
