using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace Agility.Sdk.Model.Rest.Variables
{
    /// <summary>
    /// Turns extracted variable values into strings for older parsing programs that expect string
    /// results.
    /// </summary>
    public static class RestVariableConverter
    {
        /// <summary>
        /// Converts the CLR variable value (data extraction result) to a string representation.
        /// The string representation is needed in order to support legacy (Agility v3.x) data extraction string results values in EAD parsing programs.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This looks ok")]
        public static string ConvertObjectValueToString(object value)
        {
            // Null input, and any type not listed below, gives null rather than an empty string.
            string valueStr = null;
            if (value != null)
            {
                // The switch uses the exact runtime type name, so subclasses, nullable wrappers
                // and other arrays such as string[] fall through and give null.
                string valueType = value.GetType().FullName;

                switch (valueType)
                {
                    case "System.String":
                    case "System.Boolean":
                    case "System.Int16":
                    case "System.Int32":
                    case "System.Int64":
                    case "System.Double":
                    case "System.Single":
                    case "System.Decimal":
                    case "System.Byte":
                        // Invariant culture keeps the output the same on every server locale, for
                        // example 1.5 and not "1,5".
                        valueStr = Convert.ToString(value, CultureInfo.InvariantCulture);
                        break;

                    case "System.DateTime":
                        // The date is converted to universal time first. ToString then uses the
                        // current culture, so the format depends on the server locale.
                        value = VariableConverter.ConvertToUniversalTime(value, VariableDateFormat.Standard);
                        valueStr = value.ToString();
                        break;

                    case "System.Object[]":
                    case "System.Object[][]":
                    case "System.Array":
                        // The value is already known not to be null here, so only the IsArray test
                        // can fail.
                        if (value != null && value.GetType().IsArray)
                        {
                            // This could be a one dimensional array or a two dimensional array.
                            // Convert to a two dimensional array first.
                            ComplexVariableValue complexValue = VariableConverter.ConvertJaggedArrayToComplexVariableValue(value);
                            // An empty or unconvertible array skips the JSON step and falls back
                            // to the array's type name from ToString.
                            if (complexValue != null && complexValue.Rows.Count > 0)
                            {
                                // Convert back to a one dimensional array or multi dimensional array
                                // depending upon the contents of the ComplexVariableValue.
                                if (VariableConverter.IsComplexVariableValueOneDimensionalArray(complexValue))
                                {
                                    // A single-column value goes back to a flat array, so
                                    // one-dimensional input produces a flat JSON array.
                                    value = (object[])VariableConverter.ConvertComplexVariableValueToOneDimensionalArray(complexValue);
                                }
                                else
                                {
                                    value = (object[][])VariableConverter.ConvertComplexVariableValueToJaggedArray(complexValue);
                                }

                                // Convert to a JSON string.
                                value = JsonConverter.ConvertToJson(value, includeDerivedTypes: true);
                            }
                        }
                        // On the JSON path this is the JSON text. Otherwise it is the plain
                        // ToString of the array.
                        valueStr = value.ToString();
                        break;
                }
            }

            return valueStr;
        }
    }
}
