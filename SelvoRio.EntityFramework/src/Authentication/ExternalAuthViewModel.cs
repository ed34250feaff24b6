namespace SelvoRio.Authentication.Models
{
    /// <summary>A token the browser got from Facebook (an access token) or Google (an ID token) at sign-in.</summary>
    public class ExternalAuthViewModel
    {
        public string Token { get; set; }
    }
}
