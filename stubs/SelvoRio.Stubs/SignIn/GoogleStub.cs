/*
 * Stands in for Google's token-info endpoint, which the website (SelvoRio.Service CustomerManager, setting
 * Authentication:Google:Url) asks who holds an ID token:
 *   GET /google/tokeninfo?id_token=<token>
 *   -> {"iss": .., "sub": "..", "email": "..", "email_verified": "true", "name": ".."}, or 400 {"error": "invalid_token"}.
 * A plain stand-in with no accounts: a token of the form "google:<email>" belongs to that email,
 * named by the part before @, with a subject derived from the email; any other token is refused.
 */
namespace SelvoRio.Stubs.SignIn
{
    public static class GoogleStub
    {
        public const string TokenPrefix = "google:";

        public static void MapGoogleStub(this IEndpointRouteBuilder app)
        {
            app.MapGet("/google/tokeninfo", (string id_token) =>
            {
                var email = id_token?.StartsWith(TokenPrefix) == true ? id_token[TokenPrefix.Length..] : null;
                if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                    return Results.Json(new { error = "invalid_token", error_description = "Invalid Value" }, statusCode: 400);
                return Results.Json(new
                {
                    iss = "https://accounts.google.com",
                    sub = FacebookStub.AccountId(email),
                    email,
                    email_verified = "true",
                    name = email[..email.IndexOf('@')]
                });
            });
        }
    }
}
