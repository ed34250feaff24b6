/*
 * Carries the fields for a new enum value and builds a CoreEnumValue from them. ToEntity marks the
 * entity active and leaves EnumCode out, and EnumCode can only be set through SetEnumCode.
 */
using SelvoRio.Common.Enums;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Systems.RequestModels
{
    public class CreateEnumValueRequestModel
    {
        public MasterDataTypeEnum? EnumCode { get; private set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Guid EnumId { get; set; }

        public CoreEnumValue ToEntity()
        {
            return new CoreEnumValue()
            {
                Code = Code,
                EnumId = EnumId,
                IsActive = true,
                Name = Name
            };
        }

        public void SetEnumCode(MasterDataTypeEnum value)
        {
            EnumCode = value;
        }
    }
}
