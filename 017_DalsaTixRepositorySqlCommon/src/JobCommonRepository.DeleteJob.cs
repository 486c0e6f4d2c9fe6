/*
 * Removes job data from the main database, and purges archived jobs from the archive database, by
 * running DELETE statements or purge stored procedures through a new DatabaseAccessor created in
 * each method. InternalDeleteJob drives a full teardown of a job: it first calls DeleteJob, which
 * throws when no job row matched, so the later cleanup runs only after the job row itself is gone.
 * It then clears variables, work queue definitions, floating roles, milestones, case references,
 * embedded processes, histories, live activities, notes, escalations, events and document set
 * documents for the job and, where a method accepts them, its sub jobs. Several methods take sub
 * job ids as a preformatted comma separated string that goes straight into an IN list after
 * ValidateFormattedIdList checks its characters. Most methods rewrap DbException as a
 * DatabaseError system exception, while the purge methods wrap any exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;

using DalsaTix.Common.Caching;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

using StringHelper = DalsaTix.Common.Utilities.StringHelper;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// SQL Server specific implementation of the <see cref="IJobRepository"/>
    /// </summary>
    public partial class JobCommonRepository : DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IJobRepository
    {
        #region IJobRepository Members

        /// <summary>
        /// Deletes the specified resource collection from the job
        /// </summary>
        /// <param name="jobId">The Id of the job</param>
        /// <param name="nodeId"></param>
        /// <param name="embeddedProcessCount"></param>
        /// <param name="resourceIdentityCollection">A collection of identities of resources to be removed</param>
        public void DeleteLiveActivityResources(string jobId, Int16 nodeId, Int16 embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection)
        {
            // Each resource gets its own statement, command and ExecuteNonQuery call, and nothing
            // here groups them into one transaction, so items deleted before a later item fails
            // stay deleted.
            try
            {

                // A null collection is rejected before any delete runs; an empty collection simply
                // does nothing.
                if (resourceIdentityCollection == null)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.JobIdentifierNotSpecified, null);
                }

                if (resourceIdentityCollection != null)
                {
                    foreach (ResourceIdentity BatchItem in resourceIdentityCollection)
                    {

                        // An item with an empty id stops the loop partway, after the deletes for
                        // earlier items have already executed.
                        if (string.IsNullOrEmpty(BatchItem.Id))
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.AssignedResourceIdNotSpecified, null);
                        }

                        // One row is targeted per item: the assigned resource within one node of
                        // one embedded process run of the job, with all four values passed as
                        // parameters.
                        string procName = "DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE\r\n" +
                                                    "\t\t\t\t\t\t\t\t\tJOB_ID = @jobId AND EMBEDDED_PROCESS_COUNT = @embeddedProcessCount\r\n" +
                                                    "\t\t\t\t\t\t\t\t\tAND NODE_ID = @nodeId AND ASSIGNED_RESOURCE_ID = @resourceId";
                        DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(procName);
                        dbAccessor.AddInParameter(dbCommand, "@embeddedProcessCount", DbType.Int16, embeddedProcessCount);
                        dbAccessor.AddInParameter(dbCommand, "@nodeId", DbType.Int16, nodeId);
                        // Ids arrive as strings and are converted to bytes so they can be bound as
                        // DbType.Binary parameters.
                        dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        dbAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(BatchItem.Id));
                        dbAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is rewrapped here; the system exceptions thrown for a null
                // collection or an empty item id pass out unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete all the members associated with the role
        /// </summary>
        /// <param name="role">The RoleIdentity</param>
        /// <param name="jobId">The jobId</param>
        /// <param name="associatedResourceId">The associated ResourceId</param>
        public void DeleteRoleMembers(DalsaTix.Core.Model.Roles.RoleIdentity role, string jobId, string associatedResourceId)
        {
            // Validation happens outside the try block, so an argument failure reaches the caller
            // as thrown and is not turned into a DatabaseError.
            ArgumentValidator.ValidateForNotNull("RoleIdentity", role);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("role id", role.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobid", jobId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("associated ResourceId", associatedResourceId);

            try
            {
                // Both checks run before the delete: the role must be valid for this job and the
                // resource must be a worker resource, and either failure is reported as a user
                // exception rather than a database error.
                if (!this.IsValidRole(jobId, role))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidRoleIdentifier, null);
                }

                if (!this.IsValidWorkerResource(associatedResourceId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidResourceId, null);
                }

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Only the single membership linking this role to this resource is removed; the
                // role's other members are left in place.
                string sqlStmt = "DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @RoleId and MEMBER_RESOURCE_ID = @ResourceId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.AddInParameter(dbCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Id));
                dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedResourceId));
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Deleting objects from Live and Finished Job table. Grade Three operation
        /// </summary>

        public void PurgeLiveJobs(Boolean useFromDate, DateTime fromDate, Boolean useToDate, DateTime toDate)
        {
            // AWSP_REMOVELIVEJOBS is shared with PurgeFinishedJobs; only @purgefinisheddata (0
            // here, 1 there) and the id list differ between the two calls.
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetStoredProcCommand("AWSP_REMOVELIVEJOBS");
                // The configured timeout from ApplicationSettings replaces the command's default
                // timeout for this purge.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // Each date bound is optional: when its flag is false DBNull is sent and the
                // matching DateTime argument is ignored, so passing both flags false sends no date
                // limits at all.
                if (useFromDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, fromDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, DBNull.Value);
                }
                if (useToDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, toDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, DBNull.Value);
                }
                // This method never sends an explicit job id list.
                dbAccessor.AddInParameter(dbCommand, "@jobIdsToDelete", DbType.String, DBNull.Value);
                dbAccessor.AddInParameter(dbCommand, "@purgefinisheddata", DbType.Int16, 0);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception dbException)
            {
                // Any exception, not just a DbException, is reported as a DatabaseError.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }


        /// <summary>
        /// Deleting objects from Live and Finished Job table. Grade Three operation
        /// </summary>
        /// 
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public void PurgeFinishedJobs(Boolean useFromDate, DateTime fromDate, Boolean useToDate, DateTime toDate, string jobIds = null)
        {
            // Same call as PurgeLiveJobs except that a job id list may be supplied and
            // @purgefinisheddata is 1.
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetStoredProcCommand("AWSP_REMOVELIVEJOBS");
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                if (useFromDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, fromDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, DBNull.Value);
                }
                if (useToDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, toDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, DBNull.Value);
                }

                // Null and empty jobIds both become DBNull; a non-empty list is passed whole as
                // one string parameter, not spliced into SQL text.
                if (!string.IsNullOrEmpty(jobIds))
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobIdsToDelete", DbType.String, jobIds);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobIdsToDelete", DbType.String, DBNull.Value);
                }
                dbAccessor.AddInParameter(dbCommand, "@purgefinisheddata", DbType.Int16, 1);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public string PurgeArchivedJobs(Boolean useFromDate, DateTime fromDate, Boolean useToDate, DateTime toDate, string jobIds = null)
        {
            // Stays empty when the procedure reports no ids, so callers get an empty string rather
            // than null.
            string CommaSeparatedJobIds = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(ArchiveDBConnectionString, Common.Database.DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetStoredProcCommand("AWSP_REMOVECOMPLETEDJOBS2");
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                if (useFromDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, fromDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, DBNull.Value);
                }
                if (useToDate)
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, toDate);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, DBNull.Value);
                }
                if (!string.IsNullOrEmpty(jobIds))
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobIdsToDelete", DbType.String, jobIds);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobIdsToDelete", DbType.String, DBNull.Value);
                }
                dbAccessor.AddOutParameter(dbCommand, "@returnedjobIds", DbType.String, -1);

                dbAccessor.ExecuteNonQuery(dbCommand);

                // The output value is read only after execution; a DBNull result converts to an
                // empty string through ToString, so it leaves the return value empty, just like
                // null.
                object ReturnedjobIds = dbAccessor.GetOutputParameterValue(dbCommand, "@returnedjobIds");
                if (ReturnedjobIds != null && !string.IsNullOrEmpty(ReturnedjobIds.ToString()))
                {
                    CommaSeparatedJobIds = (Convert.ToString(ReturnedjobIds.ToString(), System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            catch (Exception dbException)
            {
                // Failures here are reported with the ApplicationException code, unlike the
                // DatabaseError code used by the main database purges.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ApplicationException, dbException);
            }
            return CommaSeparatedJobIds;
        }

        /// <summary>
        /// Delete Job and jobs with SubJob heirarchy of the provided job Id from 
        /// database table.
        /// </summary>
        /// <param name="jobSummary">The job Summary to be deleted.</param>
        /// <param name="isBusinessRuleJob">Boolean indicator if its business rule job</param>
        public void DeleteJob(JobSummary jobSummary, Boolean isBusinessRuleJob, bool checkForArchivingStatus = true)
        {
            // Only the summary and its Id are validated, even though the non business rule branch
            // binds RootJobId.
            ArgumentValidator.ValidateForNotNull("jobsSummary", jobSummary);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobSummary.Id);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                string sqlStmt = string.Empty;

                // A normal job is deleted together with its whole hierarchy by matching
                // ROOT_JOB_ID; a business rule job is matched on its own id in either JOB_ID or
                // ASSOCIATED_CASE_ID.
                if (!isBusinessRuleJob)
                {
                    sqlStmt = "DELETE FROM JOB WHERE ROOT_JOB_ID = @jobId ";
                }
                else
                {
                    sqlStmt = "DELETE FROM JOB WHERE (JOB_ID = @jobId OR ASSOCIATED_CASE_ID = @jobId) ";
                }


                // With checkForArchivingStatus false the status filter is left off and rows are
                // deleted whatever their JOB_STATUS.
                if (checkForArchivingStatus)
                {
                    // Only delete a workitem that isn't already in the process of being archived
                    sqlStmt += " AND JOB_STATUS <> 13 AND JOB_STATUS <> 15";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);


                // The bound value must follow the same branch as the statement: RootJobId for
                // normal jobs, Id for business rule jobs.
                if (!isBusinessRuleJob)
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobSummary.RootJobId));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobSummary.Id));
                }

                // The affected row count decides success; a delete that matches nothing does not
                // raise a database error on its own.
                int returnValue = dbAccessor.ExecuteNonQuery(dbCommand);

                // The user exception thrown here is not a DbException, so it leaves the method
                // unchanged; in InternalDeleteJob it stops the run before any related data is
                // removed.
                if (returnValue == 0)
                {
                    // Either the item is marked as archiving or worse the item doesn't exist - just to let the Client know whats going on lets throw an exception to let it know whats going on
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteJob, null);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete Job Case References from database table .
        /// </summary>
        /// <param name="jobId"></param>
        public void DeleteCaseReference(string jobId)
        {
            // Only rows for this one job id are removed; sub job ids are not taken here.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                string sqlStmt = "DELETE FROM CASE_INSTANCE WHERE JOB_ID = @jobId ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }



        /// <summary>
        /// Delete EmbeddedProcess for Job from database table.
        /// </summary>
        /// <param name="jobId">JobId of the embeddedProcess block to be deleted.</param>
        /// <param name="embeddedProcessCount"></param>
        public void DeleteEmbeddedProcesses(string jobId, Int16 embeddedProcessCount)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                // The collection is loaded for the job starting from the given embedded process
                // count before the nested counts are gathered.
                EmbeddedProcessCollection embeddedProcessColl = new EmbeddedProcessCollection()
                {
                    JobId = jobId,
                    EmbeddedProcessCount = embeddedProcessCount
                };
                embeddedProcessColl.GetData();

                EmbeddedProcessInfoCollection initialEmbeddedProcessCounts = new EmbeddedProcessInfoCollection();
                // Fills initialEmbeddedProcessCounts with the counts
                // GetEmbeddedEmbeddedProcessCounts finds for the given count; each count gathered
                // gets its own delete below.
                embeddedProcessColl.GetEmbeddedEmbeddedProcessCounts(embeddedProcessCount, initialEmbeddedProcessCounts);

                // One accessor serves every delete in the loop, but each delete still builds its
                // own command with fresh parameters.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                foreach (EmbeddedProcessInfo info in initialEmbeddedProcessCounts)
                {
                    if (info.EmbeddedProcessCount != 0) // Some rows will have an EPC of zero, which is used to record data against a running embedded process. (Why a job is suspended) - Don't delete this
                    {
                        // Deletes one embedded process run per iteration, keyed by job and count.
                        string sqlStmt = "Delete from EMBEDDED_PROCESS where JOB_ID = @JobId and EMBEDDED_PROCESS_COUNT = @EPC ";

                        DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                        dbAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        dbAccessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, info.EmbeddedProcessCount);

                        dbAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete EmbeddedProcess for Job from database table.
        /// </summary>
        /// <param name="jobId">JobId of the embeddedProcess block to be deleted.</param>
        /// <param name="useEmbeddedProcessCount"></param>
        /// <param name="embeddedProcessCount"></param>
        public void DeleteEmbeddedProcess(string jobId, bool useEmbeddedProcessCount, Int16 embeddedProcessCount)
        {
            // Unlike DeleteEmbeddedProcesses, this method does not skip count zero: with
            // useEmbeddedProcessCount false every EMBEDDED_PROCESS row for the job goes, including
            // count zero rows.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                string sqlStmt = "Delete from EMBEDDED_PROCESS WHERE JOB_ID = @jobId ";

                // InternalDeleteJob passes false, so the 0 it supplies as the count is ignored and
                // all of the job's rows are deleted.
                if (useEmbeddedProcessCount)
                {
                    sqlStmt += " AND EMBEDDED_PROCESS_COUNT = @EPC ";
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                // The @EPC parameter is added only when its placeholder was appended above,
                // keeping the statement and its parameters in step.
                if (useEmbeddedProcessCount)
                {
                    dbAccessor.AddInParameter(dbCommand, "@EPC", DbType.Int16, embeddedProcessCount);
                }

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete WWorkQueueDefinitionVariables from database table.
        /// </summary>
        /// <param name="jobId">JobId of the WWorkQueueDefinitionVariables block to be deleted.</param>
        public void DeleteJobWorkQueueDefinitionVariables(string jobId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // Matches on the JOBID column for the main job only; sub job rows are not touched
                // by this method.
                string sqlStmt = "DELETE FROM LIVE_WORK_QUEUE_DEFINITION where JOBID = @jobId ";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete JobRoles for Job from database table.
        /// </summary>
        /// <param name="jobId">JobId of the JobRoles block to be deleted.</param>
        /// <param name="subJobs"></param>
        public void DeleteFloatingRolesForJob(string jobId, JobIdentityCollection subJobs)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // The identity only carries jobId into the id list built below.
                JobIdentity jobIdentity = new JobIdentity
                {
                    Id = jobId
                };

                DatabaseCommand dbCommand = null;
                string sqlStmt = string.Empty;
                // GetSubJobIds may return null, which the check before AddRange handles by leaving
                // just the main job id in the list.
                List<string> subJobIds = GetSubJobIds(subJobs);

                // The main job id comes first, followed by any sub job ids, and this combined list
                // drives both the role lookup and the JOB_ROLES delete.
                List<string> jobIdAndSubJobIds = new List<string>
                {
                    jobIdentity.Id
                };

                // Delete our floating Role. We need to iterate through the collection
                if (subJobIds != null)
                {
                    jobIdAndSubJobIds.AddRange(subJobIds);
                }

                RoleCollection dynamicFloatingRoleCollection = new RoleCollection();

                //ISACA Security audit, create potentially large sql inline commands in chunks
                List<IEnumerable<string>> chunkedJobIdCollection = ChunkJobIdBulkDataCollection(jobIdAndSubJobIds, 2095);

                // Dynamic role ids are looked up one chunk of job ids at a time and gathered into
                // a single collection.
                for (int index = 0; index < chunkedJobIdCollection.Count; index++)
                {
                    dynamicFloatingRoleCollection.AddRange(GetDynamicRoleIdsForJob(chunkedJobIdCollection[index].ToList()));
                }

                // When no dynamic roles are found the role deletes are skipped, but the JOB_ROLES
                // delete below still runs for every job chunk.
                if (dynamicFloatingRoleCollection.Count > 0)
                {
                    // The role ids found are chunked again with the same size, independently of
                    // the job id chunks.
                    List<IEnumerable<string>> chunkedDynamicRoleIdCollection = ChunkJobIdBulkDataCollection(dynamicFloatingRoleCollection.Select(x => x.DynamicRoleId).ToList(), 2095);

                    for (int roleIndex = 0; roleIndex < chunkedDynamicRoleIdCollection.Count; roleIndex++)
                    {
                        DatabaseParameterCollection parameterCollectionForInOperatorOnDynamicRoleId = new DatabaseParameterCollection();

                        // For each chunk, one IN clause and one parameter collection serve both the
                        // AW_RESOURCE and the GROUP_MEMBERS delete. The parameters are added to each
                        // command separately.
                        string inOperatorParametersForDynamicRoleId = new CommonSqlGenerator().GenerateSqlForInOperator(chunkedDynamicRoleIdCollection[roleIndex].Select(x => BinaryConverter.ConvertStringToByte(x)), DbType.Binary, parameterCollectionForInOperatorOnDynamicRoleId);
                        // Removes the resource rows for this chunk's dynamic roles first, then
                        // their group memberships, using the same generated IN list.
                        sqlStmt = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID " + inOperatorParametersForDynamicRoleId;

                        dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                        dbAccessor.AddInParameters(dbCommand, parameterCollectionForInOperatorOnDynamicRoleId);
                        dbAccessor.ExecuteNonQuery(dbCommand);

                        sqlStmt = "DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID " + inOperatorParametersForDynamicRoleId;
                        dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                        dbAccessor.AddInParameters(dbCommand, parameterCollectionForInOperatorOnDynamicRoleId);
                        dbAccessor.ExecuteNonQuery(dbCommand);
                    }
                }

                //ISACA Security audit, create potentially large sql inline commands in chunks
                for (int index = 0; index < chunkedJobIdCollection.Count; index++)
                {
                    // A fresh parameter collection is built per chunk so each command carries only
                    // the parameters its own IN list refers to.
                    DatabaseParameterCollection parameterCollectionForInOperatorOnJobId = new DatabaseParameterCollection();

                    string inOperatorParametersForJobId = new CommonSqlGenerator().GenerateSqlForInOperator(chunkedJobIdCollection[index].ToList().Select(x => BinaryConverter.ConvertStringToByte(x)), DbType.Binary, parameterCollectionForInOperatorOnJobId);
                    // Removes the role rows of every job and sub job in the chunk in one
                    // statement.
                    sqlStmt = "DELETE FROM JOB_ROLES WHERE JOB_ID " + inOperatorParametersForJobId;

                    dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                    dbAccessor.AddInParameters(dbCommand, parameterCollectionForInOperatorOnJobId);
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete Job IntervalAlarmDeadLines(Budget, Milestone, Duration) data for the given jobId and with all its subjobs
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subJobIds"></param>
        public void DeleteJobMilestones(string jobId, string subJobIds)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // FormatGuid turns the main job id into the literal form written into the IN list;
                // subJobIds must already be in that form, for example as produced by
                // GetFormattedSubJobIds.
                string guidList = dbAccessor.FormatGuid(jobId);

                // With null or empty subJobIds the IN list holds only the main job; for a
                // formatted main id X and subJobIds "A,B" the statement ends "IN (X,A,B)".
                if (!string.IsNullOrEmpty(subJobIds))
                {
                    // The ArgumentException raised by the character check is not a DbException, so
                    // it reaches the caller unwrapped and no delete runs.
                    ValidateFormattedIdList(subJobIds);
                    guidList = guidList + "," + subJobIds;
                }

                // The ids are written into the SQL text as literals, so no parameters are added to
                // this command.
                string sqlStmt = "DELETE FROM JOB_MILESTONES WHERE JOB_ID IN (" + guidList + ")";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete Job state change history data for the given jobId and with all its subjobs
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subJobIds"></param>
        public void DeleteStateChangeHistory(string jobId, string subJobIds)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // Builds the same main job plus sub job IN list as DeleteJobMilestones, with the
                // same character check before concatenation.
                string guidList = dbAccessor.FormatGuid(jobId);

                if (!string.IsNullOrEmpty(subJobIds))
                {
                    ValidateFormattedIdList(subJobIds);
                    guidList = guidList + "," + subJobIds;
                }

                // Removes state history rows for the job and every listed sub job in one
                // statement.
                string sqlStmt = "DELETE FROM JOB_STATE_HISTORY WHERE JOB_ID IN (" + guidList + ")";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }



        /// <summary>
        /// Delete Job Notes  data for the given jobId and with all its subjobs
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subJobIds"></param>
        public void DeleteJobNoteCollection(string jobId, string subJobIds)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // The IN list is built the same way as in the other sub job aware deletes in this
                // class.
                string guidList = dbAccessor.FormatGuid(jobId);

                if (!string.IsNullOrEmpty(subJobIds))
                {
                    ValidateFormattedIdList(subJobIds);
                    guidList = guidList + "," + subJobIds;
                }

                // Removes note rows for the job and every listed sub job in one statement.
                string sqlStmt = "DELETE FROM JOB_NOTE WHERE JOB_ID IN (" + guidList + ")";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete RuntimeJobEscalation Data , given a jobId and all data with the associated sub jobids
        /// </summary>
        /// <param name="jobId"></param>
        /// <param name="subJobIds"></param>
        public void DeleteRuntimeJobEscalationsData(string jobId, string subJobIds)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // One IN list is built once and reused for all three escalation tables.
                string guidList = dbAccessor.FormatGuid(jobId);

                if (!string.IsNullOrEmpty(subJobIds))
                {
                    ValidateFormattedIdList(subJobIds);
                    guidList = guidList + "," + subJobIds;
                }

                // Each table is cleared by its own command; if a later delete fails, the earlier
                // ones have already run.
                string sqlStmt = "DELETE FROM JOB_BUDGET_ESCALATIONS WHERE JOB_ID IN (" + guidList + ")";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);

                sqlStmt = "DELETE FROM JOB_DURATION_ESCALATIONS WHERE JOB_ID IN (" + guidList + ")";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);

                sqlStmt = "DELETE FROM JOB_MILESTONE_ESCALATIONS WHERE JOB_ID IN (" + guidList + ")";
                dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Delete Job Events, given a jobId and all data for it and the associated sub jobids
        /// </summary>
        /// <param name="jobId">The Job Id to delete events for</param>
        public void DeleteJobEvents(string jobId, string subJobIds)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, Common.Database.DatabaseType.SqlServer);

                // Null or empty subJobIds limits the delete to the main job's events.
                string guidList = dbAccessor.FormatGuid(jobId);

                if (!string.IsNullOrEmpty(subJobIds))
                {
                    ValidateFormattedIdList(subJobIds);
                    guidList = guidList + "," + subJobIds;
                }

                // Removes event rows for the job and every listed sub job in one statement.
                string sqlStmt = "DELETE FROM JOB_EVENT WHERE JOB_ID IN (" + guidList + ")";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStmt);
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }


        /// <summary>
        /// Deletes all objects associated with a job, including sub jobs. This is intended to
        /// delete all job data when a job gets to its end state, rather than waiting for finished.
        /// </summary>
        /// <param name="jobSummary"></param>
        /// <param name="subJobs"></param>
        /// <param name="deleteLiveActivities">bool: whether it is required to delete the activities</param>
        /// <param name="isBusinessRuleJob">bool: Is it a business rule execution</param>
        /// <param name="checkForArchivingStatus"></param>
        public void InternalDeleteJob(JobSummary jobSummary, JobIdentityCollection subJobs, bool deleteLiveActivities, bool isBusinessRuleJob, bool checkForArchivingStatus = true)
        {
            // subJobs must be non-null but may be empty, in which case only the main job's data is
            // removed by the sub job aware calls.
            ArgumentValidator.ValidateForNotNull("job", jobSummary);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobSummary.Id);
            ArgumentValidator.ValidateForNotNull("subJobs", subJobs);

            // A new variable repository is created for each call and used only for the variable
            // delete below.
            VariableCommonRepository variableRepository = new VariableCommonRepository();

            // Delete the job
            DeleteJob(jobSummary, isBusinessRuleJob, checkForArchivingStatus);

            // Assemble the list of Job Ids
            StringCollection jobIds = new StringCollection();
            // The main job id is added first, then each sub job id, and the list is handed to the
            // variable delete.
            jobIds.Add(jobSummary.Id);

            foreach (JobIdentity subJob in subJobs)
            {
                jobIds.Add(subJob.Id);
            }

            // Remove any variables owned by the job    
            VariableIdentity owner = new VariableIdentity
            {
                Version = 0,
                OwnerId = jobSummary.Id
            };
            // Variables owned by the main job are matched through an owner identity with version
            // 0, together with the full list of job ids.
            variableRepository.DeleteVariablesForOwnerId(owner, jobIds);

            // Delete any work queue definition variables
            DeleteJobWorkQueueDefinitionVariables(jobSummary.Id);

            // Assemble a string of subjobids
            string subJobIds = GetFormattedSubJobIds(subJobs);

            // Delete floating roles
            DeleteFloatingRolesForJob(jobSummary.Id, subJobs);

            // Delete job milestones for both job and subjobs
            DeleteJobMilestones(jobSummary.Id, subJobIds);

            // Delete the case references
            DeleteCaseReference(jobSummary.Id);

            // Delete all embedded processes of the job
            DeleteEmbeddedProcess(jobSummary.Id, false, 0);

            //Needs to pass the jobid because this method needs the jobid as they support that to be comma seperated list of all job ids i.e. jobids to delete.            
            string jobIds2 = StringHelper.FormatGuid(jobSummary.Id);
            // Only the main job id is formatted and passed, so these two history deletes cover the
            // main job alone, while the state history delete after them also covers sub jobs.
            DeleteJobHistory(jobIds2);
            DeleteJobVariableHistory(jobIds2);
            DeleteStateChangeHistory(jobSummary.Id, subJobIds);

            // Remove any live activities
            if (deleteLiveActivities)
            {
                // Removes all the live activities for the main job
                activityCommonRepository.DeleteAllActivitiesFromJob(jobSummary.Id, false);

                // Removes all the live activities for any sub jobs
                foreach (var subJob in subJobs)
                {
                    // Each sub job's live activities are removed with its own call, after those of
                    // the main job.
                    activityCommonRepository.DeleteAllActivitiesFromJob(subJob.Id, false);
                }
            }

            // Delete notes
            DeleteJobNoteCollection(jobSummary.Id, subJobIds);

            //Clear the Escalations  
            DeleteRuntimeJobEscalationsData(jobSummary.Id, subJobIds);

            // Clear the Events
            DeleteJobEvents(jobSummary.Id, subJobIds);

            // Document set documents are removed for the main job id only, as the last step.
            DeleteDocumentSetJobDocuments(jobSummary.Id);
        }



        #endregion

        /// <summary>
        /// Ensures a formatted list of job ids holds nothing that could alter the SQL it is placed in
        /// </summary>
        /// <param name="idList">The comma separated list of formatted job ids</param>
        private static void ValidateFormattedIdList(string idList)
        {
            // Null or empty lists pass. Otherwise every character must be a letter or digit,
            // comma, single quote, hyphen, brace or space; a list such as "'{a1}','{b2}'" passes,
            // while any parenthesis or semicolon throws. char.IsLetterOrDigit also accepts
            // non-ASCII letters and digits.
            if (!string.IsNullOrEmpty(idList) && idList.Any(ch => !(char.IsLetterOrDigit(ch) || ch == ',' || ch == '\'' || ch == '-' || ch == '{' || ch == '}' || ch == ' ')))
            {
                throw new ArgumentException("The list of job ids contains invalid characters.", "idList");
            }
        }
    }
}
