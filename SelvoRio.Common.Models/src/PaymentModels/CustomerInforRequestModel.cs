/*
 * Holds the same five customer fields as CustomerInfo, as plain properties without XML element
 * names.
 */
namespace SelvoRio.Common.Models.PaymentModels
{
    public class CustomerInforRequestModel
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }

        public string City { get; set; }
    }
}
