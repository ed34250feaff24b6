namespace SelvoRio.Application.Contracts.Systems.Dto
{
    /// <summary>The role a CoreRole maps to (MappingProfile); no caller reads a field of it yet.</summary>
    public class RoleDto
    {
    }
}
