/*
 * Moves rows of the LIVE_ACTIVITY table between statuses, one activity, one job or one resource at
 * a time. Each method validates its input, builds its own DatabaseAccessor from
 * MainDBConnectionString, binds typed parameters and runs SQL. Each method turns any DbException
 * into a SQLDBERROR system exception. Most updates copy the row's current ACTIVITY_STATUS into
 * PREVIOUS_STATUS in the same statement and stamp MACHINE_ID with GlobalSettings.MachineId.
 * UpdateActivitiesOfJob first reads the job's rows and then hands the update to
 * InternalChangeStatusOfActivitiesInJob. Some methods treat zero matched rows as an error, while
 * others return the count or discard it.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    // StyleCop Rule Exceptions:
#pragma warning disable 1591

    using DalsaTix.Common.ErrorHandling;

    public partial class ActivityCommonRepository : BaseRepository, IActivityRepository
    {
        /// <summary>
        /// Puts every activity that this resource holds in TimedOut status back to Pending.
        /// PREVIOUS_STATUS records TimedOut and MACHINE_ID records this machine. If no row matches,
        /// nothing happens and no error is raised, because the affected-row count is discarded.
        /// </summary>
        public void ReleaseActiveActivitiesForResource(ResourceIdentity resourceIdentity)
        {
            // Validation runs before the try block, and the catch below only handles DbException,
            // so validation failures reach the caller unchanged.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            try
            {
                // The machine id is read once per call and written to MACHINE_ID on every row the
                // statement touches.
                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // SQL Server evaluates every right-hand side in SET against the row's values from
                // before the update. PREVIOUS_STATUS therefore receives the old ACTIVITY_STATUS,
                // which here is TimedOut, even though ACTIVITY_STATUS is reassigned in the same
                // statement.
                const string CommandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                    "ACTIVITY_STATUS = @ActivityStatus, MACHINE_ID = @MachineId " +
                                    "WHERE PERFORMING_RESOURCE_ID = @ResourceId AND ACTIVITY_STATUS = @Status";
                DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(CommandText);
                // Status enums are sent as their underlying numeric value through Convert.ToInt16
                // to match the Int16 parameter type. A value outside the short range would throw
                // OverflowException before any SQL runs.
                tmgrAccessor.AddInParameter(tmgrCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.Pending, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                // Identity strings are converted by BinaryConverter because the id columns are
                // bound as DbType.Binary. This applies to the job ids in every method below as
                // well.
                tmgrAccessor.AddInParameter(tmgrCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                tmgrAccessor.AddInParameter(tmgrCommand, "@Status", DbType.Int16, Convert.ToInt16(LiveActivityStatus.TimedOut, CultureInfo.InvariantCulture));
                tmgrAccessor.ExecuteNonQuery(tmgrCommand);
            }
            catch (System.Data.Common.DbException dbex)
            {
                // Only database failures are wrapped. The original DbException is passed along so
                // its details survive.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Decides the job's next status from history. If any of the job's activities has
        /// PREVIOUS_STATUS TimedOut, every activity in the job is moved to Pending. Otherwise they
        /// are moved to Unknown. The method returns whatever collection
        /// InternalChangeStatusOfActivitiesInJob produces for that status.
        /// </summary>
        public LiveActivityCollection UpdateActivitiesOfJob(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

            LiveActivityCollection collection = null;
            try
            {
                  _ = GlobalSettings.MachineId;
                  DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                  // Only the existence of a matching row matters. The selected column value is
                  // never read.
                  const string CommandText = "SELECT PREVIOUS_STATUS FROM LIVE_ACTIVITY WHERE JOB_ID = @JobId AND PREVIOUS_STATUS= @ActivityStatus";

                  DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(CommandText);
                  tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                  tmgrAccessor.AddInParameter(tmgrCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.TimedOut, CultureInfo.InvariantCulture));
                  bool timedOutActivityFound = false;
                  // The using block closes the reader before the second database call starts, so
                  // the read and the update never overlap on open readers.
                  using (DatabaseReader reader = tmgrAccessor.ExecuteReader(tmgrCommand))
                  {
                      // A single Read is enough. One matching row and ten matching rows lead to
                      // the same branch.
                      if (reader.Read())
                      {
                          timedOutActivityFound = true;
                      }
                  }

                  if (timedOutActivityFound)
                  {
                      collection = this.InternalChangeStatusOfActivitiesInJob(jobIdentity, LiveActivityStatus.Pending);
                  }
                  else
                  {
                      collection = this.InternalChangeStatusOfActivitiesInJob(jobIdentity, LiveActivityStatus.Unknown);
                  }

                // The delegated update runs inside this try, so a DbException from
                // InternalChangeStatusOfActivitiesInJob is also wrapped as SQLDBERROR.
                return collection;
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Changes one top-level activity, which is the row with SUB_NODE_ID 0, addressed by job
        /// id, embedded process count and node id. It throws NOMATCHFOUND when the UPDATE touches
        /// no row.
        /// </summary>
        public void ChangeStatusFromTo(string jobId, short embeddedProcessCount, short nodeId, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
        {
            try
            {
                // An empty job id or a negative count or node id is rejected before any database
                // work. Zero is accepted for both numbers.
                if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0 || nodeId < 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALIDARG, null);
                }

                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = string.Empty;
                int rowsAffected = 0;
                // When the target is Taken, ACTIVITY_STATUS is assigned to itself, so the status
                // value does not change. The current status is copied into PREVIOUS_STATUS and the
                // machine is stamped. originalStatus is ignored, so the row matches whatever its
                // status is.
                if (newStatus == LiveActivityStatus.Taken)
                {
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                        "ACTIVITY_STATUS = ACTIVITY_STATUS, MACHINE_ID = @MachineId " +
                                        "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND SUB_NODE_ID = 0";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));

                    rowsAffected = tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }
                else
                {
                    // Every other target is a conditional update that only fires while the row
                    // still holds originalStatus. If another caller changed the status first, zero
                    // rows are affected and the check below reports NOMATCHFOUND.
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                        "ACTIVITY_STATUS = @NewStatus, MACHINE_ID = @MachineId " +
                                        "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId " +
                                        "AND ACTIVITY_STATUS = @OriginalStatus AND SUB_NODE_ID = 0";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@OriginalStatus", DbType.Int16, Convert.ToInt16(originalStatus, CultureInfo.InvariantCulture));

                    rowsAffected = tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }

                // A missing activity and a status that no longer equals originalStatus both
                // produce the same NOMATCHFOUND error.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NOMATCHFOUND, null);
                }
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Works the same way as ChangeStatusFromTo, but matches the given subNodeId instead of the
        /// fixed sub node 0. subNodeId is matched exactly as passed. Only jobId,
        /// embeddedProcessCount and nodeId are range-checked.
        /// </summary>
        public void ChangeStatusFromToUsingSubNodeId(string jobId, short embeddedProcessCount, short nodeId, short subNodeId, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
        {
            try
            {
                if (string.IsNullOrEmpty(jobId) || embeddedProcessCount < 0 || nodeId < 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALIDARG, null);
                }

                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = string.Empty;
                int rowsAffected = 0;
                // For Taken, the row matches on its keys alone and keeps its status, as in
                // ChangeStatusFromTo. For any other target, it must still hold originalStatus.
                if (newStatus == LiveActivityStatus.Taken)
                {
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                        "ACTIVITY_STATUS = ACTIVITY_STATUS, MACHINE_ID = @MachineId " +
                                        "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND SUB_NODE_ID = @SubNodeId ";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(subNodeId, CultureInfo.InvariantCulture));
                    rowsAffected = tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }
                else
                {
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                        "ACTIVITY_STATUS = @NewStatus, MACHINE_ID = @MachineId " +
                                        "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId " +
                                        "AND ACTIVITY_STATUS = @OriginalStatus AND SUB_NODE_ID = @SubNodeId ";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@OriginalStatus", DbType.Int16, Convert.ToInt16(originalStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(subNodeId, CultureInfo.InvariantCulture));
                    rowsAffected = tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }

                // Zero affected rows means either no such sub-node activity exists or its status
                // had already moved on.
                if (rowsAffected == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.NOMATCHFOUND, null);
                }
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Thin wrapper that validates the identity and delegates to
        /// InternalChangeStatusOfActivitiesInJob. It wraps DbException and returns that method's
        /// collection.
        /// </summary>
        public LiveActivityCollection ChangeStatusOfActivitiesInJob(JobIdentity jobIdentity, LiveActivityStatus newStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                return this.InternalChangeStatusOfActivitiesInJob(jobIdentity, newStatus);
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Updates every activity of a job at once. It reports nothing when no row matches, because
        /// the affected-row count is discarded in both branches.
        /// </summary>
        public void ChangeStatusOfActivitiesInJobFromTo(JobIdentity jobIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = string.Empty;

                // With Taken as the target, every row of the job is touched whatever its status.
                // Each row's current status is copied into PREVIOUS_STATUS and left in place.
                if (newStatus == LiveActivityStatus.Taken)
                {
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                        "ACTIVITY_STATUS = ACTIVITY_STATUS, MACHINE_ID = @MachineId " +
                                        "WHERE JOB_ID = @JobId";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }
                else
                {
                    // Only rows currently in originalStatus move to newStatus. Rows in other
                    // statuses keep both their status and their PREVIOUS_STATUS.
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                    "ACTIVITY_STATUS = @NewStatus, MACHINE_ID = @MachineId " +
                                    "WHERE JOB_ID = @JobId AND ACTIVITY_STATUS = @OriginalStatus";

                    DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@OriginalStatus", DbType.Int16, Convert.ToInt16(originalStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    tmgrAccessor.ExecuteNonQuery(tmgrCommand);
                }
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Changes the status of activity.
        /// </summary>
        /// <param name="jobActivityIdentity">job activity identity object</param>
        /// <param name="originalStatus">Old Status</param>
        /// <param name="newStatus">New Status</param>
        /// <param name="updateDocsAndPageCount">if true update docs and page count</param>
        public int ChangeStatusOfActivityFromTo(JobActivityIdentity jobActivityIdentity, LiveActivityStatus originalStatus, LiveActivityStatus newStatus, bool updateDocsAndPageCount)
        {
            // Unlike ChangeStatusFromTo, this method returns the affected-row count instead of
            // throwing on zero, so callers must check for zero themselves. The WHERE clause has no
            // SUB_NODE_ID filter, so every sub node of the addressed activity is updated.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            int rowsAffected = 0;

            try
            {
                // These checks sit inside the try block, but they throw a user INVALIDARG error
                // rather than a DbException, so the catch below does not rewrap it.
                if (string.IsNullOrEmpty(jobActivityIdentity.JobId) || jobActivityIdentity.EmbeddedProcessCount < 0 || jobActivityIdentity.NodeId < 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALIDARG, null);
                }

                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string commandText = string.Empty;

                if (newStatus == LiveActivityStatus.Taken)
                {
                    // The {0} placeholder sits after the MACHINE_ID assignment and before WHERE.
                    // That lets the optional count assignments extend the SET list without
                    // breaking the statement.
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                        "ACTIVITY_STATUS = ACTIVITY_STATUS, MACHINE_ID = @MachineId {0} " +
                                        "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";
                }
                else
                {
                    commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                        "ACTIVITY_STATUS = @NewStatus, MACHINE_ID = @MachineId {0} " +
                                       "WHERE JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId AND ACTIVITY_STATUS = @OriginalStatus";
                }

                string documentPageCount = string.Empty;

                if (updateDocsAndPageCount)
                {
                    // The leading comma joins these assignments to the MACHINE_ID assignment. With
                    // true, the statement reads "... MACHINE_ID = @MachineId , DOCUMENT_COUNT =
                    // @DocumentCount, PAGE_COUNT = @PageCount  WHERE ...". With false, the
                    // placeholder becomes empty.
                    documentPageCount = ", DOCUMENT_COUNT = @DocumentCount, PAGE_COUNT = @PageCount ";
                }

                // Both templates contain no braces other than {0}, so string.Format substitutes
                // only the optional count clause.
                commandText = string.Format(CultureInfo.InvariantCulture, commandText, documentPageCount);

                DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);

                tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));

                // The status parameters are bound only when the SQL refers to them, because the
                // Taken template has neither @NewStatus nor @OriginalStatus. The same pairing rule
                // applies to the count parameters below.
                if (newStatus != LiveActivityStatus.Taken)
                {
                    tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                    tmgrAccessor.AddInParameter(tmgrCommand, "@OriginalStatus", DbType.Int16, Convert.ToInt16(originalStatus, CultureInfo.InvariantCulture));
                }

                if (updateDocsAndPageCount)
                {
                    // The counts are bound as Int32, unlike the Int16 key and status parameters.
                    tmgrAccessor.AddInParameter(tmgrCommand, "@DocumentCount", DbType.Int32, jobActivityIdentity.DocumentCount);
                    tmgrAccessor.AddInParameter(tmgrCommand, "@PageCount", DbType.Int32, jobActivityIdentity.PageCount);
                }

                rowsAffected = tmgrAccessor.ExecuteNonQuery(tmgrCommand);
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }

            // A result of zero means no activity matched the keys, or, when the target is not
            // Taken, the activity was no longer in originalStatus.
            return rowsAffected;
        }

        /// <summary>
        /// Puts an activity back into an unassigned state. It sets the new status, clears the
        /// performing resource and taken time, and stamps a fresh pending time. There is no status
        /// or SUB_NODE_ID filter, so all sub nodes of the activity are updated. Zero matched rows
        /// raises ActivityNotFound.
        /// </summary>
        public void UpdateLiveActivityStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobActivityIdentity.JobId);

            try
            {
                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DateTime mngd = DateTime.Now;
                // The pending time starts from local DateTime.Now, passes through
                // VariableConverter with the UserDefined format, and is bound as a string. The
                // database therefore receives text rather than a typed date value.
                string pendingTime = VariableConverter.ConvertToUniversalTime(mngd, VariableDateFormat.UserDefined).ToString();
                string pendingTimeStamp = ", PENDING_TIME = @PendingTime";

                // Setting PERFORMING_RESOURCE_ID and TAKEN_TIME to NULL detaches the activity from
                // whichever resource held it. PREVIOUS_STATUS still receives the status from
                // before this change.
                string commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = ACTIVITY_STATUS, " +
                                "ACTIVITY_STATUS = @NewStatus, PERFORMING_RESOURCE_ID = NULL, TAKEN_TIME = NULL, MACHINE_ID = @MachineId " +
                                " " + pendingTimeStamp + " WHERE JOB_ID = @JobId AND " +
                                "\tEMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";

                DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);

                tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                tmgrAccessor.AddInParameter(tmgrCommand, "@PendingTime", DbType.String, pendingTime);

                // A zero affected-row count is reported as ActivityNotFound rather than
                // NOMATCHFOUND, which differs from ChangeStatusFromTo.
                if (tmgrAccessor.ExecuteNonQuery(tmgrCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ActivityNotFound, null);
                }
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }

        /// <summary>
        /// Writes newStatus into PREVIOUS_STATUS only and leaves ACTIVITY_STATUS untouched. Unlike
        /// the other updates, it overwrites the recorded previous status instead of copying the
        /// current one. It also clears the resource and taken time, stamps the pending time, and
        /// raises ActivityNotFound when nothing matches.
        /// </summary>
        public void UpdateLiveActivityPreviousStatus(JobActivityIdentity jobActivityIdentity, LiveActivityStatus newStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Job Id", jobActivityIdentity.JobId);

            try
            {
                short machineId = GlobalSettings.MachineId;

                DatabaseAccessor tmgrAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DateTime mngd = DateTime.Now;
                string pendingTime = VariableConverter.ConvertToUniversalTime(mngd, VariableDateFormat.UserDefined).ToString();
                string pendingTimeStamp = ", PENDING_TIME = @PendingTime";

                // Because ACTIVITY_STATUS is not assigned, a later read of PREVIOUS_STATUS, such
                // as the TimedOut check in UpdateActivitiesOfJob, sees the value supplied here.
                string commandText = "UPDATE LIVE_ACTIVITY SET PREVIOUS_STATUS = @NewStatus, " +
                                "PERFORMING_RESOURCE_ID = NULL, TAKEN_TIME = NULL, MACHINE_ID = @MachineId " +
                                " " + pendingTimeStamp + " WHERE JOB_ID = @JobId AND " +
                                "EMBEDDED_PROCESS_COUNT = @EPC AND NODE_ID = @NodeId";

                DatabaseCommand tmgrCommand = tmgrAccessor.GetSqlStringCommand(commandText);

                tmgrAccessor.AddInParameter(tmgrCommand, "@NewStatus", DbType.Int16, Convert.ToInt16(newStatus, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@EPC", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                tmgrAccessor.AddInParameter(tmgrCommand, "@MachineId", DbType.Int16, machineId);
                tmgrAccessor.AddInParameter(tmgrCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                tmgrAccessor.AddInParameter(tmgrCommand, "@PendingTime", DbType.String, pendingTime);

                // The key match has no status condition, so zero rows can only mean that no
                // activity exists for this job id, embedded process count and node id.
                if (tmgrAccessor.ExecuteNonQuery(tmgrCommand) == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ActivityNotFound, null);
                }
            }
            catch (System.Data.Common.DbException dbex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLDBERROR, dbex);
            }
        }
    }
#pragma warning restore 1591
}
