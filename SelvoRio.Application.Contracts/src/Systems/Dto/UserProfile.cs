namespace SelvoRio.Application.Contracts.Systems.Dto
{
    /// <summary>The profile a CoreUser maps to (MappingProfile); no caller reads a field of it yet.</summary>
    public class UserProfile
    {
    }
}
