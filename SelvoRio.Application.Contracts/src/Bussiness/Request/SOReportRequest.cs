/*
 * Filters the sale order report by services, statuses and a date range, and carries its dynamic
 * columns; it has no item filter.
 */
using SelvoRio.Common.Enums;

namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class SOReportRequest
    {
        public List<Guid> ServiceIds { get; set; }
        public List<Status> Statuses { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public IEnumerable<SOReportDyamicColumn> DynamicColumns { get; set; }
    }
}
