using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    /// <summary>The new code and name of the master-data value with this Id.</summary>
    public class UpdateEnumValueRequestModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        public CoreEnumValue UpdateEntity(CoreEnumValue entity)
        {
            entity.Code = Code;
            entity.Name = Name;
            return entity;
        }
    }
}
