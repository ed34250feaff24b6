/*
 * Input for a forgot-password request: an email and a captcha code.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class ForgotPasswordVm
    {
        public string Email { get; set; }

        public string CaptchaCode { get; set; }
    }
}
