/*
 * Writes job data to the main SQL Server database: new jobs, job history, job events, live
 * activity resource assignments and role memberships. Each method that runs SQL here makes a new
 * DatabaseAccessor on MainDBConnectionString, builds a parameterised command, converts string ids
 * to binary with BinaryConverter, and executes it. A DbException is turned into a user or system
 * exception through ExceptionHandler; most methods report a unique-constraint violation as a user
 * exception, and AddJob returns null on a primary-key violation. Each Replace method first deletes
 * the existing rows for its key and then calls the matching Add method, so the old set is gone
 * before the new set is written.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;



namespace DalsaTix.Repository.SqlCommon
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>AddJob
        /// This method saves the job information into running job table
        /// </summary>
        /// <param name="resource">resource object</param>
        /// <param name="job">job object</param>
        /// <returns>JobIdentity object.</returns>
        public JobIdentity AddJob(ResourceIdentity resource, Core.Model.Jobs.Job job)
        {
            // Created before the try so it can be returned at the end; its Id is set only after
            // the insert has run.
            JobIdentity identity = new JobIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("resource", resource);
                ArgumentValidator.ValidateForNotNull("job", job);

                // Columns and values pair by position, not by name: @ExceptionMap fills RAISED_BY,
                // for example. A new column must go in at the same place in both lists. {1} and
                // {3} add TEST_DEBUG_MODE and its value after SCORE and CAPTURE_ENABLED.
                string sqlString = @"Insert INTO JOB(CREATOR,JOB_OWNER_ID,STATE,ASSOCIATED_CASE_ID, 
                            EMBEDDED_PROCESS_COUNT,JOB_ID,PROCESS_ID,PROCESS_NAME,CREATION_TIME,
                            START_TIME,FINISH_TIME,EXPECTED_FINISH_TIME,JOB_STATUS,VERSION,COST_OVERRUN ,
                            DURATION_OVERRUN,ORIGIN_SERVER_ID,ARCHIVE_FINISHED_JOB, CUST_DATA,MACHINE_ID,
                            RAISED_BY,EXCEPTION_CODE,OWNER_PROCESS_ID, WORK_QUEUE_DEFINITION_ID,
                            PRIORITY,BUDGET,SPEND_SO_FAR,TYPE, ROOT_JOB_ID,SLA_STATUS2_DATE, SLA_STATUS3_DATE, SLA_STATUS4_DATE, SLA_STATUS5_DATE,
                            CATEGORY_ID,LAST_MODIFIED_DATE,SKIN_ID, EXPECTED_COST, EXPECTED_DURATION_IN_SECONDS,
                            ASSESSED_FOR_SAMPLING, ASSESSED_FOR_CHECKING, SELECTED_FOR_SAMPLING,
                            SELECTED_FOR_CHECKING, SCORE {0}, CAPTURE_ENABLED {1})
                            Values (@CreatorId,@OwnerId,@State,@AssociatedCaseId, @Epc , @JobId, @ProcessId,
                            @ProcessName, @CreationTime,@StartTime,@FinishTime,@ExpFinishTime,@Status,@Version,
                            @CostOver,@DurationOverun,@ServerId,@ArchiveFinishJob,@CustData,@MachineId,@ExceptionMap,
                            @ExceptionCode,@OwnerProcessId,@WQDefinitionId,@Priority,@Budget,@SpentSoFar,@JobType,
                            @RootJobId, @SlaStatus2Date, @SlaStatus3Date, @SlaStatus4Date, @SlaStatus5Date,@CategoryId,@LastModifiedTime,@SkinId,
                            @ExpectedCost,@ExpectedDurationInSecs, @AssessedForSampling, @AssessedForChecking,
                            @SelectedForSampling, @SelectedForChecking, @Score {2}, @CaptureEnabled {3})";

                string mainDbConnectionString = this.MainDBConnectionString;
                // The TEST_DEBUG_MODE value is not bound as a parameter. Its Int16 value is
                // written straight into the SQL text, so if the conversion gives 1, {3} becomes ",
                // 1".
                string testDebugModeColumnParameter = ", TEST_DEBUG_MODE";
                string testDebugModeValueParameter = ", " + Convert.ToInt16(job.TestDebugMode, CultureInfo.InvariantCulture) ;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(mainDbConnectionString, DatabaseType.SqlServer);

                // {0} and {2} name the simulation of a job a simulation creates (SIM_ID); for any
                // other job they stay empty and its SIM_ID NULL.
                var activitySqlGenerator = new SqlGenerators.ActivitySqlGenerator();
                // Both calls get the same flag, so the column piece and the value piece are either
                // both present or both absent, and the two lists keep the same count.
                string simulationColumnParameter = activitySqlGenerator.GetSimulationIdColumnName(job.SimInfo != null);
                string simulationValueParameter = activitySqlGenerator.GetSimulationIdVariableName(job.SimInfo != null);

                // The arguments are passed in placeholder order: simulation column ({0}), debug
                // column ({1}), simulation value ({2}) and debug value ({3}).
                sqlString = string.Format(CultureInfo.InvariantCulture, sqlString, simulationColumnParameter, testDebugModeColumnParameter, simulationValueParameter, testDebugModeValueParameter);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // The creator is always the resource passed in, not a property of the job.
                databaseAccessor.AddInParameter(databaseCommand, "@CreatorId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                
                // If the job has no owner or its owner id is empty, the creator is stored as the
                // owner too.
                if (job.JobOwner != null && !string.IsNullOrEmpty(job.JobOwner.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobOwner.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                }
                databaseAccessor.AddInParameter(databaseCommand, "@State", DbType.String, job.State);
                // If there is no associated case, the job's own id goes into ASSOCIATED_CASE_ID,
                // so the column is never left empty by this method.
                if (job.AssociatedCaseJob != null && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.AssociatedCaseJob.CaseId));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                }

                databaseAccessor.AddInParameter(databaseCommand, "@Epc", DbType.Int16, job.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.ProcessId));
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessName", DbType.String, job.ProcessName);
                databaseAccessor.AddInParameter(databaseCommand, "@CreationTime", DbType.DateTime, job.CreationTime);
                databaseAccessor.AddInParameter(databaseCommand, "@StartTime", DbType.DateTime, job.StartTime);
                databaseAccessor.AddInParameter(databaseCommand, "@FinishTime", DbType.DateTime, job.FinishTime);
                databaseAccessor.AddInParameter(databaseCommand, "@ExpFinishTime", DbType.DateTime, job.ExpFinishTime);
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, job.Status);
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, job.ProcessVersion);
                databaseAccessor.AddInParameter(databaseCommand, "@CostOver", DbType.Int16, job.CostOver);
                databaseAccessor.AddInParameter(databaseCommand, "@DurationOverun", DbType.Int16, job.DurationOverrun);
                // The origin server comes from GlobalSettings.ServerId, not from the job, so the
                // row records the server that ran the insert.
                databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                databaseAccessor.AddInParameter(databaseCommand, "@ArchiveFinishJob", DbType.Int16, job.ArchiveFinishedJob);
                databaseAccessor.AddInParameter(databaseCommand, "@CustData", DbType.String, job.CustomData);
                databaseAccessor.AddInParameter(databaseCommand, "@MachineId", DbType.Int16, job.MachineId);
                // RaisedBy is converted to Int16 and bound to @ExceptionMap, which by position
                // fills RAISED_BY.
                databaseAccessor.AddInParameter(databaseCommand, "@ExceptionMap", DbType.Int16, Convert.ToInt16(job.RaisedBy, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@ExceptionCode", DbType.String, job.ExceptionCode);

                // An empty optional id is stored as NULL rather than passed to BinaryConverter.
                // WorkQueueDefinitionId and SkinId below follow the same rule.
                if (string.IsNullOrEmpty(job.OwnerProcessId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OwnerProcessId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OwnerProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.OwnerProcessId));
                }

                if (string.IsNullOrEmpty(job.WorkQueueDefinitionId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WQDefinitionId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WQDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.WorkQueueDefinitionId));
                }

                databaseAccessor.AddInParameter(databaseCommand, "@Priority", DbType.Int16, job.Priority);
                databaseAccessor.AddInParameter(databaseCommand, "@Budget", DbType.Decimal, job.Budget);
                databaseAccessor.AddInParameter(databaseCommand, "@SpentSoFar", DbType.Decimal, job.Spend);
                databaseAccessor.AddInParameter(databaseCommand, "@JobType", DbType.Int16, job.JobType);
                databaseAccessor.AddInParameter(databaseCommand, "@RootJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.RootJobId));
                databaseAccessor.AddInParameter(databaseCommand, "@SlaStatus2Date", DbType.DateTime, job.SlaStatus2Date);
                databaseAccessor.AddInParameter(databaseCommand, "@SlaStatus3Date", DbType.DateTime, job.SlaStatus3Date);
                databaseAccessor.AddInParameter(databaseCommand, "@SlaStatus4Date", DbType.DateTime, job.SlaStatus4Date);
                databaseAccessor.AddInParameter(databaseCommand, "@SlaStatus5Date", DbType.DateTime, job.SlaStatus5Date);
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.CategoryId));
                // DateTime.MinValue means the time was never set. It becomes NULL, so only a real
                // timestamp reaches LAST_MODIFIED_DATE.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedTime", DbType.DateTime, job.LastModifiedTime != DateTime.MinValue ? (object)job.LastModifiedTime : DBNull.Value);
                if (string.IsNullOrEmpty(job.SkinId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SkinId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.SkinId));
                }
                databaseAccessor.AddInParameter(databaseCommand, "@ExpectedCost", DbType.Decimal, job.ExpectedCost);
                databaseAccessor.AddInParameter(databaseCommand, "@ExpectedDurationInSecs", DbType.Int32, job.ExpectedDurationInSeconds);
                databaseAccessor.AddInParameter(databaseCommand, "@AssessedForSampling", DbType.Int16, job.AssessedForSampling);
                databaseAccessor.AddInParameter(databaseCommand, "@AssessedForChecking", DbType.Int16, job.AssessedForChecking);
                databaseAccessor.AddInParameter(databaseCommand, "@SelectedForSampling", DbType.Int16, job.SelectedForSampling);
                databaseAccessor.AddInParameter(databaseCommand, "@SelectedForChecking", DbType.Int16, job.SelectedForChecking);
                databaseAccessor.AddInParameter(databaseCommand, "@Score", DbType.Int32, job.Score);
                databaseAccessor.AddInParameter(databaseCommand, "@CaptureEnabled", DbType.Int16, job.CaptureEnabled);
                // @SimulationId is added only when SimInfo exists, matching the variable that {2}
                // put into the VALUES list. Otherwise the command has no such parameter, and
                // SIM_ID is not named.
                if (job.SimInfo != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.SimInfo.SimulationId));
                }

                // identity.Id is set only if this call returns normally, so a failed insert never
                // yields an identity that carries the job id.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                identity.Id = job.Id;
            }
            catch (DbException dbException)
            {
                // A primary-key violation means a matching row already exists. The method returns
                // null instead of an identity, so callers must check for null before using the
                // result.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    return null;
                }
                // Every other database error is wrapped as a system exception with the AddJob
                // error code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
            }
            return identity;
        }
		
        /// <summary>AddJobHistory
        /// This method save job history information in job’s table
        /// </summary>
        /// <param name="jobHistory">job history bean object</param>
        public void AddJobHistory(JobHistory jobHistory)
        {
            // Validated before the try, so a null argument never reaches the DbException handling.
            ArgumentValidator.ValidateForNotNull("jobHistory", jobHistory);

            try
            {
                // A machine id of zero or less is taken to be unset and is replaced by this
                // machine's id from GlobalSettings. This changes the caller's object.
                if (jobHistory.MachineId <= 0)
                {
                    jobHistory.MachineId = GlobalSettings.MachineId;
                }

                // The history's own Status is passed along with two fixed flags. The SQL itself is
                // built in ExecuteJobHistorySql.
                ExecuteJobHistorySql(jobHistory, true, false, jobHistory.Status);

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
            }
        }
       /// <summary>AddEvent
        /// This method adds event information in to job table.
        /// </summary>
        /// <param name="jobEvent">JobEvent object</param>
        public void AddEvent(JobEvent jobEvent)
        {
            // Holds the id written into JOB_EVENT.JOB_ID. Depending on the event, that id is a
            // case id, a sub-job id or a job id.
            string eventTableField = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("jobEvent", jobEvent);

                // Only a Case process event with Scope 1 is recorded against the case. For
                // example, a Case event with Scope 0 falls through to the sub-job or job id below.
                if (jobEvent.ProcessType == ProcessType.Case && jobEvent.Scope == 1)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("caseId", jobEvent.CaseId);
                    eventTableField = jobEvent.CaseId;
                }
                else
                {
                    // A non-empty sub-job id takes precedence over the job id. The event is filed
                    // under the job id only when SubJobId is empty.
                    if (jobEvent.JobIdentity.SubJobId.Length > 0)
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("subjobId", jobEvent.JobIdentity.SubJobId);
                        eventTableField = jobEvent.JobIdentity.SubJobId;
                    }
                    else
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobEvent.JobIdentity.Id);
                        eventTableField = jobEvent.JobIdentity.Id;
                    }
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = @"INSERT INTO JOB_EVENT (UNIQUE_ID,
								 JOB_ID,
								 EVENT,
								 SOURCE,
								 RAISED_DATETIME)
								 VALUES(@uniqueId, @JobId, @event, @eventSource, @raisedDatetime)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                string source = jobEvent.Source;

                // JobEvent.Source is cut to its first 40 characters before binding, so a
                // 55-character source is stored as characters 0 to 39. A null source is passed on
                // unchanged.
                if (jobEvent.Source != null && jobEvent.Source.Length > 40)
                {
                    source = jobEvent.Source.Substring(0, 40);
                }

                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventTableField));
                // UniqueId comes from the caller. Reusing one hits the unique-constraint branch
                // below.
                databaseAccessor.AddInParameter(databaseCommand, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobEvent.UniqueId));
                databaseAccessor.AddInParameter(databaseCommand, "@event", DbType.String, jobEvent.Event);
                databaseAccessor.AddInParameter(databaseCommand, "@eventSource", DbType.String, source);
                // The raised time is this server's local clock at insert time, not a time carried
                // on the event.
                databaseAccessor.AddInParameter(databaseCommand, "@raisedDatetime", DbType.DateTime, DateTime.Now);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                // A duplicate key becomes a user exception with the multiple-resources code; any
                // other database error becomes a system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_UniqueConstraintForMultipleResources, dbException);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
            }
        }

        public void AddLiveActivityResources(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection)
        {
            try
            {
                // A null or empty collection is rejected before any lookup or insert, so an empty
                // assignment never reaches the database through this method.
                if ((resourceIdentityCollection == null) || resourceIdentityCollection.Count == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_NoLiveActivityResources, null);
                }

                // The resource repository is used below to find out which listed resources are
                // roles and to fetch their members.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                // The server id is read once and shared by every row this call inserts.
                string serverId = serverCommonRepository.GetServerId();

                if (resourceIdentityCollection != null)
                {
                    // First pass: one row for each listed resource, with its own id as the final
                    // argument. All direct rows are written before any role is expanded.
                    foreach (ResourceIdentity identity in resourceIdentityCollection)
                    {
                        InternalAddLiveActivityResourceData(jobId, nodeId, 0, embeddedProcessCount, serverId, identity, identity.Id);
                    }

                    // Role members are in the live activity histroy, we don't know what process Instances or Flow Objects we belong to so, these are all zero
                    foreach (ResourceIdentity identity in resourceIdentityCollection)
                    {
                        // The type is looked up for each listed resource. A resource with no type
                        // result, or any type other than Role, adds nothing in this pass.
                        ResourceTypeSearch resourceType = resourceRepository.GetResourceType(identity.Id);

                        if (resourceType != null && resourceType.ResourceType == ResourceType.Role)
                        {
                            RoleIdentity roleId = new RoleIdentity();
                            roleId.Id = identity.Id;
                            // The members come from the repository's current role membership, so
                            // they reflect any group changes made before this call.
                            ResourceIdentityCollection resourceCollection = resourceRepository.GetRoleMembers(roleId);
                            if (resourceCollection != null){
                                foreach (ResourceIdentity id in resourceCollection)
                                {
                                    // Each member row passes the role's id as the final argument,
                                    // where a direct row passes its own id. This records which
                                    // role the member came through.
                                    InternalAddLiveActivityResourceData(jobId, nodeId, 0, embeddedProcessCount, serverId, id, roleId.Id);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // A duplicate key from any insert, for example the same resource reached twice, is
                // reported as a user exception.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_UniqueConstraintForMultipleResources, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
                }
            }
        }

        public void ReplaceLiveActivityResources(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourceIdentityCollection)
        {
            // A null collection is rejected here. An empty one passes, so the delete below runs,
            // and then AddLiveActivityResources throws NoLiveActivityResources.
            ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

            string sqlString = string.Empty;
            try
            {
                if (resourceIdentityCollection == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_NoLiveActivityResources, null);
                }

                if (resourceIdentityCollection != null || resourceIdentityCollection.Count == 0)
                {
                    // DELETE OLD ASSIGNMENTS FOR ACK
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    // Removes only the rows for this job, embedded process count and node.
                    // Assignments on other nodes or process counts are kept.
                    sqlString = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE
									JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @embeddedProcessCount
									AND NODE_ID = @nodeId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(databaseCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(databaseCommand, "@nodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    // The delete runs before the add, so the new list replaces the old one rather
                    // than being added to it. A failure in the add comes after the delete has run.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    // ADD NEW ASSIGNMENTS FOR ACK
                    AddLiveActivityResources(jobId, nodeId, embeddedProcessCount, resourceIdentityCollection);
                }
            }
            catch (DbException dbException)
            {
                // Duplicate-key errors from the re-add are mapped the same way as in
                // AddLiveActivityResources.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_UniqueConstraintForMultipleResources, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
                }
            }
        }

        public void ReplaceLiveActivityResourcesWithServerIds(string jobId, short nodeId, short embeddedProcessCount, ResourceIdentityCollection resourcesWithServerIds)
        {
            string sqlString = string.Empty;

            try
            {
                // There is no ArgumentValidator call here, so null is reported as
                // NoLiveActivityResources. An empty collection still reaches the delete.
                if (resourcesWithServerIds == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_NoLiveActivityResources, null);
                }
                if (resourcesWithServerIds != null)
                {
                    // DELETE OLD ASSIGNMENTS FOR ACK
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    // Uses the same delete key as ReplaceLiveActivityResources; only the add step
                    // differs.
                    sqlString = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE
									JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @embeddedProcessCount
									AND NODE_ID = @nodeId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                    databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    databaseAccessor.AddInParameter(databaseCommand, "@embeddedProcessCount", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(databaseCommand, "@nodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    // Old rows are removed before AddLiveActivityResourcesWithServerIds writes the
                    // new set.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    // ADD NEW ASSIGNMENTS FOR ACK
                    AddLiveActivityResourcesWithServerIds(jobId, nodeId, embeddedProcessCount, resourcesWithServerIds);
                }
            }
            catch (DbException dbException)
            {
                // Same error mapping as the other Replace methods.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_UniqueConstraintForMultipleResources, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
                }
            }
        }

        public void ReplaceRoleMembers(JobIdentity jobIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
        {
            string sqlString = string.Empty;
            try
            {
                // The job id must be non-empty because IsValidRole checks the role against this
                // job.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                // A role that fails IsValidRole for this job is rejected before any membership row
                // is touched.
                if (!IsValidRole(jobIdentity.Id, roleIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_InvalidRoleIdForReplaceRoleMember, null);
                }

                DatabaseAccessor databaseAccessor;
                DatabaseCommand databaseCommand;

                databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The delete is keyed only on the role, not the job, so every member of the role
                // is removed, for every job that uses it.
                sqlString = @"DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @roleId ";
                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@roleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // A null collection is rejected only after the delete has run, so the role is left
                // with no members. An empty collection passes and also leaves the role empty.
                if (resources != null)
                {
                    foreach (ResourceIdentity identity in resources)
                    {
                        // Every member added here is flagged as internal. Convert.ToInt16(true)
                        // writes 1 to INTERNAL.
                        bool groupMemberInternal = true;
                        string resourceId = identity.Id;

                        // Check if the resource is valid and exist in the resources table
                        if (!IsValidWorkerResource(identity.Id))
                        {
                            // Each resource is checked inside the loop, so an invalid one stops
                            // the call after the delete and after any earlier members have been
                            // inserted.
                            throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_InvalidResourceForReplaceRoleMember, null);
                        }

                        // A new accessor and command are built for each member, giving one INSERT
                        // per resource.
                        databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                        sqlString = @"INSERT INTO GROUP_MEMBERS (GROUP_RESOURCE_ID,MEMBER_RESOURCE_ID,INTERNAL) VALUES(@roleId,@associatedResourceId,@groupMemberInternal)";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                        databaseAccessor.AddInParameter(databaseCommand, "@roleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@associatedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                        databaseAccessor.AddInParameter(databaseCommand, "@groupMemberInternal", DbType.Int16, Convert.ToInt16(groupMemberInternal, CultureInfo.InvariantCulture));
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_InvalidResourceForReplaceRoleMember, null);
                }
            }
            catch (DbException dbException)
            {
                // A duplicate member, such as the same resource listed twice, is reported as a
                // user exception if it violates a unique constraint.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobCommonRepository_UniqueConstraintForMultipleResources, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.JobCommonRepository_AddJob, dbException);
                }
            }
        }
    }
}
