/*
 * Drives the sale order money endpoints as an external customer and as the admin, against the D365
 * service that the stubs host. Results are checked in three places: the API's own reads, the
 * database through fresh contexts, and the JSON the stubs keep at d365/state. Customer gives each
 * test a fresh customer with a D365 account. Order inserts an order for that customer, and Push
 * sends it over as staff. Invoice and Receipt post the follow-ups, and Mails reads delivered mail
 * from disk. Call order matters: an invoice or receipt posted before Push is stored but not
 * created on D365, and needs a re-create call after the push.
 */
using System.Net;
using MimeKit;
using Newtonsoft.Json.Linq;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    // The money side of api/SaleOrderApi on D365 (the stand-in in-process): the staff's push of the orders each
    // test makes, their invoices, receipts and credit notes, the re-create actions after a refusal, the mails.
    [Collection("portal")]
    public class SaleOrderD365ApiTests
    {
        /// <summary>
        /// Route prefix shared by every call below.
        /// </summary>
        private const string So = "api/SaleOrderApi/";
        /// <summary>
        /// Payment method codes sent with CreateReceipt. The booked D365 receipts show Cash as
        /// Paymethod TM on account CASH, and Ewallet as CK on BANK-ONLINE.
        /// </summary>
        private const int Cash = 2, Ewallet = 1;
        /// <summary>
        /// Id of the seeded service that Order puts on every order it inserts.
        /// </summary>
        private const string Uec = "00000000-0000-0000-000e-000000000003";
        /// <summary>
        /// Shared by every test of the portal collection, so the data it holds outlives a single
        /// test. Each test therefore works on its own customer and orders.
        /// </summary>
        private readonly PortalHost _host;

        public SaleOrderD365ApiTests(PortalHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Builds a sale order status id from its numeric code, zero-padded to twelve digits: code
        /// 9 gives 00000000-0000-0000-0007-000000000009. Only codes 1, 8 and 9 are checked below.
        /// </summary>
        private static Guid StatusId(int code) => new($"00000000-0000-0000-0007-{code:D12}");

        /// <summary>
        /// First eight hex digits of a new GUID. Used to make emails, accounts and codes unique
        /// across tests that share one database.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        // A customer with a D365 account and its external user.
        private async Task<(Api Api, Guid CustomerId, string Email)> Customer()
        {
            var email = Key() + "@example.com";
            // NewExternalUser returns the signed-in client, the customer id and a user id; the
            // user id is unused here.
            var (api, customerId, _) = await _host.NewExternalUser(email);
            using var db = _host.Database.NewContext();
            // Gives the customer a fresh ACC- account straight in the database. The D365 checks
            // below show this account is not the one booked; INV-ACC from the invoice information
            // is.
            db.Set<DoCustomer>().Single(x => x.Id == customerId).CustomerAccount = "ACC-" + Key();
            // The product is added only if no LOLO20F row exists yet, because every test calls
            // Customer against the same database.
            if (!db.Set<DoProductItem>().Any(p => p.ItemNumber == "LOLO20F"))
                db.Add(new DoProductItem { Id = Guid.NewGuid(), ItemNumber = "LOLO20F", ProductDescription = "Item LOLO20F", SalesUnit = "Cont", SalesTaxItemGroupCode = "VAT10" });
            db.SaveChanges();
            return (api, customerId, email);
        }

        // An order of the seeded service UEC (no approval) with two LOLO20F (500,000 each on D365: 1,100,000 with tax),
        // or of another item; pushed to D365 unless told not to.
        private async Task<(Guid Id, string Code)> Order(Api api, Guid customerId, bool push = true, string item = "LOLO20F")
        {
            Guid product;
            // Resolves the product id by item number. First throws if the item is missing, so
            // Customer or the test must add it beforehand.
            using (var db = _host.Database.NewContext())
                product = db.Set<DoProductItem>().First(p => p.ItemNumber == item).Id;
            // The total goes in as 1,100,000, while the line carries only the quantity, two. The
            // unit price and line total come back from D365 after the push.
            var data = (await api.Post(So + "Insert", new
            {
                CustomerId = customerId,
                TotalAmountIncTax = 1100000m,
                DoSaleOrderServices = new[] { new { ServiceId = Uec } },
                DoSaleOrderDetailLines = new[] { new { ProductId = product, ItemNumber = item, Quantity = 2m, Description = item } },
                DoSaleOrderInvoiceInformations = new[] { new { CompanyName = "Invoice Co", CustomerAccount = "INV-ACC", TaxCode = "TAX1", Address = "Quay 1" } }
            }))["Data"];
            // With push false the order stays only in the portal, which the refusal tests rely on.
            if (push)
                await Push((Guid)data["Id"]);
            return ((Guid)data["Id"], (string)data["Code"]);
        }

        // The staff send an order to D365.
        private async Task Push(Guid id) => Assert.Equal(1, (int)(await (await _host.Admin()).Post(So + "CreateSaleOrderOnD365", new { Id = id }))["Status"]);

        /// <summary>
        /// Posts an invoice dated today for the order through the given client. Callers either take
        /// Data from the result or ignore it.
        /// </summary>
        private static Task<JToken> Invoice(Api api, Guid id) => api.Post(So + "CreateInvoiceForSO", new { SaleOrderId = id, InvoiceDate = DateTime.Today, InvoiceReason = "Services" });

        /// <summary>
        /// A null date falls back to today. The method value goes through unchanged, so it is Cash
        /// or Ewallet.
        /// </summary>
        private static Task<JToken> Receipt(Api api, Guid id, decimal amount, int method, DateTime? date = null) =>
            api.Post(So + "CreateReceipt", new { SaleOrderId = id, Amount = amount, PaymentMethod = method, ReceiptDate = date ?? DateTime.Today });

        private Guid StatusOf(Guid id)
        {
            // A new context reads the status as committed by the previous request.
            using var db = _host.Database.NewContext();
            return db.Set<DoSaleOrder>().Single(x => x.Id == id).StatusId;
        }

        /// <summary>
        /// The stubs' record of what D365 received; its SalesOrders and Receipts arrays are queried
        /// below.
        /// </summary>
        private async Task<JObject> State() => JObject.Parse(await _host.Stubs.CreateClient().GetStringAsync("d365/state"));

        private static List<MimeMessage> Mails(string code, string email)
        {
            var folder = "/tmp/selvorio-mail/new";
            // Scans the folder once, without waiting, and keeps messages whose subject contains
            // the order code and whose recipients include the address. A missing folder gives an
            // empty list.
            return !Directory.Exists(folder) ? new List<MimeMessage>() : Directory.GetFiles(folder).Select(f => MimeMessage.Load(f))
                .Where(m => m.Subject?.Contains(code) == true && m.To.Mailboxes.Any(x => x.Address == email)).ToList();
        }

        [Fact]
        public async Task StaffSendAnOrderToD365ForItsSaleIdAndPricesAndARefusedOneStaysOff()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await Customer();
            var order = await Order(external, customerId, push: false);
            // The customer cannot push its own order; only staff get past CreateSaleOrderOnD365.
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "CreateSaleOrderOnD365", new { order.Id }));
            await Push(order.Id);
            var read = (await admin.Get(So + "GetById/" + order.Id))["Data"];
            var line = read["DoSaleOrderDetailLines"].Single();
            // After the push the portal holds the SalesId that D365 gave the order, matched by
            // WebDocument (the portal code). It also holds D365's prices: 500,000 a unit and
            // 1,000,000 for two, before the 10% that makes the 1,100,000 total.
            Assert.Equal(((string)(await State())["SalesOrders"].Single(s => (string)s["WebDocument"] == order.Code)["SalesId"], 500000m, 1000000m),
                ((string)read["SaleId"], (decimal)line["UnitPrice"], (decimal)line["TotalAmount"]));

            using (var db = _host.Database.NewContext())
            {
                // An item known only to the portal, so D365 refuses any order that carries it.
                db.Add(new DoProductItem { Id = Guid.NewGuid(), ItemNumber = "NOT_ON_D365", ProductDescription = "Unknown to D365", SalesUnit = "Cont", SalesTaxItemGroupCode = "VAT10" });
                db.SaveChanges();
            }
            var unknown = await Order(external, customerId, push: false, item: "NOT_ON_D365");
            var refused = await admin.Post(So + "CreateSaleOrderOnD365", new { unknown.Id });
            // The refusal comes back as Status 3 with D365's message as the only entry.
            Assert.Equal((3, "Item 'NOT_ON_D365' does not exist."), ((int)refused["Status"], (string)refused["Messages"].Single()));
            // The refused order keeps no SaleId, and the stubs hold nothing with its code.
            Assert.Equal(JTokenType.Null, (await admin.Get(So + "GetById/" + unknown.Id))["Data"]["SaleId"].Type);
            Assert.DoesNotContain(unknown.Code, (await State()).ToString());
        }

        [Fact]
        public async Task AnInvoiceRefusedByD365IsCreatedAgainAndListedWithItsEInvoiceLinkAndMail()
        {
            var admin = await _host.Admin();
            var (external, customerId, email) = await Customer();
            // A second external user with its own customer, used to show that another customer's
            // invoices are not readable.
            var other = (await _host.NewExternalUser()).Api;
            // first is invoiced before it is pushed; second is pushed at once.
            var first = await Order(external, customerId, push: false);
            var second = await Order(external, customerId);

            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "CreateInvoiceForSO", new { SaleOrderId = second.Id }));
            // Invoicing the unpushed order still creates a portal invoice, but it is marked as not
            // created on D365 and the order stays at status code 1.
            var refused = (await Invoice(admin, first.Id))["Data"];
            Assert.Equal((false, StatusId(1)), ((bool)refused["IsCreatedOnD365"], StatusOf(first.Id)));
            Assert.Matches(@"^INV\d{9}$", (string)refused["InvoiceNo"]);
            // Re-creating before the order is on D365 is refused with Status 2. After Push the
            // same call succeeds with Status 1.
            Assert.Equal(2, (int)(await admin.Post(So + "ReCreateInvoiceOnD365", new { Id = refused["Id"] }))["Status"]);
            await Push(first.Id);
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "ReCreateInvoiceOnD365", new { Id = refused["Id"] }));
            Assert.Equal(1, (int)(await admin.Post(So + "ReCreateInvoiceOnD365", new { Id = refused["Id"] }))["Status"]);
            var created = (await Invoice(admin, second.Id))["Data"];
            // The pushed order's invoice is created on D365 straight away, for the full 1,100,000.
            Assert.Equal((true, 1100000m), ((bool)created["IsCreatedOnD365"], (decimal)created["Amount"]));
            // Both orders reach status code 9; the first gets there only through the re-create.
            Assert.Equal((StatusId(9), StatusId(9)), (StatusOf(first.Id), StatusOf(second.Id)));

            foreach (var order in new[] { first, second })
            {
                // Single proves each order lists exactly one invoice to its owner, so the
                // re-create did not add a second one.
                var invoice = (await external.Get(So + "GetInvoices?saleOrderId=" + order.Id))["Data"].Single();
                Assert.Equal(("Invoice Co", 1100000m, true), ((string)invoice["CompanyName"], (decimal)invoice["InvoiceAmount"], (bool)invoice["IsCreatedOnD365"]));
                var link = (string)invoice["PDFFile"];
                // The PDF link points at the stubs' e-invoice route for the invoice id. Fetching
                // its path returns a page that contains the EInvoiceNum.
                Assert.EndsWith("/d365/einvoice/" + invoice["InvoiceId"], link);
                Assert.Contains((string)invoice["EInvoiceNum"], await _host.Stubs.CreateClient().GetStringAsync(new Uri(link).PathAndQuery));
                // Status 6 is what another customer's user gets for an order that is not theirs.
                Assert.Equal(6, (int)(await other.Get(So + "GetInvoices?saleOrderId=" + order.Id))["Status"]);
                // Exactly one invoice mail per order reaches the customer. It carries the same
                // link and embeds a PNG under content id SOBarcode.
                var mail = Mails(order.Code, email).Single(m => m.Subject.Contains("hóa đơn"));
                Assert.Contains($"href=\"{link}\"", mail.HtmlBody);
                Assert.Contains(mail.BodyParts, p => p.ContentId == "SOBarcode" && p.ContentType.MimeType == "image/png");
            }
            using var db = _host.Database.NewContext();
            // The re-created invoice's row also keeps the e-invoice file URL.
            Assert.NotNull(db.Set<DoSaleOrderInvoice>().Single(x => x.SaleOrderId == first.Id).EinvoiceFileUrl);
            // The order's system log records the invoice creation.
            var log = await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={first.Id}&type=SALEORDER");
            Assert.Contains(log, l => ((string)l["Content"]).Contains("đã tạo hóa đơn"));
        }

        [Fact]
        public async Task ReceiptsOfBothMethodsAreBookedAndTheOrderTurnsPaidOnlyWhenCovered()
        {
            var admin = await _host.Admin();
            var (external, customerId, email) = await Customer();
            // paid is pushed and invoiced. unpaid is pushed but never invoiced, and is created by
            // the admin for the same customer.
            var paid = await Order(external, customerId);
            var unpaid = await Order(admin, customerId);
            await Invoice(admin, paid.Id);

            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "CreateReceipt", new { SaleOrderId = paid.Id, Amount = 1m }));
            var cashDay = DateTime.Today.AddDays(-3);
            // 400,000 of the 1,100,000 total leaves the order at code 9.
            var cash = (await Receipt(admin, paid.Id, 400000m, Cash, cashDay))["Data"];
            Assert.True((bool)cash["IsCreatedOnD365"]);
            Assert.Equal(StatusId(9), StatusOf(paid.Id));
            // A further 700,000 brings the receipts to 400,000 + 700,000 = 1,100,000, the full
            // total, and the order moves to code 8.
            var online = (await Receipt(admin, paid.Id, 700000m, Ewallet, cashDay))["Data"];
            Assert.True((bool)online["IsCreatedOnD365"]);
            Assert.Equal(StatusId(8), StatusOf(paid.Id));
            // A part payment on an order with no invoice keeps it at code 1.
            await Receipt(admin, unpaid.Id, 100000m, Cash);
            Assert.Equal(StatusId(1), StatusOf(unpaid.Id));

            // Picks this test's two receipts from everything the stubs have recorded, in the order
            // they were booked.
            var booked = (await State())["Receipts"].Where(r => (string)r["WebPortalVoucher"] == (string)cash["ReceiptCode"] || (string)r["WebPortalVoucher"] == (string)online["ReceiptCode"]).ToList();
            // Cash books as TM on CASH with the date that was sent. The e-wallet receipt books as
            // CK on BANK-ONLINE dated today, even though cashDay was sent. Both carry INV-ACC, the
            // invoice information's account.
            Assert.Equal(new[] { ("TM", "CASH", cashDay.ToString("dd/MM/yyyy"), "INV-ACC"), ("CK", "BANK-ONLINE", DateTime.Today.ToString("dd/MM/yyyy"), "INV-ACC") },
                booked.Select(r => ((string)r["Paymethod"], (string)r["BankAccountId"], (string)r["Date"], (string)r["CustomerAccount"])));
            // Each booking gets a JNL- journal number and an exchange rate of 1.
            Assert.All(booked, r => Assert.StartsWith("JNL-", (string)r["JournalNum"]));
            Assert.All(booked, r => Assert.Equal(1m, (decimal)r["ExchangeRate"]));
            // The receipt code is the D365 SalesId followed by -RC.
            Assert.StartsWith((string)booked[0]["SalesId"] + "-RC", (string)cash["ReceiptCode"]);
            // Only the order whose receipts cover its total gets a payment mail.
            var paidMail = Mails(paid.Code, email).Single(m => m.Subject.Contains("thanh toán"));
            Assert.Contains(paidMail.BodyParts, p => p.ContentId == "SOBarcode");
            Assert.DoesNotContain(Mails(unpaid.Code, email), m => m.Subject.Contains("thanh toán"));
        }

        [Fact]
        public async Task AReceiptRefusedByD365IsBookedAgainWithItsMethodAndDate()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await Customer();
            var order = await Order(external, customerId, push: false);
            var day = DateTime.Today.AddDays(-1);
            // The order is not on D365 yet, so the receipt is stored but refused there. The
            // order's status still moves to code 8, with the full 1,100,000 covered.
            var refused = (await Receipt(admin, order.Id, 1100000m, Cash, day))["Data"];
            Assert.False((bool)refused["IsCreatedOnD365"]);
            Assert.Equal(StatusId(8), StatusOf(order.Id));
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "ReCreateReceiptOnD365", new { Id = refused["Id"] }));

            await Push(order.Id);
            // After Push the re-create books the stored receipt, keeping the cash method and
            // yesterday's date rather than today's.
            var again = (await admin.Post(So + "ReCreateReceiptOnD365", new { Id = refused["Id"] }))["Data"];
            Assert.True((bool)again["IsCreatedOnD365"]);
            var booked = (await State())["Receipts"].Single(r => (string)r["WebPortalVoucher"] == (string)refused["ReceiptCode"]);
            Assert.Equal(("TM", "CASH", day.ToString("dd/MM/yyyy")), ((string)booked["Paymethod"], (string)booked["BankAccountId"], (string)booked["Date"]));
            // The pushed order's header uses the invoice information's account as CustAccount.
            Assert.Equal("INV-ACC", (string)(await State())["SalesOrders"].Single(s => (string)s["WebDocument"] == order.Code)["Header"]["CustAccount"]);
        }

        [Fact]
        public async Task ACreditNoteIsCreatedOnD365AndListedWithItsEInvoiceLink()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await Customer();
            var other = (await _host.NewExternalUser()).Api;
            var invoiced = await Order(external, customerId);
            var notInvoiced = await Order(external, customerId);
            await Invoice(admin, invoiced.Id);

            // Credits one of the two containers: 500,000 net, 550,000 with tax. ProductId is a
            // fresh GUID here.
            var lines = new[] { new { ItemNumber = "LOLO20F", ProductId = Guid.NewGuid(), Quantity = 1m, UnitPrice = 500000m, NetAmount = 500000m, TotalAmount = 550000m } };
            var note = new { SaleOrderId = invoiced.Id, Code = "CN" + Key(), Reason = "One container not lifted", DoSaleOrderDetail = lines };
            // Only staff may create a credit note.
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "CreateCreditNote", note));
            var created = await admin.Post(So + "CreateCreditNote", note);
            Assert.Equal(1, (int)created["Status"]);
            // The credit note comes back with a D365 invoice id beginning with INV-.
            Assert.StartsWith("INV-", (string)created["Data"]["InvoiceId"]);
            // An order that was never invoiced cannot be credited: Status 3.
            var refused = await admin.Post(So + "CreateCreditNote", new { SaleOrderId = notInvoiced.Id, Reason = "Nothing invoiced" });
            Assert.Equal(3, (int)refused["Status"]);

            var listed = (await external.Get(So + "GetCreditNotes?saleOrderId=" + invoiced.Id))["Data"].Single();
            // The listed credit note is numbered by that invoice id and shows -1,100,000, the
            // negated order total rather than the 550,000 line, along with the invoice
            // information's company name.
            Assert.Equal(((string)created["Data"]["InvoiceId"], -1100000m, "Invoice Co"), ((string)listed["CreditNoteNumber"], (decimal)listed["InvoiceAmount"], (string)listed["CompanyName"]));
            // Like invoices, the credit note links to the stubs' e-invoice route and has an
            // e-invoice number.
            Assert.EndsWith("/d365/einvoice/" + listed["CreditNoteNumber"], (string)listed["PDFFile"]);
            Assert.False(string.IsNullOrEmpty((string)listed["EInvoiceNum"]));
            Assert.Equal(6, (int)(await other.Get(So + "GetCreditNotes?saleOrderId=" + invoiced.Id))["Status"]);
            // The uninvoiced order lists no credit notes even to the admin.
            Assert.Empty((await admin.Get(So + "GetCreditNotes?saleOrderId=" + notInvoiced.Id))["Data"]);
            // The order now has two invoices (its own and the credit note's), both listed.
            Assert.Equal(2, (await admin.Get(So + "GetInvoices?saleOrderId=" + invoiced.Id))["Data"].Count(i => (string)i["PDFFile"] != null));
            using var db = _host.Database.NewContext();
            // The credited quantity, one, is stored on the credit note's detail row.
            Assert.Equal(1m, db.Set<DoSaleOrderCreditNoteDetail>().Single(x => x.CreditNote.SaleOrderId == invoiced.Id).Quantity);
        }
    }
}
