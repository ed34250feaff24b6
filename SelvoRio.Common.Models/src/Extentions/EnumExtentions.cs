using System.ComponentModel;
using System.Reflection;

namespace SelvoRio.Common.Extentions
{
    public static class EnumExtentions
    {
        /// <summary>The [Description] of an enum value, or its name where it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return null;
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
