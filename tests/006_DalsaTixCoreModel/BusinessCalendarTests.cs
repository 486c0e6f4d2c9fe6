using System;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.BusinessCalendars;
using Xunit;

namespace Tests.CoreModel
{
    public class BusinessCalendarTests
    {
        [Fact]
        public void WholeWorkingDaysAreCountedFromTheDailyShifts()
        {
            // Shifts 09:00-12:00 and 13:00-17:00 make a working day of 7 hours.
            var calendar = new BusinessCalendar
            {
                GlobalDailyStartTime1Hours = 9,
                GlobalDailyEndTime1Hours = 12,
                GlobalDailyStartTime2Hours = 13,
                GlobalDailyEndTime2Hours = 17
            };
            var from = new DateTime(2026, 3, 2, 8, 0, 0);
            long days = 0;

            calendar.GetWorkingDaysBetweenDates(from, from.AddHours(20), ref days);

            Assert.Equal(2, days);
        }

        [Fact]
        public void AnEndBeforeTheStartIsRefused()
        {
            var calendar = new BusinessCalendar();
            long days = 0;

            Assert.Throws<UserException>(() => calendar.GetWorkingDaysBetweenDates(new DateTime(2026, 3, 2), new DateTime(2026, 3, 1), ref days));
        }
    }
}
