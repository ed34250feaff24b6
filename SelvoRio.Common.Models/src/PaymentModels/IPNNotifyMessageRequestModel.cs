/*
 * Incoming notification holding a response data string and its secure hash.
 */
namespace SelvoRio.Common.Models.PaymentModels
{
    public class IPNNotifyMessageRequestModel
    {
        public string ResponseData { get; set; }

        public string SecureHash { get; set; }
    }
}
