namespace SelvoRio.Application.Contracts.Systems.Dto
{
    /// <summary>The role a CoreRole maps to (MappingProfile).</summary>
    public class RoleDto
    {
    }
}
