using System;
using System.Globalization;

namespace Galtarix.Common.Utils.Helpers
{
    /// <summary>Number conversion between cultures.</summary>
    public static class NumberUtil
    {
        /// <summary>
        /// Reads <paramref name="value"/> as a number of the field type (IntegerDataType, LongDataType, FloatDataType,
        /// DoubleDataType; other types are returned as they are) in <paramref name="fromCulture"/> and writes it in
        /// <paramref name="toCulture"/>, with digit grouping when <paramref name="groupDigits"/> is set; with
        /// <paramref name="allowCurrency"/> a currency symbol is accepted. Throws FormatException when it is no such number.
        /// </summary>
        public static string ConvertFormat(string value, string fieldTypeName, CultureInfo fromCulture, CultureInfo toCulture, bool groupDigits, bool allowCurrency)
        {
            NumberStyles styles = NumberStyles.Number | (allowCurrency ? NumberStyles.AllowCurrencySymbol : NumberStyles.None);
            switch (fieldTypeName)
            {
                case "IntegerDataType":
                    return int.Parse(value, styles, fromCulture).ToString(groupDigits ? "N0" : "D", toCulture);
                case "LongDataType":
                    return long.Parse(value, styles, fromCulture).ToString(groupDigits ? "N0" : "D", toCulture);
                case "FloatDataType":
                case "DoubleDataType":
                    double number = double.Parse(value, styles | NumberStyles.Float, fromCulture);
                    return groupDigits ? number.ToString("#,##0.################", toCulture) : number.ToString("R", toCulture);
                default:
                    return value;
            }
        }
    }
}
