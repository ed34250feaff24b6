using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SelvoRio.Common.Helpers
{
    /// <summary>Copies of objects, and public properties read and written by name.</summary>
    public static class ObjectBuilder
    {
        private static readonly JsonSerializerOptions CloneOptions = new JsonSerializerOptions
        {
            ReferenceHandler = ReferenceHandler.IgnoreCycles
        };

        /// <summary>
        ///     A deep copy of the object with its collections and the objects they hold; a reference back to an
        ///     object already being copied (e.g. a line's order) is left null in the copy.
        /// </summary>
        public static T Clone<T>(T source)
        {
            if (source == null)
                return default;
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(source, CloneOptions), CloneOptions);
        }

        /// <summary>Sets the target's public property of that name (case ignored), converting the value to its type; an unknown name is ignored.</summary>
        public static void SetValueForObject(object target, object value, string propertyName)
        {
            var property = target?.GetType().GetProperty(propertyName ?? string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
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
