/*
 * Selects refunds by one optional sale order id and an array of chosen ids.
 */
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class SaleOrderRefundFilter
    {
        public Guid? SaleOrderId { get; set; }
        public Guid[] SelectedIds { get; set; }
    }
}
