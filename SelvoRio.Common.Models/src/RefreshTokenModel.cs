/*
 * Wraps a single refresh token string.
 */
namespace SelvoRio.Common.Models
{
    public class RefreshTokenModel
    {
        public string RefreshToken { get; set; }
    }
}
