/*
 * Turns a scanned date string into a DateTime and writes the result back to the DateFormatter that
 * also supplies the settings. GetFormattedOutputDate copies the formatter's year bounds,
 * two-digit-year pivot and format list into fields, then splits the input with SplitDateString.
 * Runs of 6 or 8 digits go to GetCompactDate. Other numbers and words become single parts through
 * GetDatePart and GetMonthNumber, and these collect in a three-part window that GetUnambiguousDate
 * and then GetAmbiguousDate test. Every candidate lands in validDateCollection. If none is found,
 * the raw input is tried against the output layout; if several are found,
 * HandleAmbiguousDateFormat picks one relative to today, and AssignFormattedText renders it or an
 * error message is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Results are written to the DateFormatter rather than returned; the fields below hold one
    /// call's working state, so calls on one instance must not overlap.
    /// </summary>
    public class DateFormatterHelper
    {
        /// <summary>
        /// Every date candidate found for the current input, in the order found; its first entry is
        /// also the fallback answer of the nearest-date rules.
        /// </summary>
        private List<DateTime> validDateCollection;
        /// <summary>
        /// Inclusive year bounds copied from the formatter; GetDatePart and GetCompactDate drop any
        /// year outside them.
        /// </summary>
        private short minYear;
        private short maxYear;
        /// <summary>
        /// Two-digit-year pivot: a two-digit year above it becomes 19xx and one at or below it
        /// becomes 20xx, so with 30, 45 gives 1945 and 07 gives 2007.
        /// </summary>
        private short twoDigitDateGreaterThanValue;
        /// <summary>
        /// Formats containing '_' describe three separate parts and are used by GetAmbiguousDate;
        /// the others describe one compact digit run and are used by GetCompactDate.
        /// </summary>
        private StringCollection ambiguousDateFormats;
        /// <summary>
        /// Set by GetNearestValidDateInFuture to say whether any candidate is today or later;
        /// GetNearestValidDateFromToday reads it right after that call.
        /// </summary>
        private bool isNearestFutureValueExist;

        public DateFormatterHelper()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        public void GetFormattedOutputDate(DateFormatter formatter, string value)
        {
            ArgumentValidator.ValidateForNotNull("formatter", formatter);
            // Recreated on each call so candidates from an earlier input never leak into this one.
            this.validDateCollection = new List<DateTime>();
            this.minYear = formatter.MinYear;
            this.maxYear = formatter.MaxYear;
            this.twoDigitDateGreaterThanValue = formatter.TwoDigitDateGreaterThanValue;
            this.ambiguousDateFormats = formatter.AmbiguousDateFormats;
            List<string> dateParts = DateFormatterHelper.SplitDateString(value);
            // Sliding window of consecutive single date parts; it never holds more than three,
            // because reaching three either ends the scan or drops the oldest part.
            var currentScanMonthCollection = new List<DatePart>();

            foreach (string token in dateParts)
            {
                // With a setting of 0 the scan stops as soon as any candidate exists, so only the
                // earliest-found reading is kept; other settings keep scanning to gather every
                // reading.
                if (validDateCollection.Count > 0 && formatter.AmbiguousDateFormatSetting == 0)
                {
                    break;
                }

                // Tokens from SplitDateString are never empty, so the first character decides
                // between numeric and word handling.
                if (char.IsDigit(token[0]))
                {
                    // A 6- or 8-digit run is read as a whole date, and clearing the window
                    // afterwards keeps its digits from joining parts on either side.
                    if (token.Length == 6 || token.Length == 8)
                    {
                        this.GetCompactDate(token);
                        currentScanMonthCollection.Clear();
                    }
                    else
                    {
                        var part = this.GetDatePart(token);
                        // A number that fits no day, month or year role breaks the run, so parts
                        // before and after it are never combined.
                        if (part == null)
                        {
                            currentScanMonthCollection.Clear();
                        }
                        else
                        {
                            currentScanMonthCollection.Add(part);
                        }
                    }
                }
                else if (formatter.MonthNames != null)
                {
                    int monthNumber = GetMonthNumber(token, formatter.MonthNames);
                    // A word that maps to no month 1-12 is skipped but, unlike an unusable number,
                    // leaves the window intact; with MonthNames null every word is ignored the
                    // same way.
                    if (monthNumber < 1 || monthNumber > 12)
                    {
                        continue;
                    }

                    // Month-name parts set only IsMonthName, not IsMonth, so they can satisfy
                    // GetUnambiguousDate's layouts but never a '_' format.
                    var part = new DatePart
                                   {
                                       OriginalToken = token,
                                       Value = monthNumber,
                                       IsMonthName = true
                                   };

                    currentScanMonthCollection.Add(part);
                }

                if (currentScanMonthCollection.Count >= 3)
                {
                    // Month-name layouts are tried first, and a hit ends the scan as the single
                    // answer even under settings that would otherwise keep looking.
                    var typicalDate = GetUnambiguousDate(currentScanMonthCollection);
                    if (typicalDate != null)
                    {
                        this.validDateCollection.Add(typicalDate.Value);
                        break;
                    }
                    else
                    {
                        // Every three-part format is tried on the same window, so 04 05 2008 can
                        // yield two candidates when both a month-first and a day-first format are
                        // configured.
                        var ambiguousFormats = from s in this.ambiguousDateFormats
                                               where s.Contains("_")
                                               select s;

                        foreach (var format in ambiguousFormats)
                        {
                            var date = GetAmbiguousDate(format, currentScanMonthCollection);
                            if (date != null)
                            {
                                this.validDateCollection.Add(date.Value);
                            }
                        }

                        // Dropping the oldest part lets the next token form a new window with the
                        // last two parts; for parts 1 2 3 4 the windows are 1-2-3, then 2-3-4.
                        currentScanMonthCollection.RemoveAt(0);
                    }
                }
            }

            // We may not have found any dates in the input, but let's check if the input validates against the output format
            // NOTE: This should not be executed if AmbiguousDateFormatSetting = FirstValidDateInList and validDateCollection.Count > 0.
            if (validDateCollection.Count == 0)
            {
                DateTime typicalDate;
                // Parses the untouched input string, not the tokens, against the output layout.
                if (TryGetDateUsingOutputFormat(value, formatter, out typicalDate))
                {
                    this.validDateCollection.Add(typicalDate);
                }
            }

            if (this.validDateCollection.Count > 0)
            {
                DateTime outputDate = this.validDateCollection[0];
                // With a single candidate the ambiguity setting is never consulted.
                if (this.validDateCollection.Count > 1)
                {
                    outputDate = this.HandleAmbiguousDateFormat(formatter.AmbiguousDateFormatSetting);
                }

                try
                {
                    // Formatting runs inside a catch-all, so any exception becomes the
                    // invalid-format error instead of reaching the caller.
                    AssignFormattedText(formatter, outputDate);
                }
                catch (System.Exception)
                {
                    formatter.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.CaptureDateInvalidFormat);
                }
            }
            else
            {
                // With no candidate at all, FormattedText and FormattedValue are left unchanged
                // and only ErrorMessage is set.
                formatter.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.CaptureDateInvalidFormat);
            }
        }

        /// <summary>
        /// Swaps the delimiter as for output, then turns Y and D into the lowercase letters .NET
        /// custom formats expect; for example, DD/MM/YYYY with delimiter '-' becomes dd-MM-yyyy. A
        /// parse that succeeds but falls outside MinYear..MaxYear still counts as failure.
        /// </summary>
        private static bool TryGetDateUsingOutputFormat(string value, DateFormatter formatter, out DateTime outputFormattedDate)
        {
            var dateFormat = ReplaceDelimiter(formatter, formatter.OutputDateFormat);
            dateFormat = dateFormat.Replace('Y', 'y').Replace('D', 'd');
            var result = DateTime.TryParseExact(value, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out outputFormattedDate);
            return result && (outputFormattedDate.Year >= formatter.MinYear && outputFormattedDate.Year <= formatter.MaxYear);
        }

        /// <summary>
        /// One numeric or month-name token together with every role it could play; a value such as
        /// 07 can be day, month and year at once, and the layout checks pick its role by position.
        /// </summary>
        private class DatePart
        {
            /// <summary>
            /// Kept so callers can check the typed length, for example to tell a two-digit year
            /// from a four-digit one.
            /// </summary>
            public string OriginalToken { get; set; }

            public int Value { get; set; }

            /// <summary>
            /// The full year, set only together with IsYear.
            /// </summary>
            public int LongYear { get; set; }

            public bool IsDay { get; set; }

            public bool IsMonth { get; set; }

            public bool IsYear { get; set; }

            public bool IsMonthName { get; set; }
        }

        /// <summary>
        /// Recognises the three layouts that contain a month name: name-day-year, day-name-year and
        /// year-name-day. It returns null for any other shape, or when the parts form no real date
        /// such as Feb 30, which the catch absorbs.
        /// </summary>
        private static DateTime? GetUnambiguousDate(List<DatePart> dateParts)
        {
            if (dateParts.Count < 3)
            {
                return null;
            }

            try
            {
                if (dateParts[0].IsMonthName)
                {
                    if (dateParts[1].IsDay && dateParts[2].IsYear)
                    {
                        return new DateTime(dateParts[2].LongYear, dateParts[0].Value, dateParts[1].Value);
                    }
                }
                else if (dateParts[1].IsMonthName)
                {
                    if (dateParts[0].IsDay && dateParts[2].IsYear)
                    {
                        return new DateTime(dateParts[2].LongYear, dateParts[1].Value, dateParts[0].Value);
                    }

                    // Reached only when day-name-year failed, and a leading two-digit year is
                    // never accepted here, so 45 Apr 13 yields null.
                    if (dateParts[2].IsDay && dateParts[0].IsYear && dateParts[0].OriginalToken.Length == 4)
                    {
                        return new DateTime(dateParts[0].LongYear, dateParts[1].Value, dateParts[2].Value);
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // catch invalid dates since this is an automated process
            }

            return null;
        }

        /// <summary>
        /// Applies one '_' format such as MM_DD_YYYY to the three window parts. The first letter of
        /// each field gives that position's role, and each part must allow its role. The year
        /// token's length must also equal the year field's length, so YY accepts only a two-digit
        /// token and YYYY only a four-digit one.
        /// </summary>
        private static DateTime? GetAmbiguousDate(string format, List<DatePart> dateParts)
        {
            if (dateParts.Count < 3)
            {
                return null;
            }

            var fields = format.Split('_');
            if (fields.Length != 3)
            {
                return null;
            }

            int monthPos = -1;
            int dayPos = -1;
            int yearPos = -1;
            // Fields that start with a letter other than M, D or Y are ignored, and a repeated
            // letter leaves another role at -1, so the format is rejected below.
            for (int i = 0; i < 3; i++)
            {
                switch (fields[i][0])
                {
                    case 'M':
                        monthPos = i;
                        break;
                    case 'D':
                        dayPos = i;
                        break;
                    case 'Y':
                        yearPos = i;
                        break;
                }
            }

            if (monthPos == -1 || dayPos == -1 || yearPos == -1)
            {
                return null;
            }

            // IsMonth is set only for numeric values 1-12, so a month-name part never passes this
            // check.
            if (!dateParts[monthPos].IsMonth)
            {
                return null;
            }

            if (!dateParts[dayPos].IsDay)
            {
                return null;
            }

            if (!dateParts[yearPos].IsYear)
            {
                return null;
            }

            if (dateParts[yearPos].OriginalToken.Length != fields[yearPos].Length)
            {
                return null;
            }

            try
            {
                // GetDatePart checks day and month only loosely (1-31 and 1-12), so a combination
                // such as day 31 in a 30-day month lands in the catch and returns null.
                return new DateTime(dateParts[yearPos].LongYear, dateParts[monthPos].Value, dateParts[dayPos].Value);
            }
            catch (ArgumentOutOfRangeException)
            {
                // catch invalid dates since this is an automated process
                return null;
            }
        }

        /// <summary>
        /// Splits on space, '.', ',', '„', '/' and '-' into at most 16 pieces, dropping empty ones,
        /// so any text after the 15th delimiter stays in the last piece. Each piece is then kept as
        /// digits, kept as a word, or cut into digit and letter runs.
        /// </summary>
        private static List<string> SplitDateString(string inputDate)
        {
            var delimiters = new[]
                                 {
                                     ' ', '.', ',', '„', '/', '-'
                                 };

            var results = new List<string>();
            var dateParts = inputDate.Split(delimiters, 16, StringSplitOptions.RemoveEmptyEntries);
            foreach (var intialPart in dateParts)
            {
                // first, we need to handle the case of valid digits, except they were parsed wrong
                // e.g., 12l32l2018
                var part =
                    intialPart
                    .Replace("B", "8")
                    .Replace("I", "1")
                    .Replace("l", "1")
                    .Replace("o", "0")
                    .Replace("O", "0")
                    .Replace("z", "2")
                    .Replace("s", "5");

                // The letter-to-digit substitutions are kept only if they leave pure digits; Aprl
                // becomes Apr1, which is not all digits, so the untouched Aprl is what the checks
                // below use.
                if (part.All(char.IsDigit))
                {
                    results.Add(part);
                }
                else if (!intialPart.Any(char.IsDigit))
                {
                    // Words shorter than three characters are dropped, since GetMonthNumber would
                    // reject them anyway.
                    if (intialPart.Length >= 3)
                    {
                        results.Add(intialPart);
                    }
                }
                else
                {
                    // it's possible that our delimiting didn't pick up alpha characters that follow/preceed digits, e.g., 13Aprl2008
                    results.AddRange(SplitDigitsFromLetters(intialPart));
                }
            }

            return results;
        }

        /// <summary>
        /// Cuts a mixed piece into alternating digit and non-digit runs. Every digit run is kept,
        /// but a non-digit run only if it has three or more characters, so 13Aprl2008 gives 13,
        /// Aprl and 2008, while 5th gives only 5.
        /// </summary>
        private static List<string> SplitDigitsFromLetters(string input)
        {
            var parts = new List<string>();
            var dataBlock = new StringBuilder();
            int index = 0;
            while (index < input.Length)
            {
                while (index < input.Length && char.IsDigit(input[index]))
                {
                    dataBlock.Append(input[index++]);
                }

                if (dataBlock.Length > 0)
                {
                    parts.Add(dataBlock.ToString());
                    dataBlock.Clear();
                }

                while (index < input.Length && !char.IsDigit(input[index]))
                {
                    dataBlock.Append(input[index++]);
                }

                if (dataBlock.Length > 0)
                {
                    if (dataBlock.Length >= 3)
                    {
                        parts.Add(dataBlock.ToString());
                    }

                    dataBlock.Clear();
                }
            }

            return parts;
        }

        /// <summary>
        /// Maps a word to a month id by closest spelling. The tolerance grows with length as
        /// (length+1)/4, and names whose length differs from the word's by more than the tolerance
        /// are skipped before scoring. It returns 0 for null names, for words under three
        /// characters, or when no name is close enough, and the caller treats 0 as no month.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Not for security")]
        private static int GetMonthNumber(string month, MonthNameCollection monthNames)
        {
            // Some formats have a month name of SEP which causes some dates to fail.
            // Changed minLen to check min month length of at least 3.
            if (monthNames == null)
            {
                return 0;
            }

            string monthLower = month.ToLowerInvariant();
            if (monthLower.Length < 3)
            {
                return 0;
            }

            int maxDistance = (monthLower.Length + 1) / 4;   // 0, 1, 2 => 0, 3, 4, 5, 6 => 1, 7, 8, 9, 10 => 2
            int bestDistance = int.MaxValue;
            int returnedMonthID = 0;
            foreach (var monthName in monthNames)
            {
                if (Math.Abs(monthName.Name.Length - monthLower.Length) > maxDistance)
                {
                    continue;
                }

                // The token is lowercased but names are compared as stored, so this shortcut fires
                // only for names stored in lowercase.
                if (monthName.Name == monthLower)
                {
                    // found an exact match
                    return monthName.MonthId;
                }

                int distance = Levenshtein.Distance(monthLower, monthName.Name);
                // A later name must score strictly lower to replace the current best, so ties keep
                // the name listed first.
                if (distance > maxDistance || distance >= bestDistance)
                {
                    continue;
                }

                bestDistance = distance;
                returnedMonthID = monthName.MonthId;
                if (distance == 0)
                {
                    // found exact match
                    break;
                }
            }

            return returnedMonthID;
        }

        /// <summary>
        /// Stores the date, renders it in one of six fixed layouts with the invariant culture, then
        /// swaps the '/' delimiter. An OutputDateFormat outside these six leaves FormattedText as
        /// it was before the swap. FormattedValue is assigned first, so it already holds the date
        /// if the text step throws.
        /// </summary>
        private static void AssignFormattedText(DateFormatter formatter, DateTime outputDate)
        {
            formatter.FormattedValue = outputDate;
            switch (formatter.OutputDateFormat)
            {
                case "DD/MM/YYYY":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:dd/MM/yyyy}", outputDate);
                    break;
                case "MM/DD/YYYY":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", outputDate);
                    break;
                case "YYYY/MM/DD":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd}", outputDate);
                    break;
                case "DD/MM/YY":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:dd/MM/yy}", outputDate);
                    break;
                case "MM/DD/YY":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yy}", outputDate);
                    break;
                case "YY/MM/DD":
                    formatter.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:yy/MM/dd}", outputDate);
                    break;
            }

            formatter.FormattedText = ReplaceDelimiter(formatter, formatter.FormattedText);
        }

        /// <summary>
        /// Replaces '/' with '-' or '.', or removes it for '&lt; none &gt;', so dd/MM/yyyy becomes
        /// ddMMyyyy; any other delimiter setting leaves '/' in place.
        /// </summary>
        private static string ReplaceDelimiter(DateFormatter formatter, string formattedText)
        {
            var textWithCustomDelimiter = formattedText;
            switch (formatter.OutputDateDelimiter)
            {
                case "-":
                    textWithCustomDelimiter = textWithCustomDelimiter.Replace("/", "-");
                    break;
                case "< none >":
                    textWithCustomDelimiter = textWithCustomDelimiter.Replace("/", string.Empty);
                    break;
                case ".":
                    textWithCustomDelimiter = textWithCustomDelimiter.Replace("/", ".");
                    break;
            }

            return textWithCustomDelimiter;
        }

        /// <summary>
        /// Casts the stored short to HandleDateFormat; any value other than the four handled
        /// members yields DateTime.MaxValue, which is then formatted as the output.
        /// </summary>
        private DateTime HandleAmbiguousDateFormat(short ambiguousDateFormatSetting)
        {
            HandleDateFormat handleDateFormat = (HandleDateFormat)ambiguousDateFormatSetting;
            switch (handleDateFormat)
            {
                case HandleDateFormat.FirstValidDateInList:
                    return this.validDateCollection[0];
                case HandleDateFormat.NearestValidDateFromToday:
                    return this.GetNearestValidDateFromToday();
                case HandleDateFormat.NearestValidDateInPast:
                    return this.GetNearestValidDateInPast();
                case HandleDateFormat.NearestValidDateInFuture:
                    return this.GetNearestValidDateInFuture();
                default:
                    return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Compares the nearest past and nearest future candidates by whole days from today, and
        /// GetNearestValidDateInFuture must run before the flag is read because that call sets it.
        /// The past date wins only if it is on or before today and strictly closer, or if nothing
        /// is today or later; ties go to the future date. When no candidate is in the past, the
        /// past helper's fallback is a future date, which fails the &gt;= 0 test and loses.
        /// </summary>
        private DateTime GetNearestValidDateFromToday()
        {
            DateTime nearestPastDate = Convert.ToDateTime(GetNearestValidDateInPast(), CultureInfo.InvariantCulture).Date;
            DateTime nearestFutureDate = Convert.ToDateTime(GetNearestValidDateInFuture(), CultureInfo.InvariantCulture).Date;

            TimeSpan timeToNearestPastDate = DateTime.Now.Date - nearestPastDate.Date;
            TimeSpan timeToNearestFutureDate = nearestFutureDate.Date - DateTime.Now.Date;

            if ((timeToNearestPastDate.TotalDays >= 0 && timeToNearestPastDate.TotalDays < timeToNearestFutureDate.TotalDays) || this.isNearestFutureValueExist == false)
            {
                return nearestPastDate.Date;
            }

            return nearestFutureDate.Date;
        }

        /// <summary>
        /// Among candidates on or before today it returns the latest, so of 10 days ago and 3 days
        /// ago it returns 3 days ago. With none, it falls back to the first candidate, which is
        /// then in the future.
        /// </summary>
        private DateTime GetNearestValidDateInPast()
        {
            var invalidDateCollection = new List<DateTime>();

            foreach (DateTime formattedDate in this.validDateCollection)
            {
                TimeSpan timeToDate = formattedDate - DateTime.Now.Date;
                if (timeToDate.TotalDays <= 0)
                {
                    invalidDateCollection.Add(formattedDate);
                }
            }

            if (invalidDateCollection.Count > 0)
            {
                TimeSpan smallestTimeSpan = invalidDateCollection[0].Date - DateTime.Now.Date;
                DateTime returnDate = invalidDateCollection[0].Date;

                for (int index = 1; index < invalidDateCollection.Count; index++)
                {
                    TimeSpan timeToDate = invalidDateCollection[index].Date - DateTime.Now.Date;
                    // The comparison is strictly greater, so among candidates on the same day the
                    // one listed first stays.
                    if (timeToDate.TotalDays > smallestTimeSpan.TotalDays)
                    {
                        returnDate = invalidDateCollection[index];
                        smallestTimeSpan = timeToDate;
                    }
                }

                return returnDate.Date;
            }

            return this.validDateCollection[0];
        }

        /// <summary>
        /// Among candidates today or later it returns the earliest and sets
        /// isNearestFutureValueExist; with none it clears the flag and falls back to the first
        /// candidate.
        /// </summary>
        private DateTime GetNearestValidDateInFuture()
        {
            // This local shadows the field of the same name; the field is still read through this.
            var validDateCollection = new List<DateTime>();

            foreach (DateTime formattedDate in this.validDateCollection)
            {
                TimeSpan timeToDate = formattedDate.Date - DateTime.Now.Date;
                if (timeToDate.TotalDays >= 0)
                {
                    validDateCollection.Add(formattedDate);
                }
            }

            if (validDateCollection.Count > 0)
            {
                TimeSpan smallestTimeSpan = validDateCollection[0].Date - DateTime.Now.Date;
                DateTime returnDate = validDateCollection[0].Date;

                for (int index = 1; index < validDateCollection.Count; index++)
                {
                    TimeSpan timeToDate = validDateCollection[index].Date - DateTime.Now.Date;
                    if (timeToDate.TotalDays < smallestTimeSpan.TotalDays)
                    {
                        returnDate = validDateCollection[index];
                        smallestTimeSpan = timeToDate;
                    }
                }

                this.isNearestFutureValueExist = true;
                return returnDate.Date;
            }
            else
            {
                this.isNearestFutureValueExist = false;
                return this.validDateCollection[0];
            }
        }

        /// <summary>
        /// Reads a 6- or 8-digit token with each non-'_' format of the same length; for example,
        /// DDMMYYYY becomes ddMMyyyy for TryParseExact. Every format that parses adds its own
        /// candidate, so one token can yield several dates.
        /// </summary>
        private void GetCompactDate(string token)
        {
            var validFormats = from s in this.ambiguousDateFormats
                               where s.Length == token.Length && !s.Contains("_")
                               select s;

            foreach (var format in validFormats)
            {
                DateTime tryDate;
                if (DateTime.TryParseExact(token, format.Replace("D", "d").Replace("Y", "y"), DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out tryDate))
                {
                    // adjust 6 digit year value when less than or equal to twoDigitDateGreaterThanValue
                    if (token.Length == 6)
                    {
                        // TryParseExact chooses the century on its own, so only the last two
                        // digits are kept and the century is reapplied from the pivot; with a
                        // pivot of 30, the digits 45 become 1945.
                        int adjustedYear = tryDate.Year % 100;

                        if (adjustedYear > twoDigitDateGreaterThanValue)
                        {
                            // "greater than" since the case of exceeding the max is processed later
                            adjustedYear += 1900;
                        }
                        else
                        {
                            adjustedYear += 2000;
                        }

                        // A day valid in the parsed year can be invalid in the adjusted one, such
                        // as 29 February moved to 1900; that format is then skipped.
                        try
                        {
                            tryDate = new DateTime(adjustedYear, tryDate.Month, tryDate.Day);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            continue;
                        }
                    }

                    // we're comparing the year after any 2-digit years are translated so we dont' have to play games with
                    // a variable length comparison and the possibilities of 67 being 2067 and 67 being 1967 coming in as inputs
                    if (tryDate.Year >= this.minYear && tryDate.Year <= this.maxYear)
                    {
                        this.validDateCollection.Add(tryDate);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies a numeric token that is not a compact date. A 4-character token can only be a
        /// year, and only within minYear..maxYear, so 0012 returns null. Values 1-99 of other
        /// lengths may be a day (1-31) or a month (1-12), and a pivoted year in range only if
        /// exactly two characters long. The method returns null when no role fits, for values of
        /// 100 or more that are not 4 characters, and when the digits overflow int.
        /// </summary>
        private DatePart GetDatePart(string token)
        {
            var part = new DatePart { OriginalToken = token };

            int intValue;
            if (!int.TryParse(token, out intValue))
            {
                return null;
            }

            part.Value = intValue;
            if (token.Length == 4)
            {
                // we're comparing the min and max year as ints, so we'll save that conversion lated after doing this simple comparison first
                if (intValue >= this.minYear && intValue <= this.maxYear)
                {
                    part.LongYear = intValue;
                    part.IsYear = true;
                    return part;
                }
            }
            else if (intValue < 100)
            {
                if (intValue >= 1)
                {
                    if (intValue <= 31)
                    {
                        part.IsDay = true;
                    }

                    if (intValue <= 12)
                    {
                        part.IsMonth = true;
                    }
                }

                // two digit years should only be considered valid when there are two digits
                if (token.Length == 2)
                {
                    int longYearValue = intValue > this.twoDigitDateGreaterThanValue ? intValue + 1900 : intValue + 2000;
                    if (longYearValue >= this.minYear && longYearValue <= maxYear)
                    {
                        part.IsYear = true;
                        part.LongYear = longYearValue;
                    }
                }

                if (part.IsDay || part.IsMonth || part.IsYear)
                {
                    // even if we didn't find any matches, this date part could have other matches
                    // for instance, 10 may not have been an in-bound year, but it could have been in-bound for a day or month
                    return part;
                }
            }

            return null;
        }
    }
}
