using Autofac;
using Autofac.Extensions.DependencyInjection;
using Hangfire;
using Hangfire.PostgreSql;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SelvoRio.Application;
using SelvoRio.Application.Contracts;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Helpers;
using SelvoRio.D365Client;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;
using SelvoRio.PaymentOnlineClient;
using SelvoRio.PaymentOnlineClient.Interfaces;
using SelvoRio.SignalR.Hubs;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<SelvoRioDbContext>(options => options.UseNpgsql(builder.Configuration.GetConnectionString("DefaultConnection")));

// The portal API: the controllers of SelvoRio.HttpApi over the services of ApplicationModule and the unit of work.
builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(container => container.RegisterModule<ApplicationModule>());
builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
builder.Services.AddHttpClient<IProductItemsD365Service, ProductItemsD365Service>();
builder.Services.AddHttpClient<ISaleOrderD365Service, SaleOrderD365Service>();
builder.Services.AddHttpClient<IPaymentOnlineService, PaymentOnlineService>();
builder.Services.AddSignalR();
// Hangfire (the sale-order housekeeper's recurring job) keeps its jobs in the same database.
builder.Services.AddHangfire(configuration => configuration.UsePostgreSqlStorage(options =>
    options.UseNpgsqlConnection(builder.Configuration.GetConnectionString("DefaultConnection"))));
builder.Services.AddHangfireServer();
builder.Services.AddAutoMapper(typeof(MappingProfile));
builder.Services.AddHttpContextAccessor();
builder.Services.AddControllers()
    .AddApplicationPart(typeof(ModuleApiControllerBase<>).Assembly)
    .AddNewtonsoftJson(options =>
    {
        // Property names as declared (IntegrationStatus ... as D365 spells them); entities that point
        // back at each other are written once.
        options.SerializerSettings.ContractResolver = new DefaultContractResolver();
        options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
    });

// Bearer tokens of IUserManager.SignIn; InternalUserAuthen: a signed-in staff user (not external);
// D365Authen: the D365 integration user (role D365).
UserManager.AddJwtAuthentication(builder.Services, builder.Configuration);
builder.Services.AddAuthorization(options =>
{
    options.AddPolicy("InternalUserAuthen", policy => policy.RequireAuthenticatedUser()
        .RequireAssertion(context => context.User.HasClaim(c => c.Type == UserManager.IsExternalClaim && bool.TryParse(c.Value, out var isExternal) && !isExternal)));
    options.AddPolicy("D365Authen", policy => policy.RequireAuthenticatedUser().RequireClaim(UserManager.RoleCodeClaim, "D365"));
});

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    SelvoRioDatabase.Initialize(scope.ServiceProvider.GetRequiredService<SelvoRioDbContext>());
}

// The Excel exports are written under wwwroot/files/tmpfiles and served from there.
ExcelHelper.WebRootPath = Path.Combine(app.Environment.ContentRootPath, "wwwroot");
var exportFolder = Path.Combine(ExcelHelper.WebRootPath, ExcelHelper.ExportFolder);
Directory.CreateDirectory(exportFolder);
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(exportFolder), RequestPath = "/" + ExcelHelper.ExportFolder });

app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.MapHub<PaymentNotifyHub>("/paymentNotifyHub");

app.Run();

public partial class Program
{
}
