/*
 * Bundles an order entity and a customer entity for saving.
 */
using SelvoRio.EntityFramework.Models;



namespace SelvoRio.EntityFramework.ViewModels
{
    public class OrderSaveVm
    {
        public DoOrder Order { get; set; }
        public DoCustomer Customer { get; set; }
    }
}
