/*
 * Adds a query for the CoreEnumValue entries of one enum, chosen by its string code.
 */
using SelvoRio.Service.Base;
using System.Collections.Generic;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Service.Systems.Interfaces
{
    public interface ICoreEnumService : IBaseService<CoreEnum>
    {
        IList<CoreEnumValue> GetEnumValuesByEnum(string enumCode);
    }
}
