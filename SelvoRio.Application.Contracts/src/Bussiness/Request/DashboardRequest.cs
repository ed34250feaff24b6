/*
 * Gives the dashboard's date range as two non-nullable dates.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Request
{
    public class DashboardRequest
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
