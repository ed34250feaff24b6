using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SelvoRio.Application;
using SelvoRio.Application.Contracts;
using SelvoRio.Authentication.Jwt;
using SelvoRio.D365Client;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Base;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<SelvoRioDbContext>(options => options.UseNpgsql(builder.Configuration.GetConnectionString("DefaultConnection")));

// The portal API: the controllers of 007 over the services of ApplicationModule and the unit of work.
builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(container => container.RegisterModule<ApplicationModule>());
builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
builder.Services.AddHttpClient<IProductItemsD365Service, ProductItemsD365Service>();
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

app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();

public partial class Program
{
}
