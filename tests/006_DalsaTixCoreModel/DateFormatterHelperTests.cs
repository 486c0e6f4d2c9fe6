/*
 * Exercises a date formatter that must choose between day-first and month-first readings of an
 * ambiguous string, and an amount formatter left with only its decimal places set. Each test
 * builds its own formatter and calls Validate; the date test then reads FormattedValue, which
 * holds the chosen date.
 */
using System;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using Xunit;

namespace Tests.CoreModel
{
    public class DateFormatterHelperTests
    {
        [Fact]
        public void OfTwoFutureReadingsTheOneNearestToTodayIsTaken()
        {
            // "03/04" next year reads as 3 April or 4 March; 4 March is nearer.
            int year = DateTime.Now.Year + 1;
            var formats = new StringCollection();
            formats.Add("DD_MM_YYYY");
            formats.Add("MM_DD_YYYY");
            // The year must fall between MinYear 1900 and MaxYear 2100 to be accepted.
            // AmbiguousDateFormatSetting takes a short, hence the cast on the enum value.
            var formatter = new DateFormatter { MinYear = 1900, MaxYear = 2100, AmbiguousDateFormats = formats, OutputDateFormat = "YYYY/MM/DD", AmbiguousDateFormatSetting = (short)HandleDateFormat.NearestValidDateFromToday };

            Assert.True(formatter.Validate("03/04/" + year));
            // The expected value is a DateTime, so FormattedValue carries the chosen date itself,
            // not text in the YYYY/MM/DD output format.
            Assert.Equal(new DateTime(year, 3, 4), formatter.FormattedValue);
        }

        [Fact]
        public void AnAmountIsValidatedByAFormatterWhoseCurrenciesWereNeverSet()
        {
            var formatter = new AmountFormatter { NoOfDecimalPlaces = 2 };

            // "12.50" has exactly the two decimal places allowed, so the only thing under test is
            // that the unset currency list does not make Validate fail.
            Assert.True(formatter.Validate("12.50"));
        }
    }
}
