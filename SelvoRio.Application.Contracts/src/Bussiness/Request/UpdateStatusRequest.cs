/*
 * Base types naming the one record, or the list of records, whose status changes.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class UpdateStatusRequest
    {
        public Guid RecordId { get; set; }
    }
    
    public class UpdateStatusMultipleRequest
    {
        public List<Guid> RecordIds { get; set; }
    }
}
