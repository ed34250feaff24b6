namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    /// <summary>A sign-up request; registration reads none of its fields.</summary>
    public class UserRegisterRequestModel
    {
    }
}
