/*
 * Outcome of a forgot-password request: a success flag plus an error message.
 */
using System.ComponentModel.DataAnnotations;

namespace SelvoRio.EntityFramework.ViewModels
{
    public class ForgotPasswordResult
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
    }
}
