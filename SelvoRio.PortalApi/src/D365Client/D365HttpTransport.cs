/*
 * The HTTP exchange shared by the D365 clients: every request is posted as JSON inside the
 * JsonRequestModel envelope ({"_jsonRequest": ...}) to a path under the D365 base address, and the
 * answer is read as the response model. Property names are the models' own (PascalCase).
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using SelvoRio.Common.Models.D365Model;

namespace SelvoRio.D365Client
{
    internal static class D365HttpTransport
    {
        /// <summary>Configuration key of the D365 base address, e.g. http://127.0.0.1:5100/d365/.</summary>
        public const string BaseUrlKey = "D365:BaseUrl";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };

        /// <summary>
        /// Gives the client the base address from settings, unless the registration already set
        /// one. A missing setting is an error: there is nowhere to send the request.
        /// </summary>
        public static void Configure(HttpClient httpClient, IConfiguration configuration)
        {
            if (httpClient.BaseAddress != null)
            {
                return;
            }
            var baseUrl = configuration[BaseUrlKey];
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                throw new InvalidOperationException($"Setting '{BaseUrlKey}' is missing.");
            }
            // A base address without a trailing slash would drop its last segment when the
            // relative paths below are resolved against it.
            httpClient.BaseAddress = new Uri(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
        }

        public static async Task<TResponse> PostAsync<TRequest, TResponse>(HttpClient httpClient, string path, TRequest request)
        {
            using var message = CreateMessage(path, request);
            using var response = await httpClient.SendAsync(message).ConfigureAwait(false);
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return Read<TResponse>(response, path, body);
        }

        /// <summary>
        /// The synchronous call waits for the asynchronous one: not every handler sends synchronously
        /// (the in-process test server does not).
        /// </summary>
        public static TResponse Post<TRequest, TResponse>(HttpClient httpClient, string path, TRequest request)
        {
            return PostAsync<TRequest, TResponse>(httpClient, path, request).GetAwaiter().GetResult();
        }

        private static HttpRequestMessage CreateMessage<TRequest>(string path, TRequest request)
        {
            var json = JsonSerializer.Serialize(new JsonRequestModel<TRequest>(request), JsonOptions);
            return new HttpRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
        }

        private static TResponse Read<TResponse>(HttpResponseMessage response, string path, string body)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(
                    $"D365 {path} answered {(int)response.StatusCode} {response.ReasonPhrase}: {body}",
                    null,
                    response.StatusCode);
            }
            if (string.IsNullOrWhiteSpace(body))
            {
                throw new HttpRequestException($"D365 {path} answered with an empty body.");
            }
            return JsonSerializer.Deserialize<TResponse>(body, JsonOptions);
        }
    }
}
