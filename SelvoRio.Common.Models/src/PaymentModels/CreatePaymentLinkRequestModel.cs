/*
 * Request to create a payment link for a sales order: order id and code, amount, description,
 * customer details and a connection id.
 */
using System.ComponentModel.DataAnnotations;
using System;

namespace SelvoRio.Common.Models.PaymentModels
{
    public class CreatePaymentLinkRequestModel
    {
        public CreatePaymentLinkRequestModel()
        {
            // Created at once so the customer fields can be set without a null check.
            this.CustomerInfo = new CustomerInforRequestModel();
        }

        public Guid SaleOrderId { get; set; }

        public string OrderCode { get; set; }

        public decimal Amount { get; set; }

        public string Description { get; set; }

        public CustomerInforRequestModel CustomerInfo { get; set; }

        public string ConnectionId { get; set; }
    }
}
