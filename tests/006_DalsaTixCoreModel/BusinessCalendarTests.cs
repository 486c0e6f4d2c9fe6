/*
 * Checks the business calendar's date arithmetic: counting working days, refusing a reversed
 * range, honouring a resource's start date, subtracting working hours, and auditing a changed work
 * pattern day. Calendars are either set through properties or loaded from XML built by CalendarXml
 * for the current year.
 */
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

            // From 08:00 the span runs 20 hours, to 04:00 the next day, so it touches parts of two
            // calendar days. The count comes back through the ref argument as 2.
            calendar.GetWorkingDaysBetweenDates(from, from.AddHours(20), ref days);

            Assert.Equal(2, days);
        }

        [Fact]
        public void AnEndBeforeTheStartIsRefused()
        {
            var calendar = new BusinessCalendar();
            long days = 0;

            // An end one day before the start makes the method throw UserException.
            Assert.Throws<UserException>(() => calendar.GetWorkingDaysBetweenDates(new DateTime(2026, 3, 2), new DateTime(2026, 3, 1), ref days));
        }

        [Fact]
        public void DaysBeforeTheResourcesStartDateAreNotWorkingDays()
        {
            int year = DateTime.Now.Year;
            var calendar = new BusinessCalendar();

            // The checked dates use the same year the calendar is built for here, and the
            // resource's period starts on 4 March.
            calendar.SetFromXml(CalendarXml("<resourceinfo><resstartdate>" + year + "-03-04T00:00:00</resstartdate><resenddate>" + year + "-03-31T00:00:00</resenddate></resourceinfo>"), true, (short)year);

            // 2 March lies before the start date and is not a working day, while 5 March lies
            // after it and is.
            Assert.False(calendar.IsWorkingDay(new DateTime(year, 3, 2, 10, 0, 0)));
            Assert.True(calendar.IsWorkingDay(new DateTime(year, 3, 5, 10, 0, 0)));
        }

        [Fact]
        public void WorkingTimeIsSubtractedBackIntoTheCalendarsFirstDay()
        {
            // A calendar of one year, every day 09:00-12:00 and 13:00-17:00: 10 hours back from
            // 17:00 on 2 January take its 7 hours and 3 of 1 January's.
            int year = DateTime.Now.Year;
            var calendar = new BusinessCalendar();
            calendar.SetFromXml(CalendarXml(string.Empty), true, (short)year);

            // The last 3 hours fall in 1 January's 13:00-17:00 shift: 17:00 minus 3 hours is
            // 14:00, so the 12:00-13:00 gap is never crossed.
            DateTime past = calendar.GetPastDateUsingWorkingHours(new DateTime(year, 1, 2, 17, 0, 0), 10);

            Assert.Equal(new DateTime(year, 1, 1, 14, 0, 0), past);
        }

        [Fact]
        public void AWorkPatternDayThatBecomesAWorkingDayIsAuditedAsNowAWorkingDay()
        {
            string id = "WP1", name = "Weekdays";
            var earlier = new WorkPatternDay { IsWorkingDay = 0 };
            var differences = new CalendarAuditCollection();

            // The day went from 0 to 1, so exactly one difference is recorded.
            new WorkPatternDay { IsWorkingDay = 1 }.Compare(ref id, ref name, ref earlier, ref differences);

            Assert.Equal("The day is now a working day.", Assert.Single(differences).WhatChanged);
        }

        /// <summary>
        /// Builds calendar XML with the shifts 09:00-12:00 and 13:00-17:00, placing the given
        /// resource info after the working hours inside the root element.
        /// </summary>
        private static string CalendarXml(string resourceInfo)
        {
            return "<businesscalendar><workinghours><starttime1hours>9</starttime1hours><starttime1mins>0</starttime1mins><endtime1hours>12</endtime1hours><endtime1mins>0</endtime1mins>"
                + "<starttime2hours>13</starttime2hours><starttime2mins>0</starttime2mins><endtime2hours>17</endtime2hours><endtime2mins>0</endtime2mins></workinghours>"
                + resourceInfo + "</businesscalendar>";
        }
    }
}
