/*
 * Builds the date window for a due-date filter, ending at 23:59:59 on the last day of the current
 * day, week, culture-defined week, month or year. When isDueDate is true, the start is left null
 * and only the end is set. An unrecognised filter value yields null rather than a helper.
 */
using System;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Common
{
    public class DateTimeHelper
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }

        public static DateTimeHelper GetDateRangeForDateFilter(DueDateFilter dueDateFilter, bool isDueDate)
        {
            var dateTimeHelper = new DateTimeHelper();

            switch (dueDateFilter)
            {
                case DueDateFilter.Today:
                    dateTimeHelper.DateFrom = isDueDate ? (DateTime?)null : DateTime.Today;
                    dateTimeHelper.DateTo = DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                    break;
                case DueDateFilter.ThisWeek:
                    var firstDayOfWeek = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    // Days since the culture's first weekday; enum subtraction can go negative, so
                    // it wraps into 0–6. Example: Sunday (0) with a Monday (1) week start gives
                    // -1, wrapped to 6.
                    var diff = DateTime.Today.DayOfWeek - firstDayOfWeek;
                    diff = diff < 0 ? 7 + diff : diff;
                    dateTimeHelper.DateFrom = isDueDate ? (DateTime?)null : DateTime.Today.AddDays(-1 * diff);
                    // Moves 6 - diff days ahead to the week's last day; with diff 6 that is today.
                    dateTimeHelper.DateTo = DateTime.Today.AddDays(-1 * (diff - 6)).AddHours(23).AddMinutes(59).AddSeconds(59);
                    break;
                case DueDateFilter.ThisMonth:
                    var now = DateTime.Now;
                    dateTimeHelper.DateFrom = isDueDate ? (DateTime?)null : new DateTime(now.Year, now.Month, 1);
                    dateTimeHelper.DateTo = (new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month))).AddHours(23).AddMinutes(59).AddSeconds(59);
                    break;
                case DueDateFilter.ThisYear:
                    dateTimeHelper.DateFrom = isDueDate ? (DateTime?)null : new DateTime(DateTime.Now.Year, 1, 1);
                    dateTimeHelper.DateTo = (new DateTime(DateTime.Now.Year, 12, 31)).AddHours(23).AddMinutes(59).AddSeconds(59);
                    break;
                default:
                    // Callers must check for null here.
                    dateTimeHelper = null;
                    break;
            }

            return dateTimeHelper;
        }
    }
}
