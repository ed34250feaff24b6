/*
 * Filters the sale order line report by services, statuses, a date range and items, and carries
 * its dynamic columns.
 */
using SelvoRio.Common.Enums;

namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class SOLineReportRequest
    {
        public List<Guid> ServiceIds { get; set; }
        public List<Status> Statuses { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public List<Guid> ItemIds { get; set; }
        public IEnumerable<SOReportDyamicColumn> DynamicColumns { get; set; }
    }
}
