/*
 * Reads live-activity data from the main SQL Server database and maps the rows into model objects
 * for the activity repository. Each public method creates its own DatabaseAccessor on
 * MainDBConnectionString and builds a SQL command. It binds job or resource ids that
 * BinaryConverter turns from strings into bytes, then walks a DatabaseReader by column ordinal to
 * fill LiveActivity, JobEscalation or JobActivitySummary objects. A DbException raised inside a
 * method's try block is rethrown as a system exception with ErrorCode.DBExceptionOfType, and other
 * exceptions pass through unchanged. Some methods also call helpers defined elsewhere in the
 * class, such as GetLiveUsableResources, ConstructActivityStatuses, GetAutomaticQuerySelect and
 * the pool id lookups.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.CustomException;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        #region Public Methods

        /// <summary>
        /// Loads the single live activity identified by job id, embedded process count, node id and
        /// sub node id. The getActivityDescription flag chooses between two queries that return the
        /// same first 23 columns; only the second also returns the activity description. If no row
        /// matches, a user exception is thrown, so callers get either a filled LiveActivity or an
        /// exception, never null.
        /// </summary>
        public LiveActivity GetActivityDetails(JobActivityIdentity jobActivityIdentity, bool getActivityDescription)
        {
            // These checks run before any database work: a null identity, an empty job id, or a
            // negative node id or embedded process count is rejected here.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobActivityIdentity.JobId);
            ArgumentValidator.ValidateNumberForNegative("NodeId", jobActivityIdentity.NodeId);
            ArgumentValidator.ValidateNumberForNegative("EmbeddedProcessCount", jobActivityIdentity.EmbeddedProcessCount);
            LiveActivity liveActivity;
            try
            {
                // A new accessor is created on every call, so no connection or command state is
                // shared between this method and the others.
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery;
                if (!getActivityDescription)
                {
                    // The mapping below reads columns by ordinal 0 to 22, so the column order in
                    // this query and in the joined query must stay identical; adding or moving a
                    // column means changing both queries and the reader code.
                    sqlQuery = @"SELECT PRIORITY, ACTIVITY_STATUS,
							DUE_DATE,
							TAKEN_TIME, 
							PERFORMING_RESOURCE_ID, 
							LIBRARY,  
							USE_ADV_WORKFLOW_RULES, 
							PROCESS_ID, 
							VERSION, 
							DATA_PROCESS_ID, 
							TYPE, 
							NODE_NAME, 
							HELP_TEXT, 
							ASSOCIATED_FILE, 
							SAVED_ACTIVITY,
                            PROCESS_NAME,
                             DESIGN_TIME_TYPE,
                            SLA_STATUS2_DATE, 
                            SLA_STATUS3_DATE, 
                            SLA_STATUS4_DATE, 
                            SLA_STATUS5_DATE,
                            EXPECTED_DURATION_IN_SECONDS,
                            PENDING_TIME 
							FROM LIVE_ACTIVITY WHERE 
							JOB_ID = @JobId AND 
							EMBEDDED_PROCESS_COUNT = @EPC AND 
							NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId";
                }
                else
                {
                    // Same 23 columns with the LA alias, plus ACT.DESCRIPTION as column 23. The
                    // LEFT OUTER JOIN on process id, version and node id keeps a live activity
                    // even when no matching ACTIVITY row exists; in that case column 23 is null
                    // and the description is skipped below.
                    sqlQuery = @"SELECT 
                                LA.PRIORITY, 
                                LA.ACTIVITY_STATUS,
							    LA.DUE_DATE,
							    LA.TAKEN_TIME, 
							    LA.PERFORMING_RESOURCE_ID, 
							    LA.LIBRARY,  
							    LA.USE_ADV_WORKFLOW_RULES, 
							    LA.PROCESS_ID, 
							    LA.VERSION, 
							    LA.DATA_PROCESS_ID, 
							    LA.TYPE, 
							    LA.NODE_NAME, 
							    LA.HELP_TEXT, 
							    LA.ASSOCIATED_FILE, 
							    LA.SAVED_ACTIVITY,
                                LA.PROCESS_NAME,
                                LA.DESIGN_TIME_TYPE,
                                LA.SLA_STATUS2_DATE, 
                                LA.SLA_STATUS3_DATE, 
                                LA.SLA_STATUS4_DATE, 
                                LA.SLA_STATUS5_DATE,
                                LA.EXPECTED_DURATION_IN_SECONDS,
                                LA.PENDING_TIME,
							    ACT.DESCRIPTION
							FROM LIVE_ACTIVITY LA
							 LEFT OUTER JOIN ACTIVITY ACT on ACT.PROCESS_ID = LA.PROCESS_ID AND ACT.VERSION = LA.VERSION AND ACT.NODE_ID = LA.NODE_ID
                            WHERE 
							    LA.JOB_ID = @JobId AND 
							    LA.EMBEDDED_PROCESS_COUNT = @EPC AND 
							    LA.NODE_ID = @NodeId AND LA.SUB_NODE_ID = @SubNodeId";
                }

                DatabaseCommand selectCommand = mainDBAccessor.GetSqlStringCommand(sqlQuery);
                // The job id string is turned into bytes to match the binary JOB_ID column. The
                // numeric parts are narrowed to Int16, so a value above 32767 makes
                // Convert.ToInt16 throw OverflowException, which the DbException catch below does
                // not handle.
                mainDBAccessor.AddInParameter(selectCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                mainDBAccessor.AddInParameter(selectCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                mainDBAccessor.AddInParameter(selectCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                mainDBAccessor.AddInParameter(selectCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.SubNodeId, CultureInfo.InvariantCulture));

                using (DatabaseReader reader = mainDBAccessor.ExecuteReader(selectCommand))
                {
                    // Only the first row is read; any further rows matching the same four keys are
                    // ignored.
                    if (reader.Read())
                    {
                        liveActivity = new LiveActivity();
                        // In this method, only NodeId is copied from the requested identity into
                        // the result's Identity here, and NodeName is copied below; the other
                        // identity parts are not set by this method.
                        liveActivity.Identity.NodeId = jobActivityIdentity.NodeId;
                        liveActivity.Priority = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The stored number is cast straight to the enum, so a value with no named
                        // member still passes through as that number.
                        liveActivity.ActivityStatus = (LiveActivityStatus)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        liveActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // Columns 3, 4, 9 and 22 are read only when they are not null; when they
                        // are null, the matching properties keep whatever a new LiveActivity
                        // holds.
                        if (!reader.IsDBNull(3))
                        {
                            liveActivity.TakenTime = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            // BinaryConverter.ConvertByteToString turns the binary id back into
                            // string form, the reverse of the conversion used when binding
                            // parameters.
                            liveActivity.PerformingResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }

                        liveActivity.Library = Convert.ToBoolean(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        liveActivity.UseAdvancedWorkflowRules = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        liveActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        liveActivity.Version = Convert.ToDouble(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(9))
                        {
                            liveActivity.DataProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(9));
                        }

                        liveActivity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        liveActivity.NodeName = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                        // The trimmed node name is also copied into Identity, so the identity
                        // carries the same name as the activity.
                        liveActivity.Identity.NodeName = liveActivity.NodeName;
                        liveActivity.HelpText = Convert.ToString(reader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim();
                        liveActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(13), CultureInfo.InvariantCulture).Trim();
                        liveActivity.SavedVariables = Convert.ToString(reader.GetColumnValue(14), CultureInfo.InvariantCulture).Trim();
                        liveActivity.ProcessName = Convert.ToString(reader.GetColumnValue(15), CultureInfo.InvariantCulture).Trim();
                        liveActivity.DesignTimeType = Convert.ToInt16(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        // The four SLA dates read from columns 17 to 20 are the only inputs to the
                        // SLA status calculation below.
                        liveActivity.SlaStatus2Date = Convert.ToDateTime(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        liveActivity.SlaStatus3Date = Convert.ToDateTime(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        liveActivity.SlaStatus4Date = Convert.ToDateTime(reader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        liveActivity.SlaStatus5Date = Convert.ToDateTime(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                        liveActivity.ExpectedDurationInSeconds = Convert.ToInt32(reader.GetColumnValue(21), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(22))
                        {
                            liveActivity.PendingTime = Convert.ToDateTime(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
                        }

                        // Column 23 exists only in the joined query, so the flag check keeps the
                        // reader from asking for it when the plain query ran; the null check
                        // covers a live activity with no matching ACTIVITY row.
                        if (getActivityDescription && !reader.IsDBNull(23))
                        {
                            liveActivity.Description = Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture);
                        }

                        // The SLA status is computed from the four dates against the current time,
                        // so the same stored row can give a different ActivitySLAStatus depending
                        // on when this method is called.
                        SLASqlGenerator slaSqlGenerator = new SLASqlGenerator();
                        liveActivity.ActivitySLAStatus = slaSqlGenerator.GetSLAStatusBasedOnCurrentTime(liveActivity.SlaStatus2Date, liveActivity.SlaStatus3Date, liveActivity.SlaStatus4Date, liveActivity.SlaStatus5Date);

                        ResourceIdentityCollection collection = new ResourceIdentityCollection();

                        // GetLiveUsableResources fills the collection passed to it, using the
                        // caller's identity and the two flags as given. It runs inside the
                        // reader's using block, so this reader is still open during that call.
                        GetLiveUsableResources(jobActivityIdentity, collection, false, true);
                        liveActivity.UsableResources = collection;
                    }
                    else
                    {
                        // Reached when the query returns no row; the catch below handles only
                        // DbException.
                        throw ExceptionHandler.CreateUserException(ErrorCode.JobActivityIdentityNotFoundWhileAccessingLiveActivity, null);
                    }
                }
            }
            catch (DbException excep)
            {
                // The original DbException is passed along when the system exception is created,
                // so the database error stays available to whoever handles the new exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBExceptionOfType, excep);
            }

            // liveActivity is always assigned here, because every path that does not set it ends
            // in a throw.
            return liveActivity;
        }

        /// <summary>
        /// Returns every escalation row stored for one job in LIVE_ACTIVITY_ESCALATIONS, one
        /// JobEscalation per row; a job with no rows yields an empty collection rather than an
        /// exception.
        /// </summary>
        public JobEscalationCollection GetAllActivityEscalationsForJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Only null is rejected for the id here, unlike the methods that also check for an
            // empty string.
            ArgumentValidator.ValidateForNotNull("jobId", jobIdentity.Id);

            JobEscalationCollection jobEscalationCollection = new JobEscalationCollection();
            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"SELECT JOB_ID, NODE_ID, EMBEDDED_PROCESS_COUNT, LIVE_NODE_ESCALATION_ID, MONITORING_DUE_DATE, EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM LIVE_ACTIVITY_ESCALATIONS WHERE JOB_ID = @JobId";
                DatabaseCommand selectCommand = mainDBAccessor.GetSqlStringCommand(sqlQuery);
                mainDBAccessor.AddInParameter(selectCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader reader = mainDBAccessor.ExecuteReader(selectCommand))
                {
                    while (reader.Read())
                    {
                        JobEscalation jobEscalation = new JobEscalation();
                        // The job id is read back from each row and not copied from the argument,
                        // so the escalation's identity reflects what the database stored.
                        jobEscalation.JobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(0)));
                        jobEscalation.JobActivityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobEscalation.JobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobEscalation.LiveNodeEscalationId = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobEscalation.MonitoringDueDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // EXCEPTION_MAP_ID is optional; when it is null, ExceptionMap.Id keeps its
                        // default.
                        if (!reader.IsDBNull(5))
                        {
                            jobEscalation.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(5)));
                        }

                        // The alert task text is trimmed before it is stored on the escalation.
                        jobEscalation.AlertTaskData = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        jobEscalationCollection.Add(jobEscalation);
                    }
                }
            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBExceptionOfType, excep);
            }

            return jobEscalationCollection;
        }

        /// <summary>
        /// Retrieves all live activities with the given status
        /// </summary> 
        /// <returns></returns>
        public JobActivitySummaryCollection RetrieveActivitiesOfStatusWithResourceIds(LiveActivityStatus status)
        {
            // Builds one JobActivitySummary per live activity whose status is in the set derived
            // from status and that has a matching AW_RESOURCE row; with no matches the collection
            // is empty.
            JobActivitySummaryCollection jobActivities = new JobActivitySummaryCollection();

            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The status list text comes from ConstructActivityStatuses and is spliced
                // directly into the IN (...) clause, so the query's filter is exactly what that
                // helper returns for the numeric status.
                string statusClause = ConstructActivityStatuses((short)status);

				// The comma join with the PERFORMING_RESOURCE_ID = RESOURCE_ID condition works as
				// an inner join: activities with no performing resource, or whose resource has no
				// AW_RESOURCE row, are left out. The NOLOCK hints read without shared locks, so
				// rows that are still being changed may be returned.
				string query = @"SELECT NODE_NAME, HELP_TEXT, DUE_DATE, PRIORITY, 
							 LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, 
							 LIVE_ACTIVITY.JOB_ID, PROCESS_ID, VERSION, 
							 PROCESS_NAME, RESOURCE_NAME, ASSOCIATED_FILE, 
							 LIVE_ACTIVITY.PERFORMING_RESOURCE_ID, LIVE_ACTIVITY.DATA_PROCESS_ID FROM LIVE_ACTIVITY WITH (NOLOCK), 
							 AW_RESOURCE WITH (NOLOCK) WHERE ACTIVITY_STATUS IN (" + statusClause + ")  AND LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ";

				// No parameters are bound here; everything the query needs is already in its text.
				DatabaseCommand selectCommand = mainDBAccessor.GetSqlStringCommand(query);
				using (DatabaseReader reader = mainDBAccessor.ExecuteReader(selectCommand))
                {
                    while (reader.Read())
                    {
                        JobActivitySummary jobActivity = new JobActivitySummary();
                        jobActivity.NodeName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // HELP_TEXT is stored as the summary's Description.
                        jobActivity.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        jobActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobActivity.Priority = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        jobActivity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        jobActivity.Version = Convert.ToDouble(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        jobActivity.ProcessName = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();

                        // Resource name, resource id and data process id are each read only when
                        // not null; when null, the summary's properties keep their defaults.
                        if (!reader.IsDBNull(10))
                        {
                            jobActivity.ResourceName = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }

                        jobActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();

                        if (!reader.IsDBNull(12))
                        {
                            jobActivity.ResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                        }

                        if (!reader.IsDBNull(13))
                        {
                            jobActivity.DataProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(13));
                        }

                        jobActivities.Add(jobActivity);
                    }
                }

            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBExceptionOfType, excep);
            }

            return jobActivities;
        }

        /// <summary>
        /// Gets all the taken activities of a resource
        /// </summary>
        /// <returns></returns>
        public JobActivitySummaryCollection RetrieveAllTakenActivitiesForResource(string resourceId)
        {
            // A null or empty resource id is rejected before the query is built.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            JobActivitySummaryCollection jobActivities = new JobActivitySummaryCollection();

            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Unlike the status method above, the status filter here is fixed in the query
                // text, and the resource is bound as the @RESOURCE_ID parameter. The same inner
                // join and NOLOCK reads apply.
                string query = @" SELECT NODE_NAME, 
                                DUE_DATE, 
                                PRIORITY, 
                                LIVE_ACTIVITY.NODE_ID, 
                                LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, 		
                                LIVE_ACTIVITY.JOB_ID, 
                                PROCESS_ID, 
                                VERSION, 							 
                                PROCESS_NAME, 
                                RESOURCE_NAME, 
                                ASSOCIATED_FILE, 							 
                                LIVE_ACTIVITY.PERFORMING_RESOURCE_ID
                              FROM LIVE_ACTIVITY WITH (NOLOCK), 							 
                                AW_RESOURCE WITH (NOLOCK) 
                          WHERE ACTIVITY_STATUS IN (1, 5) 							
                          AND   LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                          AND	LIVE_ACTIVITY.PERFORMING_RESOURCE_ID = @RESOURCE_ID";

                DatabaseCommand selectCommand = mainDBAccessor.GetSqlStringCommand(query);
                // The resource id string is turned into bytes to compare against the binary
                // PERFORMING_RESOURCE_ID column.
                mainDBAccessor.AddInParameter(selectCommand, "@RESOURCE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader reader = mainDBAccessor.ExecuteReader(selectCommand))
                {
                    while (reader.Read())
                    {
                        JobActivitySummary jobActivity = new JobActivitySummary();
                        jobActivity.NodeName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        jobActivity.DueDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobActivity.Priority = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobActivity.NodeId = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobActivity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        jobActivity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        jobActivity.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        jobActivity.Version = Convert.ToDouble(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        // Here null text and id columns are replaced with string.Empty. That way
                        // ProcessName, ResourceName, AssociatedFile and ResourceId always hold a
                        // string in the summaries this method returns.
                        if (!reader.IsDBNull(8))
                        {
                            jobActivity.ProcessName = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            jobActivity.ProcessName = string.Empty;
                        }

                        if (!reader.IsDBNull(9))
                        {
                            jobActivity.ResourceName = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            jobActivity.ResourceName = string.Empty;
                        }

                        if (!reader.IsDBNull(10))
                        {
                            jobActivity.AssociatedFile = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            jobActivity.AssociatedFile = string.Empty;
                        }

                        if (!reader.IsDBNull(11))
                        {
                            jobActivity.ResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                        }
                        else
                        {
                            jobActivity.ResourceId = string.Empty;
                        }

                        jobActivities.Add(jobActivity);
                    }
                }

                // Returning inside the try has the same result as returning after it, since the
                // catch always throws.
                return jobActivities;

            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBExceptionOfType, excep);
            }
        }

        #region GetActiveActivitiesOfTypeDetailsForJob
        /// <summary>
        /// GetActiveActivitiesOfTypeDetailsForJob
        /// </summary>
        public LiveActivityCollection GetActiveActivitiesOfTypeDetailsForJob(JobIdentity jobIdentity, RuntimeActivityType activityType)
        {
            // Returns the active and pending-completion live activities of one job that also meet
            // the condition built for activityType, each carrying its machine name and pool id.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            LiveActivityCollection liveActivityCollection = new LiveActivityCollection();
            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // GetAutomaticQuerySelect turns activityType into a SQL condition that is appended
                // after AND, so it must return a complete boolean expression for the query to be
                // valid.
                string statusClause = GetAutomaticQuerySelect(activityType);

                // DISTINCT collapses rows that share embedded process count, node id, type and
                // machine name. The join to MACHINE_NAMES leaves out activities whose MACHINE_ID
                // has no row there.
                string query = "SELECT DISTINCT LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT, LIVE_ACTIVITY.NODE_ID, LIVE_ACTIVITY.TYPE, "
                + "MACHINE_NAMES.MACHINE_NAME FROM LIVE_ACTIVITY, MACHINE_NAMES WHERE LIVE_ACTIVITY.MACHINE_ID "
                + "= MACHINE_NAMES.MACHINE_ID AND LIVE_ACTIVITY.JOB_ID = @JobId AND (LIVE_ACTIVITY.ACTIVITY_STATUS = @ActiveStatus "
                + "OR LIVE_ACTIVITY.ACTIVITY_STATUS = @ActivePendingCompletion) AND " + statusClause;

                DatabaseCommand selectCommand = mainDBAccessor.GetSqlStringCommand(query);
                mainDBAccessor.AddInParameter(selectCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // The two allowed statuses are bound as Int16 values taken from the
                // LiveActivityStatus members.
                mainDBAccessor.AddInParameter(selectCommand, "@ActiveStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Active, CultureInfo.InvariantCulture));
                mainDBAccessor.AddInParameter(selectCommand, "@ActivePendingCompletion", DbType.Int16, Convert.ToInt16(LiveActivityStatus.ActiveActivityPendingCompletion, CultureInfo.InvariantCulture));

                using (DatabaseReader reader = mainDBAccessor.ExecuteReader(selectCommand))
                {
                    while (reader.Read())
                    {
                        LiveActivity activity = new LiveActivity();
                        // JobId is not selected, so it is copied from the argument into each
                        // activity's identity.
                        activity.Identity.JobId = jobIdentity.Id;
                        activity.Identity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        activity.Identity.NodeId = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        activity.ActivityType = (LiveActivityType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The machine name is not trimmed, unlike the text columns in the other
                        // methods.
                        activity.MachineName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        liveActivityCollection.Add(activity);
                    }
                }

                // Pool ids are looked up only after the reader is disposed, with one extra lookup
                // per activity. The pool-based types use GetSTActivityPoolId with job id, embedded
                // process count and node id; every other type uses GetLiveActivityPoolId with the
                // whole identity.
                foreach (LiveActivity liveActivity in liveActivityCollection)
                {
                    if (liveActivity.ActivityType == LiveActivityType.AutomaticPoolBased ||
                        liveActivity.ActivityType == LiveActivityType.WorkPoolBased)
                    {
                        liveActivity.PoolId = GetSTActivityPoolId(liveActivity.Identity.JobId, liveActivity.Identity.EmbeddedProcessCount, liveActivity.Identity.NodeId);
                    }
                    else
                    {
                        liveActivity.PoolId = GetLiveActivityPoolId(liveActivity.Identity);
                    }
                }
            }
            catch (DbException excep)
            {
                // This catch also covers DbExceptions raised by the pool id lookups, because they
                // run inside the same try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBExceptionOfType, excep);
            }

            return liveActivityCollection;
        }
        #endregion
        #endregion
    }
}
