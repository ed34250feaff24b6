using System.Text.Json.Serialization;

namespace SelvoRio.Common.Models.PaymentModels
{
    /// <summary>
    /// The gateway's answer to a payment link request. Order is null when no link was made, and
    /// Message then says why. PaymentRequestJsonString is not sent by the gateway: the client
    /// fills it with the request it sent, so the portal can keep it with the transaction.
    /// </summary>
    public class CreatePaymentLinkResponseModel
    {
        [JsonPropertyName("order")]
        public PaymentLinkOrderModel Order { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonIgnore]
        public string PaymentRequestJsonString { get; set; }
    }

    public class PaymentLinkOrderModel
    {
        [JsonPropertyName("payment_url")]
        public string PaymentUrl { get; set; }

        /// <summary>dd/MM/yyyy HH:mm:ss</summary>
        [JsonPropertyName("expiry_date")]
        public string ExpiryDate { get; set; }
    }
}
