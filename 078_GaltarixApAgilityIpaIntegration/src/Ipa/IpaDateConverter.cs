/*
 * Parses IPA date text split on '/', '-' or '.' according to a configured format. MMDDYYYY means
 * month first, YYYYMMDD means year first, and any other value means day first. Two-part dates take
 * the current year, and years below 2000 have 2000 added.
 */
namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    using System;

    public class IpaDateConverter
    {
        private const string MmddyyFormat = "MMDDYYYY";
        private const string YymmddFormat = "YYYYMMDD";

        private readonly string dateFormat;
        private readonly char[] dateSeparators = new char[] { '/', '-', '.' };

        public IpaDateConverter(string dateFormat)
        {
            this.dateFormat = dateFormat;
        }

        public DateTime? ConvertDate(string textDate)
        {
            DateTime? dateValue = null;

            if (!string.IsNullOrEmpty(textDate))
            {
                var dateTokens = textDate.Split(this.dateSeparators);

                int day = 0;
                int month = 0;
                int year = 0;

                // Setting the year here for two tokens lets the branches below skip parsing a
                // third token.
                if (dateTokens.Length == 2)
                {
                    // Put year to the current year
                    year = DateTime.Now.Year;
                }

                if (dateTokens.Length != 2 && dateTokens.Length != 3)
                {
                    // Not a date
                    throw new Exception($"Invalid date format: {textDate}");
                }

                if (this.dateFormat == MmddyyFormat)
                {
                    day = int.Parse(dateTokens[1]);
                    month = int.Parse(dateTokens[0]);
                    if (year == 0)
                    {
                        year = int.Parse(dateTokens[2]);
                    }
                }
                else if (this.dateFormat == YymmddFormat)
                {
                    if (dateTokens.Length == 2)
                    {
                        // Year-first dates must have all three parts, so "12-31" is rejected here.
                        throw new Exception($"Invalid date format: {textDate}");
                    }

                    day = int.Parse(dateTokens[2]);
                    month = int.Parse(dateTokens[1]);
                    year = int.Parse(dateTokens[0]);
                }
                else
                {
                    day = int.Parse(dateTokens[0]);
                    month = int.Parse(dateTokens[1]);

                    if (year == 0)
                    {
                        year = int.Parse(dateTokens[2]);
                    }
                }

                // Example: "3/4/24" in MMDDYYYY gives month 3, day 4 and year 24, which becomes
                // 2024.
                if (year < 2000)
                {
                    year += 2000;
                }

                // int.Parse above throws FormatException on non-numeric parts, and this
                // constructor throws ArgumentOutOfRangeException for an impossible day or month,
                // such as day 31 in month 2.
                dateValue = new DateTime(year, month, day);
            }

            return dateValue;
        }
    }
}
