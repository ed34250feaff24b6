/*
 * Filters roles by an optional flag on whether they are external.
 */
namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    public class RoleFilterRequestModel
    {
        public bool? IsExternal { get; set; }
    }
}
