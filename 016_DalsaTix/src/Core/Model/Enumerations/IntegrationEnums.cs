/*
 * Returns the DescriptionAttribute text attached to an enum member, found by reflection, and falls
 * back to the member's ToString text when there is no such attribute or no matching field.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Integration related enumeration helpers
    /// </summary>
    public static class IntegrationEnums
    {
        /// <summary>
        /// Gets the enum description.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum value)
        {
            if (value == null) return null;

            var fieldInfo = value.GetType().GetField(value.ToString());
            // Combined flags ("Read, Write") or undefined numeric values ("7") name no single
            // field, so that text is returned as-is.
            if (fieldInfo == null) return value.ToString();
            var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only the first attribute's Description is used.
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
