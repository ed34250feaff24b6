/*
 * Marks a refund paid, with whether payment was online and its expense date.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class PaidRefundRequest : UpdateStatusRequest
    {
        public bool IsPaymentOnline { get; set; }
        public DateTime ExpenseDate { get; set; }
    }
}
