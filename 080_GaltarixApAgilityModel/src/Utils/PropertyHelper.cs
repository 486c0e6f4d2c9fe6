/*
 * Reads, writes and describes public properties of any object by name through reflection, looking
 * the property up again on every call. The lookup is case-sensitive. For an unknown name
 * GetProperty returns null, so the chained call throws a NullReferenceException, and SetValue
 * throws when value's type doesn't fit.
 */
using System.Linq;

namespace Galtarix.ApAgility.Model.Utils
{
    public static class PropertyHelper
    {
        public static void SetProperty(object target, string propertyName, object value)
        {
            target.GetType().GetProperty(propertyName).SetValue(target, value);
        }

        public static object GetProperty(object target, string propertyName)
        {
            return target.GetType().GetProperty(propertyName).GetValue(target);
        }

        public static System.Type GetPropertyType(object target, string propertyName)
        {
            return target.GetType().GetProperty(propertyName).PropertyType;
        }

        public static string[] GetPropertyNames(object target)
        {
            // Reflection does not guarantee the order in which GetProperties returns properties,
            // so callers should not rely on the order of these names.
            return target.GetType().GetProperties().Select(pi => pi.Name).ToArray();
        }
    }
}
