/*
 * Adds a cancellation reason to the record id from UpdateStatusRequest.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class CancelRequest : UpdateStatusRequest
    {
        public string Reason { get; set; }
    }
}
