/*
 * Adds a rejection reason to the record id from UpdateStatusRequest.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class RejectRequest : UpdateStatusRequest
    {
        public string Reason { get; set; }
    }
}
