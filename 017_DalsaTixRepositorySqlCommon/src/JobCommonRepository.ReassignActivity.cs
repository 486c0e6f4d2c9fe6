/*
 * Moves live activity resource assignments from one resource to another, updates a job variable
 * history row, and inserts overrun columns into SQL text. The single-activity path clears the new
 * resource's rows, then, for each live sub node of the activity, deletes the original resource's
 * rows and inserts rows for each target resource, and finally repoints the node resource sequence.
 * The bulk path reads every live job, node and sub node tuple held by the original resource but
 * not the new one, inserts new rows, then deletes old rows, promotes statuses and repoints
 * sequence rows, in that order. DbException is wrapped as a system exception with
 * ErrorCode.DatabaseOperationFailed.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository class for Job
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Reassign Activity

        /// <summary>
        /// Returns true only when, for at least one live sub node, a row of the original resource
        /// was deleted and new rows were attempted. If resources is empty, newResource is added to
        /// the caller's collection, so the inner loop runs at least once for such a sub node.
        /// </summary>
        private bool InternalReassignActivityUsingServerId(ResourceIdentity originalResource, ResourceIdentity newResource,
                                    ResourceIdentityCollection resources, JobActivityIdentity jobActivityIdentity, ServerIdentity serverIdentity)
        {
            // Stays false when no sub node yields a deletable original row, which also skips the
            // LIVE_NODE_RESOURCE_SEQ update below.
            var isReassignmentRequired = false;
            try
            {
                // Live sub nodes of this job activity come from the activity repository; each one
                // is handled on its own below.
                var liveActivitySummaryCollection = RepositoryFactory.CreateActivityRepository().GetLiveActivitySubNodes(jobActivityIdentity);
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand sqlCommand = null;
                string sqlStatement = string.Empty;

                // Removes the new resource's rows for this job, embedded process count and node on
                // every sub node, except rows whose STATUS is Inactive, before any insert below
                // runs.
                DeleteLiveActivityResourceData(newResource, jobActivityIdentity);

                // With no explicit target list, the new resource itself becomes the only resource
                // inserted.
                if (resources.Count == 0)
                {
                    resources.Add(newResource);
                }
                foreach (LiveActivitySummary summary in liveActivitySummaryCollection)
                {
                    // A sub node gets new rows only if the original resource's rows on it were
                    // actually deleted; when the sub node's live activity is InCompleted, the
                    // subquery returns nothing and the delete removes no rows.
                    if (DeleteLiveActivityResourceDataForOriginalResource(originalResource, jobActivityIdentity, summary.SubNodeId, serverIdentity))
                    {
                        foreach (ResourceIdentity resourceIdentity in resources)
                        {
                            try
                            {
                                // Set before the insert, so the result is true even when the
                                // insert then takes the primary key path below.
                                isReassignmentRequired = true;
                                // Each resource in the list is added as the assigned row, while
                                // newResource.Id is passed as the last argument for every one of
                                // them.
                                InternalAddLiveActivityResourceData(jobActivityIdentity.JobId, jobActivityIdentity.NodeId,
                                                                    summary.SubNodeId,
                                                                    jobActivityIdentity.EmbeddedProcessCount,
                                                                    serverIdentity.Id, resourceIdentity, newResource.Id);

                            }
                            catch (DbException sqlException)
                            {
                                // On a primary key clash, every LIVE_ACTIVITY_RESOURCE row for
                                // this job, embedded process count, node and sub node is deleted,
                                // as long as its live activity is not InCompleted. The insert is
                                // not repeated here, and the loop goes on with the next resource.
                                // Any other DbException is rethrown and then wrapped by the outer
                                // catch.
                                if (DatabaseAccessor.IsPrimaryKeyConstraintError(sqlException, DatabaseType.Default))
                                {
                                    sqlStatement = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE  
                                    JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @epc AND 
                                    NODE_ID = @NodeId AND JOB_ID = (SELECT JOB_ID FROM LIVE_ACTIVITY WHERE JOB_ID =  @jobId AND 
							                                    EMBEDDED_PROCESS_COUNT = @epc AND NODE_ID = @NodeId AND ACTIVITY_STATUS NOT IN (@ActivityStatus) AND SUB_NODE_ID = @SubNodeId) AND SUB_NODE_ID = @SubNodeId";

                                    // Reuses the shared sqlCommand variable; the command is
                                    // rebuilt on every clash.
                                    sqlCommand = db.GetSqlStringCommand(sqlStatement);
                                    db.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                                    db.AddInParameter(sqlCommand, "@epc", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                                    db.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                                    // Binds InCompleted so the subquery's NOT IN keeps rows of sub
                                    // nodes whose activity is in that status.
                                    db.AddInParameter(sqlCommand, "@ActivityStatus", DbType.Int16, Convert.ToInt16(LiveActivityStatus.InCompleted, CultureInfo.InvariantCulture));
                                    db.AddInParameter(sqlCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(summary.SubNodeId, CultureInfo.InvariantCulture));
                                    db.ExecuteNonQuery(sqlCommand);
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
                // The sequence update is keyed on job, embedded process count and node, without
                // the sub node, so one update covers all sub nodes that moved.
                if (isReassignmentRequired)
                {
                    sqlStatement = @"UPDATE LIVE_NODE_RESOURCE_SEQ SET RESOURCE_ID = @NewResourceId WHERE  
                                    RESOURCE_ID = @OriginalResourceId AND JOB_ID = @JobId AND
                                    EMBEDDED_PROCESS_COUNT = @epc AND 
							                    NODE_ID = @NodeId";
                    sqlCommand = db.GetSqlStringCommand(sqlStatement);
                    db.AddInParameter(sqlCommand, "@NewResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(newResource.Id));
                    db.AddInParameter(sqlCommand, "@OriginalResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(originalResource.Id));
                    db.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                    db.AddInParameter(sqlCommand, "@epc", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
                    db.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
                    db.ExecuteNonQuery(sqlCommand);
                }
            }
            catch (DbException dbEx)
            {
                // Only DbException is converted here; other exceptions, such as those from the
                // activity repository call, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbEx);
            }

            return isReassignmentRequired;
        }

        /// <summary>
        /// Deletes the resource's assigned rows on every sub node of the given job node, keeping
        /// rows whose STATUS is Inactive; the live activity status is not checked here.
        /// </summary>
        private void DeleteLiveActivityResourceData(ResourceIdentity resource, JobActivityIdentity jobActivityIdentity)
        {
            string sqlStatement = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE 
									ASSIGNED_RESOURCE_ID = @ResourceId AND JOB_ID = @JobId AND 
									EMBEDDED_PROCESS_COUNT = @epc AND NODE_ID = @NodeId AND STATUS NOT IN (@InActive)";
            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

            var sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
            db.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            db.AddInParameter(sqlCommand, "@epc", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
            // ResourceStatus.Inactive is converted to Int16 and compared with the STATUS column.
            db.AddInParameter(sqlCommand, "@InActive", DbType.Int16, Convert.ToInt16(ResourceStatus.Inactive, CultureInfo.InvariantCulture));
            db.ExecuteNonQuery(sqlCommand);
        }

        /// <summary>
        /// Deletes rows per summary in order; the first DbException stops the loop and is wrapped,
        /// and deletions already run for earlier summaries stay in effect.
        /// </summary>
        private void DeleteLiveActivityForFloatingResource(LiveActivitySummaryCollection liveActivitySummaryCollection, string floatingRoleId)
        {
            foreach (LiveActivitySummary summary in liveActivitySummaryCollection)
            {
                try
                {
                    InternalDeleteLiveActivityForFloatingResource(summary.JobId, summary.EmbeddedProcessCount, summary.NodeId, floatingRoleId);
                }
                catch (DbException dbEx)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbEx);
                }
            }
        }

        /// <summary>
        /// Matches on RESOURCE_ID rather than ASSIGNED_RESOURCE_ID, and removes rows on all sub
        /// nodes of the job node without any status filter.
        /// </summary>
        private void InternalDeleteLiveActivityForFloatingResource(string jobId, short embeddedProcessCount, short nodeId, string floatingRoleId)
        {
            string sqlStatement = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE 
											RESOURCE_ID = @FLOATINGROLEID AND JOB_ID = @JOBID AND 
                            EMBEDDED_PROCESS_COUNT = @EMBEDDEDPROCESSCOUNT AND NODE_ID=@NODEID";

            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
            db.AddInParameter(sqlCommand, "@EMBEDDEDPROCESSCOUNT", DbType.Int16, Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@NODEID", DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@FLOATINGROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(floatingRoleId));
            db.ExecuteNonQuery(sqlCommand);
        }

        /// <summary>
        /// Returns true when the delete affected at least one row, and the caller uses that to
        /// decide whether to insert replacement rows for this sub node.
        /// </summary>
        private bool DeleteLiveActivityResourceDataForOriginalResource(ResourceIdentity originalResource, JobActivityIdentity jobActivityIdentity, short subNodeId, ServerIdentity serverIdentity)
        {
            bool isSuccess = false;
            // Rows go only when the original resource is assigned, the row is not Inactive, and
            // the sub node's live activity is not InCompleted. The InCompleted value is placed
            // into the SQL text as a number, while Inactive is bound as a parameter.
            string sqlStatement = @"DELETE FROM LIVE_ACTIVITY_RESOURCE WHERE  
                         ASSIGNED_RESOURCE_ID = @OriginalResourceId AND JOB_ID = @JobId AND EMBEDDED_PROCESS_COUNT = @epc AND 
                         NODE_ID = @NodeId AND JOB_ID = (SELECT JOB_ID FROM LIVE_ACTIVITY WHERE JOB_ID =  @JobId AND 
								EMBEDDED_PROCESS_COUNT = @epc AND NODE_ID = @NodeId AND ACTIVITY_STATUS NOT IN (" + (short)LiveActivityStatus.InCompleted + ") AND SUB_NODE_ID = @SubNodeId) AND SUB_NODE_ID = @SubNodeId AND STATUS NOT IN (@InActive)";

            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
            db.AddInParameter(sqlCommand, "@OriginalResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(originalResource.Id));
            db.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
            db.AddInParameter(sqlCommand, "@epc", DbType.Int16, Convert.ToInt16(jobActivityIdentity.EmbeddedProcessCount, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, Convert.ToInt16(jobActivityIdentity.NodeId, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@SubNodeId", DbType.Int16, Convert.ToInt16(subNodeId, CultureInfo.InvariantCulture));
            db.AddInParameter(sqlCommand, "@InActive", DbType.Int16, Convert.ToInt16(ResourceStatus.Inactive, CultureInfo.InvariantCulture));
            // ExecuteNonQuery returns the affected row count, so one or more deleted rows gives
            // true.
            if (db.ExecuteNonQuery(sqlCommand) > 0)
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        #endregion Reassign Activity

        #region Reassign Management

        /// <summary>
        /// This method is used in ReassignLiveActivitiesForResourceToResource for Update the Sesources
        /// </summary>
        /// <param name="originalResource">originalResource</param>
        /// <param name="newResource">newResource</param>
        /// <param name="serverIdentity">serverIdentity</param>
        private void InternalReassignLiveActivitiesForResourceToResource(ResourceIdentity originalResource, ResourceIdentity newResource, ResourceIdentityCollection roleMembers, ServerIdentity serverIdentity)
        {
            // roleMembers is not checked here; when it is null or empty, the new resource is
            // inserted directly.
            ArgumentValidator.ValidateForNotNull("originalResource", originalResource);
            ArgumentValidator.ValidateForNotNull("newResource", newResource);
            ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);

            try
            {
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                // Each tuple is compared as a comma-joined text key of node, job, embedded process
                // count and sub node, built with ODBC CONVERT escapes. For example, node 3, count
                // 0 and sub node 1 give "3,<job text>,0,1". A tuple is selected when the original
                // resource holds it, the new resource does not, and its live activity is not
                // InCompleted. DISTINCT collapses several original rows on the same tuple.
                string sqlStatement = @"SELECT DISTINCT JOB_ID, EMBEDDED_PROCESS_COUNT,NODE_ID, SUB_NODE_ID from LIVE_ACTIVITY_RESOURCE  WHERE 
                               ASSIGNED_RESOURCE_ID = @OriginalResourceId
                               AND { fn CONVERT(NODE_ID, SQL_VARCHAR)} + ','
                               + { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ',' 
                               + { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
                               + { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)} NOT IN 
                               (Select { fn CONVERT(NODE_ID, SQL_VARCHAR)}  + ',' 
                               + { fn CONVERT(JOB_ID, SQL_VARCHAR)} + ',' 
                               + { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
                               + { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)}  From LIVE_ACTIVITY_RESOURCE WHERE 
                               ASSIGNED_RESOURCE_ID = @NewResourceId) 
                               AND { fn CONVERT(NODE_ID, SQL_VARCHAR)} + ',' 
                               + { fn CONVERT(JOB_ID, SQL_VARCHAR)} + ',' 
                               + { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						       + { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)} NOT IN 
						       (Select { fn CONVERT(NODE_ID, SQL_VARCHAR)}  + ',' 
						       + { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ',' 
						       + { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						       + { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)}  From LIVE_ACTIVITY WHERE 
						       ACTIVITY_STATUS IN (" + (short)LiveActivityStatus.InCompleted + "))";

                DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlStatement);
                db.AddInParameter(sqlCommand, "@NewResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(newResource.Id));
                db.AddInParameter(sqlCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
                db.AddInParameter(sqlCommand, "@OriginalResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(originalResource.Id));
                // Holds one LiveActivitySummary per selected tuple, despite the variable name.
                var jobActivityIdentityCollection = new LiveActivitySummaryCollection();
                // All tuples are read, and the reader is disposed, before any insert runs against
                // the same table.
                using (var reader = db.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        var jobActivityIdentity = new LiveActivitySummary();
                        jobActivityIdentity.JobId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobActivityIdentity.EmbeddedProcessCount = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        jobActivityIdentity.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        jobActivityIdentity.SubNodeId = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        jobActivityIdentityCollection.Add(jobActivityIdentity);
                    }
                }
                // When no tuple qualifies, nothing is inserted, deleted or updated.
                if (jobActivityIdentityCollection.Count > 0)
                {
                    foreach (LiveActivitySummary jobActivityIdentity in jobActivityIdentityCollection)
                    {
                        // Each role member is inserted as a separate row on the tuple, always with
                        // newResource.Id as the last argument.
                        if ((roleMembers != null) && (roleMembers.Count > 0))
                        {
                            foreach (ResourceIdentity roleMember in roleMembers)
                            {
                                InternalAddLiveActivityResourceData(jobActivityIdentity.JobId,
                                   jobActivityIdentity.NodeId, jobActivityIdentity.SubNodeId,
                                   jobActivityIdentity.EmbeddedProcessCount, serverIdentity.Id,
                                   roleMember, newResource.Id);
                            }
                        }
                        else
                        {
                            InternalAddLiveActivityResourceData(jobActivityIdentity.JobId,
                               jobActivityIdentity.NodeId, jobActivityIdentity.SubNodeId,
                               jobActivityIdentity.EmbeddedProcessCount, serverIdentity.Id,
                               newResource, newResource.Id);
                        }
                    }

                    // Runs only after every insert. The original resource's rows are deleted
                    // outside InCompleted activities, then the new resource's Destributed rows
                    // become Pending, then sequence rows are repointed. The delete is not limited
                    // to the selected tuples, so it also removes original rows on tuples the new
                    // resource already held.
                    InternalDeleteFromLiveActivityResource(originalResource);
                    InternalUpdateLiveActivityResourceStatus(newResource);
                    InternalUpdateLiveNodeResourceSeq(newResource, originalResource, serverIdentity);
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbEx);
            }
        }

        /// <summary>
        /// Affects every job, not one activity: each row assigned to newResource with STATUS
        /// Destributed becomes Pending unless its tuple's live activity is InCompleted. Both status
        /// values are placed into the SQL text as numbers.
        /// </summary>
        private void InternalUpdateLiveActivityResourceStatus(ResourceIdentity newResource)
        {
            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            string sqlStatement = @"UPDATE LIVE_ACTIVITY_RESOURCE SET STATUS = " + (short)LiveResourceStatus.Pending + @" WHERE 
						STATUS = " + (short)LiveResourceStatus.Destributed + @" AND ASSIGNED_RESOURCE_ID = @NewResourceId 
						AND { fn CONVERT(NODE_ID, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ','
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)} NOT IN 
						(Select { fn CONVERT(NODE_ID, SQL_VARCHAR)}  + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ','
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)}  From LIVE_ACTIVITY WHERE 
						ACTIVITY_STATUS IN (" + (short)LiveActivityStatus.InCompleted + "))";
            var sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@NewResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(newResource.Id));
            db.ExecuteNonQuery(sqlCommand);
        }

        /// <summary>
        /// Repoints RESOURCE_ID to the new resource and sets SERVER_ID for every sequence row of
        /// the original resource. The key has no sub node, so a job node is skipped entirely when
        /// any of its live activity sub nodes is InCompleted.
        /// </summary>
        private void InternalUpdateLiveNodeResourceSeq(ResourceIdentity newResource, ResourceIdentity originalResource, ServerIdentity serverIdentity)
        {
            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            string sqlStatement = @"UPDATE LIVE_NODE_RESOURCE_SEQ SET RESOURCE_ID = @NewResourceId, SERVER_ID = @ServerId WHERE 
						RESOURCE_ID = @OriginalResourceId 
						AND { fn CONVERT(NODE_ID, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ','
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} NOT IN 
						(Select { fn CONVERT(NODE_ID, SQL_VARCHAR)}  + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ','
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} From LIVE_ACTIVITY WHERE 
						ACTIVITY_STATUS IN (" + (short)LiveActivityStatus.InCompleted + "))";
            var sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@NewResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(newResource.Id));
            db.AddInParameter(sqlCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverIdentity.Id));
            db.AddInParameter(sqlCommand, "@OriginalResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(originalResource.Id));
            db.ExecuteNonQuery(sqlCommand);
        }

        /// <summary>
        /// Removes the original resource's assigned rows across all jobs, keeping only tuples whose
        /// live activity is InCompleted.
        /// </summary>
        private void InternalDeleteFromLiveActivityResource(ResourceIdentity originalResource)
        {
            var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            string sqlStatement = @"DELETE FROM LIVE_ACTIVITY_RESOURCE  WHERE ASSIGNED_RESOURCE_ID = @OriginalResourceId 
						and { fn CONVERT(NODE_ID, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ',' 
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)}  NOT IN 
						(Select { fn CONVERT(NODE_ID, SQL_VARCHAR)}  + ',' 
						+ { fn CONVERT(JOB_ID, SQL_VARCHAR)}  + ',' 
						+ { fn CONVERT(EMBEDDED_PROCESS_COUNT, SQL_VARCHAR)} + ',' 
						+ { fn CONVERT(SUB_NODE_ID, SQL_VARCHAR)}  From LIVE_ACTIVITY WHERE 
						ACTIVITY_STATUS IN (" + (short)LiveActivityStatus.InCompleted + "))";
            var sqlCommand = db.GetSqlStringCommand(sqlStatement);
            db.AddInParameter(sqlCommand, "@OriginalResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(originalResource.Id));
            db.ExecuteNonQuery(sqlCommand);
        }

        #endregion Reassign Management

        #region Job Variable History

        #region Internal

        /// <summary>
        /// Internal method for UpdateJobVariableHistory
        /// </summary>
        /// <param name="jobNodeIdentity">Identity of Job Node</param>
        /// <param name="jobVariableHistory">History of Job Variable</param>
        private void InternalUpdateJobVariableHistory(JobNodeIdentity jobNodeIdentity, JobVariableHistory jobVariableHistory)
        {
            try
            {
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                string sqlStatement = @"UPDATE JOB_VARIABLE_HISTORY
                            SET VAR_VALUE_BEFORE = @VarValueBefore,
                            VAR_VALUE_AFTER = @VarValueAfter 
                            WHERE JOB_ID = @JobId AND 
                            EMBEDDED_PROCESS_COUNT = @Epc AND 
                            NODE_ID = @NodeId AND 
                            SET_TIME = @SetTime AND 
                            SET_TIME_MILLISECS = @SetTimeInSecs AND 
                            VAR_ID =@VarId AND 
                            VAR_TYPE = @VarType";

                DatabaseCommand sqlCommand = db.GetSqlStringCommand(sqlStatement);
                db.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                // The short identity values are bound directly, without the Convert.ToInt16 step
                // used elsewhere.
                db.AddInParameter(sqlCommand, "@Epc", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                db.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, jobNodeIdentity.NodeId);
                db.AddInParameter(sqlCommand, "@SetTime", DbType.DateTime, jobVariableHistory.SetTime);
                // SetTimeSeconds is compared with SET_TIME_MILLISECS, so both time columns must
                // match the stored row for the update to apply.
                db.AddInParameter(sqlCommand, "@SetTimeInSecs", DbType.Int16, jobVariableHistory.SetTimeSeconds);
                db.AddInParameter(sqlCommand, "@VarId", DbType.String, jobVariableHistory.VariableIdentity.Id);
                db.AddInParameter(sqlCommand, "@VarType", DbType.Int16, jobVariableHistory.VariableType);
                // Before and after values are bound as strings, and they are the only columns
                // written.
                db.AddInParameter(sqlCommand, "@VarValueBefore", DbType.String, jobVariableHistory.VariableValueBefore);
                db.AddInParameter(sqlCommand, "@VarValueAfter", DbType.String, jobVariableHistory.VariableValueAfter);
                db.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbEx)
            {
                // Wrapped like the other database failures in this class, so callers see
                // DatabaseOperationFailed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbEx);
            }
        }

        #endregion

        #endregion

        #region SQL Specific

        /// <summary>
        /// Utility method to update the sql statement with cost/duration overrun parameters
        /// </summary>
        /// <param name="updateCostOverrun">Update cost overrun parameter?</param>
        /// <param name="updateDurationOverrun">Update duration overrun parameter?</param>
        /// <param name="sql">SQL string</param>
        /// <returns>Updated SQL string</returns>
        private string UpdateDurationAndCostOverrun(bool updateCostOverrun, bool updateDurationOverrun, string sql)
        {
            // The sql argument must contain a {0} placeholder, and any literal braces in it must
            // be doubled because of string.Format below. With no flags set, {0} becomes empty.
            string overrunString = string.Empty;
            if (updateDurationOverrun)
            {
                // The duration fragment always comes first, so when both flags are set {0} becomes
                // ", DURATION_OVERRUN = 1 , COST_OVERRUN = 1 ".
                overrunString = ", DURATION_OVERRUN = 1 ";
            }

            if (updateCostOverrun)
            {
                overrunString += ", COST_OVERRUN = 1 ";
            }

            // Uses the invariant culture so formatting does not depend on the current culture; the
            // result replaces the caller's SQL text.
            sql = string.Format(CultureInfo.InvariantCulture, sql, overrunString);
            return sql;
        }
        #endregion
    }
}
