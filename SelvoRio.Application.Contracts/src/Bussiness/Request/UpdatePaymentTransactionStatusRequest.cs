/*
 * Carries a payment result: total, fee, integer status, order number, token and the raw response
 * data.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class UpdatePaymentTransactionStatusRequest
    {
        public decimal TotalAmount { get; set; }
        public string Token { get; set; }
        public decimal PaymentFee { get; set; }
        public int Status { get; set; }
        public string OrderNo { get; set; }
        public string ResponseData { get; set; }
    }
}
