/*
 * Tests online payment through a second portal factory whose startup filter sets each request's
 * remote address. NewOrder makes a customer with an account, an external login, a product item and
 * a 1,000,000 order; Link asks the portal for a payment link, and the portal calls the Payoo stub;
 * Notice posts a signed notice to payooipn and returns ReturnCode; Receipts reads the receipts
 * written. The tests check link reuse and refusal, what an accepted notice changes, and notices
 * that are refused.
 */
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.TestHost;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SelvoRio.EntityFramework.Models;
using SelvoRio.SignalR.Models;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    // Online payment: the payment link of api/SaleOrderApi/CreatePaymentLink (Payoo stand-in in-process), and
    // the gateway's signed notice to payooipn, posted here as the gateway would. The test server has no remote
    // address, so a startup filter of this test gives one: X-Remote-Address, or 127.0.0.1 (whitelisted).
    [Collection("portal")]
    public class PaymentApiTests
    {
        /// <summary>
        /// Used only by Notice; it must equal the portal's PaymentOnline:Payoo:CheckSumKey, or
        /// every notice fails the hash check.
        /// </summary>
        private const string So = "api/SaleOrderApi/", CheckSumKey = "selvorio-payoo-development-checksum-key";
        /// <summary>
        /// Static, since xUnit makes a new instance for each test; the ??= below builds the factory
        /// only once and the tests share it.
        /// </summary>
        private static WebApplicationFactory<Program> _portal;
        private readonly PortalHost _host;

        public PaymentApiTests(PortalHost host)
        {
            _host = host;
            _portal ??= host.Factory.WithWebHostBuilder(b => b.ConfigureTestServices(s => s.AddTransient<IStartupFilter, RemoteAddress>()));
        }

        /// <summary>
        /// Added through IStartupFilter so its middleware comes before the rest of the pipeline. A
        /// header that is not an IP address makes IPAddress.Parse throw.
        /// </summary>
        private class RemoteAddress : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
            {
                app.Use((context, nextMiddleware) =>
                {
                    context.Connection.RemoteIpAddress = IPAddress.Parse(context.Request.Headers["X-Remote-Address"].FirstOrDefault() ?? "127.0.0.1");
                    return nextMiddleware(context);
                });
                next(app);
            };
        }

        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        // A signed-in external user of a new customer (with a D365 account) and an order of 1,000,000 of the
        // seeded service UEC (no approval).
        private async Task<(Api Api, Guid Id, string Code, string Email)> NewOrder()
        {
            // The token is read as the raw response body and passed with a fresh client of the
            // same factory, so the calls also pass through the startup filter.
            async Task<Api> SignIn(string login, string secret) => new(_portal.CreateClient(),
                await (await _portal.CreateClient().PostAsync("api/authentication/getaccesstoken", PortalHost.Json(new { Identifier = login, Secret = secret }))).Content.ReadAsStringAsync());
            var admin = await SignIn("admin", "Admin@123");
            var email = Key() + "@example.com";
            var customerId = (Guid)(await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "Payer " + email, TaxExemptNumber = "TX" + Key(), Email = email }))["Data"]["Id"];
            var login = "pay" + Key();
            await admin.Post("api/CoreUserApi/Insert", new { Name = "Payer", IsExternal = true, CustomerId = customerId, CoreCredentials = new[] { new { Identifier = login, Secret = "Secret@1" } } });
            var api = await SignIn(login, "Secret@1");
            // Product item and customer account are written straight to the database and saved
            // together before the order is inserted.
            var item = new DoProductItem { Id = Guid.NewGuid(), ItemNumber = "LOLO20F", ProductDescription = "Lift", SalesUnit = "Cont", SalesTaxItemGroupCode = "VAT10" };
            using (var db = _host.Database.NewContext())
            {
                db.Add(item);
                db.Set<DoCustomer>().Single(x => x.Id == customerId).CustomerAccount = "ACC-" + Key();
                db.SaveChanges();
            }
            var order = (await api.Post(So + "Insert", new
            {
                CustomerId = customerId, TotalAmountIncTax = 1000000m, DoSaleOrderServices = new[] { new { ServiceId = new Guid("00000000-0000-0000-000e-000000000003") } },
                DoSaleOrderDetailLines = new[] { new { ProductId = item.Id, ItemNumber = item.ItemNumber, Quantity = 2m, Description = "Lift" } },
            }))["Data"];
            return (api, (Guid)order["Id"], (string)order["Code"], email);
        }

        /// <summary>
        /// The amount defaults to the order total; with 0 the stub answers "order_cash_amount 0 is
        /// not valid", which comes back as ErrorMessage.
        /// </summary>
        private static Task<JToken> Link(Api api, Guid id, string code, string connectionId = null, decimal amount = 1000000m) =>
            api.Post(So + "CreatePaymentLink", new { SaleOrderId = id, OrderCode = code, Amount = amount, Description = "SO " + code, ConnectionId = connectionId, CustomerInfo = new { Name = "Payer" } });

        // The gateway's notice: ResponseData signed with key + data + the sender's address.
        private static async Task<int> Notice(string orderNo, int status, decimal cash, string from = "127.0.0.1", string signedFor = null)
        {
            var data = JsonConvert.SerializeObject(new { OrderNo = orderNo, PaymentStatus = status, OrderCash = cash, TransactionFee = 0m, Token = "TOKEN-" + orderNo });
            // Upper-case hex SHA-512 of key, data and address. signedFor lets a test sign for one
            // address while sending from another.
            var hash = Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes(CheckSumKey + data + (signedFor ?? from))));
            var request = new HttpRequestMessage(HttpMethod.Post, "payooipn") { Content = PortalHost.Json(new { ResponseData = data, SecureHash = hash }) };
            // The startup filter turns this header into the connection's remote address.
            request.Headers.Add("X-Remote-Address", from);
            var response = await _portal.CreateClient().SendAsync(request);
            // The notice always gets HTTP 200; acceptance shows only in ReturnCode, 0 for accepted
            // and 1 for refused in these tests.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (int)JToken.Parse(await response.Content.ReadAsStringAsync())["ReturnCode"];
        }

        /// <summary>
        /// A new context on each call, so rows saved by the portal are seen.
        /// </summary>
        private List<DoSaleOrderReceiption> Receipts(Guid id)
        {
            using var db = _host.Database.NewContext();
            return db.Set<DoSaleOrderReceiption>().Where(x => x.SaleOrderId == id).ToList();
        }

        [Fact]
        public async Task ALinkIsMadeThenReusedAndARefusalComesBackAsTheMessage()
        {
            var (api, id, code, _) = await NewOrder();
            var first = await Link(api, id, code, "conn-1");
            // The order code is the stub's order number, so the link ends with it.
            Assert.EndsWith("/payoo/pay/" + code, (string)first["Link"]);
            var again = await Link(api, id, code, "conn-2");
            // A second request gives back the same link and transaction; the stored transaction
            // keeps the first connection id and status 0.
            Assert.Equal(((string)first["Link"], (Guid)first["TransactionId"]), ((string)again["Link"], (Guid)again["TransactionId"]));
            Assert.Contains("Awaiting payment", await _host.Stubs.CreateClient().GetStringAsync((string)first["Link"]));
            using (var db = _host.Database.NewContext())
            {
                var transaction = db.Set<DoPaymentTransaction>().Single(x => x.SaleOrderId == id);
                Assert.Equal(("conn-1", 0), (transaction.ConnectionId, transaction.Status));
            }

            var (other, otherId, otherCode, _) = await NewOrder();
            var refused = await Link(other, otherId, otherCode, amount: 0m);
            // The stub's refusal is passed on as ErrorMessage, and no transaction is made.
            Assert.Equal((true, JTokenType.Null), (((string)refused["ErrorMessage"]).StartsWith("order_cash_amount 0"), refused["TransactionId"].Type));
        }

        [Fact]
        public async Task APaidNoticeBooksOneReceiptMarksTheOrderTellsThePageAndMails()
        {
            var (api, id, code, email) = await NewOrder();
            // The order is created on D365 before payment, so the new receipt can also be created
            // there.
            Assert.Equal(1, (int)(await (await _host.Admin()).Post(So + "CreateSaleOrderOnD365", new { Id = id }))["Status"]);
            using (var db = _host.Database.NewContext())
            {
                // A receipt of 300 already on the order, by payment method 2.
                db.Add(new DoSaleOrderReceiption { Id = Guid.NewGuid(), SaleOrderId = id, ReceiptCode = "RC" + Key(), Amount = 300m, PaymentMethod = 2, ReceiptDate = DateTime.Now });
                db.SaveChanges();
            }
            // Long polling runs over the test server's in-memory handler.
            await using var hub = new HubConnectionBuilder().WithUrl(new Uri(_portal.Server.BaseAddress, "paymentNotifyHub"), o =>
            {
                o.HttpMessageHandlerFactory = _ => _portal.Server.CreateHandler();
                o.Transports = HttpTransportType.LongPolling;
            }).Build();
            var received = new TaskCompletionSource<NotifyPaymentMessage>();
            hub.On<NotifyPaymentMessage>("receivePaymentResult", message => received.TrySetResult(message));
            await hub.StartAsync();
            // The hub's connection id goes with the link, so the result message can reach this
            // client.
            await Link(api, id, code, hub.ConnectionId);

            Assert.Equal(0, await Notice(code, 1, 1000000m));
            Assert.Equal(1, (int)(await received.Task.WaitAsync(TimeSpan.FromSeconds(10))).Status);
            // The same notice again is also answered 0, yet the count below stays at two receipts,
            // so no second receipt is booked.
            Assert.Equal(0, await Notice(code, 1, 1000000m));
            var receipt = Receipts(id).Single(x => x.PaymentMethod == 1);
            Assert.Equal((1000000m, true, 2), (receipt.Amount, receipt.IsCreatedOnD365, Receipts(id).Count));
            using (var db = _host.Database.NewContext())
            {
                var order = db.Set<DoSaleOrder>().Include(x => x.Customer).Single(x => x.Id == id);
                // The order takes the new status and is marked for a refund of 300, the amount
                // received before the notice; the notice's token is kept on the customer.
                Assert.Equal((new Guid("00000000-0000-0000-0007-000000000008"), true, 300m, "TOKEN-" + code), (order.StatusId, order.IsNeedCreateRefundRequest, order.RefundRequestAmount, order.Customer.PaymentToken));
                Assert.Equal(2, db.Set<DoPaymentTransaction>().Single(x => x.SaleOrderId == id).Status);
            }
            // The mail is looked for among the saved mail files: its subject holds the order code
            // and the payment phrase, and it goes to the customer's email.
            Assert.Contains(Directory.GetFiles("/tmp/selvorio-mail/new").Select(f => MimeMessage.Load(f)),
                m => m.Subject.Contains(code) && m.Subject.Contains("thanh toán") && m.To.Mailboxes.Any(x => x.Address == email));
            // The stub's D365 state holds the new receipt's code.
            Assert.Contains(receipt.ReceiptCode, await _host.Stubs.CreateClient().GetStringAsync("d365/state"));
        }

        [Fact]
        public async Task ABadHashAnUnlistedAddressAndAnUnpaidStatusBookNothing()
        {
            var (api, id, code, _) = await NewOrder();
            await Link(api, id, code, "conn-x");
            // Refused: wrong signed address, an address not on the list though signed for itself,
            // and status 0.
            Assert.Equal(1, await Notice(code, 1, 1000000m, signedFor: "127.0.0.2"));
            Assert.Equal(1, await Notice(code, 1, 1000000m, from: "10.1.2.3"));
            Assert.Equal(1, await Notice(code, 0, 1000000m));
            Assert.Empty(Receipts(id));
            using var db = _host.Database.NewContext();
            // The order does not take the status that an accepted notice sets in the test above.
            Assert.NotEqual(new Guid("00000000-0000-0000-0007-000000000008"), db.Set<DoSaleOrder>().Single(x => x.Id == id).StatusId);
        }
    }
}
