/*
 * Carries sign-in input to UserManager.SignIn, and the bearer token string that it returns on
 * success.
 */
namespace SelvoRio.Authentication.Jwt
{
    public class SignInModel
    {
        public string LoginTypeCode { get; set; }
        public string Identifier { get; set; }
        public string Secret { get; set; }
        public bool IsPersistent { get; set; }
    }

    public class SignInResult
    {
        public string Token { get; set; }
    }
}
