/*
 * Moves numeric destination field values between a user culture and the invariant culture.
 * ToInvariant parses each field's default, current, user and suggested values in the old culture
 * and rewrites them in invariant form; FromInvariant parses invariant text and writes it back for
 * the new culture, integers with digit grouping. Both change the given list in place and return
 * it, alter only double, float and integer fields, skip null or blank values, and log and keep any
 * value that fails to parse. RemoveThousands and CorrectNumberGroupSeparator together let text
 * written with a plain space separator be read back later.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;

    using Galtarix.Common.Logging;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;

    public class NumberHelper
    {
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(NumberHelper));

        /// <summary>
        /// Expects a non-null list; every field is visited, and its type decides in
        /// UpdateValueToInvariant whether anything changes.
        /// </summary>
        public static List<AdminDestinationField> ToInvariant(CultureInfo oldLocale, List<AdminDestinationField> oldLocalizedFields)
        {
            foreach (var field in oldLocalizedFields)
            {
                UpdateValueToInvariant(field.DefaultValue, field.FieldType, oldLocale);
                UpdateValueToInvariant(field.Value, field.FieldType, oldLocale);
                UpdateValueToInvariant(field.UserValue, field.FieldType, oldLocale);

                if (field.SuggestedValues != null)
                {
                    foreach (var suggestedValue in field.SuggestedValues)
                    {
                        UpdateValueToInvariant(suggestedValue, field.FieldType, oldLocale);
                    }
                }
            }

            return oldLocalizedFields;
        }

        /// <summary>
        /// Fields that look like a 0/1 integer toggle with two suggested values are skipped, so
        /// they keep their plain "0" and "1". A null Value or SuggestedValues is not treated as a
        /// toggle.
        /// </summary>
        public static List<AdminDestinationField> FromInvariant(CultureInfo newLocale, List<AdminDestinationField> oldInvariantFields)
        {
            // Example: an integer field with Value 1 and suggested values 0 then 1 is skipped;
            // with suggested values 1 then 0 it is converted, because the order of the two is
            // checked.
            foreach (var field in oldInvariantFields)
            {
                if (!field.FieldType.Equals(AdminDestinationFieldType.IntegerDataType) ||
                    (field.Value == null || !(field.Value.Value == "0") && !(field.Value.Value == "1") ||
                     field.SuggestedValues == null || field.SuggestedValues.Count != 2 ||
                     !(field.SuggestedValues[0].Value == "0") || !(field.SuggestedValues[1].Value == "1")))
                {
                    UpdateValueFromInvariant(field.DefaultValue, field.FieldType, newLocale);
                    UpdateValueFromInvariant(field.Value, field.FieldType, newLocale);
                    UpdateValueFromInvariant(field.UserValue, field.FieldType, newLocale);

                    if (field.SuggestedValues != null)
                    {
                        foreach (var suggestedValue in field.SuggestedValues)
                        {
                            UpdateValueFromInvariant(suggestedValue, field.FieldType, newLocale);
                        }
                    }
                }
            }

            return oldInvariantFields;
        }

        /// <summary>
        /// Strips the culture's group separator so only the decimal separator is left for parsing.
        /// Cultures whose separator is a non-breaking space also lose ordinary spaces, because
        /// FromInvariant writes such numbers with a plain space. For the invariant culture the
        /// separator is a comma, so 1,234.5 becomes 1234.5.
        /// </summary>
        private static string RemoveThousands(string number, CultureInfo ci)
        {
            var result = number.Replace(ci.NumberFormat.NumberGroupSeparator, string.Empty);

            //There is an Invisible space character in some cultures that windows doesn't replace with a normal space
            //Ex: fi-FI ToString(): 3 999.0
            if (ci.NumberFormat.NumberGroupSeparator[0] == (char)160)
            {
                result = result.Replace(" ", "");
            }

            return result;
        }

        private static void UpdateValueToInvariant(AdminDestinationFieldValue oldValue, AdminDestinationFieldType oldType, CultureInfo oldLocale)
        {
            if ((oldValue == null) || string.IsNullOrWhiteSpace(oldValue.Value))
            {
                return;
            }

            try
            {
                if (oldType.Equals(AdminDestinationFieldType.DoubleDataType) || oldType.Equals(AdminDestinationFieldType.FloatDataType))
                {
                    // Example with de-DE: 1.234,5 loses its dots to give 1234,5, parses as 1234.5
                    // and is stored as 1234.5 in invariant form.
                    var doubleValue = double.Parse(RemoveThousands(oldValue.Value, oldLocale), oldLocale);
                    oldValue.Value = doubleValue.ToString(CultureInfo.InvariantCulture);
                    oldValue.DisplayValue = oldValue.Value;
                }
                else if (oldType.Equals(AdminDestinationFieldType.IntegerDataType))
                {
                    // Only FormatException is caught below; a value outside the long range raises
                    // OverflowException, which reaches the caller.
                    var longValue = long.Parse(RemoveThousands(oldValue.Value, oldLocale), oldLocale);
                    oldValue.Value = longValue.ToString(CultureInfo.InvariantCulture);
                    oldValue.DisplayValue = oldValue.Value;
                }
            }
            catch (FormatException e)
            {
                Logger.Error(e, "Invalid default value for field '{0}' of type {1} in old culture '{2}'.", oldValue.Value, oldType.Name, oldLocale);
            }
        }

        /// <summary>
        /// Inverse of UpdateValueToInvariant: the stored text is read in the invariant culture and
        /// rewritten for newLocale, with the same null, blank and field-type rules.
        /// </summary>
        private static void UpdateValueFromInvariant(AdminDestinationFieldValue oldValue, AdminDestinationFieldType oldType, CultureInfo newLocale)
        {
            if ((oldValue == null) || string.IsNullOrWhiteSpace(oldValue.Value))
            {
                return;
            }

            try
            {
                // This is a writable copy of the caller's culture; correcting the separator below
                // changes only the copy.
                CultureInfo fixedCulture = (CultureInfo)newLocale.Clone();

                if (oldType.Equals(AdminDestinationFieldType.DoubleDataType) || oldType.Equals(AdminDestinationFieldType.FloatDataType))
                {
                    double doubleValue = double.Parse(RemoveThousands(oldValue.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                    // Default number group separator in some languages like NL is '.'
                    // This situation causes values like '40.9' to be displayed like '409'
                    CorrectNumberGroupSeparator(fixedCulture);

                    // The default general format adds no grouping, so 1234.5 becomes 1234,5 in a
                    // culture whose decimal separator is a comma.
                    oldValue.Value = doubleValue.ToString(fixedCulture);
                    oldValue.DisplayValue = oldValue.Value;
                }
                else if (oldType.Equals(AdminDestinationFieldType.IntegerDataType))
                {
                    // Example: in a culture whose separator was a non-breaking space, 9999999 is
                    // written with plain spaces between the digit groups, which RemoveThousands
                    // accepts when the value is read back.
                    long longValue = long.Parse(RemoveThousands(oldValue.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                    // Default number group separator as in the NumberHelper.UpdateValueFromInvariant(...) for double case
                    CorrectNumberGroupSeparator(fixedCulture);

                    // 'N0' includes default number group separator:
                    // Ex: En-US 'N0' => 9,999,999
                    //     De-DE 'N0' => 9.999.999
                    oldValue.Value = longValue.ToString("N0", fixedCulture);
                    oldValue.DisplayValue = oldValue.Value;
                }
            }
            catch (FormatException e)
            {
                Logger.Error(e, "Invalid default value for field '{0}' of type {1} in new culture '{2}'.", oldValue.Value, oldType.Name, newLocale);
            }
        }

        /// <summary>
        /// Changes the passed culture's number format, so it must be a writable instance such as
        /// the clone made above; setting the separator on a read-only culture throws
        /// InvalidOperationException.
        /// </summary>
        private static void CorrectNumberGroupSeparator(CultureInfo locale)
        {
            // Default number group separator in some cultures is 'non-breaking space': Convert it to just 'space'
            if (locale.NumberFormat.NumberGroupSeparator[0] == (char)160)
            {
                locale.NumberFormat.NumberGroupSeparator = " ";
            }
        }
    }
}
