using Microsoft.EntityFrameworkCore;
using SelvoRio.EntityFramework.Models;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<SelvoRioDbContext>(options => options.UseNpgsql(builder.Configuration.GetConnectionString("DefaultConnection")));

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    SelvoRioDatabase.Initialize(scope.ServiceProvider.GetRequiredService<SelvoRioDbContext>());
}
if (args.Contains("--init-db"))
    return;

app.Run();
