/*
 * Host of the stand-ins for the outside systems the SelvoRio programs call. Each outside system
 * has its own path prefix and its own file:
 *   /d365/...   D365 ERP (D365/D365Stub.cs)
 *   /payoo/...  Payoo payment gateway (Payoo/PayooStub.cs)
 *   /geocoder/search  the geocoder of the website's store finder (Geocoder/GeocoderStub.cs)
 *   /facebook/me, /google/tokeninfo  Facebook and Google sign-in token checks (SignIn/FacebookStub.cs, SignIn/GoogleStub.cs)
 * Listens on http://127.0.0.1:5100 unless --urls or the Urls setting says otherwise.
 * Start: dotnet run --project stubs/SelvoRio.Stubs
 */
using SelvoRio.Stubs.D365;
using SelvoRio.Stubs.Geocoder;
using SelvoRio.Stubs.Payoo;
using SelvoRio.Stubs.SignIn;

var builder = WebApplication.CreateBuilder(args);

// The outside systems' JSON uses the models' own property names (PascalCase for D365; Payoo's
// models name theirs with attributes), not the ASP.NET camelCase default.
builder.Services.ConfigureHttpJsonOptions(options =>
{
    options.SerializerOptions.PropertyNamingPolicy = null;
    options.SerializerOptions.PropertyNameCaseInsensitive = true;
});
builder.Services.AddD365Stub(builder.Configuration);
builder.Services.AddPayooStub(builder.Configuration);

var app = builder.Build();

app.MapGet("/", () => Results.Text("SelvoRio stand-ins: /d365 (D365 ERP), /payoo (Payoo payment gateway), /geocoder (geocoder), /facebook and /google (sign-in)\n"));
app.MapD365Stub();
app.MapPayooStub();
app.MapGeocoderStub();
app.MapFacebookStub();
app.MapGoogleStub();

app.Run();
