using SelvoRio.Authentication.Models;

namespace SelvoRio.Authentication.Jwt
{
    /// <summary>Signs in a website customer (DoCustomer) and issues its bearer token; null means refused.</summary>
    public interface ICustomerManager
    {
        /// <summary>By email (Identifier) and password (Secret).</summary>
        Task<SignInResult> SignIn(SignInModel model);

        /// <summary>By a Facebook access token; a customer new to the site is created from the account's email and name.</summary>
        Task<SignInResult> SignInWithFacebook(ExternalAuthViewModel model);

        /// <summary>By a Google ID token; a customer new to the site is created from the account's email and name.</summary>
        Task<SignInResult> SignInWithGoogle(ExternalAuthViewModel model);
    }
}
