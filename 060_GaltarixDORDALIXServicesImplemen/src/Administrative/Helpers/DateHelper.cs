/*
 * Converts the values of date-typed destination fields between a user date format and the fixed
 * yyyy-MM-dd form. ToStandardFormat parses each value with the user format and rewrites it in the
 * standard form, and ToUserFormat does the reverse. Both change the fields in place, return the
 * same list, and leave values that do not parse as they are.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Galtarix.DORDALIX.DataModel.WCF.Administrative;

    public class DateHelper
    {
        private const string STANDARD_FORMAT = "yyyy-MM-dd";

        public static List<AdminDestinationField> ToStandardFormat(string dateFormat, List<AdminDestinationField> fields)
        {
            // Lowercase m means minutes in .NET format strings, so it is raised to M, months: a
            // user format written as dd/mm/yyyy is parsed as dd/MM/yyyy. A null dateFormat throws
            // here.
            dateFormat = dateFormat.Replace("m", "M");

            // When the user format already is the standard one there is nothing to convert, and
            // the list, even a null one, is returned as is.
            if (STANDARD_FORMAT.Equals(dateFormat))
            {
                return fields;
            }

            if (fields != null)
            {
                foreach (var field in fields.Where(p => p.FieldType.Equals(AdminDestinationFieldType.DateDataType) && (p.Value != null)))
                {
                    DateTime date;
                    // Parsing is exact and uses the invariant culture, so a value must match the
                    // user format character for character; a null value simply fails to parse.
                    var success = DateTime.TryParseExact(field.Value.Value, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

                    if (success)
                    {
                        field.Value.Value = date.ToString(STANDARD_FORMAT);
                        field.Value.DisplayValue = field.Value.Value;
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// Reverse of ToStandardFormat: only values in exact yyyy-MM-dd form are rewritten, using
        /// the same m-to-M rule for the target format.
        /// </summary>
        public static List<AdminDestinationField> ToUserFormat(string dateFormat, List<AdminDestinationField> fields)
        {
            dateFormat = dateFormat.Replace("m", "M");

            if (STANDARD_FORMAT.Equals(dateFormat))
            {
                return fields;
            }

            if (fields != null)
            {
                foreach (var field in fields.Where(p => p.FieldType.Equals(AdminDestinationFieldType.DateDataType) && (p.Value != null)))
                {
                    DateTime date;
                    var success = DateTime.TryParseExact(field.Value.Value, STANDARD_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

                    if (success)
                    {
                        // Formatted with the invariant culture, so culture-dependent parts
                        // such as "/" match the invariant parse.
                        field.Value.Value = date.ToString(dateFormat, CultureInfo.InvariantCulture);
                        field.Value.DisplayValue = field.Value.Value;
                    }
                }
            }

            return fields;
        }
    }
}
