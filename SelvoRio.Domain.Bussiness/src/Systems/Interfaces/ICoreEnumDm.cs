using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Domain.Systems.Interfaces
{
    public interface ICoreEnumDm : IBaseDomain<CoreEnum>
    {
        /// <summary>The active values of the enum with this code.</summary>
        IList<CoreEnumValue> GetEnumValuesByEnum(string enumCode);

        CoreEnumValue GetEnumValueById(Guid? id);
    }
}
