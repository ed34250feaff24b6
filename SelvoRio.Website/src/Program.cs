using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Text.Json.Serialization;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.MemoryCache;
using SelvoRio.Domain.Bussiness.Implementations;
using SelvoRio.Domain.Helper;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Repository;
using SelvoRio.Service.Bussiness.Implementations;
using SelvoRio.WebApi.Mapper;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<SelvoRioDbContext>(options => options.UseNpgsql(builder.Configuration.GetConnectionString("DefaultConnection")));

// JSON Patch bodies (application/json-patch+json) are read with Newtonsoft, which JsonPatchDocument needs;
// every other body and answer stays with System.Text.Json. Entities answered as they are (an order with its
// lines, each line naming its order) are written without going round their cycles.
builder.Services.AddControllersWithViews(options => options.InputFormatters.Insert(0, JsonPatchInputFormatter()))
    .AddJsonOptions(options => options.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);
builder.Services.AddRazorPages(options => options.RootDirectory = "/src/Pages");
builder.Services.AddMemoryCache();
builder.Services.AddSingleton<IReponseOutputMemoryCache, ReponseOutputMemoryCache>();
builder.Services.AddDistributedMemoryCache();
builder.Services.AddSession();
builder.Services.AddAutoMapper(typeof(WebsiteMappingProfile));
UserManager.AddJwtAuthentication(builder.Services, builder.Configuration);
builder.Services.AddAuthorization();
builder.Services.AddHttpClient<ICustomerManager, CustomerManager>();

// Data access, and every domain class (SelvoRio.Domain.Bussiness) and service (SelvoRio.Service) under the interface named after it
// (DoBlogDm as IDoBlogDm, CoreConfigService as ICoreConfigService ...).
builder.Services.AddScoped(typeof(IRepository<>), typeof(Repository<>));
builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
builder.Services.AddSingleton<IEmailSender, EmailSender>();
foreach (var type in typeof(DoBlogDm).Assembly.GetTypes().Concat(typeof(DoBlogService).Assembly.GetTypes())
             .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Name.EndsWith("Dm") || t.Name.EndsWith("Service"))))
{
    foreach (var contract in type.GetInterfaces().Where(i => i.Name == "I" + type.Name))
        builder.Services.AddScoped(contract, type);
}
GeoLocationHelper.ServiceUrl = builder.Configuration["Geocoder:Url"];

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    SelvoRioDatabase.Initialize(scope.ServiceProvider.GetRequiredService<SelvoRioDbContext>());
}
if (args.Contains("--init-db"))
    return;

app.UseStatusCodePagesWithReExecute("/Error/Page404");
app.UseStaticFiles();
app.UseRouting();
app.UseSession();
app.UseAuthentication();
app.UseAuthorization();

app.MapControllers();
app.MapRazorPages();
// The pages whose actions take a slug, a category slug or an order number carry it in the path.
app.MapControllerRoute("blog", "Blog/Index/{slug}", new { controller = "Blog", action = "Index" });
app.MapControllerRoute("blogDetail", "Blog/Detail/{typeSlug}/{slug}", new { controller = "Blog", action = "Detail" });
app.MapControllerRoute("dataServiceDetail", "DataService/Detail/{slug}", new { controller = "DataService", action = "Detail" });
app.MapControllerRoute("productDetail", "Product/Detail/{slug}", new { controller = "Product", action = "Detail" });
app.MapControllerRoute("techServiceDetail", "TechService/Detail/{slug}", new { controller = "TechService", action = "Detail" });
app.MapControllerRoute("singlePage", "SinglePage/Index/{slug}", new { controller = "SinglePage", action = "Index" });
app.MapControllerRoute("orderDetail", "Order/Detail/{orderNo}", new { controller = "Order", action = "Detail" });
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

app.Run();

public partial class Program
{
    private static NewtonsoftJsonPatchInputFormatter JsonPatchInputFormatter() =>
        new ServiceCollection().AddLogging().AddMvc().AddNewtonsoftJson().Services.BuildServiceProvider()
            .GetRequiredService<IOptions<MvcOptions>>().Value.InputFormatters.OfType<NewtonsoftJsonPatchInputFormatter>().First();
}
