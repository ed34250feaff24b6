/*
 * Integration tests that call the website's JSON API through an in-process host and check both the
 * replies and the stored rows. Every request goes through Send, which attaches an optional bearer
 * token and turns the reply into a status code plus a JToken. Get and Post wrap Send and require a
 * 200 reply. Tokens come from Login or the social sign-in calls, and CustomerId reads the customer
 * id out of a token. Add writes seed rows straight into the store, and MailTo waits until an
 * outgoing mail appears in the mail directory.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Xunit;

namespace SelvoRio.Website.Tests
{
    // The website's JSON API (SelvoRio.WebApi.Controllers Website) called as the page scripts call it: camelCase JSON bodies,
    // a bearer token from api/Customer/Login, the captcha kept in the session cookie.
    [Collection("website")]
    public class ApiTests
    {
        /// <summary>
        /// Directory that MailTo polls for delivered mails, one file per mail; it may not exist
        /// until the first mail is written.
        /// </summary>
        private const string MailDir = "/tmp/selvorio-mail/new";
        private readonly WebsiteHost _host;
        /// <summary>
        /// One client per test instance: the factory's client keeps cookies, so the captcha session
        /// set by GetCaptchaImage is still there for the Register or ForgotPassword call that
        /// follows on the same client.
        /// </summary>
        private readonly HttpClient _client;

        public ApiTests(WebsiteHost host)
        {
            _host = host;
            // xUnit builds a new ApiTests for each test, so each test gets its own client and
            // cookie session, while the WebsiteHost fixture and its database are shared across the
            // collection.
            _client = host.Factory.CreateClient();
        }

        private async Task<(HttpStatusCode Code, JToken Json)> Send(HttpMethod method, string url, object body = null, string token = null, string mediaType = "application/json")
        {
            // A null body sends no content at all; otherwise the object is serialised with
            // Newtonsoft and sent under the given media type, which the JSON Patch calls set to
            // application/json-patch+json.
            var request = new HttpRequestMessage(method, url) { Content = body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, mediaType) };
            if (token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var response = await _client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            // Only a body starting with '{', '[' or '"' is parsed as JSON; any other text is
            // wrapped as a string token, and an empty body gives null. So a reply of "" (a JSON
            // string literal) parses to an empty-string token, which is what the refused social
            // sign-ins compare against.
            return (response.StatusCode, text.Length == 0 ? null : "{[\"".Contains(text[0]) ? JToken.Parse(text) : text);
        }

        private async Task<JToken> Get(string url, string token = null) => Ok(await Send(HttpMethod.Get, url, null, token));

        private async Task<JToken> Post(string url, object body, string token = null) => Ok(await Send(HttpMethod.Post, url, body, token));

        private static JToken Ok((HttpStatusCode Code, JToken Json) result)
        {
            // The failure message carries both the status and the body, so a refused call shows
            // the server's reason in the test output.
            Assert.True(result.Code == HttpStatusCode.OK, $"{result.Code}: {result.Json}");
            return result.Json;
        }

        // The code a person reads off the captcha image of this client's session.
        private async Task<string> Captcha()
        {
            // Fetching the image comes first; the code read on the next line belongs to the same
            // client's session.
            var image = await _client.GetAsync("api/Customer/GetCaptchaImage");
            Assert.Equal("image/png", image.Content.Headers.ContentType?.MediaType);
            // These four bytes are the start of the standard PNG signature, which shows the reply
            // is a real image and not an error page.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, (await image.Content.ReadAsByteArrayAsync())[..4]);
            // Reads the code the session holds through the host's test route, so the test never
            // has to read the image itself.
            return await _client.GetStringAsync("test/captcha");
        }

        private async Task<string> Login(string email, string password)
        {
            var result = await Post("api/Customer/Login", new { identifier = email, secret = password });
            // A failed sign-in still returns 200 but with a body that is not an object, so this
            // gives null for a wrong password and lets callers assert Assert.Null.
            return result.Type == JTokenType.Object ? (string)result["token"] : null;
        }

        private static string NewEmail(string name) => $"{name}-{Guid.NewGuid().ToString("N")[..8]}@example.com";

        // The customer's id in the token, where the profile page reads it.
        private static string CustomerId(string token)
        {
            // A JWT's payload is its second dot-separated segment in base64url; swapping '-' and
            // '_' back to '+' and '/' turns it into ordinary base64.
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            // Base64url drops the '=' padding; this pads the length up to a multiple of four. A
            // payload of length 10 gets (4 - 2) % 4 = 2 signs, and one of length 12 gets (4 - 0) %
            // 4 = 0.
            var json = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '='))));
            // The id is kept in the standard name-identifier claim type.
            return (string)json["http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier"];
        }

        // The text of the mail sent to the address holding all the texts, once it is at the SMTP server.
        private static async Task<string> MailTo(string address, params string[] texts)
        {
            // Polls up to 50 times, 200 ms apart, which gives the server about ten seconds to hand
            // the mail over before the test fails.
            for (var i = 0; i < 50; i++)
            {
                foreach (var file in Directory.Exists(MailDir) ? Directory.GetFiles(MailDir) : Array.Empty<string>())
                {
                    // Headers end at the first blank line; splitting into at most two parts keeps
                    // any blank lines inside the body.
                    var parts = File.ReadAllText(file).Split("\n\n", 2);
                    // The header match ignores case, and because it is a Contains check it also
                    // matches a longer address that ends with this one.
                    if (!parts[0].Contains("To: " + address, StringComparison.OrdinalIgnoreCase))
                        continue;
                    // When the headers mention base64 the body is decoded after removing line
                    // breaks; otherwise the raw text is used.
                    var body = parts[0].Contains("base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(parts[1].Replace("\n", "").Replace("\r", ""))) : parts[1];
                    // With no texts given, All is true, so the first mail to the address is
                    // returned; ForgotPassword relies on this because its address is already
                    // unique.
                    if (texts.All(body.Contains))
                        return body;
                }
                await Task.Delay(200);
            }
            // Thrown as an xUnit exception so the message shows up as the test failure.
            throw new Xunit.Sdk.XunitException($"No mail to {address} containing {string.Join(", ", texts)}");
        }

        private T Add<T>(T entity) where T : class
        {
            // A fresh DI scope gives a unit of work of its own, and that scope is disposed once
            // the row is saved, so nothing tracked here leaks into the requests that follow.
            using var scope = _host.Factory.Services.CreateScope();
            var uow = scope.ServiceProvider.GetRequiredService<IUnitOfWork>();
            uow.Repository<T>().Insert(entity);
            uow.SaveChanges();
            // Returns the same instance it inserted, so callers can use its Id and Slug in later
            // URLs.
            return entity;
        }

        [Fact]
        public async Task Blog_ListsPostsByCategoryAndReadsAPostByIdSlugAndRelated()
        {
            // A blog category id from the seed data; the seeded post "Tin khai trương" sits under
            // it.
            var news = new Guid("00000000-0000-0000-000b-000000000001");
            // The slug gets a random suffix so that repeated runs against the same database do not
            // collide on it.
            var second = Add(new DoBlog { Id = Guid.NewGuid(), BlogCategoryId = news, Title = "Tin thứ hai", Slug = "tin-thu-hai-" + Guid.NewGuid().ToString("N")[..6], Content = "Nội dung hai", IsVisible = true, CreatedDate = DateTime.Now });
            var list = await Post("api/Blog/News", new { pageIndex = 1, pageSize = 10 });
            Assert.Contains(list["items"], b => (string)b["title"] == "Tin khai trương");
            Assert.Contains(list["items"], b => (string)b["title"] == "Tin thứ hai");
            // The Sale category has no visible posts in the seed data, so its page is empty.
            Assert.Empty((await Post("api/Blog/Sale", new { pageIndex = 1, pageSize = 10 }))["items"]);
            var handBook = await Post("api/Blog/HandBook", new { pageIndex = 1, pageSize = 10 });
            // HandBook nests its page one level deeper, under "handBook", unlike News and Sale.
            Assert.Contains(handBook["handBook"]["items"], b => (string)b["title"] == "Cách tiết kiệm pin");

            Assert.Equal("Nội dung hai", (string)(await Get($"api/Blog/GetById/{second.Id}"))["content"]);
            Assert.Equal("Tin thứ hai", (string)(await Get($"api/Blog/GetBySlug?slug={second.Slug}"))["title"]);
            // The added post and the seeded post share a category, so each is listed among the
            // other's related posts.
            Assert.Contains(await Get($"api/Blog/GetRelatives/{second.Id}"), b => (string)b["title"] == "Tin khai trương");
        }

        [Fact]
        public async Task Contact_StoresTheMessageWithItsDate_AndRefusesAnEmptyField()
        {
            var email = NewEmail("lienhe");
            var sent = await Post("api/Contact/Send", new { contactName = "Lê Văn C", email, title = "Hỏi giá", content = "Giá gói MAX90?" });
            // Status 1 means accepted; the check below shows the server stamps the contact date,
            // since the request sends none.
            Assert.Equal(1, (int)sent["status"]);
            // Reads the row directly from the database through a context of its own, outside the
            // HTTP pipeline.
            using (var context = _host.Database.NewContext())
                Assert.Equal(DateTime.Today, context.DoCustomerContacts.Single(c => c.Email == email).ContactDate.Date);

            var refused = await Post("api/Contact/Send", new { contactName = "Lê Văn C", email, title = "Hỏi giá" });
            // Leaving out content gives status 2 and one validation message naming the missing
            // field.
            Assert.Equal(2, (int)refused["status"]);
            Assert.Equal(new[] { "Xin vui lòng nhập Nội dung" }, refused["messages"].ToObject<string[]>());
            // Leaving out the email is refused in the same way.
            Assert.Equal(2, (int)(await Post("api/Contact/Send", new { contactName = "Lê Văn C", title = "Hỏi giá", content = "x" }))["status"]);
        }

        [Fact]
        public async Task Customer_RegistersSignsInChangesProfileAndPasswordAndSignsInAgain()
        {
            var email = NewEmail("khach");
            // A wrong captcha gives status 4 before anything else is checked, so the email stays
            // free for the next call.
            var wrongCaptcha = await Post("api/Customer/Register", new { fullName = "Phạm Thị D", email, password = "Secret@1", captchaCode = "000000" });
            Assert.Equal(4, (int)wrongCaptcha["status"]);
            var registered = await Post("api/Customer/Register", new { fullName = "Phạm Thị D", email, phoneNumber = "0901", password = "Secret@1", captchaCode = await Captcha() });
            Assert.Equal(1, (int)registered["status"]);
            // The second registration gets a new captcha but reuses the email, and is refused with
            // status 2.
            var used = await Post("api/Customer/Register", new { fullName = "Người khác", email, password = "Other@1", captchaCode = await Captcha() });
            Assert.Equal(2, (int)used["status"]);

            Assert.Null(await Login(email, "Wrong@1"));
            var login = await Post("api/Customer/Login", new { identifier = email, secret = "Secret@1", isPersistent = true });
            // The sign-in reply holds nothing but the token, even with isPersistent set.
            Assert.Equal(new[] { "token" }, ((JObject)login).Properties().Select(p => p.Name));
            var token = (string)login["token"];
            var id = CustomerId(token);
            // The recordId returned at registration is the same id the token carries.
            Assert.Equal((string)registered["recordId"], id);

            // Without a bearer token, reading the profile is refused with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Send(HttpMethod.Get, $"api/Customer/GetById/{id}")).Code);
            var customer = (JObject)await Get($"api/Customer/GetById/{id}", token);
            Assert.Equal("Phạm Thị D", (string)customer["fullName"]);

            // The profile form posts the customer it read with the fields typed over it.
            var profile = (JObject)customer.DeepClone();
            profile["fullName"] = "Phạm Thị Dung";
            profile["phoneNumber"] = "0909";
            Assert.Equal(1, (int)(await Post("api/Customer/Update", profile, token))["status"]);
            // Patch takes a JSON Patch document and answers 204 with no body; the GetById that
            // follows confirms both the Update and the Patch changes.
            var patch = await Send(HttpMethod.Patch, $"api/Customer/Patch/{id}", new[] { new { op = "replace", path = "/phoneNumber", value = "0911" } }, token, "application/json-patch+json");
            Assert.Equal(HttpStatusCode.NoContent, patch.Code);
            customer = (JObject)await Get($"api/Customer/GetById/{id}", token);
            Assert.Equal("Phạm Thị Dung", (string)customer["fullName"]);
            Assert.Equal("0911", (string)customer["phoneNumber"]);
            // Changing the profile leaves the password alone.
            Assert.NotNull(await Login(email, "Secret@1"));

            // The password form sends the id with the old and new password alone; the rest of the customer stays.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Send(HttpMethod.Post, "api/Customer/ChangePassword", new { id, password = "Wrong@1", newPassword = "Changed@2" }, token)).Code);
            Assert.Equal(1, (int)(await Post("api/Customer/ChangePassword", new { id, password = "Secret@1", newPassword = "Changed@2" }, token))["status"]);
            // After the change, only the new password signs in.
            Assert.Null(await Login(email, "Secret@1"));
            Assert.NotNull(await Login(email, "Changed@2"));
            Assert.Equal("Phạm Thị Dung", (string)(await Get($"api/Customer/GetById/{id}", token))["fullName"]);
        }

        [Fact]
        public async Task Customer_ReadsAndChangesNoOtherCustomer()
        {
            // The test host accepts "facebook:" followed by an email as a Facebook token, and each
            // new email signs in as a customer of its own.
            var token = (string)(await Post("api/Customer/LoginWithFacebook", new { token = "facebook:" + NewEmail("chu") }))["token"];
            var otherToken = (string)(await Post("api/Customer/LoginWithFacebook", new { token = "facebook:" + NewEmail("khac") }))["token"];
            var other = CustomerId(otherToken);
            // The other customer reads their own record, and that full object is what gets posted
            // below as if it were an edit.
            var customer = (JObject)await Get($"api/Customer/GetById/{other}", otherToken);
            customer["fullName"] = "Đổi tên";
            // All four calls carry the first customer's token aimed at the other customer's id,
            // and each one must give 403.
            Assert.Equal(HttpStatusCode.Forbidden, (await Send(HttpMethod.Get, $"api/Customer/GetById/{other}", null, token)).Code);
            Assert.Equal(HttpStatusCode.Forbidden, (await Send(HttpMethod.Get, $"api/Order/GetOrders?customerId={other}", null, token)).Code);
            Assert.Equal(HttpStatusCode.Forbidden, (await Send(HttpMethod.Post, "api/Customer/Update", customer, token)).Code);
            Assert.Equal(HttpStatusCode.Forbidden, (await Send(HttpMethod.Patch, $"api/Customer/Patch/{other}", new[] { new { op = "replace", path = "/fullName", value = "Đổi tên" } }, token, "application/json-patch+json")).Code);
            // Reading back with the owner's token shows the refused Update and Patch changed
            // nothing.
            Assert.NotEqual("Đổi tên", (string)(await Get($"api/Customer/GetById/{other}", otherToken))["fullName"]);
        }

        [Fact]
        public async Task Customer_SignsInWithFacebookAndGoogle_AndAWrongTokenIsRefused()
        {
            var email = NewEmail("mxh");
            var facebook = await Post("api/Customer/LoginWithFacebook", new { token = "facebook:" + email });
            var id = CustomerId((string)facebook["token"]);
            var google = await Post("api/Customer/LoginWithGoogle", new { token = "google:" + email });
            // Facebook and Google sign-ins with the same email reach the same customer, so a
            // Google token can read the id created through Facebook.
            Assert.Equal(email, (string)(await Get($"api/Customer/GetById/{id}", (string)google["token"]))["email"]);
            // A refused social sign-in still answers 200, with an empty JSON string instead of an
            // object.
            Assert.Equal("", (string)await Post("api/Customer/LoginWithFacebook", new { token = "stolen" }));
            // A token with the Facebook prefix is not accepted by the Google sign-in.
            Assert.Equal("", (string)await Post("api/Customer/LoginWithGoogle", new { token = "facebook:" + email }));
        }

        [Fact]
        public async Task ForgotPassword_SendsANewPasswordThatSignsIn()
        {
            var email = NewEmail("quen");
            Assert.Equal(1, (int)(await Post("api/Customer/Register", new { fullName = "Võ Văn E", email, password = "Old@1234", captchaCode = await Captcha() }))["status"]);
            // ForgotPassword checks the captcha too, and answers 4 on a wrong one.
            Assert.Equal(4, (int)(await Post("api/Customer/ForgotPassword", new { email, captchaCode = "x" }))["status"]);
            Assert.Equal(1, (int)(await Post("api/Customer/ForgotPassword", new { email, captchaCode = await Captcha() }))["status"]);
            // The new password is the text after the last ": " in the mail body.
            var newPassword = (await MailTo(email)).Split(": ").Last().Trim();
            Assert.Null(await Login(email, "Old@1234"));
            Assert.NotNull(await Login(email, newPassword));
        }

        [Fact]
        public async Task DataService_FiltersTypesReadsAndGivesTheSyntax()
        {
            // The seeded data service is looked up by title, and its id is reused for the detail
            // and relatives calls.
            var filtered = await Post("api/DataService/Filter", new { pageIndex = 1, pageSize = 10 });
            var max90 = filtered["items"].Single(d => (string)d["title"] == "Gói MAX90");
            Assert.Contains(await Get("api/DataService/Types"), t => (string)t["name"] == "Gói data tháng");
            Assert.Equal("Dung lượng 90GB", (string)(await Get($"api/DataService/GetById/{max90["id"]}"))["doDataServiceDetails"][0]["title"]);
            Assert.Equal("Gói MAX90", (string)(await Get("api/DataService/GetBySlug?slug=goi-max90"))["title"]);
            // The seeded service has no related services, so the list is empty.
            Assert.Empty(await Get($"api/DataService/GetRelatives/{max90["id"]}"));
            Assert.StartsWith("Soạn tin", (string)await Get("api/DataService/GetSyntax"));
        }

        [Fact]
        public async Task Hotlines_GiveTheDistrictsOfAProvinceAndAFilteredListWithNames()
        {
            // Seeded places: Đà Nẵng and its Hải Châu.
            var province = new Guid("00000000-0000-0000-0020-000000000002");
            // Hải Châu is one of the seeded districts of the province.
            var district = new Guid("00000000-0000-0000-0021-000000000021");
            Guid category;
            using (var context = _host.Database.NewContext())
                category = context.CoreEnumValues.Single(v => v.Name == "Tổng đài kỹ thuật").Id;
            // The titles are inserted in descending order, so the ascending order checked below
            // has to come from the Filter endpoint itself.
            foreach (var title in new[] { "Tổng đài Hải Châu 2", "Tổng đài Hải Châu 1" })
                Add(new DoHotline { Id = Guid.NewGuid(), ProvinceId = province, DistrictId = district, HotlineCategoryId = category, Title = title, Hotline = "1900", IsVisible = true });

            // Districts come back ordered by name.
            Assert.Equal(new[] { "Hải Châu", "Sơn Trà" }, (await Get($"api/Hotline/GetDistricts?provinceId={province}")).Select(d => (string)d["name"]));
            var items = (await Post("api/Hotline/Filter", new { pageIndex = 1, pageSize = 10, provinceId = province }))["items"];
            Assert.Equal(new[] { "Tổng đài Hải Châu 1", "Tổng đài Hải Châu 2" }, items.Select(h => (string)h["title"]));
            // Each hotline carries the names of its province, district and category, not only
            // their ids.
            Assert.All(items, h => Assert.Equal(("Đà Nẵng", "Hải Châu", "Tổng đài kỹ thuật"), ((string)h["provinceName"], (string)h["districtName"], (string)h["hotlineCategoryName"])));
        }

        [Fact]
        public async Task Orders_ForANewAndAKnownCustomer_GetFreshNumbersAndMailTheStaff()
        {
            var product = (await Post("api/Product/Filter", new { pageIndex = 1, pageSize = 10 }))["items"].Single(p => (string)p["title"] == "Điện thoại X");
            var email = NewEmail("mua");
            // email[4..8] takes the first four hex characters after "mua-", so the name is unique
            // too and can pick out this order's staff mail.
            var name = "Đỗ Văn " + email[4..8];
            var first = await Post("api/Order/Insert", new
            {
                customer = new { fullName = name, email, phoneNumber = "0912" },
                note = "Giao giờ hành chính",
                doOrderDetails = new[] { new { productId = product["id"], quantity = 2, unitPrice = 1 } }
            });
            Assert.Equal(1, (int)first["status"]);
            var firstNo = (string)first["data"]["orderNo"];
            var order = await Get($"api/Order/GetByNo?orderNo={firstNo}");
            // 2 × the product's stored price of 5,000,000 (the price the Products test checks)
            // gives 10,000,000.
            Assert.Equal(10000000m, (decimal)order["totalAmount"]);
            Assert.Equal(email, (string)order["customer"]["email"]);
            // The staff mail goes to the admin address and names both the order number and the
            // customer.
            await MailTo("admin@example.com", firstNo, name);

            // The same customer orders again, signed in (with Facebook, by the same email): the order names only the customer's id.
            var token = (string)(await Post("api/Customer/LoginWithFacebook", new { token = "facebook:" + email }))["token"];
            var customerId = CustomerId(token);
            Assert.Equal((string)order["customerId"], customerId);
            // This time only the customer id is sent with no customer object; the server still
            // fills in the customer's name for the staff mail checked below.
            var second = await Post("api/Order/Insert", new { customerId, doOrderDetails = new[] { new { productId = product["id"], quantity = 1 } } });
            Assert.Equal(1, (int)second["status"]);
            var secondNo = (string)second["data"]["orderNo"];
            // Each order gets its own number.
            Assert.NotEqual(firstNo, secondNo);
            await MailTo("admin@example.com", secondNo, name);
            var orders = await Get($"api/Order/GetOrders?customerId={customerId}", token);
            // The test sorts the numbers itself, so the order in which the API lists them does not
            // matter.
            Assert.Equal(new[] { firstNo, secondNo }, orders.Select(o => (string)o["orderNo"]).OrderBy(n => n));
            // Listing orders needs a bearer token.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Send(HttpMethod.Get, $"api/Order/GetOrders?customerId={customerId}")).Code);
        }

        [Fact]
        public async Task Products_FilterTypesBrandsAndLookUps()
        {
            var product = (await Post("api/Product/Filter", new { pageIndex = 1, pageSize = 10 }))["items"].Single(p => (string)p["title"] == "Điện thoại X");
            Assert.Contains(await Get("api/Product/Types"), t => (string)t["name"] == "Điện thoại");
            Assert.NotNull(await Get("api/Product/Brands"));
            Assert.Equal("Pin bền", (string)(await Get($"api/Product/GetById/{product["id"]}"))["content"]);
            Assert.Equal("Điện thoại X", (string)(await Get("api/Product/GetBySlug?slug=dien-thoai-x"))["title"]);
            Assert.NotNull(await Get($"api/Product/GetRelatives/{product["id"]}"));
            Assert.Equal(5000000m, (decimal)(await Post("api/Product/GetByIds", new[] { product["id"] })).Single()["price"]);
        }

        [Fact]
        public async Task Stores_ListPlacesAndTheHeadOffice_AndTheNearestComeFirst()
        {
            // Seeded places: Hồ Chí Minh, its Quận 1 and that district's Bến Thành.
            var province = new Guid("00000000-0000-0000-0020-000000000003");
            var district = new Guid("00000000-0000-0000-0021-000000000031");
            var ward = new Guid("00000000-0000-0000-0022-000000000312");
            // Each store made here is visible and in the province; placed: false leaves district
            // and ward null, and the caller also passes empty coordinates.
            DoContact Store(string title, string lat, string lon, bool placed = true) => Add(new DoContact
            {
                Id = Guid.NewGuid(), Title = title, Address = "1 Đường Một", ProvinceId = province, DistrictId = placed ? district : null, WardId = placed ? ward : null,
                Lat = lat, Long = lon, IsEquipment = true, IsVisible = true, CreatedDate = DateTime.Now
            });
            Store("Cửa hàng Thảo Điền", "10.8032", "106.7346");
            Store("Cửa hàng Tân Định", "10.7904", "106.6897");
            Store("Cửa hàng Quận 7", "10.7295", "106.7075");
            // A store with no district, ward or coordinates yet comes last; one with no province is still listed.
            Store("Cửa hàng chưa định vị", "", "", placed: false);
            var key = Guid.NewGuid().ToString("N")[..8];
            // This store has no province, and the random key in its address makes a search text
            // that matches it alone.
            Add(new DoContact { Id = Guid.NewGuid(), Title = "Cửa hàng lưu động", Address = "Chợ nổi " + key, IsVisible = true, CreatedDate = DateTime.Now });
            Assert.Equal("Cửa hàng lưu động", (string)(await Post("api/Store/Filter", new { pageIndex = 1, pageSize = 10, searchText = key }))["items"].Single()["title"]);

            Assert.Contains(await Get("api/Store/GetProvinces"), p => (string)p["name"] == "Hồ Chí Minh");
            Assert.Equal(new[] { "Quận 1", "Quận 7", "Thủ Đức" }, (await Get($"api/Store/GetDistricts?provinceId={province}")).Select(d => (string)d["name"]));
            Assert.Equal(new[] { "Bến Nghé", "Bến Thành", "Tân Định" }, (await Get($"api/Store/GetWards?districtId={district}")).Select(w => (string)w["name"]));
            Assert.Equal("Trụ sở SelvoRio", (string)(await Get("api/Store/GetHeadOffice"))["title"]);
            // The four stores made by Store are in the province; the mobile store has none, so it
            // is not counted.
            Assert.Equal(4, (await Post("api/Store/Filter", new { pageIndex = 1, pageSize = 100, provinceId = province }))["items"].Count());

            // The street is unknown to the geocoder: the seeded ward's name places the address.
            var near = (await Post("api/Store/GetNearBy", new { pageIndex = 1, pageSize = 10, provinceId = province, districtId = district, wardId = ward, address = "1 Lê Lợi" }))["items"];
            // Stores come back nearest first, and the one with no coordinates comes last.
            Assert.Equal(new[] { "Cửa hàng Tân Định", "Cửa hàng Quận 7", "Cửa hàng Thảo Điền", "Cửa hàng chưa định vị" }, near.Select(s => (string)s["title"]));
            // The nearest store's distance is checked only to lie in a range, which leaves room
            // for small differences in the geocoded point.
            Assert.InRange((double)near[0]["distance"], 2.0, 2.6);
        }

        [Fact]
        public async Task TechService_FiltersTypesLooksUpAndTakesASignUp()
        {
            var types = await Get("api/TechService/Types");
            // Single also checks that exactly one type carries this name.
            var type = types.Single(t => (string)t["name"] == "Lắp đặt");
            var service = (await Post("api/TechService/Filter", new { pageIndex = 1, pageSize = 10, typeId = type["id"] }))["items"].Single();
            Assert.Equal("Lắp đặt mạng", (string)service["title"]);
            Assert.Equal("Kỹ thuật viên đến tận nhà", (string)(await Get($"api/TechService/GetById/{service["id"]}"))["content"]);
            Assert.Equal("Lắp đặt mạng", (string)(await Get("api/TechService/GetBySlug?slug=lap-dat-mang"))["title"]);
            Assert.Empty(await Get($"api/TechService/GetRelatives/{service["id"]}"));

            var email = NewEmail("dangky");
            // The sign-up carries the chosen service's id along with three interest flags.
            var sent = await Post("api/TechService/Send", new { techServiceId = service["id"], name = "Bùi Văn G", email, phone = "0913", isDataService = true, isInfoTech = false, isPromotion = false });
            Assert.Equal(1, (int)sent["status"]);
            using var context = _host.Database.NewContext();
            // A new sign-up is stored as not finished.
            Assert.False(context.DoTechServiceRegisters.Single(r => r.Email == email).IsFinish);
        }
    }
}
