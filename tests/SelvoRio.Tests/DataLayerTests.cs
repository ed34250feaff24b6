/*
 * Runs the data layer against the shared test database, one fresh context per unit of work. It
 * checks that an entity saves together with its navigation collection, that the code-generating
 * procedures give a different value on each call, that the menu procedure returns rows for a user,
 * that text comparison ignores case, and that a stale row version is refused. Writing and reading
 * go through separate UnitOfWork instances, so each read hits the database rather than a change
 * tracker that already holds the entity.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.Tests
{
    /// <summary>
    /// Every class in the "database" collection gets the one TestDatabase fixture, and xUnit does
    /// not run tests of a single collection in parallel. Rows written by one test stay visible to
    /// the others, so each test makes its own keys with Guid.NewGuid.
    /// </summary>
    [Collection("database")]
    public class DataLayerTests
    {
        private readonly TestDatabase _database;

        public DataLayerTests(TestDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void EntityWithNavigationIsWrittenAndReadBack()
        {
            // The invoice account is added only through the customer's navigation collection and
            // never inserted on its own.
            var customer = new DoCustomer { Id = Guid.NewGuid(), OrganizationName = "Harbour Trading", CreatedDate = DateTime.Now };
            customer.DoCustomerInvoiceAccounts.Add(new DoCustomerInvoiceAccount { Id = Guid.NewGuid(), CompanyName = "Harbour Trading Ltd", TaxCode = "0101", CreatedDate = DateTime.UtcNow });
            var writer = new UnitOfWork(_database.NewContext());
            writer.Repository<DoCustomer>().Insert(customer);
            // The count of 2 is the customer plus its invoice account, which shows the child was
            // saved through the navigation.
            Assert.Equal(2, writer.SaveChange());

            // A second context has nothing tracked, so Include must load the accounts from the
            // stored rows.
            var reader = new UnitOfWork(_database.NewContext());
            var read = reader.Repository<DoCustomer>().Include(c => c.DoCustomerInvoiceAccounts).Single(c => c.Id == customer.Id);
            Assert.Equal("Harbour Trading Ltd", read.DoCustomerInvoiceAccounts.Single().CompanyName);
            // The dates are compared within one millisecond rather than exactly, so a stored value
            // that keeps less precision than DateTime still passes.
            Assert.Equal(customer.CreatedDate.Value, read.CreatedDate.Value, TimeSpan.FromMilliseconds(1));
        }

        [Fact]
        public async Task ProceduresGiveANewCodeOnEachCall()
        {
            var uow = new UnitOfWork(_database.NewContext());
            var procedures = uow.DbContext.Procedures;
            // Each procedure is called twice in a row, and Single requires each call to return
            // exactly one row.
            var saleOrders = new[] { (await procedures.sp_GenerateSaleOrderCodeAsync()).Single().Code, (await procedures.sp_GenerateSaleOrderCodeAsync()).Single().Code };
            var invoices = new[] { (await procedures.sp_GenerateInvoiceCodeAsync()).Single().Code, (await procedures.sp_GenerateInvoiceCodeAsync()).Single().Code };
            // Both calls pass the same "SO-1", so the two receipt codes can differ only through
            // the procedure's own counter and not through its input.
            var receipts = new[] { (await procedures.sp_GenerateReceiptCodeAsync("SO-1")).Single().Code, (await procedures.sp_GenerateReceiptCodeAsync("SO-1")).Single().Code };
            // The order number goes through the repository's ExcuteStoreProcedure with a null
            // parameter, not through the generated Procedures wrapper.
            var orders = new[] { uow.Repository<DoOrder>().ExcuteStoreProcedure<DoOrder>("sp_GenerateOrderNo", null).Single().OrderNo, uow.Repository<DoOrder>().ExcuteStoreProcedure<DoOrder>("sp_GenerateOrderNo", null).Single().OrderNo };
            foreach (var pair in new[] { saleOrders, invoices, receipts, orders })
            {
                Assert.False(string.IsNullOrEmpty(pair[0]));
                // Two calls giving the same code, as with a counter that never advanced, fail
                // here.
                Assert.NotEqual(pair[0], pair[1]);
            }
        }

        [Fact]
        public void MenusOfAUserComeFromSpGetMenus()
        {
            var uow = new UnitOfWork(_database.NewContext());
            // First throws when no users exist, so this relies on the seeding done when the
            // fixture was created.
            var admin = uow.Repository<CoreUser>().TableNoTracking.First();
            var userId = new SqlParameter { ParameterName = "userId", SqlDbType = SqlDbType.UniqueIdentifier, Value = admin.Id };
            // Each returned row is mapped to CoreMenu, and every one must carry a non-empty Name.
            var menus = uow.Repository<CoreMenu>().ExcuteStoreProcedure<CoreMenu>("sp_GetMenus", userId);
            Assert.NotEmpty(menus);
            Assert.All(menus, m => Assert.False(string.IsNullOrEmpty(m.Name)));
        }

        [Fact]
        public void TextMatchIgnoresCase()
        {
            var uow = new UnitOfWork(_database.NewContext());
            uow.Repository<DoMailTemplate>().Insert(new DoMailTemplate { Id = Guid.NewGuid(), Code = "CaseTemplate", MailSubject = "Refund Approved" });
            uow.SaveChange();
            // The code is stored as "CaseTemplate" and queried in upper case. Single also fails if
            // another row matched.
            Assert.Single(uow.Repository<DoMailTemplate>().TableNoTracking.Where(t => t.Code == "CASETEMPLATE"));
            // Contains is given the subject in lower case, so only a case-insensitive match finds
            // "Refund Approved".
            Assert.Single(uow.Repository<DoMailTemplate>().TableNoTracking.Where(t => t.MailSubject.Contains("refund approved")));
        }

        [Fact]
        public void AStaleRowVersionIsRefused()
        {
            var transaction = new DoPaymentTransaction { Id = Guid.NewGuid(), OrderNo = "PAY-1", Status = 0 };
            var writer = new UnitOfWork(_database.NewContext());
            writer.Repository<DoPaymentTransaction>().Insert(transaction);
            writer.SaveChange();
            // Two separate contexts each load the same row and so hold the same original row
            // version.
            var first = new UnitOfWork(_database.NewContext());
            var second = new UnitOfWork(_database.NewContext());
            var one = first.Repository<DoPaymentTransaction>().GetById(transaction.Id);
            var two = second.Repository<DoPaymentTransaction>().GetById(transaction.Id);
            one.Status = 1;
            // The first save changes the stored row version.
            first.SaveChange();
            two.Status = 2;
            // The second context still sends the old version with its update, no row matches, and
            // SaveChange throws instead of overwriting Status 1 with 2.
            Assert.Throws<DbUpdateConcurrencyException>(() => second.SaveChange());
        }
    }
}
