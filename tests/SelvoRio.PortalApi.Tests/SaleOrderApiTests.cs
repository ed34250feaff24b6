/*
 * Drives api/SaleOrderApi as admin and as external users of customers each test creates. Helpers
 * seed product items straight into the database and build a full order through Insert. StatusOf
 * reads an order's status from the database, GiveAccount sets a customer account so the order can
 * be pushed to the stub host, and MailsAbout reads the kept mails. Status and service ids are
 * built from their numbers by fixed Guid patterns. All "portal" tests share one database, so
 * assertions that count orders, mails or report rows depend on unique keys, addresses and the
 * choice of service.
 */
using System.Net;
using Hangfire;
using Hangfire.Storage;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HangFire.Jobs;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    // Sale orders through api/SaleOrderApi, on the seeded services and on customers and product items each test makes:
    // staff (admin) and external users of the customers, the D365 stand-in in-process, mails read back
    // from the SMTP server's Maildir (.ci/smtp).
    [Collection("portal")]
    public class SaleOrderApiTests
    {
        // The seeded SOStatus values: Code = the Status enum value.
        private const int New = 1, Verified = 2, RequestInfo = 3, Paid = 8, Cancelling = 11, Cancelled = 12;
        /// <summary>
        /// The route prefix of every sale-order call in these tests.
        /// </summary>
        private const string So = "api/SaleOrderApi/";
        private readonly PortalHost _host;

        public SaleOrderApiTests(PortalHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Example: Cancelled (12) gives 00000000-0000-0000-0007-000000000012, the same id
        /// RefundRequestApiTests hard-codes.
        /// </summary>
        private static Guid StatusId(int code) => new($"00000000-0000-0000-0007-{code:D12}");

        /// <summary>
        /// Eight hex digits of a new Guid, used for unique codes, addresses and names.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        // The seeded services: USC needs approval, UEC, REC, SSR and FSR do not.
        private static Guid Service(int n) => new($"00000000-0000-0000-000e-{n:D12}");

        /// <summary>
        /// Services 1, 3, 4, 7 and 9 built by Service(n). Usc, for example, is
        /// 00000000-0000-0000-000e-000000000001.
        /// </summary>
        private static readonly Guid Usc = Service(1), Uec = Service(3), Rec = Service(4), Ssr = Service(7), Fsr = Service(9);

        // The portal's product items of these numbers, added where missing.
        private Dictionary<string, Guid> ProductItems(params string[] itemNumbers)
        {
            using var db = _host.Database.NewContext();
            // Each number is checked against the database before it is added, so repeated calls
            // across tests reuse the existing item.
            foreach (var number in itemNumbers.Where(n => !db.Set<DoProductItem>().Any(p => p.ItemNumber == n)))
                db.Add(new DoProductItem { Id = Guid.NewGuid(), ItemNumber = number, ProductDescription = "Item " + number, SalesUnit = "Cont", SalesTaxItemGroupCode = "VAT10" });
            db.SaveChanges();
            // Materialised before GroupBy, and grouped so that two rows with one item number still
            // give one dictionary entry (the first id).
            return db.Set<DoProductItem>().Where(p => itemNumbers.Contains(p.ItemNumber)).ToList().GroupBy(p => p.ItemNumber).ToDictionary(g => g.Key, g => g.First().Id);
        }

        // A sale order of one service with a receiving registration (B/L, start date, ISO quantities 2 and 3) and its lines.
        private async Task<JToken> NewSaleOrder(Api api, Guid customerId, Guid serviceId, DateTime start, decimal total = 1000000m, params string[] items)
        {
            // With no items given, the order gets a single LOLO20F line.
            var products = ProductItems(items.Length == 0 ? new[] { "LOLO20F" } : items);
            var result = await api.Post(So + "Insert", new
            {
                CustomerId = customerId,
                TotalAmountIncTax = total,
                DoSaleOrderServices = new[] { new { ServiceId = serviceId } },
                DoSaleOrderDetailLines = products.Select(p => new { ProductId = p.Value, ItemNumber = p.Key, Quantity = 2m, Description = p.Key }),
                DoSaleOrderReceivingShippingContainers = new[] { new { BillOfLadingNumber = "BL" + Key(), EstimatedStartDate = start, DoSaleOrderReceivingShippingContainerDetailIsos = new[] { new { Quantity = 2 }, new { Quantity = 3 } } } },
                DoSaleOrderInvoiceInformations = new[] { new { CompanyName = "Invoice Co", CustomerAccount = "INV-ACC", TaxCode = "TAX1", Address = "Quay 1" } }
            });
            // Insert answers 200 even when it rejects an order, so StatusName is checked as well.
            Assert.Equal("SUCCESS", (string)result["StatusName"]);
            return result["Data"];
        }

        private Guid StatusOf(Guid id)
        {
            using var db = _host.Database.NewContext();
            // Read straight from the database, so status checks do not go through the API's access
            // rules.
            return db.Set<DoSaleOrder>().Single(x => x.Id == id).StatusId;
        }

        // D365 takes an order only for a customer with an account.
        private void GiveAccount(Guid customerId)
        {
            using var db = _host.Database.NewContext();
            // Without an account the order cannot be pushed; the account is unique per call.
            db.Set<DoCustomer>().Single(x => x.Id == customerId).CustomerAccount = "ACC-" + Key();
            db.SaveChanges();
        }

        // The mails the SMTP server kept that were sent to this customer's address about this order.
        private static List<MimeMessage> MailsAbout(string code, string email)
        {
            var folder = "/tmp/selvorio-mail/new";
            // A missing folder gives no mails. A null Subject is skipped through the == true test.
            // Every call rereads the folder, so counts include all mails kept so far.
            return !Directory.Exists(folder) ? new List<MimeMessage>() : Directory.GetFiles(folder).Select(f => MimeMessage.Load(f))
                .Where(m => m.Subject?.Contains(code) == true && m.To.Mailboxes.Any(x => x.Address == email)).ToList();
        }

        private async Task<JToken> Setting(Api api, Guid id) => (await api.Get(So + "SettingSaleOrder?saleOrderId=" + id))["Data"];

        [Fact]
        public async Task OrdersAreCreatedReadListedAndDeletedOnD365Too()
        {
            var admin = await _host.Admin();
            var email = Key() + "@example.com";
            var (external, customerId, _) = await _host.NewExternalUser(email);
            // A user of a second customer, used only to check that the first customer's order is
            // refused to it.
            var other = (await _host.NewExternalUser()).Api;
            var start = DateTime.Today.AddDays(3);
            // The first order is made by the customer's own user on Usc, and the second by admin
            // on Uec one day later.
            var first = await NewSaleOrder(external, customerId, Usc, start);
            var second = await NewSaleOrder(admin, customerId, Uec, start.AddDays(1));

            string code1 = (string)first["Code"], code2 = (string)second["Code"];
            // Codes are "SO" followed by nine digits, and each order gets its own.
            Assert.Matches(@"^SO\d{9}$", code1);
            Assert.NotEqual(code1, code2);
            // 5 is the sum of the two ISO quantities set up in NewSaleOrder.
            Assert.Equal((start, 5, StatusId(New)), ((DateTime)first["EstimatedStartDate"], (int)first["TotalQuantity"], (Guid)first["StatusId"]));
            Assert.StartsWith("BL", (string)first["BillOfLadingNumber"]);
            // The order the external user made mails the customer once; the admin-made order on
            // Uec sends nothing to that address.
            Assert.Single(MailsAbout(code1, email));
            Assert.Empty(MailsAbout(code2, email));
            var created = await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={first["Id"]}&type=System");
            // One System log entry is written for the creation.
            Assert.Contains("đã tạo SO", (string)created.Single()["Content"]);

            var read = (await external.Get(So + "GetById/" + first["Id"]))["Data"];
            // GetById returns the full graph: one service, one receiving registration with two ISO
            // lines, and one invoice information.
            Assert.Equal((1, 1, 1, 2), (read["DoSaleOrderServices"].Count(), read["DoSaleOrderReceivingShippingContainers"].Count(), read["DoSaleOrderInvoiceInformations"].Count(),
                read["DoSaleOrderReceivingShippingContainers"][0]["DoSaleOrderReceivingShippingContainerDetailIsos"].Count()));
            // Another customer's user gets 200 with envelope Status 6, not the order.
            Assert.Equal(6, (int)(await other.Get(So + "GetById/" + first["Id"]))["Status"]);
            // GetAll answers with a null Data.
            Assert.Equal(JTokenType.Null, (await admin.Get(So + "GetAll"))["Data"].Type);
            // GetServices lists the ten seeded services in the order of their numbers.
            Assert.Equal(Enumerable.Range(1, 10).Select(Service), (await external.Get(So + "GetServices"))["Data"].Select(s => (Guid)s["Id"]));

            // Pushed to D365 by the staff, then deleted here and there.
            GiveAccount(customerId);
            // Pushes the second order to the stub, whose state endpoint then lists its code.
            Assert.Equal(1, (int)(await admin.Post(So + "CreateSaleOrderOnD365", new { Id = second["Id"] }))["Status"]);
            var stubs = _host.Stubs.CreateClient();
            Assert.Contains(code2, await stubs.GetStringAsync("d365/state"));
            // Deleting is a staff step and answers 403 to an external user.
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "Delete", new { Id = second["Id"] }));
            Assert.Equal("SUCCESS", (string)(await admin.Post(So + "Delete", new { Id = second["Id"] }))["StatusName"]);
            // Deleting in the portal also removes the order from the stub's state.
            Assert.DoesNotContain(code2, await stubs.GetStringAsync("d365/state"));

            await admin.Post(So + "Paid", new { RecordId = first["Id"] });
            // Once paid, the order can no longer be deleted; the reply's StatusName is
            // HAS_REFERRENCE.
            Assert.Equal("HAS_REFERRENCE", (string)(await admin.Post(So + "Delete", new { Id = first["Id"] }))["StatusName"]);
        }

        [Fact]
        public async Task AnOrderMovesThroughTheWorkflowWithItsButtonsLogsAndMails()
        {
            var admin = await _host.Admin();
            var email = Key() + "@example.com";
            var (external, customerId, _) = await _host.NewExternalUser(email);
            var order = await NewSaleOrder(external, customerId, Usc, DateTime.Today.AddDays(2));
            Guid id = (Guid)order["Id"];
            string code = (string)order["Code"];

            var staff = await Setting(admin, id);
            // Staff and the order's own user get different buttons and labels for the same New
            // order.
            Assert.Equal(("SO_BUTTON.INTERNAL.VERIFY", "SO_BUTTON.INTERNAL.CANCEL"), ((string)staff["BtnVerify"]["Label"], (string)staff["BtnRequestCancel"]["Label"]));
            var own = await Setting(external, id);
            Assert.Equal(("SO_BUTTON.EXTERNAL.CANCEL", false), ((string)own["BtnRequestCancel"]["Label"], (bool)own["showPayment"]));

            await admin.Post(So + "RequestInfo", new { RecordId = id, RequestDetails = "Seal numbers?" });
            // A second RequestInfo while info is already asked for is checked by the single
            // history entry read below.
            await admin.Post(So + "RequestInfo", new { RecordId = id, RequestDetails = "Again" });
            Assert.Equal(StatusId(RequestInfo), StatusOf(id));
            await external.Post(So + "CompleteRequestInfo", new { RecordId = id });
            var read = (await admin.Get(So + "GetById/" + id))["Data"];
            // CompleteRequestInfo by the customer returns the order to New and marks its one
            // history entry completed.
            Assert.Equal((StatusId(New), true), ((Guid)read["StatusId"], (bool)read["DoSaleOrderRequestInfoHistories"].Single()["IsCompleted"]));

            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "Verify", new { RecordId = id }));
            await admin.Post(So + "Verify", new { RecordId = id });
            Assert.Equal(StatusId(Verified), StatusOf(id));
            // After Verify, staff are offered invoice creation and the customer a cancel request.
            Assert.Equal("SO_BUTTON.INTERNAL.CREATE_INVOICE", (string)(await Setting(admin, id))["BtnCreateInvoice"]["Label"]);
            Assert.Equal("SO_BUTTON.EXTERNAL.REQUEST_CANCEL", (string)(await Setting(external, id))["BtnRequestCancel"]["Label"]);

            await admin.Post(So + "Paid", new { RecordId = id });
            Assert.Equal(StatusId(Paid), StatusOf(id));
            // Only a paid order shows the payment part to staff.
            Assert.True((bool)(await Setting(admin, id))["showPayment"]);
            using (var db = _host.Database.NewContext())
            {
                // A receipt of 300 written directly. After the cancellation is approved it becomes
                // the order's RefundRequestAmount.
                db.Add(new DoSaleOrderReceiption { Id = Guid.NewGuid(), SaleOrderId = id, ReceiptCode = "RC" + Key(), Amount = 300m, PaymentMethod = 2, ReceiptDate = DateTime.Now });
                db.SaveChanges();
            }

            // Asking to cancel a paid order moves it to Cancelling, where it waits for staff.
            await external.Post(So + "RequestCancel", new { RecordId = id, Reason = "Vessel left" });
            Assert.Equal(StatusId(Cancelling), StatusOf(id));
            staff = await Setting(admin, id);
            Assert.Equal(("SO_BUTTON.INTERNAL.APPROVE", "SO_BUTTON.INTERNAL.REJECT"), ((string)staff["BtnApprove"]["Label"], (string)staff["BtnReject"]["Label"]));
            await admin.Post(So + "Reject", new { RecordId = id, Reason = "Already loaded" });
            // Rejecting the cancellation returns the order to Paid, so it can be asked again.
            Assert.Equal(StatusId(Paid), StatusOf(id));
            await external.Post(So + "RequestCancel", new { RecordId = id, Reason = "Vessel left" });
            await admin.Post(So + "Approve", new { RecordId = id });
            read = (await admin.Get(So + "GetById/" + id))["Data"];
            // Approving the cancellation of a paid order sets the refund flags that
            // RefundRequestApiTests writes directly.
            Assert.Equal((StatusId(Cancelled), true, 300m), ((Guid)read["StatusId"], (bool)read["IsNeedCreateRefundRequest"], (decimal)read["RefundRequestAmount"]));

            var log = await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={id}&type=SALEORDER");
            // Eight SALEORDER entries for this order's steps, the last carrying the cancelled
            // state's text.
            Assert.Equal(8, log.Count());
            Assert.Equal("Đã hủy", (string)log.Last()["State"]);
            var subjects = MailsAbout(code, email).Select(m => m.Subject).ToList();
            // Four mails to the customer mention this order's code. The checks match them by
            // subject phrases the portal writes.
            Assert.Equal(4, subjects.Count);
            Assert.Contains(subjects, s => s.Contains("xác nhận"));
            Assert.Contains(subjects, s => s.Contains("từ chối"));
            var paidMail = MailsAbout(code, email).Single(m => m.Subject.Contains("thanh toán"));
            // The payment mail embeds a body part whose Content-Id is SOBarcode.
            Assert.Contains(paidMail.BodyParts, p => p.ContentId == "SOBarcode");

            // An unpaid order is cancelled at once.
            var unpaid = await NewSaleOrder(external, customerId, Uec, DateTime.Today.AddDays(2));
            // Unlike the paid order above, an order never paid goes straight to Cancelled with no
            // staff step.
            await external.Post(So + "RequestCancel", new { RecordId = unpaid["Id"], Reason = "No longer needed" });
            Assert.Equal(StatusId(Cancelled), StatusOf((Guid)unpaid["Id"]));
        }

        [Fact]
        public async Task SeveralNewOrdersAreVerifiedOrAskedForInformationAtOnce()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await _host.NewExternalUser();
            var orders = new List<Guid>();
            // Four orders on Usc and one on Uec; orders[3] is then paid.
            for (var i = 0; i < 4; i++)
                orders.Add((Guid)(await NewSaleOrder(external, customerId, Usc, DateTime.Today.AddDays(1)))["Id"]);
            var noApproval = (Guid)(await NewSaleOrder(external, customerId, Uec, DateTime.Today.AddDays(1)))["Id"];
            await admin.Post(So + "Paid", new { RecordId = orders[3] });

            // Expected result, traced: orders[0] and orders[1] become Verified and orders[3] stays
            // Paid. noApproval is not verified and stays New, so the next call can move it.
            await admin.Post(So + "VerifyMultiple", new { RecordIds = new[] { orders[0], orders[1], orders[3], noApproval } });
            // Asking for info on orders[2] and noApproval moves them to RequestInfo, while the
            // paid orders[3] is left alone. The external user is allowed this call.
            await external.Post(So + "RequestInfoMultiple", new { RecordIds = new[] { orders[2], orders[3], noApproval }, RequestDetails = "Container list" });
            var statuses = new List<Guid>();
            foreach (var id in orders.Append(noApproval))
                statuses.Add(StatusOf(id));
            Assert.Equal(new[] { Verified, Verified, RequestInfo, Paid, RequestInfo }.Select(StatusId), statuses);
        }

        [Fact]
        public async Task InvoiceInformationAccountsAndBillOfLadingNumbersAreKept()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await _host.NewExternalUser();
            var k = Key();
            // The customer's own invoice account. The external user lists it with no id, and staff
            // list it by customer id.
            await external.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = customerId, CompanyName = "Own " + k, TaxCode = "OWN" + k });
            Assert.Equal("Own " + k, (string)(await external.Get(So + "GetCustomerInvoiceAccounts"))["Data"].Single()["CompanyName"]);
            Assert.Equal("OWN" + k, (string)(await admin.Get(So + "GetCustomerInvoiceAccounts/" + customerId))["Data"].Single()["TaxCode"]);

            var order = await NewSaleOrder(external, customerId, Uec, DateTime.Today.AddDays(1));
            var info = order["DoSaleOrderInvoiceInformations"][0];
            info["CompanyName"] = "Own " + k;
            // The navigation back to the order is cleared, so only the invoice information itself
            // is posted back.
            info["SaleOrder"] = null;
            // The endpoint takes an array of invoice informations and saves the changed company
            // name.
            Assert.Equal("SUCCESS", (string)(await external.Post(So + "UpdateSaleOrderInvoiceInformations", new[] { info }))["StatusName"]);
            Assert.Equal("Own " + k, (string)(await admin.Get(So + "GetById/" + order["Id"]))["Data"]["DoSaleOrderInvoiceInformations"][0]["CompanyName"]);

            // An order without numbers takes them from all its registrations, forklift and unloading-empty included.
            var bare = new DoSaleOrder { Id = Guid.NewGuid(), CustomerId = customerId, Code = "SO-" + k, StatusId = StatusId(New), CreatedDate = DateTime.Now };
            // The bare order has no numbers of its own. Only its forklift registration carries a
            // booking number.
            bare.DoSaleOrderForkliftServiceRegistrations.Add(new DoSaleOrderForkliftServiceRegistration { Id = Guid.NewGuid(), BillOfLadingNumber = "FBL" + k, BookingNumber = "FBK" + k });
            bare.DoSaleOrderUnloadingEmptyContainers.Add(new DoSaleOrderUnloadingEmptyContainer { Id = Guid.NewGuid(), BillOfLadingNumber = "UBL" + k });
            using (var db = _host.Database.NewContext())
            {
                db.Add(bare);
                db.SaveChanges();
            }
            // Called with an empty JSON body; it fills in missing numbers on every order and
            // reports success in the first message.
            Assert.StartsWith("Already updated success", (string)(await admin.Post(So + "UpdateBillOfLadingNumberAndBookingNumber"))["Messages"][0]);
            var repaired = (await admin.Get(So + "GetById/" + bare.Id))["Data"];
            // Bill-of-lading numbers are joined with ", " (forklift first, then unloading-empty),
            // and the booking number comes from the forklift registration.
            Assert.Equal(($"FBL{k}, UBL{k}", "FBK" + k), ((string)repaired["BillOfLadingNumber"], (string)repaired["BookingNumber"]));
        }

        [Fact]
        public async Task DashboardReportsAndExportsShowTheOrders()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await _host.NewExternalUser();
            var service = Rec; // ordered by no other test: the reports list this test's orders alone
            var start = DateTime.Today.AddDays(5);
            // The new order has two items and a total of 1100000; the paid order has one item and
            // 2200000.
            var newOrder = await NewSaleOrder(external, customerId, service, start, 1100000m, "LOLO20E", "LOLO40E");
            var paidOrder = await NewSaleOrder(external, customerId, service, start, 2200000m, "LOLO20E");
            await admin.Post(So + "Paid", new { RecordId = paidOrder["Id"] });
            GiveAccount(customerId);
            // Only the new order is pushed, after the account is set.
            await admin.Post(So + "CreateSaleOrderOnD365", new { Id = newOrder["Id"] });

            // The orders were created today, so a range of today to tomorrow catches both by
            // creation date.
            var range = new { FromDate = DateTime.Today, ToDate = DateTime.Today.AddDays(1) };
            var dashboard = (await external.Post(So + "GetDashboard", range))["Data"];
            // Two orders, one New and one Paid; total sales are 1100000 + 2200000 = 3300000.
            Assert.Equal((2, 1, 1, 3300000m), ((int)dashboard["TotalSO"], (int)dashboard["SONew"], (int)dashboard["SOPaid"], (decimal)dashboard["TotalSales"]));
            Assert.Equal((string)newOrder["Code"], (string)dashboard["TopNewSOs"].Single()["Code"]);
            // Admin sees orders of all customers, so only a lower bound holds.
            Assert.True((int)(await admin.Post(So + "GetDashboard", range))["Data"]["TotalSO"] >= 2);

            // The report is filtered on the estimated start date, here the one day both orders
            // begin.
            var reportRange = new { FromDate = start, ToDate = start, ServiceIds = new[] { service } };
            var report = (await external.Post(So + "GetSOReport", reportRange))["Data"];
            // The paid order is listed before the new one, and each shows quantity 5 from its two
            // ISO lines.
            Assert.Equal(new[] { ((string)paidOrder["Code"], "Đã thanh toán", 5), ((string)newOrder["Code"], "Mới tạo", 5) },
                report.Select(r => ((string)r["SoNumber"], (string)r["Status"], (int)r["Quantity"])));
            // Statuses takes the status codes; Paid is 8.
            var paidOnly = (await admin.Post(So + "GetSOReport", new { FromDate = start, ToDate = start, ServiceIds = new[] { service }, Statuses = new[] { Paid } }))["Data"];
            Assert.Equal((string)paidOrder["Code"], (string)paidOnly.Single()["SoNumber"]);

            var lines = (await admin.Post(So + "GetSOLineReport", new { range.FromDate, range.ToDate, ServiceIds = new[] { service } }))["Data"];
            // Three lines: LOLO20E and LOLO40E of the new order, plus LOLO20E of the paid one.
            Assert.Equal(3, lines.Count());
            var priced = lines.Single(l => (string)l["SoNumber"] == (string)newOrder["Code"] && (string)l["ItemNumber"] == "LOLO40E");
            // Lines are numbered from "1". The LOLO40E line has quantity 2 at 450000, so Amount =
            // 2 × 450000 = 900000.
            Assert.Equal(("1", 2m, 450000m, 900000m, "Mới tạo"), ((string)lines[0]["No"], (decimal)priced["Quantity"], (decimal)priced["SalesPrice"], (decimal)priced["Amount"], (string)priced["Status"]));

            var columns = new[] { new { Name = "SoNumber", DisplayName = "SO", Type = "string" }, new { Name = "Amount", DisplayName = "Amount", Type = "decimal" } };
            // The export answers with a relative path to a temporary workbook; the columns and
            // their headers come from DynamicColumns.
            var reportFile = (string)(await external.Post(So + "ExportSOReport", new { reportRange.FromDate, reportRange.ToDate, reportRange.ServiceIds, DynamicColumns = columns }))["Data"];
            var lineFile = (string)(await admin.Post(So + "ExportSOLineReport", new { range.FromDate, range.ToDate, ServiceIds = new[] { service }, DynamicColumns = columns }))["Data"];
            // Two report rows and three line rows; with the header row on top, the sheet ends at
            // row rows + 1.
            foreach (var (file, rows) in new[] { (reportFile, 2), (lineFile, 3) })
            {
                Assert.StartsWith("files/tmpfiles/", file);
                // The workbook is fetched from the portal with an unauthenticated client.
                using var package = new ExcelPackage(new MemoryStream(await _host.Factory.CreateClient().GetByteArrayAsync(file)));
                var sheet = package.Workbook.Worksheets.First();
                Assert.Equal(("SO", "Amount", rows + 1), ((string)sheet.Cells[1, 1].Value, (string)sheet.Cells[1, 2].Value, sheet.Dimension.End.Row));
                // The column declared decimal gets a two-decimal thousands format.
                Assert.Equal("#,##0.00", sheet.Cells[2, 2].Style.Numberformat.Format);
            }
        }

        [Fact]
        public async Task DetailLinesAreWorkedOutFromTheContainers()
        {
            var external = (await _host.NewExternalUser()).Api;
            // Every item number the expected lines use must exist, so each line's ProductId can be
            // checked against this map.
            var products = ProductItems("LOLO20F", "LOLO_20RF", "LOLO_40RF", "LOLO45F", "PLUG20", "UNPLUG20", "ELECTRIC20", "PLUG40", "UNPLUG40", "ELECTRIC40", "LOLO_45RF_NE",
                "SC_LOLO20F_OOG2", "SC_LOLO40F_OOG1", "SC_LOLO40F_OOG", "SC_LOLO45RF_DG", "SC_LOLO20F_DG", "LOLO20E", "LOLO40E", "CONT_EQUIPMENTRENT", "SEALCHECK", "EXTRAMV20", "EXTRAMV40");
            async Task<Dictionary<string, decimal>> Lines(object request)
            {
                var lines = (await external.Post(So + "AutoAddDetailLines", request))["Data"];
                Assert.All(lines, l => Assert.Equal(products[(string)l["ItemNumber"]], (Guid)l["ProductId"]));
                // ToDictionary would throw on a repeated item number, so each item must come back
                // on one line with its summed quantity.
                return lines.ToDictionary(l => (string)l["ItemNumber"], l => (decimal)l["Quantity"]);
            }

            // Traced: 20GP 2 + 3 gives LOLO20F 5. Plugged reefers give plug, unplug and electric
            // lines, with the hours (10.5 and 4) as the electric quantity; the unplugged 45RF
            // gives LOLO_45RF_NE. The four out-of-gauge entries give three lines. The four
            // dangerous-goods entries give SC_LOLO20F_DG 2 and SC_LOLO45RF_DG 1.
            var usc = await Lines(new
            {
                ServiceId = Usc,
                ISODetails = new[] { new { ISOName = "20GP", Quantity = 2 }, new { ISOName = "20RF", Quantity = 1 }, new { ISOName = "40RH", Quantity = 1 }, new { ISOName = "45GP", Quantity = 1 }, new { ISOName = "20GP", Quantity = 3 } },
                ColdContainerDetails = new[] { new { ISOName = "20RF", Duration = 10.5m, IsPlugIn = true }, new { ISOName = "40RH", Duration = 4m, IsPlugIn = true }, new { ISOName = "45RF", Duration = 0m, IsPlugIn = false } },
                OutOfGaugeDetails = new[] { new { ISOName = "20FR", Long = 200m, Wide = 100m, Height = 250m }, new { ISOName = "40HT", Long = 300m, Wide = 350m, Height = 50m }, new { ISOName = "40OT", Long = 100m, Wide = 100m, Height = 50m }, new { ISOName = "22GP", Long = 100m, Wide = 100m, Height = 50m } },
                DangerousOfGoodDetails = new[] { new { ISOName = "45RF" }, new { ISOName = "20GP" }, new { ISOName = "20GP" }, new { ISOName = "L5XX" } }
            });
            Assert.Equal(new Dictionary<string, decimal>
            {
                ["LOLO20F"] = 5, ["LOLO_20RF"] = 1, ["LOLO_40RF"] = 1, ["LOLO45F"] = 1, ["PLUG20"] = 1, ["UNPLUG20"] = 1, ["PLUG40"] = 1, ["UNPLUG40"] = 1,
                ["ELECTRIC20"] = 10.5m, ["ELECTRIC40"] = 4, ["LOLO_45RF_NE"] = 1, ["SC_LOLO20F_OOG2"] = 1, ["SC_LOLO40F_OOG1"] = 1, ["SC_LOLO40F_OOG"] = 1,
                ["SC_LOLO45RF_DG"] = 1, ["SC_LOLO20F_DG"] = 2
            }, usc);

            // Under Uec the 20' entries sum to LOLO20E 5 (20GP 2 + 20RF 3), and 40HC gives LOLO40E
            // 1.
            Assert.Equal(new Dictionary<string, decimal> { ["LOLO20E"] = 5, ["LOLO40E"] = 1 },
                await Lines(new { ServiceId = Uec, ISODetails = new[] { new { ISOName = "20GP", Quantity = 2 }, new { ISOName = "40HC", Quantity = 1 }, new { ISOName = "20RF", Quantity = 3 } } }));
            // The forklift service gives a single rental line of 6 from 10 hours and quantity 3.
            Assert.Equal(new Dictionary<string, decimal> { ["CONT_EQUIPMENTRENT"] = 6 },
                await Lines(new { ServiceId = Fsr, ForkliftServiceEstimatedHour = 10, ForkliftServiceQuantity = 3 }));
            // Seal service: two extra moves for each container.
            var sealType = (await (await _host.Admin()).Post("api/CoreEnumApi/CreateSealServiceType", new { Code = "2", Name = "Seal check " + Key() }))["Data"];
            // Four containers (3 × 20GP, 1 × 40HC) give SEALCHECK 4, EXTRAMV20 = 3 × 2 = 6 and
            // EXTRAMV40 = 1 × 2 = 2.
            Assert.Equal(new Dictionary<string, decimal> { ["SEALCHECK"] = 4, ["EXTRAMV20"] = 6, ["EXTRAMV40"] = 2 },
                await Lines(new { ServiceId = Ssr, SealServiceTypeId = (Guid)sealType["Id"], ISODetails = new[] { new { ISOName = "20GP", Quantity = 3 }, new { ISOName = "40HC", Quantity = 1 } } }));
        }

        [Fact]
        public async Task TerminalLookupsRefuseAnEmptySearchWithoutConnecting()
        {
            var external = (await _host.NewExternalUser()).Api;
            // Empty search values, an empty body and an empty container number each give an empty
            // list or 0.
            Assert.Empty((await external.Post(So + "SearchContainer", new { SearchValues = Array.Empty<string>(), SearchContainerType = 1 }))["Data"]);
            Assert.Empty((await external.Post(So + "SearchVesselVisit", new { }))["Data"]);
            Assert.Empty((await external.Get(So + "VesselVisitNameAutoComplete?input=ab"))["Data"]);
            Assert.Equal(0d, (double)(await external.Post(So + "CalculateContainerTime", new { ContainerNumber = "", PowerOffTime = DateTime.Now }))["Data"]);
        }

        [Fact]
        public async Task TheHouseKeeperIsScheduledDailyAndCancelsOverdueUnpaidOrders()
        {
            var admin = await _host.Admin();
            var email = Key() + "@example.com";
            var (external, customerId, _) = await _host.NewExternalUser(email);
            // Starting the job is staff-only.
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, So + "StartSaleOrderHouseKeeperJob"));
            await admin.Post(So + "StartSaleOrderHouseKeeperJob");
            using (var connection = JobStorage.Current.GetConnection())
                Assert.Equal(Cron.Daily(), connection.GetRecurringJobs().Single(j => j.Id == nameof(SaleOrderHouseKeeperJob)).Cron);
            await admin.Post(So + "StopSaleOrderHouseKeeperJob");
            using (var connection = JobStorage.Current.GetConnection())
                Assert.DoesNotContain(connection.GetRecurringJobs(), j => j.Id == nameof(SaleOrderHouseKeeperJob));

            var service = Uec;
            // Orders starting two days ago, one of them then paid, and one starting today. All are
            // on Uec, so none waits for approval.
            var overdue = await NewSaleOrder(external, customerId, service, DateTime.Today.AddDays(-2));
            var overduePaid = await NewSaleOrder(external, customerId, service, DateTime.Today.AddDays(-2));
            var coming = await NewSaleOrder(external, customerId, service, DateTime.Today);
            await admin.Post(So + "Paid", new { RecordId = overduePaid["Id"] });
            using (var scope = _host.Factory.Services.CreateScope())
                await ActivatorUtilities.CreateInstance<SaleOrderHouseKeeperJob>(scope.ServiceProvider).CleanUpSaleOrder();

            // Only the overdue unpaid order is cancelled. The paid one stays Paid, and the one
            // starting today stays New.
            Assert.Equal((StatusId(Cancelled), StatusId(Paid), StatusId(New)), (StatusOf((Guid)overdue["Id"]), StatusOf((Guid)overduePaid["Id"]), StatusOf((Guid)coming["Id"])));
            Assert.Contains("quá hạn", (string)(await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={overdue["Id"]}&type=SALEORDER")).Single()["Content"]);
            // The clean-up writes one log entry and sends one mail about the cancelled order.
            Assert.Contains("hủy", MailsAbout((string)overdue["Code"], email).Single().Subject);
        }
    }
}
