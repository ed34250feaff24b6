/*
 * Shapes dashboard figures for sale orders: counts by status, money totals, a per-service
 * breakdown and three short lists of single orders. The types hold data only;
 * SaleOrderByServiceDashboard and SaleOrderDashboard are the element types of the list properties.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class DashboardDto
    {
        public int TotalSO { get; set; }
        public int SONew { get; set; }
        public int SOPaid { get; set; }
        public int SOCancelled { get; set; }
        public int SOApproved { get; set; }
        public int SOCreatedInvoice { get; set; }
        public decimal TotalRefundRequest { get; set; }
        public decimal TotalDebt { get; set; }
        public decimal TotalRevenue { get; set; }
        public decimal TotalSales { get; set; }
        /// <summary>
        /// One entry per service, each with its own order count and revenue.
        /// </summary>
        public List<SaleOrderByServiceDashboard> SOByService { get; set; }
        public List<SaleOrderDashboard> TopNewSOs { get; set; }
        public List<SaleOrderDashboard> TopPaidSOs { get; set; }
        public List<SaleOrderDashboard> SONeedCreateRefunds { get; set; }

    }

    public class  SaleOrderByServiceDashboard
    {
        public string ServiceName { get; set; }
        public int TotalSO { get; set; }
        public decimal TotalRevenue { get; set; }
    }

    public class SaleOrderDashboard
    {
        /// <summary>
        /// Each order row carries its Id as well as its readable Code.
        /// </summary>
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string CompanyName { get; set; }
        public decimal Amount { get; set; }
        public DateTime? CreatedDate { get; set; }
    }


}
