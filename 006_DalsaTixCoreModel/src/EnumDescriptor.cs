/*
 * Turns enum values into display text and display text back into enum values, for property grids
 * and other TypeDescriptor users. Display text comes from one of two lookups. The static methods
 * try the shared EnumStrings table first and then a [Description] attribute. The instance methods
 * use a ResourceManager built for the enum's own type, with "ENUM_"-prefixed keys. ConvertTo and
 * ConvertFrom send every string or Enum argument to the instance methods, using the enum type
 * given to the constructor. When no text is found, every lookup falls back to the member name, or
 * to the input string.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Type converter for enums.
    /// </summary>
	[DataContract]
    public class EnumDescriptor : EnumConverter
    {
        /// <summary>
        /// The enum type given to the constructor; ConvertTo and ConvertFrom use it to read names
        /// and look up descriptions for string inputs.
        /// </summary>
        private Type myValue;
        /// <summary>  
        ///Based on the enum type, the global string table key is decided 
        /// </summary>
        private string prefixKey = "ENUM_";

        /// <summary>  
        /// This resource manager will be used to get the enum descriptions from the string table
        /// </summary>
        ResourceManager resourceManager = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumDescriptor"/> class.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        ///<exception cref="ArgumentNullException">type</exception>
        public EnumDescriptor(Type type)
            : base(type)
        {
            // The base constructor has already been given this type by the time this check runs.
            ArgumentValidator.ValidateForNotNull("type", type);
            myValue = type;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Description of an enum
        /// </returns>
        ///<exception cref="ArgumentNullException">value</exception>
        ///<exception cref="NullReferenceException">NullReferenceException</exception>
        public static string GetDescription(Enum value)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            // For a value that is not a defined member (for example a combination of flags or an
            // out-of-range number), ToString does not give a field name, so fi is null.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
            {
                // Undefined values come back as their plain ToString text, for example "3" for an
                // enum with no member equal to 3.
                return value.ToString();
            }
            // The key is the upper-cased type name and member name joined by an underscore, with
            // no "ENUM_" prefix; NodeType.DotNetActivity gives "NODETYPE_DOTNETACTIVITY".
            string enumKey = fi.FieldType.Name.ToUpper(CultureInfo.InvariantCulture) + "_" + Convert.ToString(value, CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
            string enumValue;
            enumValue = EnumStrings.GetString(enumKey);
            // Null and empty table entries both count as missing, so the [Description] attribute
            // is used as the fallback.
            if (enumValue == null || enumValue.Length == 0)
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])
                    fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return value.ToString();
                }
                // Only the first Description attribute is used; inherited attributes are not
                // searched.
                return attributes[0].Description;
            }
            return enumValue;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Description of an enum
        /// </returns>
        ///<exception cref="ArgumentNullException">value</exception>
        ///<exception cref="NullReferenceException">NullReferenceException</exception>
        public static string GetEnumDescriptionForLiveActivityType(Enum value, NodeType nodeType)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            // Undefined values return their ToString text here and never reach the special cases
            // below.
            if (value.GetType().GetField(value.ToString()) == null)
            {
                return value.ToString();
            }

            // The two checks below need both the node type and the numeric value to match, so 4096
            // with any node type other than DotNetActivity falls through to GetDescription.
            int convertedValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (nodeType == NodeType.DotNetActivity && convertedValue == 4096)
            {
                return NodeType.DotNetActivity.ToString();
            }
            else if (nodeType == NodeType.WebServiceActivity && convertedValue == 8192)
            {
                return NodeType.WebServiceActivity.ToString();
            }
            else
            {
                // Every other combination uses the same lookup as GetDescription, ignoring
                // nodeType.
                return GetDescription(value);
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Description of an enum
        /// </returns>
        ///<exception cref="ArgumentNullException">value</exception>
        ///<exception cref="NullReferenceException">NullReferenceException</exception>
        public string GetEnumDescription(Enum value)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            // Each call replaces the shared resourceManager field with a manager for this value's
            // own enum type, so its resources are searched under that type's name in that type's
            // assembly.
            resourceManager = new ResourceManager(value.GetType());
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
            {
                return value.ToString();
            }

           
            string enumType = fi.FieldType.Name.ToUpper(CultureInfo.InvariantCulture);
            // The more specific key is tried first; for NodeType.DotNetActivity the two keys are
            // "ENUM_NODETYPE.DOTNETACTIVITY" and then "ENUM_DOTNETACTIVITY".
            string enumKey1 = prefixKey + enumType + "." + Convert.ToString(value, CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
            string enumKey2 = prefixKey + Convert.ToString(value, CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture);
            
            string enumValue =resourceManager.GetString(enumKey1);
            if (enumValue == null || enumValue.Length == 0)
            {
                // The second key leaves out the type name, so members with the same name in
                // different enums can share one entry.
                enumValue = resourceManager.GetString(enumKey2);
            }
            if (enumValue != null && enumValue.Length > 0)
            {
                return enumValue;
            }

            // If neither key gives a non-empty string, the member name is returned unchanged.
            return value.ToString();
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// Description of an enum
        /// </returns>
        ///<exception cref="ArgumentNullException">value</exception>
        ///<exception cref="NullReferenceException">NullReferenceException</exception>
        public string GetEnumDescription(Type value, String name)
        {
            resourceManager = new ResourceManager(value);
            ArgumentValidator.ValidateForNotNull("value", value);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            FieldInfo fi = value.GetField(name);
            if (fi == null)
            {
                // Names that are not fields of the type are returned unchanged, so strings that
                // are not enum names pass through as they are.
                return name;
            }


            string enumType = fi.FieldType.Name.ToUpper(CultureInfo.InvariantCulture);
            // Same key scheme as the Enum overload, built from the given name rather than from a
            // value.
            string enumKey1 = prefixKey + enumType + "." + name.ToUpper(CultureInfo.InvariantCulture);
            string enumKey2 = prefixKey + name.ToUpper(CultureInfo.InvariantCulture);

            string enumValue = resourceManager.GetString(enumKey1);
            if (enumValue == null || enumValue.Length == 0)
            {
                enumValue = resourceManager.GetString(enumKey2);
            }
            if (enumValue != null && enumValue.Length > 0)
            {
                return enumValue;
            }

            return name;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// Corresponding enum
        /// </returns>
        ///<exception cref="ArgumentNullException">value</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to ignore any file related IO errors.")]
        public object GetEnumValue(Type value, string description)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            // GetFields returns every public field, and the loop below tests each one in
            // declaration order, so the first field that matches wins.
            FieldInfo[] info = value.GetFields();
            resourceManager = new ResourceManager(value);
            foreach (FieldInfo fi in info)
            {
                try
                {
                    string enumType = fi.FieldType.Name.ToUpper(CultureInfo.InvariantCulture);
                    // Each field's value is turned into its name to build the same two keys as
                    // GetEnumDescription; the localized text is then compared with the
                    // description.
                    string enumValue = resourceManager.GetString(prefixKey + enumType + "." + Convert.ToString(fi.GetValue(fi.Name), CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture));
                    if (enumValue == null || enumValue.Length == 0)
                    {
                        enumValue = resourceManager.GetString(prefixKey + Convert.ToString(fi.GetValue(fi.Name), CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture));
                    }
                    // The match is exact and case-sensitive against the localized text.
                    if (enumValue != null && enumValue.Length > 0 && enumValue == description)
                    {
                        return fi.GetValue(fi.Name);
                    }
                    // A member's plain name is also accepted, so round-tripping a value that has
                    // no resource text still works.
                    if (fi.Name == description)
                    {
                        return fi.GetValue(fi.Name);
                    }
                }
                catch (System.Exception)
                {
                    //ignore
                }
            }
            // When nothing matches, the input string itself is returned, so callers can get a
            // string back rather than an enum value.
            return description;
        }
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <returns>
        /// Corresponding enum
        /// </returns>
        /// <exception cref="ArgumentNullException">if value is null</exception>
        public object GetEnumValueForDescription(Type value, string description)
        {
            ArgumentValidator.ValidateForNotNull("value", value);
            FieldInfo[] info = value.GetFields();
            foreach (FieldInfo fi in info)
            {
                // Matches on the [Description] attribute text instead of resource strings; it is
                // the reverse of the attribute fallback in GetDescription.
                DescriptionAttribute[] attributes = (DescriptionAttribute[])
                    fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0 && attributes[0].Description == description)
                {
                    return fi.GetValue(fi.Name);
                }
                if (fi.Name == description)
                {
                    return fi.GetValue(fi.Name);
                }
            }
            // As in GetEnumValue, an unmatched description is returned as the string itself.
            return description;
        }

        /// <summary>
        /// ConvertTo
        /// </summary>
        /// <param name="context">context.</param>
        /// <param name="culture">culture</param>
        /// <param name="value">value.</param>
        /// <param name="destinationType">destinationType</param>
        /// <returns>cast value</returns>
        [SuppressMessage("Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily",
            Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Enum && destinationType == typeof(string))
            {
                // An Enum converted to string takes the resource-based description of its own
                // type, which may differ from the constructor's type.
                return GetEnumDescription((Enum)value);
            }
            else
            {
                if (value is string && destinationType == typeof(string))
                {
                    // A string converted to string is treated as a member name of the
                    // constructor's enum type and replaced by its description, or returned
                    // unchanged if it is not a member.
                    return GetEnumDescription(myValue, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            // All other pairs of value and destination type go to the standard EnumConverter
            // behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// ConvertFrom
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="culture">culture</param>
        /// <param name="value">value</param>
        /// <returns>cast value</returns>
        [SuppressMessage("Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily",
            Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The result is an enum value when the text matches a description or member name,
                // and otherwise the original string.
                return GetEnumValue(myValue, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                if (value is Enum)
                {
                    // An Enum passed to ConvertFrom comes back as its description string, not as
                    // an enum value.
                    return GetEnumDescription((Enum)value);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns the string description of the  DesignTimeType. 
        /// </summary>
        /// <param name="designTimeTypeValue">Identifies whether its NativeActivity,BaseServiceActivity or custom activity</param>
        /// <returns>Returns the string representation</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Ignore all the exceptions as the caller should not fail")]
        public static string GetActivityDesignTimeTypeDescription(short designTimeTypeValue)
        {
            string groupName;
            // Values from 10001 upward are looked up in the custom activity type repository; lower
            // values are cast to NodeType.
            if (designTimeTypeValue >= 10001)
            {
                try
                {
                    groupName = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceGroupName(designTimeTypeValue);
                }
                catch
                {
                    // Any failure in the repository lookup gives the localized "unknown" string,
                    // so this method does not throw to its caller.
                    groupName = Strings.GetString(StringName.STR_UNKNOWN);
                }
            }
            else
            {
                // A value under 10001 that is not a defined NodeType member comes back as its
                // number in text form, through the undefined-value path in GetDescription.
                return GetDescription((NodeType)designTimeTypeValue);
            }
            return groupName;
        }
    }
}
