namespace SelvoRio.Application.Contracts.Systems.Dto
{
    /// <summary>The profile a CoreUser maps to (MappingProfile).</summary>
    public class UserProfile
    {
    }
}
