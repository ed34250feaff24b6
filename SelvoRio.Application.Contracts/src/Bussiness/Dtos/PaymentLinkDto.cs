/*
 * Carries a payment link, its optional transaction id and an error message.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class PaymentLinkDto
    {
        public string Link { get; set; }
        public Guid? TransactionId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
