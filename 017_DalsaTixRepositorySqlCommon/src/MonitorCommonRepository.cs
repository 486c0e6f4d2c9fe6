/*
 * Reads monitoring candidates from the main SQL Server database and writes back the flags and
 * timestamps that record an escalation was raised. Each retrieval method builds a command (usually
 * a stored procedure, once an inline query) from the inherited MainDBConnectionString. It reads
 * every row by column position into a new summary object and returns the filled collection. The
 * update methods take those summaries back and turn their string IDs into bytes with
 * BinaryConverter to match the binary key columns. Every method that touches the database creates
 * its own DatabaseAccessor, so no connection or command is shared between calls. A DbException is
 * rethrown as a system exception with ErrorCode.ConnectToDatabaseFailed.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Monitor;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Provides command methods to query forms on the database for monitor.
    /// </summary>
    public class MonitorCommonRepository : BaseRepository, IMonitorRepository
    {        
		/// <summary>
        /// Retrieves resources that are required to be evaluated.
        /// </summary>
        /// <param name="lastActiveTime">Resource last assigned or completed time</param>
        /// <returns>Collection of resource summaries without its deatils.</returns>
        public ResourceIdentityCollection RetrieveResourcesForEvaluation(DateTime lastActiveTime)
        {
            // The try spans command creation, execution and every row read. A DbException at any
            // of these points is rethrown as the ConnectToDatabaseFailed system exception, so a
            // partly filled collection never reaches the caller. Exceptions of other types are not
            // caught and pass through unchanged.
            try
            {
                // The collection is created before the query runs, so a procedure that returns no
                // rows yields an empty collection rather than null.
                ResourceIdentityCollection resources = new ResourceIdentityCollection();

                // A fresh accessor bound to SqlServer is built on every call, and nothing from a
                // previous call is cached. The same pattern repeats in the methods below.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("AWSP_PROCESSRESOURCESTATISTICS");

                // The caller's cutoff is passed to the procedure unchanged as a DateTime. Which
                // resources count as due for evaluation against it is decided inside
                // AWSP_PROCESSRESOURCESTATISTICS, not here.
                databaseAccessor.AddInParameter(databaseCommand, "@LastActiveTimeBefore", DbType.DateTime, lastActiveTime);

                // The using block disposes the reader both when the loop finishes and when a read
                // or conversion throws part way through the rows.
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        // Only column 0 is read, so the procedure must return the resource ID as a
                        // non-null binary value first. A DBNull there fails the byte[] cast with
                        // InvalidCastException, which the DbException handler does not translate.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        resources.Add(resourceIdentity);
                    }
                }

                // Resources are added in the order the procedure returns them, and no
                // de-duplication is done here.
                return resources;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves jobs which are over budget.
        /// </summary>
        /// <returns>Collection of jobs which have exceeded their estimated budget</returns>
        public JobOverrunSummaryCollection RetrieveOverBudgetJobs()
        {
            try
            {
                JobOverrunSummaryCollection jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // This procedure takes no parameters, so which jobs count as over budget and which
                // escalation level applies are decided entirely on the database side.
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("AWSP_TOL_GETJOBSOVERRUNBUDGET");

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        JobOverrunSummary summary = new JobOverrunSummary();
                        // Columns 0 to 2 (job ID, cost, escalation ID) are read without null
                        // checks and must always be present.
                        summary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        summary.Cost = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // EscalationId must fit a 16-bit signed range; for example, 40000 raises
                        // OverflowException. The value is kept so that
                        // UpdateJobBudgetEscalationInfo can later target the matching
                        // JOB_BUDGET_ESCALATIONS row.
                        summary.EscalationId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Columns 3 to 5 are optional. IsDBNull is checked before the cast because
                        // casting DBNull to byte[] would throw. When the column is null, the
                        // property keeps whatever default the new JobOverrunSummary has.
                        if (!reader.IsDBNull(3))
                        {
                            summary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        }

                        if (!reader.IsDBNull(4))
                        {
                            summary.ProcessOwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }

                        if (!reader.IsDBNull(5))
                        {
                            // The alert task data is copied as text with invariant culture, so its
                            // format does not depend on the server's locale.
                            summary.AlertTaskData = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        jobOverrunSummaryCollection.Add(summary);
                    }
                }

                return jobOverrunSummaryCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves jobs with a overdue milestone.
        /// </summary>
        /// <param name="monitorRuntimeSettings">The instance which holds the required input required for monitor.</param>
        /// <returns>Colection of overdue jobs.</returns>
        public JobOverrunSummaryCollection RetrieveJobsWithOverdueMilestone(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                // Validation runs before any accessor or command is built, so a null settings
                // object fails without touching the database.
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                JobOverrunSummaryCollection overdueMilestones = new JobOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("AWSP_TOL_GETJOBSOVERDUEMLS");

                // The previous and current monitor times bound the window the procedure examines.
                // For example, with runs at 10:00 and 10:15 it receives that 15-minute span, so
                // consecutive runs pass adjoining windows.
                databaseAccessor.AddInParameter(databaseCommand, "@PreviousMonitorTime", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentMonitorTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        JobOverrunSummary summary = new JobOverrunSummary();
                        summary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Milestone name and target date are required columns in this result.
                        // Convert.ToDateTime with invariant culture only matters if the value
                        // comes back as a string rather than a date.
                        summary.MilestoneName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        summary.MilestoneTargetDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Process, owner and alert columns follow the same optional pattern as in
                        // RetrieveOverBudgetJobs. The column positions are shifted because two
                        // milestone columns occupy 1 and 2.
                        if (!reader.IsDBNull(3))
                        {
                            summary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        }

                        if (!reader.IsDBNull(4))
                        {
                            summary.ProcessOwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }

                        if (!reader.IsDBNull(5))
                        {
                            summary.AlertTaskData = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }

                        overdueMilestones.Add(summary);
                    }
                }

                return overdueMilestones;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves jobs which are over the expected cost.
        /// </summary>
        /// <param name="monitorRuntimeSettings">The instance which holds the required input required for monitor.</param>
        /// <returns>Collection of jobs which have exceeded their expected cost</returns>
        public JobOverrunSummaryCollection RetrieveJobsInCostOverrun(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // Unlike its neighbours, this method creates the collection outside the try and
            // returns it after the catch. Because the catch always throws, the caller still either
            // gets the full collection or an exception.
            JobOverrunSummaryCollection jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string jobsOverCostQuery = string.Empty;
                // A job is selected only if it is a root job (ROOT_JOB_ID equals JOB_ID), has a
                // positive expected cost and has spent more than that cost, and is not yet
                // flagged. For example, expected 100 and spent 120 with COST_OVERRUN 0 is
                // selected. Expected 0, or a job already flagged by
                // UpdateJobOverrunEscalationInfo, is not.
                string newJobFilterQueryString = " COST_OVERRUN=0 AND EXPECTED_COST > 0 AND SPEND_SO_FAR > EXPECTED_COST AND ROOT_JOB_ID= JOB_ID";

                // The filter string starts with a space, which keeps "WHERE" from running into
                // "COST_OVERRUN". TOP (@Rows) caps how many rows one run returns, and with no
                // ORDER BY SQL Server may return any qualifying rows. The NOLOCK hint reads
                // without taking shared locks, so rows still being changed by other transactions
                // can appear.
                jobsOverCostQuery = "SELECT TOP (@Rows) ROOT_JOB_ID, PROCESS_ID,VERSION FROM JOB WITH (NOLOCK) WHERE" + newJobFilterQueryString;

                DatabaseCommand jobsOverCostQueryCommand = databaseAccessor.GetSqlStringCommand(jobsOverCostQuery);
                // BatchSize is sent as Int16 and sets the TOP limit. For example, a batch size of
                // 50 returns at most 50 jobs, and later runs pick up the rest once these are
                // flagged.
                databaseAccessor.AddInParameter(jobsOverCostQueryCommand, "@Rows", DbType.Int16, monitorRuntimeSettings.BatchSize);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(jobsOverCostQueryCommand))
                {
                    while (reader.Read())
                    {
                        JobOverrunSummary summary = new JobOverrunSummary();
                        // The column order (ROOT_JOB_ID, PROCESS_ID, VERSION) is fixed by the
                        // SELECT above. Since only root jobs pass the filter, this JobId is the
                        // job's own JOB_ID, which the cost-overrun update matches on.
                        summary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        summary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        // For these root jobs the process ID also serves as the process owner ID,
                        // rather than a separate owner column being read.
                        summary.ProcessOwnerId = summary.ProcessId;
                        summary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        jobOverrunSummaryCollection.Add(summary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }

            return jobOverrunSummaryCollection;
        }

        /// <summary>
        /// Retrieves jobs which are over the expected duration.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <returns>Collection of jobs.</returns>
        public JobOverrunSummaryCollection RetrieveJobsInDurationOverrun(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                JobOverrunSummaryCollection jobSummaries = new JobOverrunSummaryCollection();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The duration procedure receives the same monitor window as the milestone query
                // but no batch size, so the number of rows is limited only by the procedure.
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("awsp_GetJobsDurationOverrun");

                databaseAccessor.AddInParameter(databaseCommand, "@PreviousMonitorTime", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentMonitorTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        JobOverrunSummary jobSummary = new JobOverrunSummary();
                        jobSummary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Columns 1 and 2 are required here. The owner is copied from the process
                        // ID just as in the cost-overrun query, so both methods produce summaries
                        // of the same shape.
                        jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        jobSummary.ProcessOwnerId = jobSummary.ProcessId;
                        jobSummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        jobSummaries.Add(jobSummary);
                    }
                }

                return jobSummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves activities which are overdue to start.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <returns>Collection instance containing the overdue activities.</returns>
        public ActivityOverrunSummaryCollection RetrieveOverdueActivities(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                ActivityOverrunSummaryCollection activitySummaries = new ActivityOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("awsp_GetOverrdueActivities");

                // The parameter names differ from procedure to procedure even though they carry
                // the same two settings values. Any rename must match the signature of
                // awsp_GetOverrdueActivities exactly.
                databaseAccessor.AddInParameter(databaseCommand, "@LastTimeMonitorWasRun", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ActivityOverrunSummary activitySummary = new ActivityOverrunSummary();
                        // The job ID, embedded process count and node ID together form the key
                        // that UpdateActivitiesOverrunEscalationInfo uses to find the JOB_HISTORY
                        // row.
                        activitySummary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        activitySummary.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activitySummary.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Here the process columns are required, and the owner is copied from the
                        // process ID instead of being read from its own column.
                        activitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        activitySummary.ProcessOwnerId = activitySummary.ProcessId;
                        activitySummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Priority must fit the 16-bit range before being widened to int. For
                        // example, 100 becomes 100, while 70000 raises OverflowException.
                        activitySummary.Priority = (int)Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // NodeName comes last in this procedure's result, at column 6.
                        activitySummary.NodeName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        activitySummaries.Add(activitySummary);
                    }
                }

                return activitySummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves activities that are overdue to start from sub job's start date.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <returns>Collection instance containing the overdue activities.</returns>
        public ActivityOverrunSummaryCollection RetrieveOverdueActivitiesForJob(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                ActivityOverrunSummaryCollection activitySummaries = new ActivityOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("AWSP_TOL_GETJOBSOVERDUEACTS");

                databaseAccessor.AddInParameter(databaseCommand, "@PreviousMonitorTime", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentMonitorTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ActivityOverrunSummary activitySummary = new ActivityOverrunSummary();
                        // This procedure returns the node name at column 1, before the node ID and
                        // embedded count. The positional reads must follow each procedure's own
                        // column order rather than those of RetrieveOverdueActivities.
                        activitySummary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        activitySummary.NodeName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activitySummary.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        activitySummary.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Process and owner IDs are optional in this result, and the owner is read
                        // from its own column instead of being copied from the process ID.
                        if (!reader.IsDBNull(4))
                        {
                            activitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }

                        if (!reader.IsDBNull(5))
                        {
                            activitySummary.ProcessOwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        }

                        if (!reader.IsDBNull(6))
                        {
                            // When column 6 is non-null, the alert text is stored in AlertData,
                            // the activity counterpart of AlertTaskData on job summaries.
                            activitySummary.AlertData = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        activitySummaries.Add(activitySummary);
                    }
                }

                return activitySummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <inheritdoc/>
        public ActivityOverrunSummaryCollection RetrieveOverrunActivities(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
                ActivityOverrunSummaryCollection activitySummaries = new ActivityOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("awsp_RetrieveOverrunActivities");

                databaseAccessor.AddInParameter(databaseCommand, "@LastMonitorTime", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);
                // BatchSize is passed as @RowCount, so this procedure, unlike the other activity
                // queries, receives a row limit for each run.
                databaseAccessor.AddInParameter(databaseCommand, "@RowCount", DbType.Int16, monitorRuntimeSettings.BatchSize);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ActivityOverrunSummary activitySummary = new ActivityOverrunSummary();
                        activitySummary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        activitySummary.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activitySummary.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The node name here sits at column 3, after node ID and embedded count,
                        // which is again a different order from the other activity procedures.
                        activitySummary.NodeName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // For top level processes
                        activitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        // The owner is taken from the top-level process before the sub-process
                        // block below may replace ProcessId. ProcessOwnerId therefore always stays
                        // the top-level process.
                        activitySummary.ProcessOwnerId = activitySummary.ProcessId;
                        // The version is read from column 5 as a double and must be non-null. It
                        // may be replaced by column 9 below.
                        activitySummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                        // new fields for overrun notifications
                        activitySummary.ResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        // Here is a trace of the cases. If column 7 is null, columns 8 and 9 are
                        // never read, and ProcessId and ProcessVersion stay top-level. If column 7
                        // holds a sub-job, ProcessId and ProcessVersion switch to the sub-process
                        // values, each only when its own column is non-null.
                        if (!reader.IsDBNull(7))
                        {
                            // these fields are only populated if the child process assignment has not yet been accepted (only relevant when its an embedded process)
                            // they are populated so that later on a distinct list of notifications can be sent, one per sub-process (which could have its own event sub routes)
                            activitySummary.SubJobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                            // If the sub-process ID is null even though a sub-job is present,
                            // ProcessId keeps the top-level value assigned above.
                            if (!reader.IsDBNull(8))
                            {
                                activitySummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                            }

                            // Likewise, a null sub-process version leaves the top-level version
                            // from column 5 in place.
                            if (!reader.IsDBNull(9))
                            {
                                activitySummary.ProcessVersion = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }
                        }

                        activitySummaries.Add(activitySummary);
                    }
                }

                return activitySummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves jobs which are overdue to finish.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <returns>Collection instance containing the overdue job details.</returns>
        public JobOverrunSummaryCollection RetrieveOverdueJobs(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
                JobOverrunSummaryCollection jobSummaries = new JobOverrunSummaryCollection();

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("AWSP_TOL_GETJOBSDUEDATEOVERDUE");

                databaseAccessor.AddInParameter(databaseCommand, "@PreviousMonitorTime", DbType.DateTime, monitorRuntimeSettings.PreviousMonitorTime);

                databaseAccessor.AddInParameter(databaseCommand, "@CurrentMonitorTime", DbType.DateTime, monitorRuntimeSettings.CurrentMonitorTime);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        JobOverrunSummary jobSummary = new JobOverrunSummary();
                        jobSummary.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // The finish time at column 1 is required and is read as a date. The
                        // optional process, owner and alert columns then follow at positions 2 to
                        // 4.
                        jobSummary.FinishTime = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(2))
                        {
                            jobSummary.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        }

                        if (!reader.IsDBNull(3))
                        {
                            jobSummary.ProcessOwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        }

                        if (!reader.IsDBNull(4))
                        {
                            jobSummary.AlertTaskData = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        jobSummaries.Add(jobSummary);
                    }
                }

                return jobSummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Retrieves overdue document types.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <returns>Collection instance containing the job document types details.</returns>
        public JobDocumentTypeOverdueSummaryCollection RetrieveOverrunDocumentTypes(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
                JobDocumentTypeOverdueSummaryCollection documentTypeSummaries = new JobDocumentTypeOverdueSummaryCollection();

                // This method is no longer used.
                return documentTypeSummaries;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates resource escalation information.
        /// </summary>
        /// <param name="resource">Resource instance containing the raise notification details.</param>
        public void UpdateResourcePerformanceEscalationInfo(ResourceIdentity resource)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);

                // Matching rows get the idle flag set to 1. Calling this again leaves the flag at
                // 1, and an ID with no matching row changes nothing without raising an error here.
                string updateResourceEscalationInfo = "UPDATE RESOURCE_PERFORMANCE_DETAILS SET IDLE_EXCEPTION_RAISED = 1 WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateResourceEscalationInfo);

                // The resource ID string is converted with BinaryConverter.ConvertStringToByte so
                // that it can be compared with RESOURCE_ID as a binary parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates job budget escalation information.
        /// </summary>
        /// <param name="escalationRaisedTime">Escalation raised time.</param>
        /// <param name="jobBudgetOverrunSummary">Instance containing the job duration overrun details.</param>
        public void UpdateJobBudgetEscalationInfo(DateTime escalationRaisedTime, JobOverrunSummary jobBudgetOverrunSummary)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobOverrunSummary", jobBudgetOverrunSummary);

                // Both the job ID and the escalation ID must match, so only the escalation level
                // reported by RetrieveOverBudgetJobs gets its raised time. Other escalation rows
                // for the same job are untouched.
                string updateJobEscalationInfo = @"UPDATE JOB_BUDGET_ESCALATIONS SET ESCALATION_RAISED_DATETIME = @RaisedDatetime 
                                WHERE JOB_ID = @JobId AND JOB_COST_ESCALATION_ID = @EscalationId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateJobEscalationInfo);

                // The raised time is whatever the caller passes, not the database server's clock.
                databaseAccessor.AddInParameter(databaseCommand, "@RaisedDatetime", DbType.DateTime, escalationRaisedTime);
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobBudgetOverrunSummary.JobId));
                // EscalationId was read as a 16-bit value and is widened here to an Int32
                // parameter, so no value can be lost on the way back.
                databaseAccessor.AddInParameter(databaseCommand, "@EscalationId", DbType.Int32, jobBudgetOverrunSummary.EscalationId);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates job escalation information.
        /// </summary>
        /// <param name="jobs">Job collection instance containing the job escalation details.</param>
        public void UpdateJobOverrunEscalationInfo(JobOverrunSummaryCollection jobs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobSummaryCollection", jobs);

                // Each job gets its own UPDATE statement, and an empty collection sends none. If
                // one statement throws, updates already issued for earlier jobs are not undone by
                // this method.
                foreach (JobOverrunSummary summary in jobs)
                {
                    // Setting COST_OVERRUN to 1 is what excludes the job from the COST_OVERRUN=0
                    // filter in RetrieveJobsInCostOverrun. This keeps a job from being reported
                    // again on later runs.
                    string updateJobEscalationInfo = "UPDATE JOB SET COST_OVERRUN = 1 WHERE JOB_ID = @JobId";
                    // A new accessor and command are created for every job in the loop, unlike the
                    // duration method below, which builds one accessor and reuses it.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateJobEscalationInfo);
                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(summary.JobId));

                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates the job duration overrun escalation info.
        /// </summary>
        /// <param name="jobOverrunSummaryCollection">Instance containing the job summary.</param>
        public void UpdateJobDurationOverrunEscalationInfo(JobOverrunSummaryCollection jobOverrunSummaryCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobOverrunSummaryCollection", jobOverrunSummaryCollection);

                // One accessor is shared across the loop, while a new command is built for each
                // job, so parameters never carry over from one job to the next.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (JobOverrunSummary summary in jobOverrunSummaryCollection)
                {
                    // DURATION_OVERRUN is set to 1 for each job in the collection; the statement
                    // is issued once per job, in collection order.
                    string updateJobDurationOverrunEscalationInfo = "UPDATE JOB SET DURATION_OVERRUN = 1 WHERE JOB_ID = @jobId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateJobDurationOverrunEscalationInfo);
                    databaseAccessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(summary.JobId));

                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates activities overrun escalation information.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <param name="activitySummary">Activity summary.</param>
        /// <param name="overrunExceptionMapIndicator">Overrun exception map indicator type.</param>
        public void UpdateActivitiesOverrunEscalationInfo(
            MonitorRuntimeSettings monitorRuntimeSettings,
            ActivityOverrunSummary activitySummary,
            short overrunExceptionMapIndicator)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("activitySummary", activitySummary);
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);

                // The row is located by job ID, embedded process count and node ID, the same
                // triple read by the activity queries. The indicator is written as given, so its
                // meaning is set by the caller.
                string updateActivitiesOverrunEscalationInfo =
                    @"UPDATE JOB_HISTORY SET OVERRUN_EXCEPTION = @overrunExceptionMapIndicator WHERE JOB_ID = @JobId 
                               AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount AND NODE_ID = @NodeId ";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateActivitiesOverrunEscalationInfo);
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(activitySummary.JobId));
                databaseAccessor.AddInParameter(databaseCommand, "@EmbeddedProcessCount", DbType.Int16, activitySummary.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activitySummary.NodeId);
                // The indicator is sent as Int16 to match the short parameter, and it is added
                // last because parameters bind by name, not by position.
                databaseAccessor.AddInParameter(databaseCommand, "@overrunExceptionMapIndicator", DbType.Int16, overrunExceptionMapIndicator);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }

        /// <summary>
        /// Updates document type escalation information.
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor runtime settings.</param>
        /// <param name="documentTypeSummary">Document type summary.</param>
        public void UpdateDocumentTypeEscalationInfo(
            MonitorRuntimeSettings monitorRuntimeSettings,
            JobDocumentTypeOverdueSummary documentTypeSummary)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentTypeSummary", documentTypeSummary);
                ArgumentValidator.ValidateForNotNull("monitorRuntimeSettings", monitorRuntimeSettings);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConnectToDatabaseFailed, ex);
            }
        }
    }
}
