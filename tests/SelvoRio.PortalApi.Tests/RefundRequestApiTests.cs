/*
 * Drives api/RefundRequestApi for customers that each test creates, as their external user and as
 * admin. Each test writes the cancelled, paid sale orders a refund needs straight into the
 * database. They carry the same flags that cancelling a paid order through the sale-order workflow
 * sets, so a test does not have to replay that workflow. Buttons turns the SettingRefund reply
 * into one "Status:Buttons" string, so a single assertion checks the workflow state. ReceivedMail
 * polls the SMTP server's mail folder until a matching message turns up.
 */
using System.Net;
using MimeKit;
using Newtonsoft.Json.Linq;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    [Collection("portal")]
    public class RefundRequestApiTests
    {
        /// <summary>
        /// Has the same form as StatusId(12) in SaleOrderApiTests: the code 12 written as twelve
        /// digits after the 0007 group.
        /// </summary>
        private static readonly Guid Cancelled = new("00000000-0000-0000-0007-000000000012");
        /// <summary>
        /// The same Maildir folder that SaleOrderApiTests.MailsAbout reads. Mail from all tests
        /// collects there, which is why each test mails a distinct address.
        /// </summary>
        private const string MailDir = "/tmp/selvorio-mail/new";
        private readonly PortalHost _host;

        public RefundRequestApiTests(PortalHost host)
        {
            _host = host;
        }

        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        // A cancelled sale order of the customer with money received, flagged for a refund as the
        // sale-order Approve step does, with its receipt and invoice.
        private string PaidAndCancelledSaleOrder(Guid customerId, decimal amount, out Guid id)
        {
            using var db = _host.Database.NewContext();
            // Inserted through the portal's UnitOfWork and repository, with the receipt and
            // invoice added as children of the order so one save writes all three.
            var uow = new UnitOfWork(db);
            var order = new DoSaleOrder
            {
                Id = Guid.NewGuid(), CustomerId = customerId, Code = "SO-" + Key(), StatusId = Cancelled, CreatedDate = DateTime.Now,
                IsNeedCreateRefundRequest = true, IsCreatedRefundRequest = false, RefundRequestAmount = amount
            };
            // The receipt amount equals the refund amount.
            order.DoSaleOrderReceiptions.Add(new DoSaleOrderReceiption { Id = Guid.NewGuid(), ReceiptCode = "RC-" + Key(), Amount = amount, ReceiptDate = DateTime.Now });
            // The invoice number is "INV-" plus the order code; GetRefundDetails and GetById are
            // checked for that value.
            order.DoSaleOrderInvoices.Add(new DoSaleOrderInvoice { Id = Guid.NewGuid(), InvoiceNo = "INV-" + order.Code, InvoiceDate = DateTime.Today, Amount = amount });
            uow.Repository<DoSaleOrder>().Insert(order);
            uow.SaveChange();
            id = order.Id;
            // The code is returned for subject checks, and the id is returned through the out
            // parameter for request bodies.
            return order.Code;
        }

        /// <summary>
        /// Sends one detail per sale order id. Api.Post demands HTTP 200, so refusals from Insert
        /// show up in the envelope (StatusName or Status), not as an HTTP error.
        /// </summary>
        private static async Task<JToken> Send(Api api, params Guid[] saleOrderIds) =>
            await api.Post("api/RefundRequestApi/Insert", new { DoRefundRequestDetails = saleOrderIds.Select(id => new { SaleOrderId = id, Description = "refund" }) });

        /// <summary>
        /// Example: Status "New" with BtnGateVerify and BtnGateReject set, and the other Btn
        /// properties null, gives "New:GateVerify,GateReject". Null button properties are left out,
        /// and the "Btn" prefix is cut off the name.
        /// </summary>
        private static async Task<string> Buttons(Api api, Guid? refundId)
        {
            // A null refundId is written as an empty query value, which asks for the settings of a
            // request not yet sent.
            var data = (await api.Get($"api/RefundRequestApi/SettingRefund?refundId={refundId}"))["Data"];
            var pressed = ((JObject)data).Properties().Where(p => p.Name.StartsWith("Btn") && p.Value.Type != JTokenType.Null).Select(p => p.Name[3..]);
            // A Status that is null or absent contributes nothing, which is how the unsent case
            // yields ":SendRequest".
            return data["Status"] + ":" + string.Join(",", pressed);
        }

        [Fact]
        public async Task ACustomerSendsARequestForHisSaleOrdersAndReadsItBack()
        {
            var email = $"refund-{Key()}@example.com";
            var (external, customerId, _) = await _host.NewExternalUser(email);
            // Two orders of 300000 and 200000; the request for both must total 500000.
            var one = PaidAndCancelledSaleOrder(customerId, 300000, out var oneId);
            PaidAndCancelledSaleOrder(customerId, 200000, out var twoId);

            // With SaleOrderId the endpoint returns the single order's line, carrying its code,
            // invoice number and amount.
            var single = (await external.Post("api/RefundRequestApi/GetRefundDetails", new { SaleOrderId = oneId }))["Data"].Single();
            Assert.Equal((one, "INV-" + one, 300000m), ((string)single["SONo"], (string)single["InvoiceNo"], (decimal)single["RefundAmount"]));
            Assert.Equal(2, (await external.Post("api/RefundRequestApi/GetRefundDetails", new { SelectedIds = new[] { oneId, twoId } }))["Data"].Count());
            // Before any request exists there is no status, and only the send button is offered.
            Assert.Equal(":SendRequest", await Buttons(external, null));

            var sent = await Send(external, oneId, twoId);
            Assert.Equal(1, (int)sent["Status"]);
            // The new request is read back through GetById by the same external user who sent it.
            var refund = (await external.Get($"api/RefundRequestApi/GetById/{sent["Data"]["Id"]}"))["Data"];
            Assert.StartsWith("RF", (string)refund["Code"]);
            Assert.Equal((customerId, 500000m), ((Guid)refund["CustomerId"], (decimal)refund["TotalAmount"]));
            Assert.Contains(refund["DoRefundRequestDetails"], d => (string)d["SONo"] == one && (string)d["InvoiceNo"] == "INV-" + one);
            Assert.Equal("New:", await Buttons(external, (Guid)refund["Id"]));
            // Once sent, both orders drop out of GetRefundDetails.
            Assert.Empty((await external.Post("api/RefundRequestApi/GetRefundDetails", new { SelectedIds = new[] { oneId, twoId } }))["Data"]);
            // Sending again for an order already in a request is refused in the envelope.
            Assert.Equal("INVALID", (string)(await Send(external, oneId))["StatusName"]);
            // The insert writes exactly one RefundRequest log entry for the new request.
            Assert.Single(await (await _host.Admin()).Get($"api/SystemLogApi/GetSystemLogByType?objectId={refund["Id"]}&type=RefundRequest"));
            // The subject of the mail to the customer names the sale order's code.
            Assert.Contains(one, (await ReceivedMail(email)).Subject);
        }

        [Fact]
        public async Task StaffVerifyApproveAndPayARequestAndItsExpenseIsKept()
        {
            var admin = await _host.Admin();
            var (_, customerId, _) = await _host.NewExternalUser();
            PaidAndCancelledSaleOrder(customerId, 150000, out var id);
            // Staff may also send a request for a customer's order.
            var refundId = (Guid)(await Send(admin, id))["Data"]["Id"];

            Assert.Equal("New:GateVerify,GateReject", await Buttons(admin, refundId));
            // Approve before Verify is refused, and the state stays New.
            Assert.Equal("INVALID", (string)(await admin.Post("api/RefundRequestApi/Approve", new { RecordId = refundId }))["StatusName"]);
            // Each accepted step moves the state along New, Verified, Approved, Paid, and the
            // offered buttons change with it.
            Assert.Equal(1, (int)(await admin.Post("api/RefundRequestApi/Verify", new { RecordId = refundId }))["Status"]);
            Assert.Equal("Verified:FinApprove,FinReject", await Buttons(admin, refundId));
            await admin.Post("api/RefundRequestApi/Approve", new { RecordId = refundId });
            Assert.Equal("Approved:FinPaid", await Buttons(admin, refundId));
            // Paying records an expense; its amount comes from the request total and its payment
            // flag and date come from this call.
            await admin.Post("api/RefundRequestApi/Paid", new { RecordId = refundId, IsPaymentOnline = true, ExpenseDate = new DateTime(2030, 5, 6) });
            Assert.Equal("Paid:", await Buttons(admin, refundId));
            // A second Paid on a paid request is refused.
            Assert.Equal("INVALID", (string)(await admin.Post("api/RefundRequestApi/Paid", new { RecordId = refundId }))["StatusName"]);

            var expense = (await admin.Get($"api/RefundRequestApi/GetById/{refundId}"))["Data"]["DoRefundRequestExpenses"].Single();
            Assert.Equal((150000m, true, new DateTime(2030, 5, 6)), ((decimal)expense["Amount"], (bool)expense["IsPaymentOnline"], (DateTime)expense["ExpenseDate"]));
            Assert.StartsWith("EX", (string)expense["Code"]);
            // The expense is then changed through ExpenseApi on its own; GetById returns the new
            // amount.
            expense["Amount"] = 140000m;
            await admin.Post("api/ExpenseApi/Update", expense);
            Assert.Equal(140000m, (decimal)(await admin.Get($"api/ExpenseApi/GetById/{expense["Id"]}"))["Data"]["Amount"]);
            // Four entries in all: the insert plus the three accepted steps. The refused Approve
            // and the second Paid add none.
            Assert.Equal(4, (await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={refundId}&type=RefundRequest")).Count());
        }

        [Fact]
        public async Task StaffRejectARequestAndItsSaleOrdersMayBeRequestedAgain()
        {
            var admin = await _host.Admin();
            var email = $"rejected-{Key()}@example.com";
            var (external, customerId, _) = await _host.NewExternalUser(email);
            var code = PaidAndCancelledSaleOrder(customerId, 90000, out var id);
            // Sent by the external user, so mail about this request goes to the test's own
            // address.
            var refundId = (Guid)(await Send(external, id))["Data"]["Id"];
            await admin.Post("api/RefundRequestApi/Verify", new { RecordId = refundId });

            // Reject takes a reason, which is stored as RejectReason and put into the customer's
            // mail.
            Assert.Equal(1, (int)(await admin.Post("api/RefundRequestApi/Reject", new { RecordId = refundId, Reason = "Wrong bank account" }))["Status"]);
            Assert.Equal("Rejected:", await Buttons(admin, refundId));
            Assert.Equal("Wrong bank account", (string)(await external.Get($"api/RefundRequestApi/GetById/{refundId}"))["Data"]["RejectReason"]);
            // After the rejection the sale order is listed again, so it may go into a new request.
            Assert.Single((await external.Post("api/RefundRequestApi/GetRefundDetails", new { SaleOrderId = id }))["Data"]);
            // Sending the request also mailed this address, so the subject filter is what picks
            // out the rejection mail.
            var mail = await ReceivedMail(email, m => m.Subject.Contains("từ chối"));
            Assert.Contains(code, mail.Subject);
            Assert.Contains("Wrong bank account", mail.HtmlBody);
        }

        [Fact]
        public async Task AnExternalUserIsRefusedOtherCustomersAndTheStaffSteps()
        {
            var (external, customerId, _) = await _host.NewExternalUser();
            // Two customers, each with an external user; `other` sends a request for its own order
            // `foreign`.
            var (other, otherCustomerId, _) = await _host.NewExternalUser();
            PaidAndCancelledSaleOrder(customerId, 1000, out var own);
            PaidAndCancelledSaleOrder(otherCustomerId, 2000, out var foreign);
            var refundId = (Guid)(await Send(other, foreign))["Data"]["Id"];

            // Reading, asking settings for, or listing another customer's request or order answers
            // 200 with envelope Status 6.
            Assert.Equal(6, (int)(await external.Get($"api/RefundRequestApi/GetById/{refundId}"))["Status"]);
            Assert.Equal(6, (int)(await external.Get($"api/RefundRequestApi/SettingRefund?refundId={refundId}"))["Status"]);
            Assert.Equal(6, (int)(await external.Post("api/RefundRequestApi/GetRefundDetails", new { SaleOrderId = foreign }))["Status"]);
            // One foreign id in the list is enough for the whole call to be refused, even though
            // `own` belongs to the caller.
            Assert.Equal(6, (int)(await external.Post("api/RefundRequestApi/GetRefundDetails", new { SelectedIds = new[] { own, foreign } }))["Status"]);
            // Sending a request that mixes own and foreign orders is refused the same way.
            Assert.Equal(6, (int)(await Send(external, own, foreign))["Status"]);
            // The staff steps answer HTTP 403 to an external user, even for a request of that
            // user's own customer.
            foreach (var step in new[] { "Verify", "Approve", "Paid", "Reject" })
                Assert.Equal(HttpStatusCode.Forbidden, await other.Code(HttpMethod.Post, "api/RefundRequestApi/" + step, new { RecordId = refundId }));
            Assert.Equal(HttpStatusCode.Forbidden, await other.Code(HttpMethod.Get, "api/ExpenseApi/GetAll"));
            // The owner still sees its request as New, but with no buttons.
            Assert.Equal("New:", await Buttons(other, refundId));
        }

        /// <summary>
        /// Polls up to 50 times, 200 ms apart, which is about ten seconds, because the mail may be
        /// written after the API has answered. A folder not yet created counts as empty.
        /// </summary>
        private static async Task<MimeMessage> ReceivedMail(string to, Func<MimeMessage, bool> match = null)
        {
            for (var i = 0; i < 50; i++)
            {
                foreach (var file in Directory.Exists(MailDir) ? Directory.GetFiles(MailDir) : Array.Empty<string>())
                {
                    var message = MimeMessage.Load(file);
                    // Returns the first file addressed to `to` that also passes `match`, if one is
                    // given.
                    if (message.To.Mailboxes.Any(m => m.Address == to) && (match == null || match(message)))
                        return message;
                }
                await Task.Delay(200);
            }
            // Throwing XunitException fails the test with the address and folder in the message.
            throw new Xunit.Sdk.XunitException($"No mail to {to} arrived in {MailDir}");
        }
    }
}
