/*
 * Builds SQL for service-level (SLA) checks on job rows and picks SLA statuses in memory, all
 * driven by the status collection from GlobalSettings.GetSLAIndicators. A status of level n is
 * tied to the column SLA_STATUS{n+1}_DATE, so level 1 reads SLA_STATUS2_DATE and level 4 reads
 * SLA_STATUS5_DATE. In the where clause, jobs whose JOB_STATUS is in the list from
 * GetJobStatusToQueryOn are judged against the current time and all other jobs against
 * FINISH_TIME. The where-clause builder asks GetNextAvailableSlaLevel for the upper edge of a
 * level's time window, and the two status pickers apply the same level-to-column rule in C#.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    #region

    using System;
    using System.Globalization;
    using System.Text;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Activities;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
    public class SLASqlGenerator
    {
        /// <summary>
        /// Generates the where clause for SLA status.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="slaLevel">The SLA level.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        [SuppressMessage("Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public string GenerateWhereClauseForSLAStatus(string tableName, short slaLevel)
        {
            StringBuilder sla = new StringBuilder();

            // Levels outside 0 to 4 get the catch-all clause built on SLA_STATUS2_DATE and return
            // at once, without reading the SLA collection.
            if (slaLevel < 0 || slaLevel > 4)
            {
                //SLA level "ALL"
                sla.Append(" (( JOB_STATUS IN (" + GetJobStatusToQueryOn() + ")AND ( CURRENT_TIMESTAMP <= " + tableName +
                           ".SLA_STATUS2_DATE ))OR ( JOB_STATUS NOT IN (" + GetJobStatusToQueryOn() + ") AND FINISH_TIME >= " + tableName +
                           ".SLA_STATUS2_DATE ))");
                return sla.ToString();
            }

            // The next configured level after slaLevel sets the upper edge of the window; 0 means
            // there is none.
            short nextLevel = this.GetNextAvailableSlaLevel(slaLevel);

            int statusLevel = 0;

            // For a positive level the window starts at its own date column: with slaLevel 1 and
            // next level 2, active jobs need CURRENT_TIMESTAMP >= SLA_STATUS2_DATE and <=
            // SLA_STATUS3_DATE, and other jobs need FINISH_TIME between the same two columns.
            if (slaLevel > 0)
            {
                statusLevel = slaLevel + 1;
                //Expired or I.P +Active or C.P, I.P+Active +"Level" statuses
                sla.Append(" (( JOB_STATUS IN (" + GetJobStatusToQueryOn() + ") AND ( CURRENT_TIMESTAMP >= " + tableName +
                           ".SLA_STATUS" + statusLevel + "_DATE ))" +
                           "  OR ( JOB_STATUS NOT IN (" + GetJobStatusToQueryOn() + ") AND FINISH_TIME >= " + tableName +
                           ".SLA_STATUS" + statusLevel + "_DATE ))");

                // Without a next level the window is open-ended, so only the lower bound applies.
                if (nextLevel > 0)
                {
                    statusLevel = nextLevel + 1;
                    sla.Append(" AND (( JOB_STATUS IN (" + GetJobStatusToQueryOn() + ") AND ( CURRENT_TIMESTAMP <=" + tableName +
                               ".SLA_STATUS" + statusLevel + "_DATE ))" +
                               " OR ( JOB_STATUS NOT IN (" + GetJobStatusToQueryOn() + ") AND FINISH_TIME <= " + tableName +
                               ".SLA_STATUS" + statusLevel + "_DATE ))");
                }
            }
            else
            {
                // Level 0 has no lower bound: with a next level it keeps jobs still at or before
                // that level's date, and without one it falls back to the SLA_STATUS2_DATE
                // lower-bound clause.
                if (nextLevel > 0)
                {
                    statusLevel = nextLevel + 1;
                    sla.Append(" (( JOB_STATUS IN (" + GetJobStatusToQueryOn() + ") AND ( CURRENT_TIMESTAMP <=" + tableName +
                               ".SLA_STATUS" + statusLevel + "_DATE ))" +
                               " OR (JOB_STATUS NOT IN (" + GetJobStatusToQueryOn() + ") AND FINISH_TIME <= " + tableName + ".SLA_STATUS" +
                               statusLevel + "_DATE ))");
                }
                else
                {
                    sla.Append(" (( JOB_STATUS IN (" + GetJobStatusToQueryOn() + ") AND ( CURRENT_TIMESTAMP >= " + tableName +
                               ".SLA_STATUS2_DATE ))" +
                               " OR ( JOB_STATUS NOT IN (" + GetJobStatusToQueryOn() + ") AND FINISH_TIME >= " + tableName +
                               ".SLA_STATUS2_DATE ))");
                }

            }

            return sla.ToString();
        }

        /// <summary>
        /// Generates the case statement columns.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="currentDateTime">The current date time.</param>
        /// <param name="useStatusText">if set to <c>true</c> [use status text].</param>
        /// <returns></returns>
        public string GenerateColumnsForSummary(string tableName, string currentDateTime, bool useStatusText)
        {
            StringBuilder slaSummaryColumn = new StringBuilder();
            // A table whose name contains FINISHED_JOB compares each date with the row's own
            // FINISH_TIME; any other table compares with currentDateTime, which is inserted as raw
            // SQL text and so must already be a valid expression or literal.
            bool isFinishedTable = !string.IsNullOrEmpty(tableName) && tableName.Contains("FINISHED_JOB");

            SLAStatusCollection slaStatuses = GlobalSettings.GetSLAIndicators();
            bool firstIteration = true;
            int count = slaStatuses.Count - 1;
            int statusLevel = 0;

            slaSummaryColumn.Append(" CASE ");
            // The collection is walked from last to first, so the last configured status becomes
            // the first WHEN and wins when several dates have passed. For levels [0, 1, 2] this
            // gives WHEN SLA_STATUS3_DATE < t THEN 2, WHEN SLA_STATUS2_DATE < t THEN 1, ELSE 0.
            for (int i = count; i >= 0; i--)
            {
                SLAStatus slaStatus = slaStatuses[i];
                // A level-0 status becomes the ELSE branch once any WHEN exists; if it is met
                // first it instead becomes a WHEN on SLA_STATUS2_DATE.
                if (slaStatus.Level == 0)
                {
                    // With useStatusText the status name goes in single quotes as a string
                    // literal; otherwise level 0 yields the number 0.
                    string slaStatusName = useStatusText ? string.Format(CultureInfo.InvariantCulture, "'{0}'", slaStatus.Name) : ((short)0).ToString(CultureInfo.InvariantCulture);
                    if (firstIteration)
                    {
                        statusLevel = 2;
                        if (isFinishedTable)
                        {
                            slaSummaryColumn.Append(" WHEN " + tableName + ".SLA_STATUS" + statusLevel + "_DATE < " + tableName + ".FINISH_TIME THEN " + slaStatusName + " ");
                        }
                        else
                        {
                            slaSummaryColumn.Append(" WHEN " + tableName + ".SLA_STATUS" + statusLevel + "_DATE < " + currentDateTime + " THEN " + slaStatusName + " ");
                        }
                        firstIteration = false;
                    }
                    else
                    {
                        slaSummaryColumn.Append(" ELSE " + slaStatusName+ " ");
                    }
                }
                else
                {
                    statusLevel = slaStatus.Level + 1;
                    string status = useStatusText ? string.Format(CultureInfo.InvariantCulture, "'{0}'", slaStatus.Name) : slaStatus.Level.ToString(CultureInfo.InvariantCulture);
                    if (isFinishedTable)
                    {
                        slaSummaryColumn.Append(" WHEN " + tableName + ".SLA_STATUS" + statusLevel + "_DATE < " + tableName + ".FINISH_TIME THEN " + status + " ");
                    }
                    else
                    {
                        slaSummaryColumn.Append(" WHEN " + tableName + ".SLA_STATUS" + statusLevel + "_DATE < " + currentDateTime + " THEN " + status + " ");
                    }
                    firstIteration = false;
                }
            }
            // With an empty collection the result is only CASE followed by END.
            slaSummaryColumn.Append(" END ");

            return slaSummaryColumn.ToString();
        }

        /// <summary>
        /// Gets the next available SLA level.
        /// </summary>
        /// <param name="slaLevel">The SLA level.</param>
        /// <returns></returns>
        public short GetNextAvailableSlaLevel(short slaLevel)
        {
            // Returns the level of the item after slaLevel's first match in collection order, or 0
            // when no item follows. For levels [0, 1, 2], slaLevel 1 gives 2 and slaLevel 2 gives
            // 0. If no item matches and FindIndex returns -1, index becomes 0 and the first item's
            // level is returned.
            short nextLevel = 0;

            SLAStatusCollection slaStatuses = GlobalSettings.GetSLAIndicators();

            if (slaStatuses.Count > 0)
            {
                int index = slaStatuses.FindIndex(item => item.Level == slaLevel) + 1;
                if (slaStatuses.Count >= 0 && index < slaStatuses.Count)
                {
                    nextLevel = slaStatuses[index].Level;
                }
            }

            return nextLevel;
        }

        /// <summary>
        /// Gets the SLA status based on current time.
        /// </summary>
        /// <param name="slaStatus2Date">The SLA status2 date.</param>
        /// <param name="slaStatus3Date">The SLA status3 date.</param>
        /// <param name="slaStatus4Date">The SLA status4 date.</param>
        /// <param name="slaStatus5Date">The SLA status5 date.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public SLAStatus GetSLAStatusBasedOnCurrentTime(DateTime slaStatus2Date, DateTime slaStatus3Date, DateTime slaStatus4Date, DateTime slaStatus5Date)
        {
            // Walks the collection from last to first and returns the first status whose date has
            // already passed, pairing level n with slaStatus{n+1}Date. A level-0 status matches
            // unconditionally, so the walk ends there if it gets that far. For levels [0, 1, 2]
            // with only slaStatus2Date passed, level 2 fails and level 1 is returned.
            bool isFound = false;
            SLAStatus status = null;
            // DateTime.Now is local time, so the date arguments must be local too for the
            // comparisons to hold.
            DateTime currentDateTime = DateTime.Now;

            SLAStatusCollection slaStatuses = GlobalSettings.GetSLAIndicators();

            int count = slaStatuses.Count - 1;
            for (int i = count; i >= 0; i--)
            {
                SLAStatus slaStatus = slaStatuses[i];
                // Levels outside 0 to 4 have no case and are passed over.
                switch (slaStatus.Level)
                {
                    case 4:
                        if (slaStatus5Date < currentDateTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 3:
                        if (slaStatus4Date < currentDateTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 2:
                        if (slaStatus3Date < currentDateTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 1:
                        if (slaStatus2Date < currentDateTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 0:
                        isFound = true;
                        break;
                }

                if (isFound)
                {
                    status = slaStatus;
                    break;
                }
            }

            // When nothing matched, such as no level-0 status and no passed dates, the level-1
            // status is returned as the default.
            if (!isFound)
            {
                status = slaStatuses.Find(item => item.Level == 1);
            }

            return status;
        }

        /// <summary>
        /// Gets the SLA status based on finish time.
        /// </summary>
        /// <param name="slaStatus2Date">The SLA status2 date.</param>
        /// <param name="slaStatus3Date">The SLA status3 date.</param>
        /// <param name="slaStatus4Date">The SLA status4 date.</param>
        /// <param name="slaStatus5Date">The SLA status5 date.</param>
        /// <param name="finishTime">The finish time.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public SLAStatus GetSLAStatusBasedOnFinishTime(DateTime slaStatus2Date, DateTime slaStatus3Date,
            DateTime slaStatus4Date, DateTime slaStatus5Date, DateTime finishTime)
        {
            // Same walk as GetSLAStatusBasedOnCurrentTime, but each date is compared with
            // finishTime, so a finished job gets the status it had reached when it ended.
            bool isFound = false;

            SLAStatus status = null;

            SLAStatusCollection slaStatuses = GlobalSettings.GetSLAIndicators();

            int count = slaStatuses.Count - 1;
            for (int i = count; i >= 0; i--)
            {
                SLAStatus slaStatus = slaStatuses[i];
                switch (slaStatus.Level)
                {
                    case 4:
                        if (slaStatus5Date < finishTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 3:
                        if (slaStatus4Date < finishTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 2:
                        if (slaStatus3Date < finishTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 1:
                        if (slaStatus2Date < finishTime)
                        {
                            isFound = true;
                        }
                        break;
                    case 0:
                        isFound = true;
                        break;
                }

                if (isFound)
                {
                    status = slaStatus;
                    break;
                }
            }

            if (!isFound)
            {
                status = slaStatuses.Find(item => item.Level == 1);
            }
            return status;
        }

        /// <summary>
        /// Gets the job status to query on.
        /// </summary>
        /// <returns></returns>
        private string GetJobStatusToQueryOn()
        {
            // Lists six JobStatus codes as plain numbers joined by commas, with no spaces or
            // parentheses, for callers to wrap in IN (...). Jobs in these statuses are judged
            // against CURRENT_TIMESTAMP in the SLA clauses above.
            return Convert.ToInt16(JobStatus.New, CultureInfo.InvariantCulture) + "," +
                   Convert.ToInt16(JobStatus.Runnable, CultureInfo.InvariantCulture) + "," +
                   Convert.ToInt16(JobStatus.Blocked, CultureInfo.InvariantCulture) + "," +
                   Convert.ToInt16(JobStatus.Deferred, CultureInfo.InvariantCulture) + "," +
                   Convert.ToInt16(JobStatus.Pending, CultureInfo.InvariantCulture) + "," +
                   Convert.ToInt16(JobStatus.PendingTermination, CultureInfo.InvariantCulture);
        }
    }
}
