using System.Reflection;

namespace SelvoRio.Common.Helpers
{
    /// <summary>Reads and writes a public property of an object by its name.</summary>
    public static class ObjectBuilder
    {
        /// <summary>Sets the named property, converting the value to its type; an unknown name is ignored.</summary>
        public static void SetValueForObject(object target, object value, string propertyName)
        {
            var property = target?.GetType().GetProperty(propertyName ?? string.Empty, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                return;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value == null || type.IsInstanceOfType(value))
                property.SetValue(target, value);
            else if (type == typeof(Guid))
                property.SetValue(target, Guid.Parse(value.ToString()));
            else
                property.SetValue(target, Convert.ChangeType(value, type));
        }

        /// <summary>The named property's value, or default when the object has no such property.</summary>
        public static T GetValueOfObject<T>(object source, string propertyName)
        {
            var value = source?.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)?.GetValue(source);
            return value == null ? default : (T)value;
        }
    }
}
