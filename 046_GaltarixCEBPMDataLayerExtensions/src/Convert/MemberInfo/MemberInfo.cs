/*
 * Looks up an instance member by name and wraps it, trying fields before properties and returning
 * null when neither exists.
 */
using System;
using System.Reflection;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.MemberInfo
{
    internal static class MemberInfo
    {
        public static IMemberInfo Create(Type type, string name)
        {
            // Public and non-public instance members are searched, static ones are not, and a
            // field wins over a property of the same name.
            var fieldInfo = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            if (fieldInfo != null)
            {
                return new FieldInfoWrapper(fieldInfo);
            }

            var propertyInfo = type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            if (propertyInfo != null)
            {
                return new PropertyInfoWrapper(propertyInfo);
            }

            return null;
        }
    }
}
