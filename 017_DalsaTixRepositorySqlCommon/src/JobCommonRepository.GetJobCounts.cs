/*
 * Reads job-related data from the main SQL Server database for JobCommonRepository: the floating
 * role behind a static role, creator and creator-supervisor e-mail addresses, job counts across
 * live and history stores, sub-job ids, summed expected activity durations and exception
 * summaries. Most methods validate their arguments, open a DatabaseAccessor on
 * MainDBConnectionString, run one SQL string with binary-encoded ids as parameters, and read only
 * what the rows give. The count methods first turn the filter into a store choice, a status and a
 * job type id through ConstructJobStatusFilter and ConstructJobTypeFilter, then call
 * InternalGetJobCount once per store and merge or total the collections it fills. Every method
 * turns a DbException into a system exception carrying ErrorCode.DataBaseAccessFailure; other
 * exceptions pass through unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Activities;
    using System.Globalization;
    using Agility.Common.Validation;

    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// Looks up the floating role recorded for a static role in a job and returns it as a
        /// RoleIdentity with only Id set, or null when the job has no static role of that name.
        /// </summary>
        public RoleIdentity GetFloatingRoleIdForStaticRole(JobIdentity jobIdentity, RoleIdentity staticRoleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("staticRoleIdentity", staticRoleIdentity);

            RoleIdentity retRoleIdentity = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // JOB_ROLES is matched on job, role name and static role type; the DYNAMIC_ROLE_ID
                // column of the matching row holds the floating role's id.
                string query = "SELECT DYNAMIC_ROLE_ID " +
                    " FROM JOB_ROLES" +
                    " WHERE JOB_ID =  @JobId" +
                    " AND ROLE_NAME = @RoleName" +
                    " AND ROLE_TYPE = @RoleType";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // The string job id is converted to bytes because JOB_ID is bound as a binary
                // parameter; the returned role id is converted back the same way.
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // The name is trimmed so that spaces around the caller's name do not stop the
                // equality match.
                databaseAccessor.AddInParameter(databaseCommand, "@RoleName", DbType.String, staticRoleIdentity.Name.Trim());
                databaseAccessor.AddInParameter(databaseCommand, "@RoleType", DbType.Int16, RoleType.StaticRole);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is read; if the query returns several, the rest are
                    // ignored.
                    if (dataReader.Read())
                    {
                        retRoleIdentity = new RoleIdentity();
                        retRoleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return retRoleIdentity;
        }

        /// <summary>
        /// Returns an empty string, not null, when no row is found. A usable creator id selects the
        /// lookup by resource. Without one, the lookup goes through the job's CREATOR column, and
        /// only the first row read is returned.
        /// </summary>
        public string GetJobCreatorSupervisorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            string retSupervisorEmailId = string.Empty;
            try
            {
                // This check sits inside the try but throws no DbException, so it propagates as
                // is; jobIdentity must be non-null even when the creator id alone selects the
                // query.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string query = string.Empty;

                if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
                {
                    // The inner query finds the creator's SUPERVISOR_ID and the outer one reads
                    // that supervisor's own e-mail row.
                    query = " SELECT AW_RESOURCE.EMAIL_ADDRESS FROM AW_RESOURCE WHERE RESOURCE_ID = (SELECT SUPERVISOR_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @RESOURCEID)";
                }
                else
                {
                    // Joins the job to its creator's resource row to reach SUPERVISOR_ID; if the
                    // job is missing or the subquery yields no id, no row comes back and the
                    // result stays empty.
                    query = " SELECT AW_RESOURCE.EMAIL_ADDRESS FROM AW_RESOURCE WHERE RESOURCE_ID = (SELECT SUPERVISOR_ID FROM JOB LEFT JOIN AW_RESOURCE ON\r\n" +
                               "                               JOB.CREATOR = AW_RESOURCE.RESOURCE_ID WHERE JOB.JOB_ID= @jobId)";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                // Repeats the test used to pick the query so the bound parameter name matches the
                // SQL text; changing one branch without the other leaves a parameter unbound.
                if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RESOURCEID", DbType.Binary, BinaryConverter.ConvertStringToByte(creatorIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                }
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        // Convert.ToString gives an empty string for a null or DBNull value, so a
                        // missing e-mail column reads as empty instead of failing, then
                        // surrounding spaces are trimmed.
                        retSupervisorEmailId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return retSupervisorEmailId;
        }

        /// <summary>
        /// Gets creator e-mail address.
        /// </summary>
        /// <param name="creatorIdentity">Creator identity.</param>
        /// <param name="jobIdentity">Job identity.</param>
        /// <returns>Creator e-mail address</returns>
        public string GetJobCreatorEmailAddress(ResourceIdentity creatorIdentity, JobIdentity jobIdentity)
        {
            // Stays empty when no row is read, so callers get an empty string rather than null.
            string creatorEmailId = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string query = string.Empty;

                // A creator id that is non-null and non-empty reads that resource's e-mail
                // directly; otherwise the job's CREATOR column decides whose e-mail is read.
                if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
                {
                    query = "SELECT EMAIL_ADDRESS FROM AW_RESOURCE WHERE AW_RESOURCE.RESOURCE_ID = @RESOURCEID";
                }
                else
                {
                    // With the LEFT JOIN, a job whose creator has no resource row still returns
                    // one row with a null e-mail, which ends up as an empty string; an unknown job
                    // returns no row.
                    query = "SELECT EMAIL_ADDRESS FROM JOB LEFT JOIN AW_RESOURCE ON\r\n" +
                               "                               JOB.CREATOR = AW_RESOURCE.RESOURCE_ID WHERE JOB.JOB_ID= @jobId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                if (creatorIdentity != null && !string.IsNullOrEmpty(creatorIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RESOURCEID", DbType.Binary, BinaryConverter.ConvertStringToByte(creatorIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                }
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (dataReader.Read())
                    {
                        creatorEmailId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return creatorEmailId;
        }

        /// <summary>
        /// Gets job counts based on search criteria.
        /// </summary>
        /// <param name="jobCountFilter">Job count filter.</param>
        /// <returns>Collection of job counts.</returns>
        public JobCountCollection GetJobCountsUsingSearchCriteria(JobCountFilter jobCountFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobCountFilter", jobCountFilter);

            JobCountCollection jobsCountCollection = new JobCountCollection();
            try
            {
                JobStatus jobStatus = JobStatus.Any;
                bool useAllStatuses = true;
                bool expandAllStatusesforLiveDb = true;
                DatabaseConnectionType connectionType = DatabaseConnectionType.Live;
                // The starting values are overwritten here; the filter decides whether the live
                // store, the history store or both are searched and whether all statuses are used.
                connectionType = this.ConstructJobStatusFilter(jobCountFilter.JobStatusFilter, out useAllStatuses, out jobStatus);
                // The live query receives the same all-statuses flag as the history query, copied
                // into its own variable.
                expandAllStatusesforLiveDb = useAllStatuses;

                string jobTypeId = string.Empty;
                // A false result means the type filter cannot match anything, so the call ends
                // with a NoResultsReturned user exception before any query is run.
                if (!this.ConstructJobTypeFilter(jobCountFilter.JobTypeFilter, out jobTypeId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoResultsReturned, null);
                }

                JobCountCollection localActiveJobs = new JobCountCollection();
                JobCountCollection localHistoryJobs = new JobCountCollection();

                bool resultsFromLocalActive = false, resultsFromLocalHistory = false;

                // Each store fills its own collection and reports whether it found results, so the
                // two sets can be merged below.
                if (connectionType == DatabaseConnectionType.Live || connectionType == DatabaseConnectionType.LiveAndHistory)
                {
                    resultsFromLocalActive = this.InternalGetJobCount(DatabaseConnectionType.Live, expandAllStatusesforLiveDb, (short)jobStatus, jobTypeId, localActiveJobs, jobCountFilter);
                }

                if (connectionType == DatabaseConnectionType.History || connectionType == DatabaseConnectionType.LiveAndHistory)
                {
                    resultsFromLocalHistory = this.InternalGetJobCount(DatabaseConnectionType.History, useAllStatuses, (short)jobStatus, jobTypeId, localHistoryJobs, jobCountFilter);
                }

                // If neither store reports results, the returned collection stays empty.
                if (resultsFromLocalActive || resultsFromLocalHistory)
                {
                    // When only one store has results its collection is copied as is; the merge
                    // below runs only when both do.
                    if (!resultsFromLocalActive)
                    {
                        jobsCountCollection.AddRange(localHistoryJobs);
                    }
                    else if (!resultsFromLocalHistory)
                    {
                        jobsCountCollection.AddRange(localActiveJobs);
                    }
                    else
                    {
                        // Live counts are copied first, then each history count is added onto the
                        // entry with the same status or appended; for example live {Open 3} and
                        // history {Open 2, Closed 5} give {Open 5, Closed 5}.
                        jobsCountCollection.AddRange(localActiveJobs);
                        
                        foreach (JobCount jobCount in localHistoryJobs)
                        {
                            JobCount matchingJobCount = jobsCountCollection.FindJobCountBasedOnStatus(jobCount);
                            if (matchingJobCount != null)
                            {
                                // This changes the live JobCount object in place, which is the
                                // same object held in localActiveJobs.
                                matchingJobCount.Count = matchingJobCount.Count + jobCount.Count;
                            }
                            else
                            {
                                jobsCountCollection.Add(jobCount);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return jobsCountCollection;
        }

        /// <summary>
        /// Get the job count for work summary.
        /// </summary>
        /// <param name="jobCountFilter">jobCountFilter object to add filters</param>
        /// <returns>job count for work summary page</returns>
        public JobCount GetJobCountForWorkSummary(JobCountFilter jobCountFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobCountFilter", jobCountFilter);

            JobCountCollection jobsCountCollection = new JobCountCollection();
            try
            {
                JobStatus jobStatus = JobStatus.Any;
                bool useAllStatuses = true;
                bool unfinishedOnly = true;
                // The returned store choice is ignored here; each branch below picks its stores
                // itself.
                this.ConstructJobStatusFilter(jobCountFilter.JobStatusFilter, out useAllStatuses, out jobStatus);

                string jobTypeId = string.Empty;
                if (!this.ConstructJobTypeFilter(jobCountFilter.JobTypeFilter, out jobTypeId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoResultsReturned, null);
                }

                // Only one kind of count is produced, with Created taking precedence over Pending
                // and Pending over Overdue; the flags are reset so InternalGetJobCount sees
                // exactly one of them set, and the caller's filter object keeps these changes.
                if (jobCountFilter.GetJobsCreated)
                {
                    jobCountFilter.GetJobsCreated = true;
                    jobCountFilter.GetJobsOverdue = false;
                    jobCountFilter.GetJobsPending = false;

                    // Live and history results are appended to one collection, passing false in
                    // the position where the search method passes its all-statuses flag.
                    this.InternalGetJobCount(DatabaseConnectionType.Live, false, (short)jobStatus, jobTypeId, jobsCountCollection, jobCountFilter);
                    this.InternalGetJobCount(DatabaseConnectionType.History, false, (short)jobStatus, jobTypeId, jobsCountCollection, jobCountFilter);

                    if (jobsCountCollection.Count > 0)
                    {
                        // Sums every entry into a new JobCount and stores it in slot 0; for
                        // example entries with counts 4 and 6 become [10, 6], assuming a new
                        // JobCount starts at 0, and the 10 is returned.
                        Core.Model.Jobs.JobCount jobTotalCount = new Core.Model.Jobs.JobCount();
                        foreach (Core.Model.Jobs.JobCount jobcount in jobsCountCollection)
                        {
                            jobTotalCount.Count = jobTotalCount.Count + jobcount.Count;
                        }

                        jobsCountCollection[0] = jobTotalCount;
                    }
                }
                else if (jobCountFilter.GetJobsPending)
                {
                    jobCountFilter.GetJobsCreated = false;
                    jobCountFilter.GetJobsOverdue = false;
                    jobCountFilter.GetJobsPending = true;

                    // Pending and overdue counts come from the live store only, passing true as
                    // the second argument.
                    this.InternalGetJobCount(DatabaseConnectionType.Live, unfinishedOnly, (short)jobStatus, jobTypeId, jobsCountCollection, jobCountFilter);
                }
                else if (jobCountFilter.GetJobsOverdue)
                {
                    jobCountFilter.GetJobsCreated = false;
                    jobCountFilter.GetJobsOverdue = true;
                    jobCountFilter.GetJobsPending = false;

                    this.InternalGetJobCount(DatabaseConnectionType.Live, unfinishedOnly, (short)jobStatus, jobTypeId, jobsCountCollection, jobCountFilter);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            // Only the first entry is returned; null comes back when nothing was counted or none
            // of the three flags was set.
            if (jobsCountCollection.Count > 0)
            {
                return jobsCountCollection.First();
            }
            return null;
        }

        public JobIdentityCollection GetJobSubJobIds(JobIdentity jobIdentity, bool ignoreBusinessRuleJobs)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // An empty job id is rejected as well as a null identity.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            JobIdentityCollection subJobIdentities = new JobIdentityCollection();
            try
            {
                JobHistoryFilter jobHistoryFilter = new JobHistoryFilter();

                //Get SubJob(s) of a LivejobId from Live DB itself 
                jobHistoryFilter.UseLiveDB = true;

                // Sub-jobs are read from the live database through
                // GetSubJobIdentityCollectionForLiveDB.
                JobIdentityCollection tempSubJobs = this.GetSubJobIdentityCollectionForLiveDB(jobIdentity, ignoreBusinessRuleJobs);

                if (tempSubJobs.Count > 0)
                {
                    foreach (JobIdentity subjobIdentity in tempSubJobs)
                    {
                        // Entries with an empty id are skipped, and a sub-job id already collected
                        // is not added twice.
                        if (!string.IsNullOrEmpty(subjobIdentity.Id))
                        {
                            JobIdentity existsInSubJobs = subJobIdentities.Find(delegate (JobIdentity x) { return x.SubJobId == subjobIdentity.Id; });
                            if (existsInSubJobs == null)
                            {
                                // Each result pairs the parent job id in Id with one sub-job id in
                                // SubJobId.
                                JobIdentity jobWithSubJobId = new JobIdentity();
                                jobWithSubJobId.Id = jobIdentity.Id;
                                jobWithSubJobId.SubJobId = subjobIdentity.Id;

                                subJobIdentities.Add(jobWithSubJobId);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return subJobIdentities;
        }

        /// <summary>
        /// Get expected duration of an activity in server live database.
        /// </summary>
        /// <param name="jobActivityIdentityCollection">Job Activity Identity Collection.</param>
        /// <returns>ExpectedDuration time period.</returns>
        public TimePeriod GetExpectedDurationForActivities(JobActivityIdentityCollection jobActivityIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentityCollection", jobActivityIdentityCollection);

            // An empty collection is rejected before any query, with NoResultsReturned.
            if (jobActivityIdentityCollection.Count == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoResultsReturned, null);
            }

            // Despite its name, this collects the identities of the LIVE_ACTIVITY rows that were
            // found, so requested activities can later be checked against it.
            JobActivityIdentityCollection notPresentJobActivitiesIds = new JobActivityIdentityCollection();

            TimePeriod expectedDuration = null;
            int totalExpectedDurationInSeconds = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder commandText = new StringBuilder();
                commandText.Append("SELECT EXPECTED_DURATION_IN_SECONDS,JOB_ID,NODE_ID,EMBEDDED_PROCESS_COUNT FROM LIVE_ACTIVITY WHERE");
                // The clause is appended straight after WHERE with no space added, so the text
                // returned by GetExpectedDurationWhereClause must begin with its own separator.
                commandText.Append(this.GetExpectedDurationWhereClause(jobActivityIdentityCollection));
                commandText.Append(" ORDER BY JOB_ID,NODE_ID,EMBEDDED_PROCESS_COUNT");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dataReader.Read())
                    {
                        JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();
                        // Every row read adds its expected seconds to the running total, whichever
                        // requested activity it belongs to.
                        totalExpectedDurationInSeconds = totalExpectedDurationInSeconds + Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.CurrentCulture);
                        jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        jobActivityIdentity.NodeId = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.CurrentCulture);
                        jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.CurrentCulture);

                        notPresentJobActivitiesIds.Add(jobActivityIdentity);
                    }
                }

                string errorActivityIdList = string.Empty;

                //Find not present jobactivitidentity
                if (notPresentJobActivitiesIds.Count > 0)
                {
                    foreach (JobActivityIdentity activity in jobActivityIdentityCollection)
                    {
                        // Each requested activity is formatted with its job id prefixed by 0x, but
                        // the text is used only when no returned row matches its job id, node id
                        // and embedded process count.
                        string errorActivityText = string.Format(CultureInfo.InvariantCulture, "( JOB_ID={0}, NODE_ID={1}, EPC={2} ) ", "0x" + activity.JobId, activity.NodeId, activity.EmbeddedProcessCount);
                        if (!notPresentJobActivitiesIds.Any(errorActivity => errorActivity.JobId == activity.JobId && errorActivity.NodeId == activity.NodeId && errorActivity.EmbeddedProcessCount == activity.EmbeddedProcessCount))
                        {                            
                            //Add error activity message seperator
                            if (!string.IsNullOrEmpty(errorActivityIdList))
                            {
                                errorActivityIdList = errorActivityIdList + " , ";
                            }
                            else
                            {
                                errorActivityIdList = errorActivityIdList + " : ";
                            }

                            errorActivityIdList = errorActivityIdList + errorActivityText;
                        }
                    }
                }
                else
                {
                    object[] exceptionParams = new object[] { "all", "all" };
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobActivityDoesNotExists, null, exceptionParams);
                }

                // Any missing activity fails the whole call, so a duration is returned only when
                // every requested activity was found.
                if (!string.IsNullOrEmpty(errorActivityIdList))
                {
                    object[] exceptionParams = new object[] { errorActivityIdList, errorActivityIdList };
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobActivityDoesNotExists, null, exceptionParams);
                }
                // The total is passed to TimePeriod as a number of seconds.
                expectedDuration = new TimePeriod(totalExpectedDurationInSeconds);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return expectedDuration;
        }

        /// <summary>
        /// Gets the exception map summaries for Jobs that meet certain criteria. 
        /// </summary>
        /// <param name="jobExceptionFilter">Job exception filter criteria.</param>
        /// <returns>JobExceptionSummaryCollection</returns>
        public JobExceptionSummaryCollection GetExceptionMapsUsingSearchCriteria(JobExceptionFilter jobExceptionFilter)
        {
            ArgumentValidator.ValidateForNotNull("jobExceptionFilter", jobExceptionFilter);

            JobExceptionSummaryCollection jobExceptionSummaries = new JobExceptionSummaryCollection();
            try
            {
                // Live job exceptions are added first and finished job exceptions after them; this
                // method does not remove duplicates between the two lists.
                jobExceptionSummaries.AddRange(this.GetExceptionsForLiveJobs(jobExceptionFilter));
                jobExceptionSummaries.AddRange(this.GetExceptionsForFinishedJobs(jobExceptionFilter));
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseAccessFailure, dbException);
            }

            return jobExceptionSummaries;
        }
    }
}
