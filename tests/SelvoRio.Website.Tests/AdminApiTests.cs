/*
 * Drives the website's admin API over HTTP as a signed-in staff user, and for some tests also
 * reads the public pages and the database. Each test gets a bearer token from IUserManager.SignIn,
 * sends requests through Call, which fails on any non-success status and returns the parsed JSON,
 * and tags what it creates with a random Key. Records from other tests and earlier runs share the
 * database, so records are located by that key and never by position. Beyond the common CRUD
 * endpoints it covers slugs, blog pages, spreadsheet import and export, encrypted configuration,
 * per-user menus, modules and roles, credential hashing, and refusal without a token.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using OfficeOpenXml;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Helpers;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.Website.Tests
{
    // The admin API of the website (SelvoRio.WebApi.Controllers Bussiness and Systems) over HTTP with a staff token, on
    // records made for the run.
    [Collection("website")]
    public class AdminApiTests
    {
        /// <summary>
        /// Ids of seeded records as the tests refer to them; Admin is the user that signing in with
        /// the default credentials yields.
        /// </summary>
        private const string Admin = "00000000-0000-0000-0000-000000000001", Module = "00000000-0000-0000-0003-000000000001";
        private const string RootMenu = "00000000-0000-0000-0004-000000000001", Handbook = "00000000-0000-0000-000b-000000000003";
        private const string D365Role = "00000000-0000-0000-0001-000000000002";
        private const string View = "00000000-0000-0000-0005-000000000001", Edit = "00000000-0000-0000-0005-000000000003";
        // Seeded places: Hà Nội and its Hoàn Kiếm.
        private const string HaNoi = "00000000-0000-0000-0020-000000000001", HoanKiem = "00000000-0000-0000-0021-000000000011";
        /// <summary>
        /// Shared fixture holding the in-process website factory and its database.
        /// </summary>
        private readonly WebsiteHost _host;

        public AdminApiTests(WebsiteHost host)
        {
            _host = host;
        }

        /// <summary>
        /// The first eight hex characters of a new Guid, for example "3f2a9c1b", appended to names,
        /// emails and codes so this run's records can be told apart.
        /// </summary>
        private static string Key() => Guid.NewGuid().ToString("N")[..8];

        // A token as the portal's api/authentication/getaccesstoken issues it (IUserManager.SignIn); null when refused.
        private async Task<string> Token(string identifier, string secret)
        {
            // IUserManager is resolved from its own scope, which is disposed once the token is
            // read.
            using var scope = _host.Factory.Services.CreateScope();
            // Data?.Token gives null when sign-in is refused and Data is null, which the
            // credential tests assert on.
            return (await scope.ServiceProvider.GetRequiredService<IUserManager>().SignIn(new SignInModel { Identifier = identifier, Secret = secret })).Data?.Token;
        }

        /// <summary>
        /// Defaults to the seeded administrator. A refused sign-in throws here, so the failure is
        /// not reported later as an unexplained 401.
        /// </summary>
        private async Task<HttpClient> Staff(string identifier = "admin", string secret = "Admin@123")
        {
            var client = _host.Factory.CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await Token(identifier, secret) ?? throw new InvalidOperationException("sign-in refused"));
            return client;
        }

        private static async Task<JsonNode> Call(HttpClient client, string url, object body = null)
        {
            // A null body means GET, and any other body is POSTed as JSON.
            var response = body == null ? await client.GetAsync(url) : await client.PostAsJsonAsync(url, body);
            var text = await response.Content.ReadAsStringAsync();
            // The message carries the URL, status code and response text, so a failing endpoint
            // shows its error in the test output.
            Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {text}");
            return JsonNode.Parse(text);
        }

        /// <summary>
        /// Reads one string field from each element of an array response, "name" unless told
        /// otherwise.
        /// </summary>
        private static async Task<string[]> Names(HttpClient client, string url, string field = "name") =>
            (await Call(client, url)).AsArray().Select(n => (string)n[field]).ToArray();

        /// <summary>
        /// Uses a client without a token, as a visitor would. HTML entities are decoded so
        /// Vietnamese text compares as written.
        /// </summary>
        private async Task<string> Page(string url) => WebUtility.HtmlDecode(await _host.Factory.CreateClient().GetStringAsync(url));

        /// <summary>
        /// Single fails unless exactly one tech service has this seeded title.
        /// </summary>
        private static async Task<string> SeededTechService(HttpClient api) =>
            (string)(await Call(api, "api/DoTechServiceApi/GetAll")).AsArray().Single(t => (string)t["title"] == "Lắp đặt mạng")["id"];

        // Insert one and many, read all and one, update one and many, delete one and many; {v} is the
        // field's value, {k} a key of the record, {customer} and {tech} records these need.
        [Theory]
        [InlineData("DoAttributeApi", "name", """{"name":"{v}"}""")]
        [InlineData("DoBannerApi", "title", """{"code":"B{k}","title":"{v}","doBannerDetails":[{"title":"Ảnh {k}","image":"/b.png","position":1}]}""")]
        [InlineData("DoBlogApi", "title", """{"blogCategoryId":"00000000-0000-0000-000b-000000000001","title":"{v}","content":"x","isVisible":true}""")]
        [InlineData("DoBlogCategoryApi", "title", """{"title":"{v}","isVisible":true}""")]
        [InlineData("DoContactApi", "title", """{"title":"{v}","address":"1 Đường Một","isVisible":true}""")]
        [InlineData("DoCustomerApi", "fullName", """{"fullName":"{v}","email":"{k}@example.com","password":"Pw@{k}"}""")]
        [InlineData("DoCustomerContactApi", "title", """{"contactName":"Khách {k}","email":"{k}@example.com","title":"{v}","content":"Hỏi giá"}""")]
        [InlineData("DoDataServiceApi", "title", """{"title":"{v}","isVisible":true,"doDataServiceDetails":[{"title":"Dòng {k}","content":"1GB"}]}""")]
        [InlineData("DoDescriptionApi", "name", """{"name":"{v}","position":1}""")]
        [InlineData("DoHotlineApi", "title", """{"title":"{v}","address":"1 Đường Một","hotline":"1900","isVisible":true}""")]
        [InlineData("DoOrderApi", "note", """{"orderNo":"T{k}","customerId":"{customer}","note":"{v}","orderDate":"2024-01-01T00:00:00","totalAmount":1}""")]
        [InlineData("DoProductApi", "title", """{"title":"{v}","price":100,"isVisible":true,"doProductImages":[{"url":"/p.png"}]}""")]
        [InlineData("DoRecruitmentApi", "title", """{"title":"{v}","isVisible":true}""")]
        [InlineData("DoSinglePageApi", "title", """{"title":"{v}","content":"x"}""")]
        [InlineData("DoTechServiceApi", "title", """{"title":"{v}","isVisible":true,"doTechServiceImages":[{"url":"/t.png"}]}""")]
        [InlineData("DoTechServiceRegisterApi", "name", """{"techServiceId":"{tech}","name":"{v}","email":"{k}@example.com"}""")]
        [InlineData("DoTypeApi", "name", """{"name":"{v}","enumId":"00000000-0000-0000-0006-000000000022","position":1}""")]
        [InlineData("DoWebsiteMenuApi", "title", """{"code":"M{k}","title":"{v}","doWebsiteLinks":[{"title":"Link {k}","href":"/x","position":1}]}""")]
        [InlineData("CoreConfigApi", "value", """{"name":"TEST_{k}","value":"{v}"}""")]
        [InlineData("CoreEnumApi", "name", """{"code":"E{k}","name":"{v}","isActive":true}""")]
        [InlineData("CoreMenuApi", "name", """{"name":"{v}","parentId":"00000000-0000-0000-0004-000000000001","isActive":true}""")]
        [InlineData("CoreModuleApi", "name", """{"name":"{v}","isActived":true}""")]
        [InlineData("CorePermissionApi", "name", """{"code":"R{k}","name":"{v}"}""")]
        [InlineData("CoreTableApi", "name", """{"name":"{v}","moduleId":"00000000-0000-0000-0003-000000000001"}""")]
        [InlineData("CoreUserApi", "name", """{"name":"{v}","coreCredentials":[{"identifier":"u{k}","secret":"Pw@{k}"}]}""")]
        public async Task RecordsHaveTheBaseCrud(string controller, string field, string template)
        {
            var api = await Staff();
            var k = Key();
            var url = $"api/{controller}/";
            var customer = template.Contains("{customer}")
                ? (string)(await Call(api, "api/DoCustomerApi/Insert", new { fullName = "Đặt hàng " + k, email = k + "@example.com", password = "x" }))["recordId"] : null;
            var tech = template.Contains("{tech}") ? await SeededTechService(api) : null;
            // For example, with controller "DoBlogApi" and key "ab12cd34", V(2) is "DoBlogApi
            // ab12cd34 2", a value unique to this run and record.
            string V(int i) => $"{controller} {k} {i}";
            // {k} becomes the key plus the record number ("ab12cd342"), so unique fields such as
            // emails and codes differ between the three records. {customer} and {tech} are filled
            // only when the template uses them.
            JsonNode Body(int i) => JsonNode.Parse(template.Replace("{v}", V(i)).Replace("{k}", k + i).Replace("{customer}", customer).Replace("{tech}", tech));
            Task<JsonNode> Get(string id) => Call(api, url + "GetById/" + id);

            var first = await Call(api, url + "Insert", Body(1));
            Assert.Equal(1, (int)first["status"]);
            // Inserts answers with a bare count rather than a status object.
            Assert.Equal(2, (int)await Call(api, url + "Inserts", new[] { Body(2), Body(3) }));
            var all = (await Call(api, url + "GetAll")).AsArray();
            // Each record is found in GetAll by its unique field value. Single fails if a value is
            // missing or duplicated, and the first id must match the recordId that Insert
            // returned.
            var ids = Enumerable.Range(1, 3).Select(i => (string)all.Single(r => (string)r[field] == V(i))["id"]).ToArray();
            Assert.Equal((string)first["recordId"], ids[0]);

            var one = await Get(ids[0]);
            // Update is sent the whole record as GetById returned it, with one field changed.
            one[field] = V(1) + " sửa";
            Assert.Equal(1, (int)(await Call(api, url + "Update", one))["status"]);
            // Many as a list screen sends them: the rows of GetAll.
            var many = new JsonArray();
            foreach (var i in new[] { 2, 3 })
            {
                // DeepClone is needed because a JsonNode that already belongs to one array cannot
                // be added to another.
                var record = (await Call(api, url + "GetAll")).AsArray().Single(r => (string)r["id"] == ids[i - 1]).DeepClone();
                record[field] = V(i) + " sửa";
                many.Add(record);
            }
            Assert.Equal(1, (int)(await Call(api, url + "Updates", many))["status"]);
            // All three edits, from the single and the batch update, must read back.
            for (var i = 1; i <= 3; i++)
                Assert.Equal(V(i) + " sửa", (string)(await Get(ids[i - 1]))[field]);

            // Delete takes the full record, not just an id, and returns a count.
            Assert.True((int)await Call(api, url + "Delete", await Get(ids[0])) > 0);
            // The first record is already gone, so only records 2 and 3 match here.
            Assert.True((int)await Call(api, url + "Deletes", (await Call(api, url + "GetAll")).AsArray().Where(r => ids.Contains((string)r["id"])).Select(r => r.DeepClone())) > 0);
            // None of the three ids may remain in GetAll.
            Assert.DoesNotContain((await Call(api, url + "GetAll")).AsArray(), r => ids.Contains((string)r["id"]));
        }

        // Records of one title each hold a slug of their own, after one is saved again or deleted too.
        [Theory]
        [InlineData("DoBlogApi")]
        [InlineData("DoBlogCategoryApi")]
        [InlineData("DoDataServiceApi")]
        [InlineData("DoProductApi")]
        [InlineData("DoSinglePageApi")]
        [InlineData("DoTechServiceApi")]
        public async Task RecordsOfOneTitleGetSlugsNoOtherHolds(string controller)
        {
            var api = await Staff();
            var k = Key();
            // Expected slug: the title lower-cased, with accents removed and spaces turned into
            // hyphens, for example "Trùng tên ab12cd34" becoming "trung-ten-ab12cd34".
            var (title, slug) = ("Trùng tên " + k, "trung-ten-" + k);
            // Every controller gets the same body; fields a record does not have are ignored. The
            // record is then read back by the recordId that Insert returned.
            async Task<JsonNode> Insert() => await Call(api, $"api/{controller}/GetById/" + (await Call(api, $"api/{controller}/Insert",
                new { blogCategoryId = "00000000-0000-0000-000b-000000000001", title, content = "x", price = 1, isVisible = true }))["recordId"]);
            var first = await Insert();
            // The second record has the same title and must get the suffix "-1".
            var second = await Insert();
            // Saving the first record again must keep its slug rather than treat it as a clash
            // with itself.
            await Call(api, $"api/{controller}/Update", first);
            first = await Call(api, $"api/{controller}/GetById/" + first["id"]);
            await Call(api, $"api/{controller}/Delete", first);
            // Once the first record is deleted, its slug is free and the third record takes it
            // without a suffix.
            var third = await Insert();
            // first holds the values read after its re-save, so its slug shows what the update
            // kept.
            Assert.Equal(new[] { slug, slug + "-1", slug }, new[] { first, second, third }.Select(r => (string)r["slug"]));
        }

        [Fact]
        public async Task BlogPostWrittenThroughTheApiShowsOnTheWebsite()
        {
            var api = await Staff();
            var k = Key();
            // The public address of the post combines the slug of this seeded category
            // ("khuyen-mai") with the post's own slug.
            var id = (string)(await Call(api, "api/DoBlogApi/Insert", new { blogCategoryId = "00000000-0000-0000-000b-000000000002", title = "Ưu đãi " + k, content = "Giảm giá " + k, isVisible = true }))["recordId"];
            var blog = await Call(api, "api/DoBlogApi/GetById/" + id);
            Assert.Equal("uu-dai-" + k, (string)blog["slug"]);
            // The public detail page must show the content as soon as the API has saved it.
            Assert.Contains("Giảm giá " + k, await Page("/Blog/Detail/khuyen-mai/uu-dai-" + k));
            blog["content"] = "Giảm sâu " + k;
            await Call(api, "api/DoBlogApi/Update", blog);
            // An edit to the content shows on the same address, since the title and with it the
            // slug are unchanged.
            Assert.Contains("Giảm sâu " + k, await Page("/Blog/Detail/khuyen-mai/uu-dai-" + k));
            Assert.Contains("Ưu đãi " + k, await Page("/Blog/Index/khuyen-mai"));
            // A new title gives a new slug, so the old address must answer 404.
            blog["title"] = "Quà tặng " + k;
            await Call(api, "api/DoBlogApi/Update", blog);
            Assert.Equal(HttpStatusCode.NotFound, (await _host.Factory.CreateClient().GetAsync("/Blog/Detail/khuyen-mai/uu-dai-" + k)).StatusCode);

            // A category given a parent must not be listed among the parents; it must appear among
            // the children of Handbook, with a slug made from its title.
            await Call(api, "api/DoBlogCategoryApi/Insert", new { blogCategoyParentId = Handbook, title = "Mẹo hay " + k, isVisible = true });
            var parents = (await Call(api, "api/DoBlogCategoryApi/GetBlogCategoryParent")).AsArray();
            Assert.DoesNotContain(parents, p => (string)p["title"] == "Mẹo hay " + k);
            Assert.Contains(parents.Single(p => (string)p["id"] == Handbook)["blogCategoryChildren"].AsArray(), c => (string)c["slug"] == "meo-hay-" + k);
        }

        [Fact]
        public async Task StoresListProvincesDistrictsAndWards()
        {
            var api = await Staff();
            Assert.Contains("Hà Nội", await Names(api, "api/DoContactApi/GetProvinces"));
            // Assert.Equal checks the whole list, so districts and wards must come back in exactly
            // this order and with no others.
            Assert.Equal(new[] { "Cầu Giấy", "Hoàn Kiếm" }, await Names(api, "api/DoContactApi/GetDistricts?provinceId=" + HaNoi));
            Assert.Equal(new[] { "Hàng Bạc", "Hàng Trống", "Tràng Tiền" }, await Names(api, "api/DoContactApi/GetWards?districtId=" + HoanKiem));
        }

        [Fact]
        public async Task HotlineImportStoresTheGoodRowsAndReportsTheBadOne()
        {
            var api = await Staff();
            var k = Key();
            // The file goes to the temp folder under a keyed name. The import receives only its
            // path, so the in-process host reads it from the same disk.
            var file = Path.Combine(Path.GetTempPath(), $"hotline-{k}.xlsx");
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Add("Hotline");
                object[][] rows =
                {
                    new object[] { "STT", "Tỉnh/Thành", "Quận/Huyện", "Hạng mục", "Tên tổ chức", "Địa chỉ", "Hotline" },
                    new object[] { 1, "Hà Nội", "Hoàn Kiếm", "Tổng đài kỹ thuật", "Tổng đài A " + k, "1 Đường A", "1900 1001" },
                    new object[] { 2, "Hà Nội", "Hoàn Kiếm", "Tổng đài kỹ thuật", "Tổng đài B " + k, "2 Đường B", 19001002 },
                    new object[] { 3, "Tỉnh Không Có " + k, "Hoàn Kiếm", "Tổng đài kỹ thuật", "Tổng đài C " + k, "3 Đường C", "19001003" }
                };
                // Cells in the sheet are numbered from 1, hence the +1 on both row and column.
                for (var r = 0; r < rows.Length; r++)
                for (var c = 0; c < rows[r].Length; c++)
                    sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.Save();
            }

            var result = await Call(api, "api/DoHotlineApi/ImportData", new { filePath = file });
            // The counts are (total, succeeded, failed) over the three data rows; the header row
            // is not counted.
            Assert.Equal((3, 2, 1), ((int)result["totalCount"], (int)result["successCount"], (int)result["failerCount"]));
            // failerHeaders repeats the sheet header, so index 1 is the province column.
            Assert.Equal("Tỉnh/Thành", (string)result["failerHeaders"][1]);
            var failed = result["failerRecords"][0]["columns"].AsArray();
            // Index 4 is the organisation name column of the failed row.
            Assert.Equal("Tổng đài C " + k, (string)failed[4]["value"]);
            // The district is looked up in the row's province, so an unknown province leaves it unknown too.
            Assert.Equal(new[] { "Tỉnh/Thành không tồn tại.", "Quận/Huyện không tồn tại." }, failed.Where(c => !(bool)c["isValid"]).Select(c => (string)c["message"]));

            // Only this run's rows are taken, by the key at the end of the title.
            var stored = (await Call(api, "api/DoHotlineApi/GetAll")).AsArray().Where(h => ((string)h["title"]).EndsWith(k)).ToList();
            Assert.Equal(new[] { "Tổng đài A " + k, "Tổng đài B " + k }, stored.Select(h => (string)h["title"]).Order());
            // Both stored rows resolve to the seeded district Hoàn Kiếm.
            Assert.All(stored, h => Assert.Equal(HoanKiem, (string)h["districtId"]));
            Assert.Contains("19001002", stored.Select(h => (string)h["hotline"]));
        }

        [Fact]
        public async Task TechServiceSignUpsAreFinishedByTheStaffUserAndExported()
        {
            var api = await Staff();
            var k = Key();
            var tech = await SeededTechService(api);
            foreach (var name in new[] { "Khách A " + k, "Khách B " + k })
                await Call(api, "api/DoTechServiceRegisterApi/Insert", new { techServiceId = tech, name, company = "Công ty " + k, email = k + "@example.com", phone = "0900", isPromotion = true });
            var id = (string)(await Call(api, "api/DoTechServiceRegisterApi/GetAll")).AsArray().Single(r => (string)r["name"] == "Khách A " + k)["id"];
            var signUp = await Call(api, "api/DoTechServiceRegisterApi/GetById/" + id);
            Assert.False((bool)signUp["isFinish"]);
            // A random finishBy is sent, yet the stored finisher must turn out to be the signed-in
            // admin, so the server ignores the value the client sends.
            signUp["finishBy"] = Guid.NewGuid().ToString();
            Assert.Equal(1, (int)(await Call(api, "api/DoTechServiceRegisterApi/Finish", signUp))["status"]);
            signUp = await Call(api, "api/DoTechServiceRegisterApi/GetById/" + id);
            Assert.Equal((true, Admin, "Administrator"), ((bool)signUp["isFinish"], (string)signUp["finishBy"], (string)signUp["finishUser"]["name"]));

            var export = await Call(api, "api/DoTechServiceRegisterApi/Export", new { });
            // The export is always written under a single fixed file name and served from that
            // URL.
            Assert.Equal("http://localhost/files/tmpfiles/EXPORT_TECH_SERVICE_REGISTER.xlsx", (string)export["filePath"]);
            // Reads the written file from the website's wwwroot relative to the test's working
            // directory.
            using var package = new ExcelPackage(new FileInfo(Path.Combine("wwwroot/files/tmpfiles", (string)export["fileName"])));
            var sheet = package.Workbook.Worksheets.First();
            // Data starts at sheet row 7. There are End.Row − 6 rows, for example rows 7 to 10
            // when End.Row is 10. Column 2 holds the name and column 10 the status. ToDictionary
            // throws on a repeated name.
            var rows = Enumerable.Range(7, sheet.Dimension.End.Row - 6).ToDictionary(r => sheet.Cells[r, 2].Text, r => sheet.Cells[r, 10].Text);
            Assert.Equal(("Đã hoàn thành", "Chưa xử lý"), (rows["Khách A " + k], rows["Khách B " + k]));
        }

        [Fact]
        public async Task ConfigFlaggedForEncryptionIsStoredEncryptedAndReadInClear()
        {
            var api = await Staff();
            // The value is an HTML comment, such as "<!--ga-3f2a9c1b-->", so it can appear in a
            // page without showing.
            var value = $"<!--ga-{Key()}-->";
            var row = (await Call(api, "api/CoreConfigApi/GetAll")).AsArray().Single(c => (string)c["name"] == "GOOGLE_ANALYSIS").DeepClone();
            row["isNeedEncrypt"] = true;
            row["value"] = value;
            Assert.Equal(1, (int)(await Call(api, "api/CoreConfigApi/Updates", new JsonArray(row)))["status"]);
            var stored = await Call(api, "api/CoreConfigApi/GetById/" + row["id"]);
            // The stored value must not contain the clear text, which shows it was encrypted.
            Assert.DoesNotContain("ga-", (string)stored["value"]);
            // The config screen saves the rows as it read them: a stored value is not encrypted twice.
            await Call(api, "api/CoreConfigApi/Updates", new JsonArray(stored));
            // A single decryption must yield the clear value, so the second save did not encrypt
            // the already encrypted text.
            Assert.Equal(value, EncryptHelper.StringDecrypt((string)(await Call(api, "api/CoreConfigApi/GetById/" + row["id"]))["value"]));
            // The public login page must carry the decrypted value.
            Assert.Contains(value, await Page("/Customer/Login"));

            // A row saved on its own, or a new one, is encrypted too.
            // A value of 64 characters or more is encrypted as well.
            stored["value"] = value + new string('!', 64);
            await Call(api, "api/CoreConfigApi/Update", stored);
            var inserted = (string)(await Call(api, "api/CoreConfigApi/Insert", new { name = "TEST_SECRET_" + Key(), value, isNeedEncrypt = true }))["recordId"];
            // Each id is paired with the clear value it must decrypt to.
            foreach (var (id, clear) in new[] { ((string)row["id"], value + new string('!', 64)), (inserted, value) })
                Assert.Equal(clear, EncryptHelper.StringDecrypt((string)(await Call(api, "api/CoreConfigApi/GetById/" + id))["value"]));
        }

        [Fact]
        public async Task EnumValuesAreListedByEnumCode()
        {
            var api = await Staff();
            // ORDER_STATUS has exactly one value, NEW.
            Assert.Equal(new[] { "NEW" }, await Names(api, "api/CoreEnumApi/GetEnumValuesByEnum?enumCode=ORDER_STATUS", "code"));
            // The code is given in lower case and still finds its values.
            Assert.Contains("Tổng đài kỹ thuật", await Names(api, "api/CoreEnumApi/GetEnumValuesByEnum?enumCode=hotline_category"));
            // An unknown code gives an empty list rather than an error.
            Assert.Empty(await Names(api, "api/CoreEnumApi/GetEnumValuesByEnum?enumCode=NO_SUCH_ENUM"));
        }

        [Fact]
        public async Task MenusModulesAndRolesFollowTheSignedInUser()
        {
            var api = await Staff();
            var k = Key();
            var module = (string)(await Call(api, "api/CoreModuleApi/Insert", new { name = "Kho " + k, isActived = true }))["recordId"];
            // The inactive module is created so the module lists can be checked to leave it out.
            await Call(api, "api/CoreModuleApi/Insert", new { name = "Kho cũ " + k, isActived = false });
            await Call(api, "api/CoreMenuApi/Insert", new { name = "Kho hàng " + k, parentId = RootMenu, moduleId = module, url = "/kho", position = 9, isActive = true });
            var permissions = new[] { new { moduleId = module, permissionId = View }, new { moduleId = module, permissionId = Edit } };
            var roleId = (string)(await Call(api, "api/CorePermissionApi/Insert", new { code = "KHO" + k, name = "Thủ kho " + k, coreRoleModulePermissions = permissions }))["recordId"];
            var role = await Call(api, "api/CorePermissionApi/GetById/" + roleId);
            Assert.Equal(2, role["coreRoleModulePermissions"].AsArray().Count);
            // Update replaces the role's whole permission collection, so sending only View leaves
            // exactly one row.
            role["coreRoleModulePermissions"] = JsonNode.Parse($$"""[{"moduleId":"{{module}}","permissionId":"{{View}}"}]""");
            await Call(api, "api/CorePermissionApi/Update", role);
            Assert.Equal(View, (string)Assert.Single((await Call(api, "api/CorePermissionApi/GetById/" + roleId))["coreRoleModulePermissions"].AsArray())["permissionId"]);
            // The four permission codes come back in this order and no others.
            Assert.Equal(new[] { "ADD", "DELETE", "EDIT", "VIEW" }, await Names(api, "api/CorePermissionApi/GetPermissions", "code"));

            // The new user holds only the new role, which grants View on the new module.
            await Call(api, "api/CoreUserApi/Insert", new { name = "Thủ kho " + k, coreCredentials = new[] { new { identifier = "kho" + k, secret = "Kho@" + k } }, coreUserRoles = new[] { new { roleId } } });
            var clerk = await Staff("kho" + k, "Kho@" + k);
            Assert.Contains("Người dùng", await Names(api, "api/CoreMenuApi/GetMenus"));
            Assert.Contains("Kho hàng " + k, await Names(api, "api/CoreMenuApi/GetMenus"));
            // The clerk sees only the parent menu and the menu of its one module, while the admin
            // sees everything.
            Assert.Equal(new[] { "Hệ thống", "Kho hàng " + k }, await Names(clerk, "api/CoreMenuApi/GetMenus"));
            Assert.Equal(new[] { "Hệ thống" }, await Names(clerk, "api/CoreMenuApi/GetParentMenus"));
            var modules = await Names(api, "api/CoreModuleApi/GetModulesByCurrentUser");
            Assert.Contains("Kho " + k, modules);
            Assert.DoesNotContain("Kho cũ " + k, modules);
            // The clerk's module list holds just the module its role covers.
            Assert.Equal(new[] { "Kho " + k }, await Names(clerk, "api/CoreModuleApi/GetModulesByCurrentUser"));
            Assert.Contains("ADMIN", await Names(api, "api/CorePermissionApi/GetRoleByCurrentUser", "code"));
            var clerkRoles = await Names(clerk, "api/CorePermissionApi/GetRoleByCurrentUser", "code");
            Assert.Contains("KHO" + k, clerkRoles);
            Assert.DoesNotContain("ADMIN", clerkRoles);
        }

        [Fact]
        public async Task TablesListTheColumnDataTypes()
        {
            var types = await Names(await Staff(), "api/CoreTableApi/GetDataType", "code");
            // All three codes must be among the returned types; other codes may appear too.
            Assert.Subset(types.ToHashSet(), new HashSet<string> { "TEXT", "NUMBER", "DATETIME" });
        }

        [Fact]
        public async Task UsersAreStoredWithHashedCredentialsThatSignIn()
        {
            var api = await Staff();
            var k = Key();
            var id = (string)(await Call(api, "api/CoreUserApi/Insert", new { name = "Nhân viên " + k, coreCredentials = new[] { new { identifier = "nv" + k, secret = "Nv@" + k } } }))["recordId"];
            CoreCredential credential;
            using (var db = _host.Database.NewContext())
                credential = db.CoreCredentials.Single(c => c.Identifier == "nv" + k);
            // The stored secret must differ from the password yet validate against it as a hash.
            Assert.True(credential.Secret != "Nv@" + k && EncryptHelper.ValidateHash("Nv@" + k, credential.Secret));
            Assert.NotNull(await Token("nv" + k, "Nv@" + k));

            // An edit that leaves the password empty or sends the stored hash keeps it; a new one replaces it.
            async Task Update(string secret) => Assert.Equal(1, (int)(await Call(api, "api/CoreUserApi/Update", new
            {
                id, name = "Nhân viên sửa " + k, coreUserRoles = new[] { new { roleId = D365Role } },
                coreCredentials = new[] { new { id = credential.Id, identifier = "nv" + k, secret } }
            }))["status"]);
            // An empty secret and the stored hash are each sent back unchanged, and the old
            // password must still sign in after each.
            foreach (var secret in new[] { "", credential.Secret })
            {
                await Update(secret);
                Assert.NotNull(await Token("nv" + k, "Nv@" + k));
            }
            // A new secret replaces the password: the old one is refused and the new one accepted.
            await Update("Moi@" + k);
            Assert.Null(await Token("nv" + k, "Nv@" + k));
            Assert.NotNull(await Token("nv" + k, "Moi@" + k));
            var user = await Call(api, "api/CoreUserApi/GetById/" + id);
            // GetById returns an empty secret rather than the hash. The role list now holds the
            // role sent in the update.
            Assert.Equal(("Nhân viên sửa " + k, "", D365Role), ((string)user["name"], (string)user["coreCredentials"][0]["secret"], (string)user["coreUserRoles"][0]["roleId"]));
        }

        [Fact]
        public async Task CallWithoutTokenIsRefused()
        {
            var client = _host.Factory.CreateClient();
            // Without a bearer header, both reads and writes answer 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/DoBlogApi/GetAll")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsJsonAsync("api/CoreUserApi/Insert", new { name = "x" })).StatusCode);
        }
    }
}
