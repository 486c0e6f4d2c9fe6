using System;
using System.Data;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// Reads record's columns.
    /// </summary>
    public static class RecordReaderHelper
    {
        /// <summary>
        /// Checks if a value is DBNull or a null reference.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns><c>true</c> if the value is null.</returns>
        public static bool IsNull(object columnValue)
        {
            // Both a null reference and DBNull count as null, so values from ExecuteScalar or
            // DataRow cells can be passed directly.
            return columnValue == null || DBNull.Value.Equals(columnValue);
        }

        /// <summary>
        /// Converts a value to a System.String.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The string value or <c>null</c> for database null.</returns>
        public static string GetStringValue(object columnValue)
        {
            string value = null;
            if (!IsNull(columnValue))
            {
                // A direct cast, not a conversion: a non-string value throws InvalidCastException.
                value = (string)columnValue;
            }

            return value;
        }

        /// <summary>
        /// Converts a value to an integer.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The integer value or <c>null</c> for database null.</returns>
        public static int? GetInt32Value(object columnValue)
        {
            int? value = null;
            if (!IsNull(columnValue))
            {
                // NUMERIC and DECIMAL results arrive boxed as decimal, which cannot be unboxed
                // straight to int.
                if (columnValue is decimal)
                {
                    // The explicit conversion truncates toward zero, for example -3.9 gives -3,
                    // and throws OverflowException outside the int range.
                    value = (int)(decimal)columnValue;
                }
                else
                {
                    // Unboxing needs an exact int; a boxed long, short or byte throws
                    // InvalidCastException.
                    value = (int)columnValue;
                }
            }

            return value;
        }

        /// <summary>
        /// Converts a value to a bit logical value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The logical value or <c>null</c> for database null.</returns>
        public static bool? GetBitValue(object columnValue)
        {
            bool? value = null;
            if (!IsNull(columnValue))
            {
                if (columnValue is bool)
                {
                    value = (bool)columnValue;
                }
                else
                {
                    // Non-null input makes intValue non-null here, so the comparison gives true
                    // for any non-zero value, for example 2 gives true.
                    int? intValue = GetInt32Value(columnValue);
                    value = intValue != 0;
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>A <see cref="string"/> object.</returns>
        public static string GetStringColumn(this IDataRecord record, int index)
        {
            if (!record.IsDBNull(index))
            {
                return record.GetString(index);
            }

            return null;
        }

        /// <summary>
        /// Gets the date value.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>A <see cref="DateTime"/> object in case of no database null value; otherwise
        /// <c>null</c>.</returns>
        public static DateTime? GetDateColumn(IDataRecord record, int index)
        {
            if (!record.IsDBNull(index))
            {
                return record.GetDateTime(index);
            }

            return null;
        }

        /// <summary>
        /// Gets the double value.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>A <see cref="double"/> object in case of no database null value; otherwise
        /// <c>null</c>.</returns>
        public static double? GetDoubleColumn(IDataRecord record, int index)
        {
            if (!record.IsDBNull(index))
            {
                // The decimal to double conversion can lose precision beyond about 15 significant
                // digits.
                return (double)record.GetDecimal(index);
            }

            return null;
        }

        /// <summary>
        /// Gets the int value.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>A <see cref="int"/> object in case of no database null value; otherwise
        /// <c>null</c>.</returns>
        public static int? GetInt32Column(this IDataRecord record, int index)
        {
            int? result = null;
            if (!record.IsDBNull(index))
            {
                // Goes through GetInt32Value so decimal columns are accepted as well as int.
                result = GetInt32Value(record.GetValue(index));
            }

            return result;
        }

        /// <summary>
        /// Gets the bit value.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>A <see cref="bool"/> object in case of no database null value; otherwise
        /// <c>null</c>.</returns>
        public static bool? GetBitColumn(IDataRecord record, int index)
        {
            if (!record.IsDBNull(index))
            {
                return record.GetBoolean(index);
            }

            return null;
        }
    }
}
