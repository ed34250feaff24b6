/*
 * Adds request details to a status update for either one record or several records.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class InfoRequest : UpdateStatusRequest
    {
        public string RequestDetails { get; set; }
    }
    public class InfoRequestMultiple : UpdateStatusMultipleRequest
    {
        public string RequestDetails { get; set; }
    }
}
