/*
 * Body for a payment link call, serialized by System.Text.Json under the lowercase or snake_case
 * names given in each JsonPropertyName attribute.
 */
using System.Text.Json.Serialization;

namespace SelvoRio.Common.Models.PaymentModels
{
    public class CreatePayooLinkRequestModel
    {
        /// <summary>
        /// Data and Checksum are plain strings; this type neither builds nor checks the checksum.
        /// </summary>
        [JsonPropertyName("data")]
        public string Data { get; set; }

        [JsonPropertyName("checksum")]
        public string Checksum { get; set; }

        [JsonPropertyName("refer")]
        public string Refer { get; set; }

        [JsonPropertyName("payment_group")]
        public string PaymentGroup { get; set; }

        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("bank")]
        public string Bank { get; set; }
    }
}
