using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Date conversions shared by variables, filters and repositories: the "@Today", "@Today+N"
    /// and "@Today-N" date expressions (N days), JSON and ISO date text, and the precision the
    /// database keeps.
    /// </summary>
    public static class DateHelper
    {
        private const string TodayExpression = "@Today";

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static readonly Regex JsonDate = new Regex(@"^/Date\((-?\d+)([+-]\d{4})?\)/$", RegexOptions.Compiled);

        /// <summary>
        /// Drops the part below one second, as the database compares modified dates.
        /// </summary>
        public static DateTime RemoveMilliseconds(DateTime value)
        {
            return new DateTime(value.Ticks - (value.Ticks % TimeSpan.TicksPerSecond), value.Kind);
        }

        /// <summary>
        /// True when both times are the same to the millisecond.
        /// </summary>
        public static bool CompareDateTimesWithMilliseconds(DateTime first, DateTime second)
        {
            return first.Ticks / TimeSpan.TicksPerMillisecond == second.Ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Writes a date the same way whatever the server's culture.
        /// </summary>
        public static string ConvertDateTimeToNonLocaleString(DateTime value)
        {
            return value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ISO 8601 text of a date (or of date text), keeping its kind (a UTC date ends in Z).
        /// </summary>
        public static object ConvertToISODateTimeFormat(object value)
        {
            return ToDateTime(value).ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC of a date or date text; null stays null.
        /// </summary>
        public static object ConvertDateToUnixTimestamp(object value)
        {
            if (value == null || string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
            {
                return value;
            }

            var date = ToDateTime(value);
            if (date.Kind != DateTimeKind.Utc)
            {
                date = date.ToUniversalTime();
            }

            return ((long)(date - UnixEpoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a date sent as JSON: "/Date(ms)/" or ISO text. Empty values are returned as they are.
        /// </summary>
        public static object ConvertJsonDateStringToDateTime(object value)
        {
            if (value == null || value is DateTime)
            {
                return value;
            }

            string text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (text.Length == 0)
            {
                return value;
            }

            var match = JsonDate.Match(text);
            if (match.Success)
            {
                var utc = UnixEpoch.AddMilliseconds(long.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
                return match.Groups[2].Success ? utc.ToLocalTime() : utc;
            }

            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// The minimum date is kept as UTC so that no time zone shift moves it out of range.
        /// </summary>
        public static object ConvertMinDateToUtc(object value)
        {
            if (value is DateTime && ((DateTime)value).Ticks == DateTime.MinValue.Ticks)
            {
                return DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
            }

            return value;
        }

        /// <summary>
        /// Evaluates "@Today", "@Today+N" or "@Today-N" (N days, case and blanks ignored). With
        /// generateCode the C# text that assigns that date to a variable's Value is returned
        /// instead of the date.
        /// </summary>
        public static object EvaluateDateExpression(object expression, bool generateCode)
        {
            string text = Convert.ToString(expression, CultureInfo.InvariantCulture).Replace(" ", string.Empty).Replace("\t", string.Empty);
            if (!text.StartsWith(TodayExpression, StringComparison.OrdinalIgnoreCase))
            {
                return expression;
            }

            int days = 0;
            string offset = text.Substring(TodayExpression.Length);
            if (offset.Length > 0)
            {
                // Throws FormatException for anything but a sign followed by a whole number.
                days = int.Parse(offset, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            }

            if (generateCode)
            {
                return ".Value = DateTime.Today.AddDays(" + days.ToString(CultureInfo.InvariantCulture) + ")";
            }

            return DateTime.Today.AddDays(days);
        }

        /// <summary>
        /// Converts a value to a date variable's value: a date expression is evaluated at job
        /// run time and kept as text otherwise; empty or blank text gives null (no date); other
        /// text is read in the current culture, then the invariant one, as a local date.
        /// </summary>
        public static object ConvertValueToDateTimeFormat(object value, bool isJobRuntime)
        {
            if (value == null || value is DateTime)
            {
                return ConvertMinDateToUtc(value);
            }

            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            if (text.Trim().StartsWith(TodayExpression, StringComparison.OrdinalIgnoreCase))
            {
                return isJobRuntime ? EvaluateDateExpression(text, false) : text;
            }

            DateTime date;
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                date = DateTime.Parse(text, CultureInfo.InvariantCulture);
            }

            return ConvertMinDateToUtc(DateTime.SpecifyKind(date, DateTimeKind.Local));
        }

        /// <summary>
        /// Shows a number of seconds as hours and minutes, e.g. 5400 as "1:30".
        /// </summary>
        public static object FormatSecondsToHoursMinutes(object seconds)
        {
            var span = TimeSpan.FromSeconds(Convert.ToDouble(seconds, CultureInfo.InvariantCulture));
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}", (long)span.TotalHours, span.Minutes);
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }

            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
