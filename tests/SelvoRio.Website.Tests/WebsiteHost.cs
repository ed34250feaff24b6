/*
 * Builds the in-process website the page tests run against. The extern alias lets both
 * applications' Program classes be named, with stubs::Program being the other application. The
 * constructor starts the stubs application on a real Kestrel port and reads its address. It then
 * gives the website the test connection string, geocoder and Facebook and Google URLs on that
 * address, and the CaptchaReader filter. Finally it seeds the content through IUnitOfWork. The
 * order matters: the stubs address exists only once that server listens, and the seed goes through
 * the website's own services so it lands in the database the overridden connection string names.
 */
extern alias stubs;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using SelvoRio.Common.Helpers;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Tests;
using Xunit;

namespace SelvoRio.Website.Tests
{
    // The website in-process on its own test database, with the content its pages show, written
    // once through the unit of work before any page is built (so none is in the page cache yet).
    // The stand-ins (geocoder, Facebook, Google) run in-process too, on a port of this machine that
    // the website's settings name.
    public class WebsiteHost : IDisposable
    {
        /// <summary>
        /// Records are attached to these fixed ids, but none of them is inserted here.
        /// </summary>
        private static readonly Guid MainMenu = new("00000000-0000-0000-0009-000000000001");
        private static readonly Guid FooterMenu = new("00000000-0000-0000-0009-000000000004");
        private static readonly Guid HomeBanner = new("00000000-0000-0000-000a-000000000001");
        private static readonly Guid News = new("00000000-0000-0000-000b-000000000001");
        private static readonly Guid Handbook = new("00000000-0000-0000-000b-000000000003");
        private static readonly Guid CanTho = new("00000000-0000-0000-0020-000000000004");

        /// <summary>
        /// The property initializer runs before the constructor body, so the database object exists
        /// ahead of the seeding below.
        /// </summary>
        public TestDatabase Database { get; } = new();
        /// <summary>
        /// Created here but configured and started only in the constructor.
        /// </summary>
        public WebApplicationFactory<stubs::Program> Stubs { get; } = new();
        public WebApplicationFactory<Program> Factory { get; }

        public WebsiteHost()
        {
            // UseKestrel(0) binds a real socket on a port the operating system picks, instead of
            // the in-memory test server, so the website can call the stubs over HTTP. StartServer
            // must come before the address is read.
            Stubs.UseKestrel(0);
            Stubs.StartServer();
            var stubsUrl = Stubs.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            // UseSetting overrides these configuration keys for the website only.
            // ConfigureTestServices adds CaptchaReader after the application's own registrations.
            Factory = new WebApplicationFactory<Program>()
                .WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:DefaultConnection", TestDatabase.ConnectionString)
                    .UseSetting("Geocoder:Url", stubsUrl + "/geocoder/search")
                    .UseSetting("Authentication:Facebook:Url", stubsUrl + "/facebook")
                    .UseSetting("Authentication:Google:Url", stubsUrl + "/google")
                    .ConfigureTestServices(services => services.AddSingleton<IStartupFilter, CaptchaReader>()));
            // Reading Factory.Services builds the website host, and the scope supplies the unit of
            // work the seed is written through.
            using var scope = Factory.Services.CreateScope();
            var uow = scope.ServiceProvider.GetRequiredService<IUnitOfWork>();
            // Add only calls Insert on the entity type's repository. The constructor commits
            // everything with one SaveChanges after the last insert.
            void Add<T>(T entity) where T : class => uow.Repository<T>().Insert(entity);
            // EnumValue creates an active value under the given enum id, uses the name as its code
            // too, and returns the new id so that other records can point to it.
            Guid EnumValue(string enumId, string name)
            {
                var value = new CoreEnumValue { Id = Guid.NewGuid(), EnumId = new Guid(enumId), Name = name, Code = name, IsActive = true, CreatedDate = DateTime.Now };
                Add(value);
                return value.Id;
            }

            Add(new DoWebsiteLink { Id = Guid.NewGuid(), WebsiteMenuId = MainMenu, Title = "Menu Gói cước", Href = "/DataService", Position = 1 });
            Add(new DoWebsiteLink { Id = Guid.NewGuid(), WebsiteMenuId = FooterMenu, Title = "Chính sách bảo mật", Href = "/SinglePage/Index/gioi-thieu", Position = 1 });
            Add(new DoBannerDetail { Id = Guid.NewGuid(), BannerId = HomeBanner, Title = "Banner trang chủ", Image = "/img/banner.png", Position = 1 });
            Add(new DoContact { Id = Guid.NewGuid(), Title = "Trụ sở SelvoRio", Address = "1 Đường Một", ProvinceId = CanTho, IsHeadOffice = true, IsVisible = true, CreatedDate = DateTime.Now });
            Add(new DoContact { Id = Guid.NewGuid(), Title = "Cửa hàng Bến Thành", Address = "2 Đường Hai", ProvinceId = CanTho, IsVisible = true, CreatedDate = DateTime.Now });
            // Its id is not kept, but the HotLine test looks for this name.
            EnumValue("00000000-0000-0000-0006-000000000029", "Tổng đài kỹ thuật");

            var dataType = EnumValue("00000000-0000-0000-0006-000000000027", "Gói data tháng");
            var dataService = new DoDataService { Id = Guid.NewGuid(), DataTypeId = dataType, Title = "Gói MAX90", Slug = "goi-max90", IsVisible = true };
            // The detail is attached through the service's collection rather than by its own Add,
            // and the detail page test expects its title.
            dataService.DoDataServiceDetails.Add(new DoDataServiceDetail { Id = Guid.NewGuid(), Title = "Dung lượng 90GB", Content = "mỗi tháng" });
            Add(dataService);
            var techType = EnumValue("00000000-0000-0000-0006-000000000028", "Lắp đặt");
            Add(new DoTechService { Id = Guid.NewGuid(), DataTypeId = techType, Title = "Lắp đặt mạng", Slug = "lap-dat-mang", Content = "Kỹ thuật viên đến tận nhà", IsVisible = true });

            var productType = EnumValue("00000000-0000-0000-0006-000000000022", "Điện thoại");
            // This type is created under the same enum id as the product-type value above, and
            // DoProductType links the product to both.
            var type = new DoType { Id = Guid.NewGuid(), Name = "Loại", EnumId = new Guid("00000000-0000-0000-0006-000000000022") };
            Add(type);
            var product = new DoProduct { Id = Guid.NewGuid(), Title = "Điện thoại X", Slug = "dien-thoai-x", Price = 5000000, IsVisible = true, Content = "Pin bền" };
            product.DoProductTypes.Add(new DoProductType { Id = Guid.NewGuid(), TypeId = type.Id, ValueId = productType });
            Add(product);

            Add(new DoBlog { Id = Guid.NewGuid(), BlogCategoryId = News, Title = "Tin khai trương", Slug = "tin-khai-truong", Content = "Khai trương cửa hàng", IsVisible = true, CreatedDate = DateTime.Now });
            // The tips category sits under Handbook. The second post names Handbook as its
            // category and tips as its sub-category, and the HandBook page test expects to see
            // both titles.
            var tips = new DoBlogCategory { Id = Guid.NewGuid(), BlogCategoyParentId = Handbook, Title = "Mẹo dùng máy", Slug = "meo-dung-may", IsVisible = true };
            Add(tips);
            Add(new DoBlog { Id = Guid.NewGuid(), BlogCategoryId = Handbook, SubBlogCategoryId = tips.Id, Title = "Cách tiết kiệm pin", Slug = "cach-tiet-kiem-pin", Content = "Giảm độ sáng", IsVisible = true, CreatedDate = DateTime.Now });
            Add(new DoRecruitment { Id = Guid.NewGuid(), Title = "Tuyển nhân viên bán hàng", IsVisible = true, CreatedDate = DateTime.Now });
            Add(new DoSinglePage { Id = Guid.NewGuid(), Title = "Giới thiệu công ty", Slug = "gioi-thieu", Content = "Về chúng tôi" });

            var customer = new DoCustomer { Id = Guid.NewGuid(), FullName = "Nguyễn Văn A", Email = "a@example.com" };
            Add(customer);
            // The order refers to the customer and product ids, which gives /Order/Detail/DH000123
            // the customer name and product title that test checks.
            var order = new DoOrder { Id = Guid.NewGuid(), OrderNo = "DH000123", CustomerId = customer.Id, OrderDate = DateTime.Now, TotalAmount = 5000000 };
            order.DoOrderDetails.Add(new DoOrderDetail { Id = Guid.NewGuid(), ProductId = product.Id, Quantity = 1, UnitPrice = 5000000, Amount = 5000000 });
            Add(order);
            // A single commit for the whole seed, made before any test requests a page.
            uow.SaveChanges();
        }

        /// <summary>
        /// The website is disposed before the stubs application whose address its settings name.
        /// </summary>
        public void Dispose()
        {
            Factory.Dispose();
            Stubs.Dispose();
        }
    }

    // GET /test/captcha answers the captcha code kept in the caller's session: the tests' eyes on the image.
    public class CaptchaReader : IStartupFilter
    {
        /// <summary>
        /// The branch is mapped before next(app) runs, so /test/captcha is matched ahead of the
        /// application's own pipeline. UseSession inside the branch loads the caller's session, and
        /// the response is empty when no code is stored there.
        /// </summary>
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            app.Map("/test/captcha", branch => branch.UseSession().Run(context => context.Response.WriteAsync(context.Session.GetString(CaptchaHelper.SessionKey) ?? "")));
            next(app);
        };
    }

    // One host for every test class of the website (each host drops and builds the test database).
    [CollectionDefinition("website")]
    public class WebsiteCollection : ICollectionFixture<WebsiteHost>
    {
    }
}
