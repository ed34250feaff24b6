/*
 * Carries the current and new secret for a password change; both may be null.
 */
namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    public class ChangePasswordRequestModel
    {
        public string? Secret { get; set; }
        public string? NewSecret { get; set; }
    }
}
