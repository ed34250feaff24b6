/*
 * Stands in for Facebook's Graph API, which the website (SelvoRio.Service CustomerManager, setting
 * Authentication:Facebook:Url) asks who holds an access token:
 *   GET /facebook/me?fields=id,name,email&access_token=<token>
 *   -> {"id": "..", "name": "..", "email": ".."}, or 400 {"error": {"message": .., "type": "OAuthException", "code": 190}}.
 * A plain stand-in with no accounts: a token of the form "facebook:<email>" belongs to that email,
 * named by the part before @, with an id derived from the email; any other token is refused.
 */
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace SelvoRio.Stubs.SignIn
{
    public static class FacebookStub
    {
        public const string TokenPrefix = "facebook:";

        public static void MapFacebookStub(this IEndpointRouteBuilder app)
        {
            app.MapGet("/facebook/me", (string access_token) =>
            {
                var email = access_token?.StartsWith(TokenPrefix) == true ? access_token[TokenPrefix.Length..] : null;
                if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                    return Results.Json(new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } }, statusCode: 400);
                return Results.Json(new { id = AccountId(email), name = email[..email.IndexOf('@')], email });
            });
        }

        // A stable numeric id per email, as the providers give.
        public static string AccountId(string email) =>
            new BigInteger(SHA256.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant())).AsSpan(0, 7), isUnsigned: true).ToString();
    }
}
