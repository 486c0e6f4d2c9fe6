namespace DalsaTix.Core.Dashboard
{
    using System;
    using System.Data.SqlTypes;
    using System.Globalization;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Turns the values stored in dashboard view filters into the values the job and activity
    /// filters take.
    /// </summary>
    public static class DashboardUtility
    {
        /// <summary>
        /// Gets the name the server gives to an SLA level, or the level itself when the server
        /// has no SLA status of that level.
        /// </summary>
        /// <param name="level">SLA level.</param>
        /// <returns>Display name of the level.</returns>
        public static string GetSlaStatusName(short level)
        {
            SLAStatusCollection slaStatuses = GlobalSettings.ServerSettings.ServerEntity.SLA;
            if (slaStatuses != null)
            {
                SLAStatus slaStatus = slaStatuses.Find(item => item.Level == level);
                if (slaStatus != null && !string.IsNullOrEmpty(slaStatus.Name))
                {
                    return slaStatus.Name;
                }
            }

            return level.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the job status matching a stored job criteria status.
        /// </summary>
        /// <param name="value">The job criteria status, as stored in the filter.</param>
        /// <returns>Job status.</returns>
        public static JobStatus GetStatus(object value)
        {
            switch ((JobCriteriaStatus)Convert.ToInt16(value, CultureInfo.InvariantCulture))
            {
                case JobCriteriaStatus.JobCriteriaAllLiveAndFinished:
                    return JobStatus.LiveAndFinished;
                case JobCriteriaStatus.JobCriteriaAllLive:
                    return JobStatus.Live;
                case JobCriteriaStatus.JobCriteriaAllFinished:
                case JobCriteriaStatus.JobCriteriaCompleted:
                    return JobStatus.Completed;
                case JobCriteriaStatus.JobCriteriaReadyForEvaluation:
                    return JobStatus.ReadyForEvaluation;
                case JobCriteriaStatus.JobCriteriaPendingCompletion:
                    return JobStatus.PendingCompletion;
                case JobCriteriaStatus.JobCriteriaSuspended:
                    return JobStatus.Suspended;
                case JobCriteriaStatus.JobCriteriaTerminated:
                    return JobStatus.Terminated;
                case JobCriteriaStatus.JobCriteriaOnHold:
                    return JobStatus.OnHold;
                case JobCriteriaStatus.JobCriteriaAwaitingCompletion:
                    return JobStatus.AwaitingCompletion;
                case JobCriteriaStatus.JobCriteriaAwaitingCaseCompletion:
                    return JobStatus.AwaitingCaseCompletion;
                case JobCriteriaStatus.JobCriteriaTerminatedAwaitingCompletion:
                    return JobStatus.AwaitingCompletionTerminated;
                case JobCriteriaStatus.JobCriteriaTerminatedAwaitingCaseCompletion:
                    return JobStatus.AwaitingCaseCompletionTerminated;
                case JobCriteriaStatus.JobCriteriaEvaluationFailed:
                    return JobStatus.EvaluationFailed;
                case JobCriteriaStatus.JobCriteriaArchiving:
                    return JobStatus.Archiving;
                case JobCriteriaStatus.JobCriteriaTerminating:
                    return JobStatus.Terminating;
                default:
                    return JobStatus.Active;
            }
        }

        /// <summary>
        /// Gets the SLA status stored in a filter.
        /// </summary>
        /// <param name="value">The SLA status, as stored in the filter.</param>
        /// <returns>SLA status mode.</returns>
        public static SlaStatusMode GetSla(object value)
        {
            return (SlaStatusMode)Convert.ToInt16(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the grouping stored in a filter.
        /// </summary>
        /// <param name="value">The grouping, as stored in the filter.</param>
        /// <returns>Resources to include.</returns>
        public static ResourceToIncludeType GetGrouping(object value)
        {
            return (ResourceToIncludeType)Convert.ToInt16(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the activity status stored in a filter.
        /// </summary>
        /// <param name="value">The activity status, as stored in the filter.</param>
        /// <returns>Activity status filter.</returns>
        public static ActivityStatusFilters GetActivityStatus(object value)
        {
            return (ActivityStatusFilters)Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets a date range from a filter value. A date starts the range when none is set yet,
        /// and covers that day; a second date ends the range. A range type (today, week, month,
        /// quarter or year to date) runs from the start of that period to now.
        /// </summary>
        /// <param name="fromDate">Start of the range.</param>
        /// <param name="toDate">End of the range.</param>
        /// <param name="value">The filter value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Both ends are set")]
        public static void SetFromAndToDate(ref DateTime fromDate, ref DateTime toDate, object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                if (fromDate == default(DateTime))
                {
                    fromDate = date.Date;
                    toDate = date.Date.AddDays(1).AddSeconds(-1);
                }
                else
                {
                    toDate = date;
                }

                return;
            }

            DateTime now = DateTime.Now;
            switch ((DateFilterRangeType)Convert.ToInt16(value, CultureInfo.InvariantCulture))
            {
                case DateFilterRangeType.Today:
                    fromDate = now.Date;
                    break;
                case DateFilterRangeType.WeekToDate:
                    fromDate = now.Date.AddDays(-(int)now.DayOfWeek);
                    break;
                case DateFilterRangeType.MonthToDate:
                    fromDate = new DateTime(now.Year, now.Month, 1);
                    break;
                case DateFilterRangeType.QuarterToDate:
                    fromDate = new DateTime(now.Year, (((now.Month - 1) / 3) * 3) + 1, 1);
                    break;
                case DateFilterRangeType.YearToDate:
                    fromDate = new DateTime(now.Year, 1, 1);
                    break;
                default:
                    return;
            }

            toDate = now;
        }

        /// <summary>
        /// Checks that a date can be stored by the database.
        /// </summary>
        /// <param name="date">The date.</param>
        public static void ValidateDate(DateTime date)
        {
            // An unset date is left to the filter's own default.
            if (date != default(DateTime) && (date < SqlDateTime.MinValue.Value || date > SqlDateTime.MaxValue.Value))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDate, null);
            }
        }
    }
}
