/*
 * Stands in for the Payoo payment gateway that the portal API (SelvoRio.PortalApi, SelvoRio.PaymentOnlineClient)
 * calls.
 *
 * POST /payoo/create-order takes a CreatePayooLinkRequestModel: "data" is the order as the
 * OrderPayooRequestModel XML, "checksum" the upper-case hex SHA-512 of the checksum key (setting
 * Payoo:CheckSumKey, the same key as the portal's PaymentOnline:Payoo:CheckSumKey) followed by
 * data. It checks the checksum and the order, keeps the order, and answers with a payment link to
 * itself, /payoo/pay/{orderNo}, and the link's expiry (dd/MM/yyyy HH:mm:ss); a refused order is
 * answered with "order": null and a "message".
 *
 * GET /payoo/pay/{orderNo} shows a page saying the order is awaiting payment.
 *
 * This is a billing service: it never takes a payment and never notifies the portal. There is no
 * pay button and no automatic IPN; only a test may post a signed notice to the portal's IPN
 * endpoint.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using SelvoRio.Common.Models.PaymentModels;

namespace SelvoRio.Stubs.Payoo
{
    public class PayooOrder
    {
        public OrderInfo Order { get; set; }
        public string PaymentUrl { get; set; }
        public DateTime ExpiryDate { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class PayooState
    {
        public string CheckSumKey { get; set; }
        public ConcurrentDictionary<string, PayooOrder> Orders { get; } = new(StringComparer.OrdinalIgnoreCase);
    }

    public static class PayooStub
    {
        private const string ExpiryFormat = "dd/MM/yyyy HH:mm:ss";

        public static IServiceCollection AddPayooStub(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddSingleton(new PayooState { CheckSumKey = configuration["Payoo:CheckSumKey"] ?? "" });
            return services;
        }

        public static void MapPayooStub(this IEndpointRouteBuilder app)
        {
            var payoo = app.MapGroup("/payoo");

            payoo.MapPost("/create-order", (CreatePayooLinkRequestModel request, PayooState state, HttpRequest http) =>
            {
                if (request == null || string.IsNullOrEmpty(request.Data))
                {
                    return Refuse("The request has no order data.");
                }
                var expected = Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes(state.CheckSumKey + request.Data)));
                if (!string.Equals(expected, request.Checksum, StringComparison.OrdinalIgnoreCase))
                {
                    return Refuse("Checksum is not valid.");
                }

                OrderInfo order;
                try
                {
                    using var reader = new StringReader(request.Data);
                    order = ((OrderPayooRequestModel)new XmlSerializer(typeof(OrderPayooRequestModel)).Deserialize(reader))?.OrderInfo;
                }
                catch (InvalidOperationException ex)
                {
                    return Refuse($"Order data is not valid: {ex.InnerException?.Message ?? ex.Message}");
                }
                if (order == null || string.IsNullOrWhiteSpace(order.OrderNo))
                {
                    return Refuse("order_no is required.");
                }
                if (string.IsNullOrWhiteSpace(order.Username) || order.ShopId <= 0)
                {
                    return Refuse("username and shop_id are required.");
                }
                if (order.OrderCashAmount <= 0)
                {
                    return Refuse($"order_cash_amount {order.OrderCashAmount} is not valid.");
                }

                var now = DateTime.Now;
                var expiry = DateTime.TryParseExact(order.ValidityTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var validity)
                    ? validity
                    : now.AddDays(1);
                if (expiry <= now)
                {
                    return Refuse($"validity_time {order.ValidityTime} has passed.");
                }

                // Asking again for the same order number (after its link expired) replaces the
                // order with the new request.
                var url = $"{http.Scheme}://{http.Host}{http.PathBase}/payoo/pay/{Uri.EscapeDataString(order.OrderNo)}";
                state.Orders[order.OrderNo] = new PayooOrder { Order = order, PaymentUrl = url, ExpiryDate = expiry, CreatedAt = now };

                return Results.Json(new CreatePaymentLinkResponseModel
                {
                    Order = new PaymentLinkOrderModel
                    {
                        PaymentUrl = url,
                        ExpiryDate = expiry.ToString(ExpiryFormat, CultureInfo.InvariantCulture),
                    },
                    Message = "",
                });
            });

            payoo.MapGet("/pay/{orderNo}", (string orderNo, PayooState state) =>
            {
                if (!state.Orders.TryGetValue(orderNo, out var stored))
                {
                    return Results.Content(Page("Order not found", $"<p>There is no order {Html(orderNo)}.</p>"), "text/html; charset=utf-8", statusCode: 404);
                }
                var order = stored.Order;
                var expired = stored.ExpiryDate <= DateTime.Now;
                var content =
                    $"<p>Shop: {Html(order.ShopTitle)}</p>" +
                    $"<p>Order {Html(order.OrderNo)}: {Html(order.OrderDescription)}</p>" +
                    $"<p>Amount: {order.OrderCashAmount.ToString("#,0.##", CultureInfo.InvariantCulture)} VND</p>" +
                    $"<p>Customer: {Html(order.Customer?.Name)} {Html(order.Customer?.Email)}</p>" +
                    (expired
                        ? $"<p><strong>This payment link expired at {stored.ExpiryDate.ToString(ExpiryFormat, CultureInfo.InvariantCulture)}.</strong></p>"
                        : $"<p><strong>Awaiting payment.</strong> The link is valid until {stored.ExpiryDate.ToString(ExpiryFormat, CultureInfo.InvariantCulture)}.</p>") +
                    "<p>This is a stand-in for the payment gateway: no payment can be made here.</p>";
                return Results.Content(Page($"Order {order.OrderNo}", content), "text/html; charset=utf-8");
            });
        }

        private static IResult Refuse(string message)
        {
            return Results.Json(new CreatePaymentLinkResponseModel { Order = null, Message = message });
        }

        private static string Html(string text) => WebUtility.HtmlEncode(text ?? "");

        private static string Page(string title, string content) =>
            $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{Html(title)}</title></head><body><h1>{Html(title)}</h1>{content}<p><small>Payoo stand-in</small></p></body></html>";
    }
}
