/*
 * Requests the website's pages over HTTP through the shared WebsiteHost and checks each status
 * code and the decoded HTML against the records that host seeds. Every request goes through Get,
 * which creates a new client from the host's factory and returns the status together with the
 * HTML-decoded body. The tests read the seed written once in the host constructor and never write
 * data themselves.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace SelvoRio.Website.Tests
{
    /// <summary>
    /// Joining the "website" collection makes xUnit pass in the one WebsiteHost that
    /// WebsiteCollection shares, so the database and both servers are built once for all these
    /// tests rather than per test.
    /// </summary>
    [Collection("website")]
    public class PageTests
    {
        private readonly WebsiteHost _host;

        public PageTests(WebsiteHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Decoding the body first lets the expected Vietnamese text match even where the view
        /// writes accented letters or quotes as HTML entities; without it, Assert.Contains could
        /// miss text that renders correctly.
        /// </summary>
        private async Task<(HttpStatusCode Status, string Html)> Get(string url)
        {
            var response = await _host.Factory.CreateClient().GetAsync(url);
            return (response.StatusCode, WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync()));
        }

        /// <summary>
        /// Each row gives a URL and then the texts its page must show. The params array may be
        /// empty: "/Contact", for example, is checked only for status 200 and the three layout
        /// texts.
        /// </summary>
        [Theory]
        [InlineData("/", "Banner trang chủ", "Gói MAX90", "Điện thoại X", "Tin khai trương")]
        [InlineData("/Blog/Index/tin-tuc", "Tin khai trương")]
        [InlineData("/Blog/Detail/tin-tuc/tin-khai-truong", "Khai trương cửa hàng")]
        [InlineData("/Blog/Detail/cam-nang/cach-tiet-kiem-pin", "Giảm độ sáng")]
        [InlineData("/Contact")]
        [InlineData("/Customer/Login")]
        [InlineData("/Customer/Register")]
        [InlineData("/Customer/Profile")]
        [InlineData("/Customer/ForgetPassword")]
        [InlineData("/DataService", "Gói data tháng", "Gói MAX90")]
        [InlineData("/DataService/Detail/goi-max90", "Gói MAX90", "Dung lượng 90GB")]
        [InlineData("/HandBook", "Mẹo dùng máy", "Cách tiết kiệm pin")]
        [InlineData("/HotLine", "Tổng đài kỹ thuật", "Cần Thơ")]
        [InlineData("/Order/Detail/DH000123", "Nguyễn Văn A", "Điện thoại X")]
        [InlineData("/Product", "Điện thoại X")]
        [InlineData("/Product/Detail/dien-thoai-x", "Pin bền")]
        [InlineData("/Recruitment", "Tuyển nhân viên bán hàng")]
        [InlineData("/ShoppingCard")]
        [InlineData("/SinglePage/Index/gioi-thieu", "Về chúng tôi")]
        [InlineData("/Store", "Cửa hàng Bến Thành")]
        [InlineData("/TechService", "Lắp đặt", "Lắp đặt mạng")]
        [InlineData("/TechService/Detail/lap-dat-mang", "Kỹ thuật viên đến tận nhà")]
        public async Task PageShowsItsContentWithHeaderAndFooter(string url, params string[] content)
        {
            var (status, html) = await Get(url);
            Assert.Equal(HttpStatusCode.OK, status);
            // The three appended texts are the seeded main-menu link, footer-menu link and
            // head-office contact, so every page must render the shared header and footer from the
            // database. Append builds a new sequence and leaves the row's array unchanged.
            foreach (var text in content.Append("Menu Gói cước").Append("Chính sách bảo mật").Append("Trụ sở SelvoRio"))
                Assert.Contains(text, html);
        }

        /// <summary>
        /// Each URL names a slug, category or order number the seed never wrote, or, for /Khong/Co,
        /// a path with no page. Every one must answer 404 with the site's own not-found text.
        /// </summary>
        [Theory]
        [InlineData("/Blog/Index/khong-co")]
        [InlineData("/Blog/Detail/tin-tuc/khong-co")]
        [InlineData("/DataService/Detail/khong-co")]
        [InlineData("/Product/Detail/khong-co")]
        [InlineData("/TechService/Detail/khong-co")]
        [InlineData("/SinglePage/Index/khong-co")]
        [InlineData("/Order/Detail/KHONGCO")]
        [InlineData("/Khong/Co")]
        public async Task UnknownRecordGivesThe404Page(string url)
        {
            var (status, html) = await Get(url);
            Assert.Equal(HttpStatusCode.NotFound, status);
            Assert.Contains("Không tìm thấy trang", html);
        }

        // The news list is cached under the key every other category shares: each still gets its own page.
        [Fact]
        public async Task EachBlogCategoryGetsItsOwnListAfterTheNewsListIsCached()
        {
            // This request puts the news list in the cache before the handbook list is asked for.
            Assert.Contains("Tin khai trương", (await Get("/Blog/Index/tin-tuc")).Html);
            var (status, html) = await Get("/Blog/Index/cam-nang");
            // One tuple compares all three facts at once: cam-nang must answer OK, show its own
            // post and not show the news post held in the cache.
            Assert.Equal((HttpStatusCode.OK, true, false), (status, html.Contains("Cách tiết kiệm pin"), html.Contains("Tin khai trương")));
            // An unknown category must still give 404 after a list has been cached.
            Assert.Equal(HttpStatusCode.NotFound, (await Get("/Blog/Index/khong-co")).Status);
        }

        [Fact]
        public async Task ThePageAddressKeepsItsPort()
        {
            var client = _host.Factory.CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = new Uri("http://localhost:5080") });
            Assert.Contains("<link rel=\"canonical\" href=\"http://localhost:5080/Customer/Login\"", await client.GetStringAsync("/Customer/Login"));
        }

        [Fact]
        public async Task PaymentResultRenders()
        {
            // With no query string the page must still render with status 200.
            var (status, html) = await Get("/PaymentResult");
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains("Payment", html);
        }

        // The gateway's return to the shop back URL: status 1 is paid, anything else is not.
        [Theory]
        [InlineData("?order_no=SO000000001&status=1", "Payment Successful")]
        [InlineData("?order_no=SO000000001&status=0", "Payment Failed")]
        [InlineData("?order_no=SO000000001&status=-1", "Payment Failed")]
        public async Task PaymentResultShowsTheGatewaysReturn(string query, string card)
        {
            // Status 1 must give the success card, while 0 and -1 must both give the failure card.
            var (status, html) = await Get("/PaymentResult" + query);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Contains(card, html);
        }
    }
}
