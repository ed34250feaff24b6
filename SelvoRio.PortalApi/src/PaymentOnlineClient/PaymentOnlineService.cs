/*
 * HTTP client of the Payoo payment gateway: creates a payment link for a sale order.
 *
 * The order is written as the OrderPayooRequestModel XML (<shops><shop>...), signed with the
 * checksum key (SHA-512 of key + XML, upper-case hex), and posted as the JSON of
 * CreatePayooLinkRequestModel to {PaymentOnline:Payoo:BaseUrl}create-order. The gateway answers
 * with the order's payment URL and expiry, or with a message when it made no link. Failures come
 * back as a response with Order null and Message set, which is how the caller reads them.
 *
 * Settings (section PaymentOnline:Payoo): BaseUrl, BusinessUsername, ShopId, ShopTitle,
 * ShopDomain, ShopBackUrl, NotifyUrl, CheckSumKey, and optionally ValidityMinutes (default 1440).
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Extensions.Configuration;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models.PaymentModels;
using SelvoRio.PaymentOnlineClient.Interfaces;

namespace SelvoRio.PaymentOnlineClient
{
    public class PaymentOnlineService : IPaymentOnlineService
    {
        /// <summary>
        /// Each setting key read below is relative to this section, so the base address sits at
        /// PaymentOnline:Payoo:BaseUrl in configuration.
        /// </summary>
        public const string SectionKey = "PaymentOnline:Payoo";

        private readonly HttpClient _httpClient;
        private readonly IConfigurationSection _settings;

        public PaymentOnlineService(HttpClient httpClient, IConfiguration configuration)
        {
            _settings = configuration.GetSection(SectionKey);
            // The address is set only when the registration left it empty; when one was already
            // supplied, BaseUrl is neither read nor checked.
            if (httpClient.BaseAddress == null)
            {
                var baseUrl = _settings["BaseUrl"];
                if (string.IsNullOrWhiteSpace(baseUrl))
                {
                    throw new InvalidOperationException($"Setting '{SectionKey}:BaseUrl' is missing.");
                }
                // The trailing slash keeps the last path segment: a base ending in /api without it
                // would lose api when create-order is resolved against it, while /api/ gives
                // /api/create-order.
                httpClient.BaseAddress = new Uri(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
            }
            _httpClient = httpClient;
        }

        public async Task<CreatePaymentLinkResponseModel> CreatePaymentLink(CreatePaymentLinkRequestModel model)
        {
            // Read once, so the ship date and the validity time below come from the same instant.
            var now = DateTime.Now;
            // A missing, non-numeric, zero or negative value falls back to 1440 minutes: for
            // example "30" gives 30, while "0" or "abc" give 1440.
            var validityMinutes = int.TryParse(_settings["ValidityMinutes"], out var minutes) && minutes > 0 ? minutes : 1440;
            var order = new OrderPayooRequestModel();
            order.OrderInfo.Username = _settings["BusinessUsername"];
            // A missing or unparsable ShopId becomes 0 instead of throwing.
            order.OrderInfo.ShopId = long.TryParse(_settings["ShopId"], out var shopId) ? shopId : 0;
            order.OrderInfo.ShopTitle = _settings["ShopTitle"];
            order.OrderInfo.ShopDomain = _settings["ShopDomain"];
            order.OrderInfo.ShopBackUrl = _settings["ShopBackUrl"];
            order.OrderInfo.NotifyUrl = _settings["NotifyUrl"];
            // Only the order code, amount, description and customer come from the caller; every
            // other order field comes from settings or the clock.
            order.OrderInfo.OrderNo = model.OrderCode;
            order.OrderInfo.OrderCashAmount = model.Amount;
            // The invariant culture keeps the date separators as slashes whatever the server
            // culture is.
            order.OrderInfo.OrderShipDate = now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            order.OrderInfo.OrderShipDays = 0;
            order.OrderInfo.OrderDescription = model.Description;
            // The expiry is the call time plus the validity: a call at 10:15:00 with the default
            // 1440 minutes yields the next day followed by 101500.
            order.OrderInfo.ValidityTime = now.AddMinutes(validityMinutes).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            order.OrderInfo.JsonResponse = "true";
            // A null CustomerInfo is replaced by a new instance, so the customer fields are sent
            // with that instance's values instead of throwing.
            var customer = model.CustomerInfo ?? new CustomerInforRequestModel();
            order.OrderInfo.Customer = new CustomerInfo
            {
                Name = customer.Name,
                Phone = customer.Phone,
                Address = customer.Address,
                City = customer.City,
                Email = customer.Email,
            };

            // The checksum below is computed over exactly this string, and the same string is sent
            // as Data, so the XML must not change between signing and sending.
            var data = SerializeOrder(order);
            var request = new CreatePayooLinkRequestModel
            {
                Data = data,
                Checksum = XmlHelper.HashString(_settings["CheckSumKey"] + data),
                Refer = _settings["ShopDomain"],
                PaymentGroup = "",
                Method = "",
                Bank = "",
            };
            // Serialized once and used both as the body and as PaymentRequestJsonString on the
            // result, so the caller sees exactly what was sent.
            var requestJson = JsonSerializer.Serialize(request);

            CreatePaymentLinkResponseModel result;
            try
            {
                using var content = new StringContent(requestJson, Encoding.UTF8, "application/json");
                // A relative path, resolved against the base address set in the constructor.
                using var response = await _httpClient.PostAsync("create-order", content).ConfigureAwait(false);
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // An HTTP error status becomes a result message carrying the status code, reason
                // and body, not an exception.
                if (!response.IsSuccessStatusCode)
                {
                    result = new CreatePaymentLinkResponseModel
                    {
                        Message = $"Payment gateway answered {(int)response.StatusCode} {response.ReasonPhrase}: {body}"
                    };
                }
                else
                {
                    // An empty body on a success status gets its own message rather than going to
                    // the deserializer.
                    result = string.IsNullOrWhiteSpace(body)
                        ? new CreatePaymentLinkResponseModel { Message = "Payment gateway answered with an empty body." }
                        : JsonSerializer.Deserialize<CreatePaymentLinkResponseModel>(body);
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is JsonException)
            {
                // Only these three exception types are caught; any other exception thrown in the
                // try block reaches the caller.
                result = new CreatePaymentLinkResponseModel { Message = $"Payment gateway could not be reached: {ex.Message}" };
            }

            // Attached on the success path and on every handled failure alike.
            result.PaymentRequestJsonString = requestJson;
            return result;
        }

        /// <summary>The order as XML, without declaration or namespaces.</summary>
        private static string SerializeOrder(OrderPayooRequestModel order)
        {
            var serializer = new XmlSerializer(typeof(OrderPayooRequestModel));
            var namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding its
            // default xsi and xsd declarations to the root element.
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) };
            using var text = new StringWriter(CultureInfo.InvariantCulture);
            // The writer is disposed in its own block so its output is flushed into the
            // StringWriter before the text is read.
            using (var writer = XmlWriter.Create(text, settings))
            {
                serializer.Serialize(writer, order, namespaces);
            }
            return text.ToString();
        }
    }
}
