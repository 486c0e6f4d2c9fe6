#region

#pragma warning disable CA1506 // Avoid excessive class coupling

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Provides repository operations on key entities in
    /// Job Engine. This repository has operations that are common across SQL and ORA repositories.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository    
    {
      

        /// <summary>
        /// Deletes Escalation for the specified jobid and milestone.
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="milestone">Name of the milestone</param>
        public void DeleteEscalationForMilestone(JobIdentity jobIdentity, string milestone)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("milestone", milestone);

            try
            {
                // Escalations, document sets, breakpoints, embedded processes and live jobs are
                // removed from the main database. Only the FINISHED_* tables are removed from the
                // archive database.
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string sqlCommand =
                    "DELETE FROM JOB_MILESTONE_ESCALATIONS WHERE JOB_ID = @jobId AND MILESTONE = @milestone";

                var dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                // Job ids are held as strings in the model but stored as binary columns, so each
                // id is converted before it is bound.
                accessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.AddInParameter(dbCommand, "@milestone", DbType.String, milestone);
                accessor.ExecuteNonQuery(dbCommand);
            } 
            catch (DbException exception)
            {
                // Database failures surface as an internal system error that wraps the original
                // DbException. Validation failures above the try are not wrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes the entries from JOB_BUDGET_ESCALATIONS
        /// which corresponds to the job
        /// </summary>
        /// <param name="jobId">Id of the job whose budget escalation information should be deleted</param>
        public void DeleteBudgetEscalations(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string sqlCommand = "DELETE FROM JOB_BUDGET_ESCALATIONS WHERE JOB_ID = @JobId";

                var dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes the entries from JOB_DURATION_ESCALATIONS
        /// which corresponds to the job
        /// </summary>
        /// <param name="jobId">Id of the job whose escalaton information should be deleted</param>
        public void DeleteDurationEscalations(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                const string sqlCommand = "DELETE FROM JOB_DURATION_ESCALATIONS WHERE JOB_ID = @JobId";

                var dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes a document set for the given job.
        /// </summary>
        /// <param name="jobId"> Job id of the jobDocumentIdentity is to be deleted.</param>
        public void DeleteDocumentSetJobDocuments(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                const string sqlCommand = "DELETE FROM JOB_DOCUMENT_SET WHERE JOB_ID = @JobId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Removes a document from the document set for the given job.
        /// </summary>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="jobDocumentIdentity">Specified jobDocumentIdentity</param>
        public void RemoveJobDocument(JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);

            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Only the one document instance is removed. DeleteDocumentSetJobDocuments removes
                // the job's whole set.
                const string sqlCommand = "DELETE FROM JOB_DOCUMENT_SET WHERE JOB_ID = @JobId AND INSTANCE_ID = @InstanceId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.AddInParameter(dbCommand, "@InstanceId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(jobDocumentIdentity.InstanceId));
                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes the specified job based on whether the job is Live or Finished        
        /// If the job is live, the job,subJob and MetaData are deleted,
        /// In the case of SubJob, the JodId and SubJobId have to be specified.
        /// If job is finished,JobHistory,VariableHistory AND FinishedMetaData
        /// are also deleted.
        /// The FinishedJob Variables 
        /// are also deleted.
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="subJobIdCollection">
        /// Collection of all the subjob ids including the job.
        /// The first element in the collection is the jobid.
        /// </param>
        /// <param name="isBusinessRuleJob">This parameter denotes whether this delete is happening as part of businessrule delete.</param>
        /// <param name="jobSummary">Summary Information about the job- if not passed, the job is treated as a finished job.</param>
        public void Delete(JobIdentity jobIdentity, JobIdentityCollection subJobIdCollection, bool isBusinessRuleJob,
                           JobSummary jobSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("subJobIdCollection", subJobIdCollection);

            // A non-null summary selects the live-database path; null selects the archive path.
            // isBusinessRuleJob is passed on only along the live path.
            if (jobSummary != null)
            {                
                // This overwrites the caller's summary so that the live delete acts on the
                // identity given here, whatever Id the summary held before.
                jobSummary.Id = jobIdentity.Id;                
                InternalDeleteJob(jobSummary, subJobIdCollection, true, isBusinessRuleJob, true);
            }
            else
            {
                InternalDeleteFinishedJob(jobIdentity);
            }
        }

        /// <summary>
        /// Deletes dummy sync node Entries from the Embedded Process, Job History and Job Tables.
        /// </summary>
        /// <param name="jobActivityIdentity">Job Activity Identity of the dummy node.</param>
        /// <param name="parentEmbeddedProcessCount">Parent Embedded Process Count.</param>
        public void DeleteDummySyncNodeEntries(JobActivityIdentity jobActivityIdentity, short parentEmbeddedProcessCount)
        {
            try
            {
                // A null identity deletes nothing and raises no validation error.
                if (jobActivityIdentity != null)
                {
                    string sqlQuery;

                    var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    //Delete from Job (in case of incoming sub flow)
                    if (!string.IsNullOrEmpty(jobActivityIdentity.SubJobId))
                    {
                        sqlQuery = "DELETE FROM JOB WHERE JOB_ID = @SubJobId";
                        DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlQuery);
                        accessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(jobActivityIdentity.SubJobId));
                        accessor.ExecuteNonQuery(dbCommand);
                    }

                    //Delete from Embedded Process
                    sqlQuery =
                        "DELETE FROM EMBEDDED_PROCESS WHERE JOB_ID = @JOBID AND NODE_ID=@NODEID AND PARENT_IDENTIFIER = @PARENT AND EMBEDDED_PROCESS_COUNT= @EPC  ";
                    DatabaseCommand command = accessor.GetSqlStringCommand(sqlQuery);
                    accessor.AddInParameter(command, "@JOBID", DbType.Binary,
                                            BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                    // PARENT_IDENTIFIER is matched against the parent embedded process count
                    // passed in, not against a value taken from the identity.
                    accessor.AddInParameter(command, "@PARENT", DbType.Int16, parentEmbeddedProcessCount);
                    accessor.AddInParameter(command, "@EPC", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                    accessor.AddInParameter(command, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
                    accessor.ExecuteNonQuery(command);

                    //Delete from History
                    if (!string.IsNullOrEmpty(jobActivityIdentity.SubJobId))
                    {
                        // History rows are removed whether the sub job appears as the started sub
                        // job or as the owning sub job.
                        sqlQuery =
                            "DELETE FROM JOB_HISTORY WHERE (STARTED_SUB_JOB_ID = @SubJobId OR SUB_JOB_ID =  @SubJobId)";
                        command = accessor.GetSqlStringCommand(sqlQuery);
                        accessor.AddInParameter(command, "@SubJobId", DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(jobActivityIdentity.SubJobId));
                        accessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Removes the breakpoint for the job / process identified by the specified breakpoint.
        /// </summary>
        /// <param name="breakpoint">Breakpoint that should be removed</param>
        public void RemoveJobBreakpoint(JobBreakpointIdentity breakpoint)
        {
            try
            {
                // Validation runs inside the try, but its exception is not a DbException, so it
                // propagates unwrapped.
                ArgumentValidator.ValidateForNotNull("breakpoint", breakpoint);

                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                const string sqlQuery =
                    "DELETE FROM JOB_BREAKPOINT WHERE JOB_ID =@JobId AND PROCESS_ID = @ProcessId AND NODE_ID = @NodeId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlQuery);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(breakpoint.JobId));
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(breakpoint.ProcessId));
                // All three keys must match, so breakpoints on other nodes or processes of the
                // same job stay.
                accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, breakpoint.NodeId);

                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Removes all breakpoints for the specified job id.
        /// </summary>
        /// <param name="jobId">Job Id for which the breakpoint should be removed</param>
        public void RemoveJobBreakpoints(String jobId)
        {
            try
            {
                var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Unlike RemoveJobBreakpoint, this removes every breakpoint of the job regardless
                // of process or node.
                const string sqlQuery = "DELETE FROM JOB_BREAKPOINT  WHERE JOB_ID =@JobId";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlQuery);
                accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                accessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }       

        /// <summary>
        /// Deletes the specified job. if the job is either completed or terminated,
        /// the job will be deleted from the archive database.
        /// If the job is active, the job will be deleted from the Live database.
        /// </summary>
        /// <param name="jobIdentity">Identity of the job to be deleted</param>
        /// <param name="jobSummary">Summary Information about the Job (Set only if you want to specify the jobstatus of the live job) </param>
        public void DeleteJob(JobIdentity jobIdentity, JobSummary jobSummary)
        {
            // Deletes made through this method are always flagged as business-rule deletes.
            JobIdentityCollection subJobIdCollection = GetJobSubJobIds(jobIdentity, true);
            Delete(jobIdentity, subJobIdCollection, true, jobSummary);
        }

        /// <summary>
        /// Deletes the specified case and its associated Jobs.
        /// If the case is either completed or terminated,
        /// the case will be deleted from the archive database.
        /// If the case and/or its associated Jobs are active,
        /// they will be deleted from the Live database.
        /// </summary>
        /// <param name="jobIdentity">Identity of the case to be deleted</param>
        /// <param name="jobSummary">Summary Information about the Job (Set only if you want to specify the jobstatus of the live job) </param>
        public void DeleteCase(JobIdentity jobIdentity, JobSummary jobSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // A null or empty result deletes only the case itself.
            var assocJobs = new CaseCommonRepository().GetAssociatedJobsOfCase(new CaseIdentity { CaseId = jobIdentity.Id }, false);
            if (assocJobs != null && assocJobs.Count > 0)
            {
                // Delete all associated Jobs of the case
                foreach (var job in assocJobs)
                {
                    // Only Id, SubJobId and EmbeddedProcessCount are carried over to the identity
                    // that is deleted.
                    var jId = new JobIdentity { Id = job.Id, SubJobId = job.SubJobId, EmbeddedProcessCount = job.EmbeddedProcessCount };
                    DeleteJob(jId, jobSummary);
                }
            }

            // Delete the case
            DeleteJob(jobIdentity, jobSummary);
        }

        /// <summary>
        /// Deletes a finished job and its sub jobs from the archive database
        /// after they have been copied to the live database.
        /// </summary>
        /// <param name="jobDetailsToMoveToLive">The job and sub jobs that have been copied</param>
        public void DeleteFinishedJobAfterCopyingToLiveDB(JobDetailsToMoveTo jobDetailsToMoveToLive)
        {
            ArgumentValidator.ValidateForNotNull("jobDetailsToMoveToLive", jobDetailsToMoveToLive);

            JobIdentity jobIdentity = jobDetailsToMoveToLive.Job.JobIdentity;
            var jobIdentities = new JobIdentityCollection();
            jobIdentities.Add(jobDetailsToMoveToLive.Job.JobIdentity);
            // The history deletes get this collection and build their own id list from it. The
            // other deletes use the string built below.
            jobIdentities.AddRange(jobDetailsToMoveToLive.SubJobs.Select(x => x.JobIdentity));

            // The list has the form "A, B,C" for main job A and sub jobs B and C. The mixed
            // separators are harmless inside an IN clause.
            string commaSeparatedJobs = StringHelper.FormatGuid(jobIdentity.Id);
            if (jobDetailsToMoveToLive.SubJobs.Count > 0)
            {
                commaSeparatedJobs = commaSeparatedJobs + ", " +
                                     string.Join(",", jobDetailsToMoveToLive.SubJobs.Select(x => StringHelper.FormatGuid(x.Id)));
            }

            // Unlike the plain finished-job delete, a missing FINISHED_JOB row is not an error
            // here, so the remaining archive tables are still cleared.
            DeleteFinishedJob(commaSeparatedJobs, false);
            DeleteFinishedJobHistory(jobIdentities);
            DeleteFinishedJobVariable(commaSeparatedJobs);
            DeleteFinishedJobNote(commaSeparatedJobs);
            DeleteFinishedJobVariableHistory(jobIdentities);
            DeleteFinishedJobMetadata(jobIdentity);
            DeleteFinishedCaseInstance(jobIdentity);
            DeleteFinishedJobRoles(commaSeparatedJobs);
            DeleteFinishedJobMilestone(commaSeparatedJobs);
            DeleteFinishedJobEvent(commaSeparatedJobs);
            DeleteFinishedJobStateHistory(commaSeparatedJobs);
            DeleteFinishedJobDocumentSetDocuments(jobIdentity);
        }

        /// <summary>
        /// Deletes the history of the specified finished jobs in batches.
        /// </summary>
        /// <param name="jobIdentities">Identities of the finished jobs</param>
        public void DeleteFinishedJobHistory(JobIdentityCollection jobIdentities)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentities);

            // An empty collection issues no statement, which also keeps "IN ()" from being built.
            if (jobIdentities.Count > 0)
            {
                string commaSeparatedJobs = string.Join(", ", jobIdentities.Select(x => StringHelper.FormatGuid(x.Id)));
                DeleteFinishedRowsInBatches("DELETE TOP (@Count@) FROM FINISHED_JOB_HISTORY WHERE JOB_ID IN ({0})",
                                            commaSeparatedJobs);
            }
        }

        /// <summary>
        /// Deletes the variable history of the specified finished jobs in batches.
        /// </summary>
        /// <param name="jobIdentities">Identities of the finished jobs</param>
        public void DeleteFinishedJobVariableHistory(JobIdentityCollection jobIdentities)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentities", jobIdentities);

            if (jobIdentities.Count > 0)
            {
                string commaSeparatedJobs = string.Join(", ", jobIdentities.Select(x => StringHelper.FormatGuid(x.Id)));
                DeleteFinishedRowsInBatches("DELETE TOP (@Count@) FROM FINISHED_JOB_VARIABLE_HISTORY WHERE JOB_ID IN ({0})",
                                            commaSeparatedJobs);
            }
        }

        #region InternalMethods

        /// <summary>
        /// Runs the given batched delete statement against the archive database
        /// until no more rows are affected.
        /// </summary>
        /// <param name="sqlQuery">Delete statement with a @Count@ batch size and a {0} job id list</param>
        /// <param name="commaSeparatedJobs">Comma separated list of job ids</param>
        private void DeleteFinishedRowsInBatches(string sqlQuery, string commaSeparatedJobs)
        {
            // Each pass removes at most this many rows, so no single statement has to delete a
            // whole history. For example, 25,000 matching rows take four passes that remove
            // 10,000, 10,000, 5,000 and then 0 rows.
            const int batchSize = 10000;

            bool finished = false;
            while (!finished)
            {
                try
                {
                    // "@Count@" is a text marker, not a bound parameter, so TOP gets a literal
                    // number, for example "DELETE TOP (10000) ...". It is replaced before
                    // string.Format fills {0} with the job id list.
                    string commandText = sqlQuery.Replace("@Count@", Convert.ToString(batchSize, CultureInfo.InvariantCulture));
                    // The job id list is pasted into the IN clause as SQL text. It must already be
                    // in the literal form that StringHelper.FormatGuid produces.
                    commandText = string.Format(CultureInfo.InvariantCulture, commandText, commaSeparatedJobs);

                    // Every pass opens its own accessor and command against the archive database.
                    // A failure in a later pass does not undo rows removed by earlier passes in
                    // this method.
                    var accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                    DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
                    // The timeout comes from application settings and applies to each batch
                    // separately, not to the whole loop.
                    command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                    // The loop stops only on a pass that affects no rows, so a final pass that
                    // deletes nothing always runs. A pass that deletes fewer rows than the batch
                    // size does not end the loop by itself.
                    finished = accessor.ExecuteNonQuery(command) == 0;
                }
                catch (DbException exception)
                {
                    // Only DbException is wrapped here. Any other exception leaves the loop
                    // unchanged.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
                }
            }
        }

        /// <summary>
        /// Deletes the specified role or role member from the live activity resources table
        /// for the given job.
        /// </summary>
        /// <param name="jobId">Id of the job</param>
        /// <param name="roleId">Role Id of the assigned role or role member to be deleted</param>
        /// <param name="resources">The resources to be deleted from the specified role</param>
        private void DeleteRoleOrRoleMember(String jobId, String roleId, ResourceIdentityCollection resources)
        {
            string sqlQuery = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE JOB_ID = @JobId AND
                                            ASSIGNED_RESOURCE_ID = @AssignedResourceId";
            var accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlQuery);
            var generator = new ResourceSqlGenerator(accessor);
            string resourceIds = generator.RetrieveResourceIds(resources);
            // With no resource ids, every row for this job and assigned role or member is removed.
            // Otherwise the delete is narrowed to the listed resources.
            if (!string.IsNullOrEmpty(resourceIds))
            {
                // The resource id list is appended as SQL text. The job and assigned resource ids
                // stay bound parameters.
                sqlQuery = sqlQuery + " AND RESOURCE_ID IN (" + resourceIds + ")";
            }

            dbCommand = accessor.GetSqlStringCommand(sqlQuery);

            accessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            accessor.AddInParameter(dbCommand, "@AssignedResourceId", DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(roleId));

            accessor.ExecuteNonQuery(dbCommand);
        }

        private void InternalDeleteRoleOrRoleMember(String roleId, ResourceIdentityCollection resources,
                                                    LiveActivitySummaryCollection liveActivities)
        {
            // One delete is issued per live activity. An empty collection deletes nothing, and a
            // job listed twice simply gets a second delete that affects no rows.
            foreach (LiveActivitySummary summary in liveActivities)
            {
                LiveActivitySummary liveActivitySummary = summary;
                DeleteRoleOrRoleMember(liveActivitySummary.JobId, roleId, resources);
            }
        }

        /// <summary>
        /// Internally deletes the specified finished job.
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        private void InternalDeleteFinishedJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            var commaSeparatedJobs = string.Empty;

            // The id list starts with the main job. In the loop below, only sub jobs of type
            // Escalation are added to it.
            commaSeparatedJobs = StringHelper.FormatGuid(jobIdentity.Id);

            // Get the main job and subjobs to be deleted.
            List<Job> jobsList = GetFinishedJobCollectionWithSubJobs(jobIdentity);
            // jobIdentities covers every job returned with the main job, while commaSeparatedJobs
            // covers only the main and escalation jobs. The history and variable history deletes
            // therefore reach more jobs than the FINISHED_JOB, variable, note, role, milestone,
            // event and state history deletes.
            var jobIdentities = new JobIdentityCollection(jobsList.Select(x => x.JobIdentity));
            foreach (Job subJob in jobsList)
            {
                if (subJob.JobType.Equals(JobType.Escalation))
                {
                    commaSeparatedJobs = commaSeparatedJobs + "," + StringHelper.FormatGuid(subJob.Id);
                }
            }

            // FINISHED_JOB is cleared first and with throwErrorIfNoJobs set. If no finished job
            // row matches, the user exception is raised before any history, variable or metadata
            // row is touched.
            DeleteFinishedJob(commaSeparatedJobs, true);
            DeleteFinishedJobHistory(jobIdentities);
            DeleteFinishedJobVariable(commaSeparatedJobs);
            DeleteFinishedJobNote(commaSeparatedJobs);
            DeleteFinishedJobVariableHistory(jobIdentities);
            // Metadata, case instance and document set rows are removed for the main job id only,
            // never for sub jobs.
            DeleteFinishedJobMetadata(jobIdentity);
            DeleteFinishedCaseInstance(jobIdentity);
            DeleteFinishedJobRoles(commaSeparatedJobs);
            DeleteFinishedJobMilestone(commaSeparatedJobs);
            DeleteFinishedJobEvent(commaSeparatedJobs);
            DeleteFinishedJobStateHistory(commaSeparatedJobs);
            DeleteFinishedJobDocumentSetDocuments(jobIdentity);
        }

        /// <summary>
        /// Deletes the finished job(s).
        /// </summary>
        /// <param name="commaSeparatedJobs">Comma separated list of job ids</param>
        /// <param name="throwErrorIfNoJobs">Throw if no jobs found?</param>
        private void DeleteFinishedJob(string commaSeparatedJobs, bool throwErrorIfNoJobs)
        {
            // An empty list is rejected before the SQL is built, because "IN ()" is not valid SQL.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                const string sqlQuery = "DELETE FROM FINISHED_JOB WHERE JOB_ID IN ({0})";
                string commandText = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);

                var accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(commandText);

                int count = accessor.ExecuteNonQuery(command);
                // count is the total over all ids in the list. The user exception is raised only
                // when none of them matched, not when some are missing.
                if (throwErrorIfNoJobs && count == 0)
                    throw ExceptionHandler.CreateUserException(ErrorCode.EntryNotFoundDatabase, null);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes the finished job(s) variable.
        /// </summary>
        /// <param name="commaSeparatedJobs">Comma separated list of job ids</param>
        private void DeleteFinishedJobVariable(String commaSeparatedJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                // Finished variables are matched on OWNER_ID, not JOB_ID, but with the same id
                // list.
                const string sqlQuery = "DELETE FROM FINISHED_JOB_VARIABLE WHERE OWNER_ID IN ({0})";
                var commandText = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);
                var accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(commandText);

                accessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes the finished job(s) notes.
        /// </summary>
        /// <param name="commaSeparatedJobs">Comma separated list of job ids</param>
        private void DeleteFinishedJobNote(string commaSeparatedJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id's", commaSeparatedJobs);

            try
            {
                const string sqlQuery = "DELETE FROM FINISHED_JOB_NOTE WHERE JOB_ID IN ({0})";
                string commandText = string.Format(CultureInfo.InvariantCulture, sqlQuery, commaSeparatedJobs);

                var accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(commandText);

                accessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes finished job's meta data.
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        private void DeleteFinishedJobMetadata(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);

            try
            {
                const string sqlQuery = "DELETE FROM FINISHED_JOB_META_DATA WHERE JOB_ID = @JobId";
                var accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sqlQuery);

                accessor.AddInParameter(command, "@JobId", DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        /// <summary>
        /// Deletes finished case instance.
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        private void DeleteFinishedCaseInstance(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            try
            {
                const string sqlQuery = "DELETE FROM FINISHED_CASE_INSTANCE WHERE JOB_ID = @JobId";
                DatabaseAccessor accessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sqlQuery);
                accessor.AddInParameter(command, "@JobId", DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.InternalError, exception);
            }
        }

        #endregion
    }
}
