/*
 * Holds the name, email, address and telephone number sent to edit a user profile.
 */
namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    public class EditProfileRequestModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
    }
}
