/*
 * Reads live activity rows for Activity Manager from the SQL Server main database. It can select
 * them by job and status, return the pending or next activity of an active job, or return activity
 * identities filtered by status and optionally by a user's resources, skills and security. It can
 * also read every activity of a job or build summaries of pending activities. Most public methods
 * build their own DatabaseAccessor from MainDBConnectionString, compose a SQL string, bind
 * parameters and hand the command to a reader helper of this partial class;
 * GetPendingActivitiesForJob maps the rows itself. Only a DbException raised inside each try block
 * is rethrown as a system exception carrying
 * ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;
            
    using Microsoft.Data.SqlClient;

    /// <summary>
    /// Api to fetch data specifc to Activity Manager.
    /// </summary>
    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// This method is used to get the live activities with the specified status
        /// </summary>
        /// <param name="jobIdentity">job id</param>
        /// <param name="liveActivityStatus">activity status</param>
        /// <returns>LiveActivityCollection </returns>
        public LiveActivityCollection GetActivitiesWithStatus(JobIdentity jobIdentity, LiveActivityStatus liveActivityStatus)
        {
            // Both checks run outside the try block, so whatever ArgumentValidator throws reaches
            // the caller untranslated.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

            // Starts empty but is replaced by the helper's result, so the caller gets whatever
            // ReadActivitiesWithStatus returns, including when no row matches.
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Selects activities of the job and of jobs linked to it: a JOB row matches when
                // its ASSOCIATED_CASE_ID equals the id, or when it is the job itself and its TYPE
                // is 2. Only rows in the requested status with SUB_NODE_ID 0 are kept. The NOLOCK
                // hints read without taking shared locks, so rows written by uncommitted
                // transactions can appear. Unlike the queries of GetPendingActivities and
                // GetNextActivity, this column list ends with LA.PENDING_TIME.
                string sqlStatement = "SELECT LA.JOB_ID, LA.PROCESS_ID,\tLA.NODE_ID , LA.DUE_DATE, LA.PRIORITY, LA.EMBEDDED_PROCESS_COUNT, LA.VERSION, LA.NODE_NAME, LA.HELP_TEXT, LA.ACTIVITY_STATUS, LA.TAKEN_TIME, LA.OFFERED_TIME, LA.PERFORMING_RESOURCE_ID, LA.SKILL, LA.SECURITY, LA.OFFERED_RESOURCE_ID, LA.EXPECTED_DURATION_IN_SECONDS, LA.TYPE , LA.MONITORING_DUE_DATE , LA.LIBRARY, LA.SPP_ID, JB.TYPE, LA.AUTOMATIC, LA.DESIGN_TIME_TYPE,  LA.PROCESS_NAME, LA.SUB_NODE_ID, LA.USE_ADV_WORKFLOW_RULES, LA.PENDING_TIME FROM LIVE_ACTIVITY LA WITH (NOLOCK) , JOB JB WITH (NOLOCK) WHERE LA.JOB_ID = JB.JOB_ID AND (JB.ASSOCIATED_CASE_ID = @JobId OR ( JB.JOB_ID = @JobId AND JB.TYPE = 2)) AND LA.ACTIVITY_STATUS = @ActivityStatus AND LA.SUB_NODE_ID = 0";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
                // The string id is converted to bytes because it is bound as a binary parameter;
                // the single @JobId parameter serves both the ASSOCIATED_CASE_ID and the JOB_ID
                // comparison.
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // Convert.ToInt16 on an enum yields its underlying number, so a status whose value
                // is 3 is bound as 3. A value outside the Int16 range throws OverflowException,
                // which is not a DbException and therefore is not translated by the catch below.
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", System.Data.DbType.Int16, Convert.ToInt16(liveActivityStatus, CultureInfo.InvariantCulture));
                // This is the only call in this file that passes true; GetPendingActivities and
                // GetNextActivity pass false, and their column lists have no PENDING_TIME.
                liveActivityCollection = ReadActivitiesWithStatus(dbAccessor, dbCommand, true);
            }
            catch (DbException ex)
            {
                // SqlException from either SqlClient namespace derives from DbException, so
                // failures while executing or reading arrive here and are wrapped, with the
                // original exception passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, ex);
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// This method is used to get the pending live activities
        /// </summary>
        /// <param name="jobId">job Id</param>
        /// <returns>LiveActivityCollection </returns>
        public LiveActivityCollection GetPendingActivities(string jobId)
        {
            // No argument checks happen here, so jobId reaches BinaryConverter.ConvertStringToByte
            // exactly as given.
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Uses the same job-linking condition as GetActivitiesWithStatus, but filters on
                // JOB_STATUS instead of activity status. While the job is Active, activities of
                // every status and every sub node are returned, and ORDER BY ACTIVITY_STATUS puts
                // lower status values first. The embedded line breaks and spacing are only
                // whitespace to SQL Server.
                string sqlStatement = "SELECT LA.JOB_ID, LA.PROCESS_ID,\tLA.NODE_ID , LA.DUE_DATE, LA.PRIORITY, LA.EMBEDDED_PROCESS_COUNT, LA.VERSION, LA.NODE_NAME, LA.HELP_TEXT, LA.ACTIVITY_STATUS, LA.TAKEN_TIME, LA.OFFERED_TIME, LA.PERFORMING_RESOURCE_ID, LA.SKILL, LA.SECURITY, LA.OFFERED_RESOURCE_ID, LA.EXPECTED_DURATION_IN_SECONDS, LA.TYPE , LA.MONITORING_DUE_DATE , LA.LIBRARY, LA.SPP_ID, JB.TYPE, LA.AUTOMATIC, LA.DESIGN_TIME_TYPE,  LA.PROCESS_NAME,LA.SUB_NODE_ID , LA.USE_ADV_WORKFLOW_RULES \r\n"
                    + "                  FROM LIVE_ACTIVITY LA WITH (NOLOCK) , \r\n"
                    + "                              JOB JB WITH (NOLOCK) WHERE LA.JOB_ID = JB.JOB_ID AND (JB.ASSOCIATED_CASE_ID = @JobId OR ( JB.JOB_ID = @JobId AND JB.TYPE = 2)) \r\n"
                    + "                              AND JB.JOB_STATUS = @JOBSTATUS ORDER BY  LA.ACTIVITY_STATUS ";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                // JobStatus.Active is bound by its numeric value, so a job in any other status
                // yields no rows.
                dbAccessor.AddInParameter(dbCommand, "@JOBSTATUS", System.Data.DbType.Int16, Convert.ToInt16(Core.Model.Enumerations.JobStatus.Active, CultureInfo.InvariantCulture));
                liveActivityCollection = ReadActivitiesWithStatus(dbAccessor, dbCommand, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, ex);
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// This method is used to get the next live activity
        /// </summary>
        /// <param name="jobId">job Id</param>
        /// <param name="nodeId">node Id</param>
        /// <param name="embeddedProcessCount">embedded process count</param>
        /// <returns>LiveActivity</returns>
        public LiveActivity GetNextActivity(string jobId, short nodeId, short embeddedProcessCount)
        {
            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Narrows the active-job query of GetPendingActivities to one node and one
                // embedded process count. Rows for different sub nodes of that node can all still
                // match, and the ascending ORDER BY ACTIVITY_STATUS decides which of them comes
                // first.
                string sqlStatement = "SELECT LA.JOB_ID, LA.PROCESS_ID,\tLA.NODE_ID , LA.DUE_DATE, LA.PRIORITY, LA.EMBEDDED_PROCESS_COUNT, LA.VERSION, LA.NODE_NAME, LA.HELP_TEXT, LA.ACTIVITY_STATUS, LA.TAKEN_TIME, LA.OFFERED_TIME, LA.PERFORMING_RESOURCE_ID, LA.SKILL, LA.SECURITY, LA.OFFERED_RESOURCE_ID, LA.EXPECTED_DURATION_IN_SECONDS, LA.TYPE , LA.MONITORING_DUE_DATE , LA.LIBRARY, LA.SPP_ID, JB.TYPE, LA.AUTOMATIC, LA.DESIGN_TIME_TYPE,  LA.PROCESS_NAME,LA.SUB_NODE_ID ,LA.USE_ADV_WORKFLOW_RULES \r\n"
                    + "                  FROM LIVE_ACTIVITY LA WITH (NOLOCK) , \r\n"
                    + "                              JOB JB WITH (NOLOCK) WHERE LA.JOB_ID = JB.JOB_ID AND LA.NODE_ID= @NODEID AND LA.EMBEDDED_PROCESS_COUNT =@EPC AND (JB.ASSOCIATED_CASE_ID = @JobId OR ( JB.JOB_ID = @JobId AND JB.TYPE = 2)) \r\n"
                    + "                              AND JB.JOB_STATUS = @JOBSTATUS ORDER BY  LA.ACTIVITY_STATUS";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                dbAccessor.AddInParameter(dbCommand, "@JOBSTATUS", System.Data.DbType.Int16, Convert.ToInt16(Core.Model.Enumerations.JobStatus.Active, CultureInfo.InvariantCulture));
                // Both arguments are already short, so these conversions leave their values
                // unchanged; @EPC and @NODEID are bound as Int16.
                dbAccessor.AddInParameter(dbCommand, "@EPC", System.Data.DbType.Int16, Convert.ToInt16(embeddedProcessCount));
                dbAccessor.AddInParameter(dbCommand, "@NODEID", System.Data.DbType.Int16, Convert.ToInt16(nodeId));
                liveActivityCollection = ReadActivitiesWithStatus(dbAccessor, dbCommand, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, ex);
            }

            // The null check guards against the helper returning no collection. Only the first row
            // is returned: given rows with statuses 2 and 5, the status 2 row is chosen. With no
            // rows the method returns null, so callers must handle null.
            if (liveActivityCollection != null && liveActivityCollection.Count > 0)
            {
                return liveActivityCollection[0];
            }

            return null;
        }

        /// <summary>
        /// This method is used to get the activities for the job with the specified status
        /// </summary>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="status">live activity status</param>
        /// <returns>JobActivityIdentityCollection</returns>
        public JobActivityIdentityCollection GetActivitiesForJobWithStatusMinInfo(JobIdentity jobIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            try
            {
                // DISTINCT over job, embedded process count and node folds rows that differ in
                // other columns, such as SUB_NODE_ID, into one identity: node 7 with sub nodes 0
                // and 1 under the same count yields one entry. The query reads LIVE_ACTIVITY
                // alone, with no NOLOCK hint and no job-linking condition, so only activities of
                // this exact job are returned.
                string sqlStatement = @"SELECT DISTINCT JOB_ID, EMBEDDED_PROCESS_COUNT, NODE_ID FROM LIVE_ACTIVITY  WHERE JOB_ID =  @JobId AND ACTIVITY_STATUS =  @ActivityStatus";
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", System.Data.DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));
                // The helper fills the collection it is handed; no return value is used, and this
                // same instance is returned below. No resource list is involved here, unlike
                // GetActivitiesForUserForJobWithStatus, which passes true and its resource list.
                ReadUniqueIDsOfActivities(dbAccessor, dbCommand, false, string.Empty, jobActivityIdentityCollection);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, dbEx);
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        /// This method is used to get the activities for the user for the job with the specified status
        /// </summary>
        /// <param name="resource">resource</param>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="status">live activity status</param>
        /// <returns>JobActivityIdentityCollection</returns>
        public JobActivityIdentityCollection GetActivitiesForUserForJobWithStatus(ResourceIdentity resource, JobIdentity jobIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resource.Id);

            JobActivityIdentityCollection jobActivityIdentityCollection = new JobActivityIdentityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                ResourceSummaryCollection associatedGroups = new ResourceSummaryCollection();
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                // The resource and the groups it belongs to at run time are combined into one list
                // by CalculateResources.
                associatedGroups = resourceRepository.GetRuntimeAssociatedGroups(resource);
                string resources = string.Empty;
                string originalResources = string.Empty;
                resources = this.CalculateResources(resource, associatedGroups);
                // The unbracketed list is kept for ReadUniqueIDsOfActivities, while the bracketed
                // form is spliced into the SQL text as the operand of IN.
                originalResources = resources;
                resources = this.EncloseInBrackets(resources);

                string sqlStatement = string.Empty;
                // Its SecurityLevel is bound in every branch below, while SkillLevelMax and
                // SkillLevelMin are bound only for the last branch.
                Resource resourceInfo = resourceRepository.GetRuntimeResourceInfo(resource);
                bool useSecondWhereClause = false;
                // ServerSettings.ResourceSkillUsage picks one of three queries. All three
                // left-join LIVE_ACTIVITY_RESOURCE on job, embedded process count, node and sub
                // node using the ODBC {oj ...} escape. All three require the resource to be in the
                // list, SECURITY to be at least the resource's level, and the resource row's
                // STATUS not to be Delegated. Because these WHERE tests read
                // LIVE_ACTIVITY_RESOURCE columns, an activity with no matching resource row yields
                // NULLs, fails them and is dropped despite the outer join.
                if (ServerSettings.ResourceSkillUsage == SkillUsage.WorkType)
                {
                    // WorkType: RES_PROCESS_SKILL_LEVEL is joined by the comma and constrained in
                    // WHERE to the activity's DATA_PROCESS_ID. The activity's SKILL must be at
                    // least that row's SKILL_LEVEL.
                    sqlStatement = "SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES FROM {oj LIVE_ACTIVITY LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID}, RES_PROCESS_SKILL_LEVEL ";
                    sqlStatement += string.Format(CultureInfo.InvariantCulture, "WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus AND ((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN {0} AND LIVE_ACTIVITY.SKILL >= RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL AND RES_PROCESS_SKILL_LEVEL.PROCESS_ID = LIVE_ACTIVITY.DATA_PROCESS_ID AND SECURITY >= @SecurityLevel AND LIVE_ACTIVITY_RESOURCE.STATUS <> @ResourceStatus))", resources);
                }
                else if (ServerSettings.ResourceSkillUsage == SkillUsage.Runtime)
                {
                    // Runtime: there is no skill comparison, so only resource membership, security
                    // and delegation decide.
                    sqlStatement = "SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES FROM {oj LIVE_ACTIVITY LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND  LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID} ";
                    sqlStatement += string.Format(CultureInfo.InvariantCulture, " WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus AND ((RESOURCE_ID IN {0} AND SECURITY >= @SecurityLevel AND LIVE_ACTIVITY_RESOURCE.STATUS <> @ResourceStatus))", resources);
                }
                else
                {
                    // Any other setting compares SKILL with the resource's own bounds as SKILL >=
                    // @MaxSkillLevel AND SKILL <= @MinSkillLevel, so the bound named Max is the
                    // numerically lower one. With SkillLevelMax 1 and SkillLevelMin 5, skills 1
                    // through 5 pass; if Max were greater than Min, no row could match.
                    sqlStatement = "SELECT DISTINCT LIVE_ACTIVITY.JOB_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.USE_ADV_WORKFLOW_RULES FROM {oj LIVE_ACTIVITY LEFT OUTER JOIN LIVE_ACTIVITY_RESOURCE ON LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID AND LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID} ";
                    sqlStatement += string.Format(CultureInfo.InvariantCulture, "WHERE LIVE_ACTIVITY.JOB_ID = @JobId AND ACTIVITY_STATUS = @ActivityStatus AND ((RESOURCE_ID IN {0} AND SKILL >= @MaxSkillLevel AND SKILL <= @MinSkillLevel AND SECURITY >= @SecurityLevel AND LIVE_ACTIVITY_RESOURCE.STATUS <> @ResourceStatus))", resources);
                    // Records that this query references the two skill parameters, so they are
                    // bound below only for this branch.
                    useSecondWhereClause = true;
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);
                bool isUniqueIdCalculated = true;
                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@ActivityStatus", System.Data.DbType.Int16, Convert.ToInt16(status, CultureInfo.InvariantCulture));

                if (useSecondWhereClause == true)
                {
                    dbAccessor.AddInParameter(dbCommand, "@MaxSkillLevel", System.Data.DbType.Int32, Convert.ToInt32(resourceInfo.SkillLevelMax, CultureInfo.InvariantCulture));
                    dbAccessor.AddInParameter(dbCommand, "@MinSkillLevel", System.Data.DbType.Int32, Convert.ToInt32(resourceInfo.SkillLevelMin, CultureInfo.InvariantCulture));
                }

                dbAccessor.AddInParameter(dbCommand, "@SecurityLevel", System.Data.DbType.Int16, Convert.ToInt16(resourceInfo.SecurityLevel, CultureInfo.InvariantCulture));
                // Rows whose LIVE_ACTIVITY_RESOURCE.STATUS equals the numeric value of
                // ResourceStatus.Delegated are excluded by the <> test.
                dbAccessor.AddInParameter(dbCommand, "@ResourceStatus", System.Data.DbType.Int16, Convert.ToInt16(ResourceStatus.Delegated, CultureInfo.InvariantCulture));

                // Receives true and the unbracketed resource list, where
                // GetActivitiesForJobWithStatusMinInfo passes false and an empty string; results
                // are added to the collection passed in.
                ReadUniqueIDsOfActivities(dbAccessor, dbCommand, isUniqueIdCalculated, originalResources, jobActivityIdentityCollection);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, dbEx);
            }

            return jobActivityIdentityCollection;
        }

        /// <summary>
        /// This method is used to get all the activities for the user with the specified status
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        /// <param name="status">live activity status</param>
        /// <returns>JobActivityIdentityCollection</returns>
        public JobActivityIdentityCollection GetAllActivitiesWithStatusForUser(ResourceIdentity resourceIdentity, LiveActivityStatus status)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

            JobActivityIdentityCollection jobActivityIdentityList = new JobActivityIdentityCollection();

            try
            {
                // Uses the ReadActivitiesWithStatus overload that takes a resource, a status and
                // an int rather than a prepared command. No accessor or SQL is built in this
                // method, and int.MaxValue is passed as the third argument.
                jobActivityIdentityList = this.ReadActivitiesWithStatus(resourceIdentity, status, int.MaxValue);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, dbEx);
            }

            return jobActivityIdentityList;
        }

        /// <summary>
        /// This method is used to get all the activities for the job
        /// </summary>
        /// <param name="jobIdentity">job identity</param>
        /// <returns>LiveActivityCollection</returns>
        public LiveActivityCollection GetAllActivitiesInJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Unlike the other queries, the job id is written into the SQL text by
                // dbAccessor.FormatGuid instead of being bound as a parameter. ReadActivitiesInJob
                // receives only this string, so it must execute the query itself. There is no
                // status, sub-node or job-linking filter, so every row of this job is read. The
                // list adds DELEGATED, DATA_PROCESS_ID and SAVED_ACTIVITY and orders PROCESS_NAME,
                // USE_ADV_WORKFLOW_RULES and SUB_NODE_ID differently from the other column lists.
                string sqlStatement = string.Format(CultureInfo.InvariantCulture,
                    "SELECT JOB_ID , PROCESS_ID , NODE_ID , DUE_DATE , PRIORITY ,\tEMBEDDED_PROCESS_COUNT , VERSION  ,\tNODE_NAME  , HELP_TEXT , ACTIVITY_STATUS, TAKEN_TIME, OFFERED_TIME, PERFORMING_RESOURCE_ID, SKILL, SECURITY, OFFERED_RESOURCE_ID, EXPECTED_DURATION_IN_SECONDS, TYPE, MONITORING_DUE_DATE ,\tLIBRARY, PROCESS_NAME, USE_ADV_WORKFLOW_RULES, SUB_NODE_ID, DELEGATED, SPP_ID, DATA_PROCESS_ID, SAVED_ACTIVITY FROM LIVE_ACTIVITY  WHERE JOB_ID = {0} "
                    , dbAccessor.FormatGuid(jobIdentity.Id));
                liveActivityCollection = this.ReadActivitiesInJob(sqlStatement);
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, dbEx);
            }

            return liveActivityCollection;
        }

        /// <summary>
        /// Returns list of JobSummaryInfo for Pending activities of the job.<see cref="JobSummaryInfo" />
        /// </summary>
        /// <param name="jobIdentity">Job Identity</param>
        /// <param name="activityTypeFilters">The Activity Type Filters</param>
        /// <returns> The Job activities</returns>
        public JobActivitySummaryCollection GetPendingActivitiesForJob(JobIdentity jobIdentity, ActivityTypeFilters activityTypeFilters)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobId", jobIdentity.Id);

            JobActivitySummaryCollection jobActivitiesList = new JobActivitySummaryCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                WorkQueueSqlGenerator workQueueSqlGenerator = new WorkQueueSqlGenerator(dbAccessor);

                // Prepare the filtering for activity Type
                string activityTypeFilterStatement = workQueueSqlGenerator.CreateActivityTypeFilters(activityTypeFilters, false, false, NodeType.None, false, 0);

                // Pending means status New or Saved. The activity-type filter text is appended
                // directly after the @JobId test, so whatever CreateActivityTypeFilters returns
                // becomes part of the WHERE clause and must fit there; an empty string leaves only
                // the status and job tests. The column order here fixes the ordinals 0 to 11 read
                // below.
                string sqlStatement = "SELECT LIVE_ACTIVITY.NODE_NAME,\r\n"
                    + "                                      LIVE_ACTIVITY.HELP_TEXT,\r\n"
                    + "                                      LIVE_ACTIVITY.DUE_DATE,\r\n"
                    + "                                      LIVE_ACTIVITY.PRIORITY,\r\n"
                    + "                                      LIVE_ACTIVITY.NODE_ID,\r\n"
                    + "                                      LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT,\r\n"
                    + "                                      LIVE_ACTIVITY.PROCESS_ID,\r\n"
                    + "                                      LIVE_ACTIVITY.VERSION,\r\n"
                    + "                                      LIVE_ACTIVITY.PROCESS_NAME,\r\n"
                    + "                                      LIVE_ACTIVITY.ASSOCIATED_FILE,\r\n"
                    + "                                      LIVE_ACTIVITY.TYPE,\r\n"
                    + "                                      LIVE_ACTIVITY.PENDING_TIME\r\n"
                    + "                             FROM LIVE_ACTIVITY\r\n"
                    + "                             WHERE (ACTIVITY_STATUS = @PendingActivity OR ACTIVITY_STATUS = @SavedActivity) \r\n"
                    + "                                      AND JOB_ID = @JobId " + activityTypeFilterStatement;

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlStatement);

                dbAccessor.AddInParameter(dbCommand, "@JobId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@PendingActivity", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.New, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@SavedActivity", System.Data.DbType.Int16, Convert.ToInt16(LiveActivityStatus.Saved, CultureInfo.InvariantCulture));

                // The using block disposes the reader both on normal exit and on any exception
                // thrown while mapping rows.
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        JobActivitySummary jobActivity = new JobActivitySummary();
                        // Columns are read by ordinal in SELECT order, so adding or moving a
                        // column means renumbering every read below. Convert.ToString returns an
                        // empty string for null or DBNull, so Trim does not fail on a missing text
                        // value.
                        jobActivity.NodeName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        jobActivity.HelpText = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        jobActivity.DueDate = Convert.ToDateTime(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobActivity.Priority = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobActivity.NodeId = Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobActivity.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // PROCESS_ID is cast directly to byte[] and turned back into the string id
                        // form by BinaryConverter, so the column value must be binary for the cast
                        // to succeed.
                        jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));
                        jobActivity.Version = Convert.ToDouble(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        jobActivity.ProcessName = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        jobActivity.AssociatedFile = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        // TYPE is read as an int and cast to LiveActivityType. ActivityType is
                        // derived from this value, so this assignment must come before the
                        // ActivityType one.
                        jobActivity.LiveActivityType = (LiveActivityType)Convert.ToInt32(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        jobActivity.PendingTime = (Convert.ToDateTime(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture));
                        jobActivity.ActivityType = Enums.GetActivityTypeFromLiveActivityType(jobActivity.LiveActivityType);
                        // JobId comes from the argument rather than from the row, since the query
                        // filters on that single job.
                        jobActivity.JobId = jobIdentity.Id;
                        // Called for each row while the reader is still open, with the partly
                        // filled summary and before it is added. Any resource details it sets
                        // therefore land on the same object that ends up in the list.
                        GetResourceDetailsForPendingActivity(jobIdentity, jobActivity);
                        jobActivitiesList.Add(jobActivity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseExceptionFromWorkQueueRepository, dbEx);
            }

            return jobActivitiesList;
        }
    }
}
