/*
 * Maps capture field types to variable types, and numeric column type codes to the names of table
 * column data types. Both methods are stateless and independent: each switches on its input and
 * falls back to the string type for anything it does not list.
 */
using System;

namespace DalsaTix.Core.Model.Constants
{
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Data Type Converter
    /// </summary>
    public static class DataTypeConverter
    {
        /// <summary>
        /// Convert data type.
        /// </summary>
        /// <param name="valueToConvert">Data type to convert</param>        
        /// <returns>Data type in<see cref="VariableType"/>format.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate parameter value before using it", Justification = "validate parameter value before using it.")]
        public static VariableType ConvertDataType(CaptureFieldType valueToConvert)
        {
            ArgumentValidator.ValidateForNotNull("valueToConvert", valueToConvert);
            
            // Text and Choice both map to String, and so does any value with no case of its own,
            // including a value outside the defined enum members.
            switch(valueToConvert)
            
            {
                case CaptureFieldType.Text:
                case CaptureFieldType.Choice:
                    return VariableType.String;

                case CaptureFieldType.Boolean:
                    return VariableType.Bool;

                case CaptureFieldType.Table:
                    return VariableType.Complex;

                case CaptureFieldType.Date:
                    return VariableType.Date;

                case CaptureFieldType.Number:
                    return VariableType.Double;

                default:
                    return VariableType.String;
            }
        }

        /// <summary>
        /// Get table column data type
        /// </summary>
        /// <param name="columnType">Data type</param>
        /// <returns>data type as string</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int16.TryParse(System.String,System.Int16@)", Justification = "conditional check is not required here for TryParse")]
        public static string GetColumnDataType(string columnType)
        {
            short value;
            // A failed parse (null, non-numeric text, or a number beyond the short range such as
            // "40000") leaves value at 0, which falls to the default case, so for example "abc"
            // yields "String".
            short.TryParse(columnType, out value);
            switch (value)
            {
                case 2:
                case 17:
                    // The result is the enum member's name as text, so "2" or "17" yields "Int16"
                    // and "14" yields "Decimal".
                    return TableColumnDataType.Int16.ToString();
                case 11:
                    return TableColumnDataType.Boolean.ToString();
                case 7:
                    return TableColumnDataType.Date.ToString();
                case 4:
                case 5:
                case 14:
                    return TableColumnDataType.Decimal.ToString();
                case 3:
                case 6:
                    return TableColumnDataType.Int32.ToString();
                default:
                    return TableColumnDataType.String.ToString();
            }
        }
    }
}
