/*
 * Drives the portal API end to end through the shared PortalHost: d365 sign-in and pushes of
 * customers and product items, staff upkeep of blogs, customers, invoice accounts, expenses, mail
 * templates, product items and public holidays, per-customer receipt reads and system-log lookup.
 * Each test makes its own names from a random Key, so filters by keyword or tax code find only
 * that test's rows even in a database that other tests also write to. Rows the API cannot create
 * (sale orders, refund requests, receipts) are written straight through Database.NewContext.
 * Results are read as Newtonsoft JTokens, and refusals as HTTP codes from Code.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    /// <summary>
    /// Tests in the "portal" collection, PaymentApiTests among them, do not run in parallel with
    /// each other, and each gets the same PortalHost through its constructor.
    /// </summary>
    [Collection("portal")]
    public class BussinessApiTests
    {
        /// <summary>
        /// Status id given to every sale order NewSaleOrder writes; it is used as it stands.
        /// </summary>
        private static readonly Guid NewStatus = new("00000000-0000-0000-0007-000000000001");
        /// <summary>
        /// Gives anonymous and signed-in clients, Admin, NewExternalUser, the stubs host and direct
        /// database contexts.
        /// </summary>
        private readonly PortalHost _host;

        public BussinessApiTests(PortalHost host)
        {
            _host = host;
        }

        /// <summary>
        /// The "N" format has no hyphens, so the first 8 characters are hex digits; for example,
        /// "C-" + Key() gives a 10-character customer key.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// Writes a sale order straight to the database for a customer and returns its id. The
        /// delete test needs such an order for its refusal, and the receipt test hangs receipts on
        /// it. The context is disposed right after SaveChanges, so callers' own contexts see a
        /// committed row.
        /// </summary>
        private Guid NewSaleOrder(Guid customerId)
        {
            using var db = _host.Database.NewContext();
            var order = new DoSaleOrder { Id = Guid.NewGuid(), CustomerId = customerId, Code = "SO-" + Key(), StatusId = NewStatus, CreatedDate = DateTime.Now };
            db.Add(order);
            db.SaveChanges();
            return order.Id;
        }

        [Fact]
        public async Task SignInGivesATokenOnlyForTheRightSecret()
        {
            // A wrong secret and an unknown login both give 400 from the token call, and no token
            // at all gives 401.
            Assert.Equal(HttpStatusCode.BadRequest, (await _host.GetToken("d365", "D365@124")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await _host.GetToken("nobody", "D365@123")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, await _host.Anonymous().Code(HttpMethod.Get, "api/CustomerApi/GetAll"));
            // Only the right secret gives a client that may push; IntegrationStatus 1 is the
            // success value, and 0 comes with an IntegrationLog, as the delete test shows.
            var d365 = await _host.SignIn("d365", "D365@123");
            Assert.Equal(1, (int)(await d365.Post("api/customers/SIGNIN-" + Key(), new { OrganizationName = "Signed in" }))["IntegrationStatus"]);
        }

        [Fact]
        public async Task D365PushesCustomersAndRewritesTheirInvoiceAccounts()
        {
            var d365 = await _host.SignIn("d365", "D365@123");
            var admin = await _host.Admin();
            // The used customer has a tax code and later gets a sale order; the free one has no
            // tax code.
            string used = "C-" + Key(), free = "C-" + Key(), taxCode = "T" + Key();
            Assert.Equal(1, (int)(await d365.Post($"api/customers/{used}", new { OrganizationName = "Harbour", TaxExemptNumber = taxCode, CustAccount = "ACC1" }))["IntegrationStatus"]);
            Assert.Equal(1, (int)(await d365.Post($"api/customers/{free}", new { OrganizationName = "Quay", CustAccount = "ACC9" }))["IntegrationStatus"]);
            // Single holds because the tax code is unique to this run.
            var customer = (await admin.Post("api/CustomerApi/Filter", new { KeywordTaxCode = taxCode }))["Data"]["Items"].Single();
            // Two invoice accounts for that customer: one shares its tax code and one has none.
            var account = await admin.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = (Guid)customer["Id"], CompanyName = "Harbour", TaxCode = taxCode });
            var untaxed = await admin.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = (Guid)customer["Id"], CompanyName = "Untaxed " + taxCode });

            // Pushing the same key again updates the customer instead of adding one, as the Single
            // below shows.
            var updated = await d365.Post($"api/customers/{used}", new { OrganizationName = "Harbour Renamed", TaxExemptNumber = taxCode, CustAccount = "ACC2", Email = "h@example.com" });
            Assert.Equal(1, (int)updated["IntegrationStatus"]);
            var customers = (await admin.Post("api/CustomerApi/Filter", new { KeywordTaxCode = taxCode }))["Data"]["Items"];
            Assert.Equal("Harbour Renamed", (string)customers.Single()["OrganizationName"]);
            var rewritten = (await admin.Get($"api/CustomerInvoiceAccountApi/GetById/{account["Data"]["Id"]}"))["Data"];
            // The account with the customer's tax code takes the new name, account and email.
            Assert.Equal(("Harbour Renamed", "ACC2", "h@example.com"), ((string)rewritten["CompanyName"], (string)rewritten["CustomerAccount"], (string)rewritten["Email"]));
            // A customer with no tax code shares it with no account.
            await d365.Post($"api/customers/{free}", new { OrganizationName = "Quay Renamed", CustAccount = "ACC9" });
            // The untaxed account of the used customer keeps its name through both pushes.
            Assert.Equal("Untaxed " + taxCode, (string)(await admin.Get($"api/CustomerInvoiceAccountApi/GetById/{untaxed["Data"]["Id"]}"))["Data"]["CompanyName"]);

            // With a sale order on it, deleting the used customer is refused with status 0 and a
            // log naming the order.
            NewSaleOrder((Guid)customer["Id"]);
            var refused = await d365.Delete($"api/customers/{used}");
            Assert.Equal(0, (int)refused["IntegrationStatus"]);
            Assert.Contains("already using in SO", (string)refused["IntegrationLog"][0]);
            // The free customer has no order, so it is deleted and a filter by its account finds
            // nothing.
            Assert.Equal(1, (int)(await d365.Delete($"api/customers/{free}"))["IntegrationStatus"]);
            Assert.Empty((await admin.Post("api/CustomerApi/Filter", new { KeywordAccount = "ACC9" }))["Data"]["Items"]);
            // The admin token may not call the d365 routes.
            Assert.Equal(HttpStatusCode.Forbidden, await admin.Code(HttpMethod.Delete, $"api/customers/{used}"));
        }

        [Fact]
        public async Task D365PushesProductItems()
        {
            var d365 = await _host.SignIn("d365", "D365@123");
            var admin = await _host.Admin();
            string one = "P-" + Key(), two = "P-" + Key();
            // Posting the same key twice updates the item; the second key is then deleted.
            await d365.Post($"api/productitems/{one}", new { ItemNumber = "LIFT", ProductDescription = "Lift on", SalesUnitSymbol = "box" });
            await d365.Post($"api/productitems/{two}", new { ItemNumber = "GATE", ProductDescription = "Gate in", SalesUnitSymbol = "cont" });
            Assert.Equal(1, (int)(await d365.Post($"api/productitems/{one}", new { ItemNumber = "LIFT", ProductDescription = "Lift on/off", SalesUnitSymbol = "box" }))["IntegrationStatus"]);
            Assert.Equal(1, (int)(await d365.Delete($"api/productitems/{two}"))["IntegrationStatus"]);
            // Filtering GetAll by the two integration keys leaves only the first item, with the
            // new description and SalesUnitSymbol stored as SalesUnit.
            var items = (await admin.Get("api/ProductItemApi/GetAll"))["Data"].Where(i => (string)i["IntegrationKey"] == one || (string)i["IntegrationKey"] == two).ToList();
            Assert.Equal(("Lift on/off", "box"), ((string)items.Single()["ProductDescription"], (string)items.Single()["SalesUnit"]));
        }

        [Fact]
        public async Task BlogPostsAndCategoriesAreKeptAndFiltered()
        {
            var admin = await _host.Admin();
            var k = Key();
            // The category is updated and read back by id to check that the new title is kept.
            var category = (await admin.Post("api/BlogCategoryApi/Insert", new { Title = "Cat " + k, IsVisible = true }))["Data"];
            await admin.Post("api/BlogCategoryApi/Update", new { Id = (Guid)category["Id"], Title = "News " + k, IsVisible = true });
            Assert.Equal("News " + k, (string)(await admin.Get($"api/BlogCategoryApi/GetById/{category["Id"]}"))["Data"]["Title"]);
            // Two visible posts in the category, a hidden draft in it, and a visible post with no
            // category.
            await admin.Post("api/BlogApi/Inserts", new object[]
            {
                new { Title = $"Port {k}a opens", IsVisible = true, BlogCategoryId = (Guid)category["Id"], CreatedDate = DateTime.Now.AddDays(-1) },
                new { Title = $"Quay {k}b", IsVisible = true, BlogCategoryId = (Guid)category["Id"], CreatedDate = DateTime.Now },
                new { Title = $"Draft {k}a", IsVisible = false, BlogCategoryId = (Guid)category["Id"] },
                new { Title = $"Elsewhere {k}a", IsVisible = true }
            });
            // The keyword holds two terms split by spaces, and a post matching either term is
            // found. Quay, created now, comes before Port, created a day earlier; Elsewhere is
            // left out by the category and the draft does not come back.
            var page = await admin.Post("api/BlogApi/Filter", new { Keyword = $"{k}a  {k}b", BlogCategoryId = (Guid)category["Id"], PageIndex = 1, PageSize = 10 });
            Assert.Equal(new[] { $"Quay {k}b", $"Port {k}a opens" }, page["Items"].Select(b => (string)b["Title"]));
            // Without the category filter, three of the four posts match.
            Assert.Equal(3, (int)(await admin.Post("api/BlogApi/Filter", new { Keyword = $"{k}a {k}b" }))["TotalItemCount"]);
            var external = (await _host.NewExternalUser()).Api;
            // An external user may not write blog posts or categories.
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/BlogApi/Insert", new { Title = "x" }));
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/BlogCategoryApi/Insert", new { Title = "x" }));
        }

        [Fact]
        public async Task CustomersAreListedForStaffAndFilteredSelectedFirst()
        {
            var admin = await _host.Admin();
            var k = Key();
            // The older customer is back-dated by two days; the newer one takes the default date.
            var older = (await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "Older " + k, CreatedDate = DateTime.Now.AddDays(-2) }))["Data"];
            var newer = (await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "Newer " + k }))["Data"];
            // Update takes the whole object as it was read, with only the name changed.
            newer["OrganizationName"] = "Newest " + k;
            await admin.Post("api/CustomerApi/Update", newer);
            // Newest comes first and Older second.
            Assert.Equal(new[] { "Newest " + k, "Older " + k }, (await admin.Post("api/CustomerApi/Filter", new { Keyword = k }))["Data"]["Items"].Select(c => (string)c["OrganizationName"]));
            // CustomerIdSelected puts the chosen customer first even though it sorts after Newest.
            Assert.Equal("Older " + k, (string)(await admin.Post("api/CustomerApi/Filter", new { Keyword = k, CustomerIdSelected = (Guid)older["Id"] }))["Data"]["Items"][0]["OrganizationName"]);
            Assert.Contains((await admin.Get("api/CustomerApi/GetAll"))["Data"], c => (string)c["OrganizationName"] == "Newest " + k);
            // An external user may neither list nor filter customers.
            var external = (await _host.NewExternalUser()).Api;
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Get, "api/CustomerApi/GetAll"));
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/CustomerApi/Filter", new { }));
        }

        [Fact]
        public async Task InvoiceAccountsOfACustomerAreSuggestedAndNotDuplicated()
        {
            // The external user belongs to customerId; the third value is not used here.
            var (external, customerId, _) = await _host.NewExternalUser();
            var admin = await _host.Admin();
            var k = Key();
            // A separate customer whose tax number is later looked up as an invoice account.
            await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "Shipping Line " + k, TaxExemptNumber = "SL" + k, CustomerAccount = "SLA" });
            Assert.Equal(1, (int)(await external.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = customerId, CompanyName = "Own " + k, TaxCode = "OWN" + k }))["Status"]);
            // For the same customer, a repeated tax code or a repeated company name is refused
            // with StatusName INVALID.
            var sameTax = await external.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = customerId, CompanyName = "Other", TaxCode = "OWN" + k });
            var sameName = await external.Post("api/CustomerInvoiceAccountApi/Insert", new { CustomerId = customerId, CompanyName = "Own " + k, TaxCode = "NEW" + k });
            Assert.Equal(("INVALID", "INVALID"), ((string)sameTax["StatusName"], (string)sameName["StatusName"]));

            // Looking up the other customer's tax number answers with its organisation name as
            // CompanyName, tied to the caller's own customer.
            var byTax = (await external.Get($"api/CustomerInvoiceAccountApi/GetInvoiceAccountByTaxCode?taxCode=SL{k}"))["Data"];
            Assert.Equal(("Shipping Line " + k, customerId), ((string)byTax["CompanyName"], (Guid)byTax["CustomerId"]));
            // A search by that name finds one account, carrying the other customer's tax number.
            var found = (await external.Get($"api/CustomerInvoiceAccountApi/SearchInvoiceAccount?input=Shipping Line {k}"))["Data"];
            Assert.Equal("SL" + k, (string)found.Single()["TaxCode"]);
        }

        [Fact]
        public async Task RefundExpensesMailTemplatesAndProductItemsAreKeptForStaff()
        {
            var admin = await _host.Admin();
            var (external, customerId, _) = await _host.NewExternalUser();
            var k = Key();
            // A refund request written straight to the database, with a random status id, so
            // expenses have a parent.
            var refund = new DoRefundRequest { Id = Guid.NewGuid(), Code = "RF-" + k, CustomerId = customerId, StatusId = Guid.NewGuid() };
            using (var db = _host.Database.NewContext())
            {
                db.Add(refund);
                db.SaveChanges();
            }
            // Inserts returns the saved rows in order; the first one is changed and sent back
            // through Updates.
            var expenses = (await admin.Post("api/ExpenseApi/Inserts", new[] { new { RefundRequestId = refund.Id, Code = "E1" + k, Amount = 100m }, new { RefundRequestId = refund.Id, Code = "E2" + k, Amount = 50m } }))["Data"];
            expenses[0]["Amount"] = 120m;
            await admin.Post("api/ExpenseApi/Updates", new[] { expenses[0] });
            // Only this run's codes end with k; sorted by code, E1 and E2 give 120 and 50.
            Assert.Equal(new[] { 120m, 50m }, (await admin.Get("api/ExpenseApi/GetAll"))["Data"].Where(e => ((string)e["Code"]).EndsWith(k)).OrderBy(e => (string)e["Code"]).Select(e => (decimal)e["Amount"]));

            // The template's content uses a replacement token that the replacement list must
            // contain.
            var template = (await admin.Post("api/MailTemplateApi/Insert", new { Code = "T" + k, Name = "Test", MailSubject = "Hello", MailContent = "<p>@@NewPassword@@</p>" }))["Data"];
            template["MailSubject"] = "Hello again";
            await admin.Post("api/MailTemplateApi/Update", template);
            Assert.Equal("Hello again", (string)(await admin.Get($"api/MailTemplateApi/GetById/{template["Id"]}"))["Data"]["MailSubject"]);
            Assert.Contains((await admin.Get("api/MailTemplateApi/GetMailTemplateReplacements"))["Data"], r => r.ToString().Contains("@@NewPassword@@"));

            // The product item is inserted, renamed through Update, and read back by id.
            var item = (await admin.Post("api/ProductItemApi/Insert", new { IntegrationKey = "PI" + k, ItemNumber = "SEAL", ProductDescription = "Seal" }))["Data"];
            item["ProductDescription"] = "Seal cutting";
            await admin.Post("api/ProductItemApi/Update", item);
            Assert.Equal("Seal cutting", (string)(await admin.Get($"api/ProductItemApi/GetById/{item["Id"]}"))["Data"]["ProductDescription"]);

            // An external user gets 403 on each staff list and on inserting a product item.
            foreach (var url in new[] { "api/ExpenseApi/GetAll", "api/MailTemplateApi/GetMailTemplateReplacements" })
                Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Get, url));
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/ProductItemApi/Insert", new { ItemNumber = "X" }));
        }

        [Fact]
        public async Task PublicHolidaysKeepTheirDetailDays()
        {
            var admin = await _host.Admin();
            // A year with two detail rows, the second spanning two days.
            var holiday = (await admin.Post("api/PublicHolidayApi/Insert", new
            {
                Year = 2031,
                DoPublicHolidayDetails = new[] { new { Name = "New year", FromDate = new DateTime(2031, 1, 1), ToDate = new DateTime(2031, 1, 1) }, new { Name = "Labour day", FromDate = new DateTime(2031, 5, 1), ToDate = new DateTime(2031, 5, 2) } }
            }))["Data"];
            // The details are read back to learn the id of the row to keep.
            var details = (await admin.Get($"api/PublicHolidayApi/GetById/{holiday["Id"]}"))["Data"]["DoPublicHolidayDetails"];
            var kept = details.Single(d => (string)d["Name"] == "Labour day");
            // The update sends the kept row by id with new name and days, plus a new row with no
            // id, and leaves New year out.
            var update = await admin.Post("api/PublicHolidayApi/Update", new
            {
                Id = (Guid)holiday["Id"], Year = 2031,
                DoPublicHolidayDetails = new object[] { new { Id = (Guid)kept["Id"], PublicHolidayId = (Guid)holiday["Id"], Name = "Labour days", FromDate = new DateTime(2031, 4, 30), ToDate = new DateTime(2031, 5, 1) }, new { PublicHolidayId = (Guid)holiday["Id"], Name = "National day", FromDate = new DateTime(2031, 9, 2), ToDate = new DateTime(2031, 9, 2) } }
            });
            Assert.Equal(1, (int)update["Status"]);
            // After the update, only the two sent rows remain: the row left out is gone, the kept
            // one is renamed and the new one is added.
            var names = (await admin.Get($"api/PublicHolidayApi/GetById/{holiday["Id"]}"))["Data"]["DoPublicHolidayDetails"].Select(d => (string)d["Name"]).OrderBy(n => n);
            Assert.Equal(new[] { "Labour days", "National day" }, names);
            // External users may not read public holidays.
            Assert.Equal(HttpStatusCode.Forbidden, await (await _host.NewExternalUser()).Api.Code(HttpMethod.Get, "api/PublicHolidayApi/GetAll"));
        }

        [Fact]
        public async Task AnExternalUserReadsOnlyHisCustomersReceipts()
        {
            var (external, customerId, _) = await _host.NewExternalUser();
            // A second external user of another customer, whose receipt the first must not read.
            var other = await _host.NewExternalUser();
            Guid own = Guid.NewGuid(), foreign = Guid.NewGuid();
            using (var db = _host.Database.NewContext())
            {
                // NewSaleOrder saves each order in its own context before these receipts are
                // added.
                db.Add(new DoSaleOrderReceiption { Id = own, SaleOrderId = NewSaleOrder(customerId), ReceiptCode = "R-own", Amount = 10, ReceiptDate = DateTime.Now });
                db.Add(new DoSaleOrderReceiption { Id = foreign, SaleOrderId = NewSaleOrder(other.CustomerId), ReceiptCode = "R-foreign", Amount = 20, ReceiptDate = DateTime.Now });
                db.SaveChanges();
            }
            // A user reads a receipt of his own customer's order.
            Assert.Equal("R-own", (string)(await external.Get($"api/ReceiptApi/GetById/{own}"))["Data"]["ReceiptCode"]);
            var refused = await external.Get($"api/ReceiptApi/GetById/{foreign}");
            // Reading another customer's receipt gives status 6 and null Data, while an admin
            // reads it.
            Assert.Equal((6, JTokenType.Null), ((int)refused["Status"], refused["Data"].Type));
            Assert.Equal("R-foreign", (string)(await (await _host.Admin()).Get($"api/ReceiptApi/GetById/{foreign}"))["Data"]["ReceiptCode"]);
            // An external user gets null Data from GetAll.
            Assert.Equal(JTokenType.Null, (await external.Get("api/ReceiptApi/GetAll"))["Data"].Type);
        }

        [Fact]
        public async Task SystemLogOfAnObjectIsReadByType()
        {
            var admin = await _host.Admin();
            var objectId = Guid.NewGuid();
            // Two logs of type 2 are inserted out of date order, plus one of type 1 that must be
            // left out.
            await admin.Post("api/SystemLogApi/Inserts", new object[]
            {
                new { ObjectId = objectId, Type = 2, Action = 2, Content = "second", CreatedDate = DateTime.Now },
                new { ObjectId = objectId, Type = 2, Action = 1, Content = "first", CreatedDate = DateTime.Now.AddMinutes(-5) },
                new { ObjectId = objectId, Type = 1, Action = 1, Content = "other type" }
            });
            // The type is given by name; the assert shows SALEORDER selects type 2, with the
            // answer a bare array ordered by CreatedDate, first before second.
            var logs = await admin.Get($"api/SystemLogApi/GetSystemLogByType?objectId={objectId}&type=SALEORDER");
            Assert.Equal(new[] { "first", "second" }, logs.Select(l => (string)l["Content"]));
        }
    }
}
