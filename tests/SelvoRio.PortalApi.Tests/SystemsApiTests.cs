/*
 * Exercises the administration endpoints as the seeded admin, and checks that an external user is
 * refused them. Covered areas are configuration rows and groups, encrypted config values, enum
 * lists, the event log, menus, modules, tables, roles with module permissions, and users with
 * their credentials and password reset. Each test names what it creates with a fresh Key, so rows
 * left by other tests in the shared portal collection never match its queries. Some fixtures, such
 * as config groups and data types, are added straight through a database context and then read
 * back through the API. ReceivedMail checks mail by polling the folder the local SMTP receiver
 * writes to until a message for the address appears.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using SelvoRio.Common.Helpers;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    [Collection("portal")]
    public class SystemsApiTests
    {
        /// <summary>
        /// Seeded ids of a module and a root menu. Both are only read, as parents for new menus,
        /// tables and role permissions.
        /// </summary>
        private const string Module = "00000000-0000-0000-0003-000000000001";
        private const string RootMenu = "00000000-0000-0000-0004-000000000001";
        /// <summary>
        /// The config row that holds the password reset mail's subject. One test sets its
        /// encryption flag.
        /// </summary>
        private const string SubjectConfig = "00000000-0000-0000-0008-000000000007";
        /// <summary>
        /// Seeded permission ids; as GUID text View sorts before Edit.
        /// </summary>
        private const string View = "00000000-0000-0000-0005-000000000001", Edit = "00000000-0000-0000-0005-000000000003";
        // Where .ci/smtp keeps the mail it receives.
        private const string MailDir = "/tmp/selvorio-mail/new";
        /// <summary>
        /// Shared by every test of the portal collection, together with its database.
        /// </summary>
        private readonly PortalHost _host;

        public SystemsApiTests(PortalHost host)
        {
            _host = host;
        }

        /// <summary>
        /// First eight hex digits of a new GUID, used as a unique suffix in names and codes.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        [Fact]
        public async Task ConfigRowsGroupsFooterAndExternalUsers()
        {
            var admin = await _host.Admin();
            var k = Key();
            // Insert returns the stored row. Changing its Value and posting the row back is how
            // Update is exercised.
            var config = (await admin.Post("api/CoreConfigApi/Insert", new { Name = "TEST_" + k, Value = "one" }))["Data"];
            config["Value"] = "two";
            await admin.Post("api/CoreConfigApi/Update", config);
            Assert.Equal("two", (string)(await admin.Get($"api/CoreConfigApi/GetById/{config["Id"]}"))["Data"]["Value"]);
            using (var db = _host.Database.NewContext())
            {
                // Config groups are added through the database, then found in GetConfigGroup by
                // their unique name.
                db.Add(new CoreConfigGroup { Id = Guid.NewGuid(), Name = "Group " + k });
                db.SaveChanges();
            }
            Assert.Contains((await admin.Get("api/CoreConfigApi/GetConfigGroup"))["Data"], g => (string)g["Name"] == "Group " + k);
            // GetConfigFooter needs no sign-in and returns a bare string instead of a Data
            // envelope.
            Assert.StartsWith("Hotline", (string)(await _host.Anonymous().Get("api/CoreConfigApi/GetConfigFooter")));

            // A customer inserted without any login. GenerateExternalUsers then gives it an
            // external user whose credential identifier is the tax exempt number.
            await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "No login " + k, TaxExemptNumber = "NL" + k, Email = "nl@example.com" });
            Assert.Equal(1, (int)(await admin.Post("api/CoreConfigApi/GenerateExternalUsers"))["Status"]);
            using (var db = _host.Database.NewContext())
            {
                var credential = db.CoreCredentials.Include(c => c.User).ThenInclude(u => u.Customer).Single(c => c.Identifier == "NL" + k);
                Assert.True(credential.User.IsExternal);
                Assert.Equal("No login " + k, credential.User.Customer.OrganizationName);
            }
            // A plain external user cannot list configuration.
            Assert.Equal(HttpStatusCode.Forbidden, await (await _host.NewExternalUser()).Api.Code(HttpMethod.Get, "api/CoreConfigApi/GetAll"));
        }

        [Fact]
        public async Task AFlaggedConfigValueIsStoredEncryptedAndReadInClear()
        {
            var admin = await _host.Admin();
            // The Value that GetById returns for a flagged row goes through
            // EncryptHelper.StringDecrypt to get the clear text, here secret.
            var inserted = (await admin.Post("api/CoreConfigApi/Insert", new { Name = "TEST_" + Key(), Value = "secret", IsNeedEncrypt = true }))["Data"];
            Assert.Equal("secret", EncryptHelper.StringDecrypt((string)(await admin.Get($"api/CoreConfigApi/GetById/{inserted["Id"]}"))["Data"]["Value"]));
            // A value of 64 characters or more is encrypted as well.
            inserted["Value"] = new string('s', 64);
            await admin.Post("api/CoreConfigApi/Update", inserted);
            Assert.Equal(new string('s', 64), EncryptHelper.StringDecrypt((string)(await admin.Get($"api/CoreConfigApi/GetById/{inserted["Id"]}"))["Data"]["Value"]));

            // The reset mail's subject, flagged and saved in clear through the list form, then saved again as read.
            var subject = (await admin.Get($"api/CoreConfigApi/GetById/{SubjectConfig}"))["Data"];
            // Updates takes an array of rows. Reading the row back and saving it unchanged through
            // Update must not encrypt it twice: a single StringDecrypt still gives the clear
            // subject.
            subject["IsNeedEncrypt"] = true;
            await admin.Post("api/CoreConfigApi/Updates", new[] { subject });
            var stored = (await admin.Get($"api/CoreConfigApi/GetById/{SubjectConfig}"))["Data"];
            await admin.Post("api/CoreConfigApi/Update", stored);
            Assert.Equal("Mật khẩu mới", EncryptHelper.StringDecrypt((string)(await admin.Get($"api/CoreConfigApi/GetById/{SubjectConfig}"))["Data"]["Value"]));

            var email = $"flagged-{Key()}@example.com";
            var (_, _, userId) = await _host.NewExternalUser(email);
            Assert.Equal(1, (int)(await admin.Post($"api/CoreUserApi/ResetPassword?userId={userId}"))["Status"]);
            // The mail arrives with the clear subject, so the reset code decrypts the flagged
            // value before use.
            Assert.Equal("Mật khẩu mới", (await ReceivedMail(email)).Subject);
        }

        [Fact]
        public async Task MasterDataListsAreCreatedPagedUpdatedAndDeleted()
        {
            var admin = await _host.Admin();
            var k = Key();
            var category = (await admin.Post("api/CoreEnumApi/Insert", new { Code = "E" + k, Name = "List " + k, IsActive = true }))["Data"];
            Assert.Equal("List " + k, (string)(await admin.Get($"api/CoreEnumApi/GetById/{category["Id"]}"))["Data"]["Name"]);

            // Codes and names embed k, so the keyword search below finds only these two values.
            var first = (await admin.Post("api/CoreEnumApi/CreateIso", new { Code = "22G1" + k, Name = k + " Dry 20" }))["Data"];
            await admin.Post("api/CoreEnumApi/CreateIso", new { Code = "45G1" + k, Name = k + " Dry 40" });
            var page = (await admin.Post("api/CoreEnumApi/GetIso", new { Keyword = k, PageIndex = 1, PageSize = 10 }))["Data"];
            // Both names come back on the first page, in this order.
            Assert.Equal(new[] { k + " Dry 20", k + " Dry 40" }, page["Items"].Select(v => (string)v["Name"]));
            var external = (await _host.NewExternalUser()).Api;
            // Each of the three mutating actions is refused to an external user, whatever the body
            // carries.
            foreach (var action in new[] { "CreateIso", "UpdateEnumValue", "DeleteEnumValue" })
                Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/CoreEnumApi/" + action, new { Id = (Guid)first["Id"], Code = "X" + k, Name = "x" }));

            await admin.Post("api/CoreEnumApi/UpdateEnumValue", new { Id = (Guid)first["Id"], Code = "22G1" + k, Name = k + " Dry 20ft" });
            Assert.Equal(k + " Dry 20ft", (string)(await admin.Get($"api/CoreEnumApi/GetEnumValueById/{first["Id"]}"))["Data"]["Name"]);
            await admin.Post("api/CoreEnumApi/DeleteEnumValue", new { Id = (Guid)first["Id"] });
            // Even without paging fields GetIso returns only the remaining value, so the delete
            // took the first one off the list.
            Assert.Equal(new[] { k + " Dry 40" }, (await admin.Post("api/CoreEnumApi/GetIso", new { Keyword = k }))["Data"]["Items"].Select(v => (string)v["Name"]));
            Assert.Equal(1, (int)(await admin.Get("api/CoreEnumApi/GetCity"))["Status"]);
        }

        [Fact]
        public async Task EventLogMenusModulesAndTables()
        {
            var admin = await _host.Admin();
            var k = Key();
            var log = (await admin.Post("api/CoreEventLogApi/Insert", new { EventType = "TEST", Content = "Event " + k }))["Data"];
            Assert.Equal("Event " + k, (string)(await admin.Get($"api/CoreEventLogApi/GetById/{log["Id"]}"))["Data"]["Content"]);

            // A new menu under the seeded root menu and module.
            var menu = (await admin.Post("api/CoreMenuApi/Insert", new { Name = "Menu " + k, ParentId = RootMenu, ModuleId = Module, IsActive = true, Position = 9 }))["Data"];
            menu["Name"] = "Menu renamed " + k;
            await admin.Post("api/CoreMenuApi/Update", menu);
            // GetMenus returns the renamed menu next to seeded ones such as Người dùng.
            var menus = (await admin.Get("api/CoreMenuApi/GetMenus"))["Data"].Select(m => (string)m["Name"]).ToList();
            Assert.Contains("Menu renamed " + k, menus);
            Assert.Contains("Người dùng", menus);
            Assert.Contains((await admin.Get("api/CoreMenuApi/GetParentMenus"))["Data"], m => (string)m["Id"] == RootMenu);

            // A module that has just been inserted shows at once among the admin's modules,
            // alongside the seeded Quản trị hệ thống.
            await admin.Post("api/CoreModuleApi/Insert", new { Name = "Module " + k, IsActived = true });
            var modules = (await admin.Get("api/CoreModuleApi/GetModulesByCurrentUser"))["Data"].Select(m => (string)m["Name"]).ToList();
            Assert.Contains("Module " + k, modules);
            Assert.Contains("Quản trị hệ thống", modules);

            using (var db = _host.Database.NewContext())
            {
                // Two data types tagged with k, so the count below ignores any types other tests
                // add.
                db.AddRange(new CoreDataType { Id = Guid.NewGuid(), Code = "TEXT" + k }, new CoreDataType { Id = Guid.NewGuid(), Code = "NUMBER" + k });
                db.SaveChanges();
            }
            await admin.Post("api/CoreTableApi/Insert", new { ModuleId = Module, Name = "Table" + k });
            Assert.Contains((await admin.Get("api/CoreTableApi/GetAll"))["Data"], t => (string)t["Name"] == "Table" + k);
            Assert.Equal(2, (await admin.Get("api/CoreTableApi/GetDataType"))["Data"].Count(t => ((string)t["Code"]).EndsWith(k)));

            var external = (await _host.NewExternalUser()).Api;
            // External users are refused both reads and the menu insert.
            foreach (var url in new[] { "api/CoreEventLogApi/GetAll", "api/CoreTableApi/GetDataType" })
                Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Get, url));
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, "api/CoreMenuApi/Insert", new { Name = "x" }));
        }

        [Fact]
        public async Task RolesKeepTheirModulePermissions()
        {
            var admin = await _host.Admin();
            var k = Key();
            var role = (await admin.Post("api/CorePermissionApi/Insert", new
            {
                Code = "R" + k, Name = "Role " + k, IsExternal = true,
                CoreRoleModulePermissions = new[] { new { ModuleId = Module, PermissionId = View } }
            }))["Data"];
            // Update sends the full permission list, View and Edit, and the stored role ends up
            // with both.
            var update = await admin.Post("api/CorePermissionApi/Update", new
            {
                Id = (Guid)role["Id"], Code = "R" + k, Name = "Role renamed " + k, IsExternal = true,
                CoreRoleModulePermissions = new[] { new { RoleId = (Guid)role["Id"], ModuleId = Module, PermissionId = View }, new { RoleId = (Guid)role["Id"], ModuleId = Module, PermissionId = Edit } }
            });
            Assert.Equal(1, (int)update["Status"]);
            var stored = (await admin.Get($"api/CorePermissionApi/GetById/{role["Id"]}"))["Data"];
            Assert.Equal("Role renamed " + k, (string)stored["Name"]);
            Assert.Equal(new[] { View, Edit }, stored["CoreRoleModulePermissions"].Select(p => (string)p["PermissionId"]).OrderBy(p => p));

            // Exactly four permissions exist.
            Assert.Equal(4, (await admin.Get("api/CorePermissionApi/GetPermissions"))["Data"].Count());
            Assert.Contains((await admin.Get("api/CorePermissionApi/GetRoleByCurrentUser"))["Data"], r => (string)r["Code"] == "R" + k);
            // Filtering on IsExternal returns the new external role and leaves ADMIN out.
            var externalRoles = (await admin.Post("api/CorePermissionApi/Filter", new { IsExternal = true }))["Data"].Select(r => (string)r["Code"]).ToList();
            Assert.Contains("R" + k, externalRoles);
            Assert.DoesNotContain("ADMIN", externalRoles);
            // Named permission flags for the admin on the seeded module: VIEW, EDIT and DELETE are
            // granted.
            var flags = (await admin.Get($"api/CorePermissionApi/GetModulePermissionByCurrentUser?moduleId={Module}"))["Data"];
            Assert.True((bool)flags["VIEW"] && (bool)flags["EDIT"] && (bool)flags["DELETE"]);
            Assert.False((bool)flags["LOCK_EDIT"]); // no role of the admin grants it
        }

        [Fact]
        public async Task UsersAreKeptWithHashedCredentialsAndGetAResetPasswordByMail()
        {
            var admin = await _host.Admin();
            var email = $"reset-{Key()}@example.com";
            var (external, _, userId) = await _host.NewExternalUser(email);
            var other = await _host.NewExternalUser();
            using (var db = _host.Database.NewContext())
                Assert.StartsWith("$2", db.CoreCredentials.Single(c => c.UserId == userId).Secret);

            var own = (await external.Get($"api/CoreUserApi/GetById/{userId}"))["Data"];
            // The API blanks the secret even when the owner reads their own record.
            Assert.Equal("", (string)own["CoreCredentials"][0]["Secret"]);
            // Reading another user's record gives Status 6.
            Assert.Equal(6, (int)(await external.Get($"api/CoreUserApi/GetById/{other.UserId}"))["Status"]);
            Assert.Equal(HttpStatusCode.Forbidden, await external.Code(HttpMethod.Post, $"api/CoreUserApi/ResetPassword?userId={userId}"));

            var credential = own["CoreCredentials"][0];
            // Posts the credential with an empty Secret and no roles. Signing in with Secret@1
            // afterwards shows that the empty Secret left the password unchanged.
            var update = await admin.Post("api/CoreUserApi/Update", new
            {
                Id = userId, Name = "Renamed", IsExternal = true, CustomerId = (Guid)own["CustomerId"],
                CoreCredentials = new[] { new { Id = (Guid)credential["Id"], UserId = userId, Identifier = (string)credential["Identifier"], Secret = "" } },
                CoreUserRoles = Array.Empty<object>()
            });
            Assert.Equal(1, (int)update["Status"]);
            await _host.SignIn((string)credential["Identifier"], "Secret@1");

            Assert.Equal(1, (int)(await admin.Post($"api/CoreUserApi/ResetPassword?userId={userId}"))["Status"]);
            var mail = await ReceivedMail(email);
            // The new password is read from the mail's HTML after "là: ", and must be eight
            // letters or digits.
            var password = Regex.Match(mail.HtmlBody, "là: ([A-Za-z0-9]+)").Groups[1].Value;
            Assert.Equal(8, password.Length);
            await _host.SignIn((string)credential["Identifier"], password);
            // After the reset the old password is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _host.GetToken((string)credential["Identifier"], "Secret@1")).StatusCode);

            // The mail to a customer with no address cannot be sent: the reset says so.
            Assert.Equal("FAIL", (string)(await admin.Post($"api/CoreUserApi/ResetPassword?userId={(await _host.NewExternalUser("")).UserId}"))["StatusName"]);
        }

        private static async Task<MimeMessage> ReceivedMail(string to)
        {
            // Polls up to 50 times, 200 ms apart, about ten seconds in all, since the mail may
            // land in the folder after the request returns.
            for (var i = 0; i < 50; i++)
            {
                // A missing folder counts as no mail yet. Every file is loaded, other tests' mail
                // included, and the first one addressed to the given address is returned, so
                // callers pass unique addresses.
                foreach (var file in Directory.Exists(MailDir) ? Directory.GetFiles(MailDir) : Array.Empty<string>())
                {
                    var message = MimeMessage.Load(file);
                    if (message.To.Mailboxes.Any(m => m.Address == to))
                        return message;
                }
                await Task.Delay(200);
            }
            // Fails the calling test once the polling time runs out.
            throw new Xunit.Sdk.XunitException($"No mail to {to} arrived in {MailDir}");
        }
    }
}
