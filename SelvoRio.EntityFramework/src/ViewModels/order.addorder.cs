/*
 * Result of adding an order: an order number and a message.
 */
using SelvoRio.EntityFramework.Models;



namespace SelvoRio.EntityFramework.ViewModels
{
    public class AddOrderResult
    {
        public string OrderNo { get; set; }
        public string Message { get; set; }
    }
}
