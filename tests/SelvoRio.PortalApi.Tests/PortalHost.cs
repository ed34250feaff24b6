/*
 * Starts the portal API in memory with WebApplicationFactory, pointed at the test database's
 * connection string. Every HttpClient the portal gets from its client factory is sent to the stub
 * host's in-memory server rather than the network. PortalCollection makes xUnit create one
 * PortalHost for all "portal" tests, which then run one after another on the same database. Api
 * wraps one HttpClient and an optional bearer token, and turns each response into a JToken.
 * NewExternalUser chains an admin sign-in, a customer insert and a user insert, then signs in as
 * the new user.
 */
extern alias stubs;

using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using stubs::SelvoRio.Stubs.D365;
using SelvoRio.Tests;
using Xunit;

namespace SelvoRio.PortalApi.Tests
{
    // The portal API in-process on its own test database; callers sign in through
    // api/authentication/getaccesstoken as D365 does. The stand-ins (D365, Payoo) run in-process
    // too, and every HttpClient of the portal reaches them.
    public class PortalHost : IDisposable
    {
        public TestDatabase Database { get; } = new();
        /// <summary>
        /// Initialised before the constructor body runs. The handler lambda below reads
        /// Stubs.Server only when the portal builds a client, and that first read is what starts
        /// the stub host.
        /// </summary>
        public WebApplicationFactory<D365State> Stubs { get; } = new();
        public WebApplicationFactory<Program> Factory { get; }

        public PortalHost()
        {
            // ConfigureHttpClientDefaults applies to every client built through
            // IHttpClientFactory. Swapping the primary handler for the stub server's handler keeps
            // all outbound calls inside the test process.
            Factory = new WebApplicationFactory<Program>()
                .WithWebHostBuilder(b => b
                    .UseSetting("ConnectionStrings:DefaultConnection", TestDatabase.ConnectionString)
                    .ConfigureTestServices(services => services.ConfigureHttpClientDefaults(client =>
                        client.ConfigurePrimaryHttpMessageHandler(() => Stubs.Server.CreateHandler()))));
        }

        /// <summary>
        /// Uses a fresh client with no Authorization header and hands back the raw response, so
        /// callers can check a refused sign-in by its status code.
        /// </summary>
        public async Task<HttpResponseMessage> GetToken(string identifier, string secret) =>
            await Factory.CreateClient().PostAsync("api/authentication/getaccesstoken", Json(new { Identifier = identifier, Secret = secret }));

        /// <summary>
        /// Fails the test at once unless the token endpoint answers 200.
        /// </summary>
        public async Task<Api> SignIn(string identifier, string secret)
        {
            var response = await GetToken(identifier, secret);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The whole response body is used as the bearer token, so the endpoint is expected to
            // answer with the bare token text.
            return new Api(Factory.CreateClient(), await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Signs in with the seeded staff account; the staff-only steps in the tests run as this
        /// user.
        /// </summary>
        public Task<Api> Admin() => SignIn("admin", "Admin@123");

        /// <summary>
        /// Passing a null token leaves the client with no Authorization header.
        /// </summary>
        public Api Anonymous() => new(Factory.CreateClient(), null);

        // An external user of a new customer, signed in.
        public async Task<(Api Api, Guid CustomerId, Guid UserId)> NewExternalUser(string email = null)
        {
            var admin = await Admin();
            // The first eight hex digits of a new Guid. They keep the organisation name, tax
            // number, default email and login identifier distinct across all tests sharing one
            // database.
            var key = Guid.NewGuid().ToString("N")[..8];
            var customer = await admin.Post("api/CustomerApi/Insert", new { OrganizationName = "Customer " + key, TaxExemptNumber = "TX" + key, Email = email ?? key + "@example.com" });
            var customerId = (Guid)customer["Data"]["Id"];
            var user = await admin.Post("api/CoreUserApi/Insert", new
            {
                Name = "External " + key, IsExternal = true, CustomerId = customerId,
                CoreCredentials = new[] { new { Identifier = "ext" + key, Secret = "Secret@1" } }
            });
            // Post only checks for HTTP 200, so the envelope's Status is also checked; it must be
            // 1 before signing in as the new user.
            Assert.Equal(1, (int)user["Status"]);
            return (await SignIn("ext" + key, "Secret@1"), customerId, (Guid)user["Data"]["Id"]);
        }

        public static StringContent Json(object body) => new(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        /// <summary>
        /// Disposes the portal first, because its clients hold handlers of the stub server; the
        /// stub host is disposed after it.
        /// </summary>
        public void Dispose()
        {
            Factory.Dispose();
            Stubs.Dispose();
        }
    }

    public class Api
    {
        private readonly HttpClient _client;

        public Api(HttpClient client, string token)
        {
            _client = client;
            // With a null token the client sends requests unauthenticated.
            if (token != null)
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public async Task<(HttpStatusCode Code, JToken Json)> Send(HttpMethod method, string url, object body = null)
        {
            // A null body sends no content. Post never passes null, because it swaps null for an
            // empty object.
            var response = await _client.SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : PortalHost.Json(body) });
            var text = await response.Content.ReadAsStringAsync();
            // Only text starting with '{' or '[' is parsed. Anything else, such as the empty body
            // of a 403, becomes a string JValue through the implicit conversion, so Send never
            // throws on a non-JSON body.
            return (response.StatusCode, text.StartsWith('{') || text.StartsWith('[') ? JToken.Parse(text) : text);
        }

        public async Task<JToken> Get(string url) => Ok(await Send(HttpMethod.Get, url));

        /// <summary>
        /// A POST therefore always carries a JSON body, "{}" at the least.
        /// </summary>
        public async Task<JToken> Post(string url, object body = null) => Ok(await Send(HttpMethod.Post, url, body ?? new { }));

        public async Task<JToken> Delete(string url) => Ok(await Send(HttpMethod.Delete, url));

        /// <summary>
        /// Does not assert 200, so tests use it to check refusals such as Forbidden.
        /// </summary>
        public async Task<HttpStatusCode> Code(HttpMethod method, string url, object body = null) => (await Send(method, url, body)).Code;

        private static JToken Ok((HttpStatusCode Code, JToken Json) result)
        {
            // The failure message carries both the code and the body, so a failing call shows the
            // server's reply.
            Assert.True(result.Code == HttpStatusCode.OK, $"{result.Code}: {result.Json}");
            return result.Json;
        }
    }

    /// <summary>
    /// Tests marked [Collection("portal")] share one PortalHost and run sequentially.
    /// </summary>
    [CollectionDefinition("portal")]
    public class PortalCollection : ICollectionFixture<PortalHost>
    {
    }
}
