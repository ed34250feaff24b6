/*
 * Signs website customers in and issues their bearer tokens. Password sign-in goes through the
 * customer domain's CheckLogon. Facebook and Google sign-ins send the provider token to the
 * configured provider URL, read the email from the JSON answer, and find or create the customer
 * with that email. Every path ends in Token(DoCustomer, bool), which builds two claims and has
 * UserManager write the token. Each refusal shown here comes back as a null result.
 */
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using SelvoRio.Authentication.Models;
using SelvoRio.Domain.Bussiness.Interfaces;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Authentication.Jwt
{
    // The customer's token is the staff token of UserManager (same Jwt settings, same bearer scheme)
    // with the customer's id in the nameidentifier claim. Facebook and Google tokens are checked with
    // the providers at the settings Authentication:Facebook:Url (Graph API, GET {Url}/me) and
    // Authentication:Google:Url (GET {Url}/tokeninfo).
    public class CustomerManager : ICustomerManager
    {
        private readonly IDoCustomerDm _customerDm;
        /// <summary>
        /// Shared by both providers; each call builds its full URL from configuration.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IConfiguration _configuration;

        public CustomerManager(IDoCustomerDm customerDm, HttpClient httpClient, IConfiguration configuration)
        {
            _customerDm = customerDm;
            _httpClient = httpClient;
            _configuration = configuration;
        }

        public Task<SignInResult> SignIn(SignInModel model)
        {
            // A missing model, identifier or password is refused before the database is asked.
            if (string.IsNullOrEmpty(model?.Identifier) || string.IsNullOrEmpty(model.Secret))
                return Task.FromResult<SignInResult>(null);
            var customer = _customerDm.CheckLogon(model.Identifier, model.Secret);
            // Password sign-ins pass IsPersistent on to the token; external sign-ins always pass
            // false.
            return Task.FromResult(customer == null ? null : Token(customer, model.IsPersistent));
        }

        public async Task<SignInResult> SignInWithFacebook(ExternalAuthViewModel model)
        {
            // The token is appended to the configured URL, giving for example
            // {Url}/me?fields=id,name,email&access_token=abc.
            var account = await GetAccount($"{_configuration["Authentication:Facebook:Url"]}/me?fields=id,name,email&access_token=", model?.Token);
            return account == null ? null : Token(account.Value);
        }

        public async Task<SignInResult> SignInWithGoogle(ExternalAuthViewModel model)
        {
            var account = await GetAccount($"{_configuration["Authentication:Google:Url"]}/tokeninfo?id_token=", model?.Token);
            return account == null ? null : Token(account.Value);
        }

        // The provider's answer for the token, null where it refuses the token.
        private async Task<JsonElement?> GetAccount(string url, string token)
        {
            if (string.IsNullOrEmpty(token))
                return null;
            // The token is escaped so characters such as & or + cannot split or change the query
            // string. The response is disposed when the method ends.
            using var response = await _httpClient.GetAsync(url + Uri.EscapeDataString(token));
            if (!response.IsSuccessStatusCode)
                return null;
            // Any success status counts as acceptance, and the body is parsed as JSON whatever its
            // shape. Token then looks only at its email and name properties.
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }

        // The customer of the account's email, created on its first sign-in.
        private SignInResult Token(JsonElement account)
        {
            // An answer without an email, or with an empty one, is refused, because the email is
            // the only link to a customer.
            var email = account.TryGetProperty("email", out var value) ? value.GetString() : null;
            if (string.IsNullOrEmpty(email))
                return null;
            var customer = _customerDm.CheckEmailExisted(email);
            if (customer == null)
            {
                // FullName falls back to the email when the answer has no name.
                customer = new DoCustomer { Email = email, FullName = account.TryGetProperty("name", out var name) ? name.GetString() : email, CreatedDate = DateTime.Now };
                _customerDm.Insert(customer);
            }
            return Token(customer, false);
        }

        private SignInResult Token(DoCustomer customer, bool isPersistent)
        {
            // The Name claim falls back to Email, so a customer without a FullName still gets a
            // name claim.
            var claims = new[]
            {
                new Claim(ClaimTypes.NameIdentifier, customer.Id.ToString()),
                new Claim(ClaimTypes.Name, customer.FullName ?? customer.Email)
            };
            // Uses the same Jwt settings and writer as the staff token, with isPersistent passed
            // through.
            return new SignInResult { Token = UserManager.WriteToken(_configuration, claims, isPersistent) };
        }
    }
}
