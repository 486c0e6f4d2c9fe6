/*
 * Reads a job's history rows and related job state from SQL Server tables and turns them into
 * model objects, counts and identifier lists. Every public method validates its arguments, builds
 * parameterized SQL text, runs it through a DatabaseAccessor opened on the main or archive
 * connection string, and maps columns by ordinal enums. GetJobHistory lets a live or archive
 * helper choose the accessor and the base query, then appends ordering and binds parameters
 * itself. GetCurrentJobPosition tries the history table first and falls back to the JOB row for a
 * job with no usable history. Each method catches only DbException and rethrows it as a
 * DataRetrievalFailed system exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Users;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Job Common Repository of DalsaTix.Repository.SqlCommon namespace layer responsible for getting Job information 
    /// from the data source with Sql Server specific implementation.
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region [Interface Implementation]

        /// <summary>
        /// Method to get job history for a specific job
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="jobHistoryFilter">JobHistoryFilter</param>
        /// <param name="useSubJobId">useSubJobId</param>
        /// <returns>JobHistory</returns>
        public JobHistoryCollection GetJobHistory(JobIdentity jobIdentity, JobHistoryFilter jobHistoryFilter, bool useSubJobId)
        {
            // Both arguments are checked before any database work, so a null filter fails here
            // even though only some of its fields are used later.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobHistoryFilter", jobHistoryFilter);
            try
            {
                // One variable is reused across rows, but a new JobHistory is assigned on every
                // read, so each collection entry is a distinct object.
                JobHistory jobHistory = null;
                JobHistoryCollection jobHistoryCollection = new JobHistoryCollection();
                // The empty SQL string and the null accessor are passed by ref below; the chosen
                // helper must set both, because the accessor is used without a null check when the
                // command is built.
                string jobHistorySql = string.Empty;
                DatabaseAccessor databaseAccessor = null;
                // UseLiveDB alone decides which helper builds the query and which database it runs
                // against; the parameter binding that follows is shared by both paths.
                if (jobHistoryFilter.UseLiveDB)
                {
                    GetJobHistorySqlForLiveDB(jobIdentity, jobHistoryFilter, useSubJobId, ref databaseAccessor, ref jobHistorySql);

                }
                else
                {
                    GetJobHistorySqlForArchiveDB(jobIdentity, jobHistoryFilter, useSubJobId, ref databaseAccessor, ref jobHistorySql);
                }
                // Ordering is appended after the helper returns, so the helper's SQL must end in a
                // clause that can take ORDER BY. Rows come back newest first, and
                // SET_TIME_MILLISECS breaks ties between rows that share a SET_TIME.
                jobHistorySql += " ORDER BY SET_TIME DESC,SET_TIME_MILLISECS DESC";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(jobHistorySql);
                // The job id is turned into bytes and bound as a binary parameter, so JOB_ID is
                // matched on its binary form.
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id.ToString()));

                // @SubJobId is bound only when the identity carries a sub-job id. The helper's SQL
                // may refer to @SubJobId only in that same case, otherwise execution fails on an
                // undeclared parameter.
                if (!String.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.SubJobId.ToString()));
                }
                // An ActivityType of -1 means no activity filter, and @ActivityType is then left
                // unbound. The SQL text must follow the same rule.
                if (jobHistoryFilter.ActivityType != -1)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ActivityType", DbType.Int16, jobHistoryFilter.ActivityType);
                }

                ////Execute reader and add job history details to collection.
                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    // If no rows match, the loop never runs and the method returns an empty
                    // collection rather than null.
                    while (databaseReader.Read())
                    {
                        jobHistory = new JobHistory();
                        // The Node property can be null on a freshly built JobHistory, so the flag
                        // is set only when a node object exists.
                        if (jobHistory.Node != null)
                        {
                            jobHistory.Node.AutomaticallyPopulate = false;
                        }

                        // Columns are read by position through the JobHistoryColumns enum, so the
                        // enum's order must match the column order of the SELECT the helper
                        // builds. A reordered column silently lands in the wrong property or fails
                        // its conversion. Convert.ToString turns a database NULL into an empty
                        // string.
                        jobHistory.NodeName = Convert.ToString((databaseReader.GetColumnValue((int)JobHistoryColumns.NODE_NAME)), CultureInfo.InvariantCulture);
                        jobHistory.Resource.Name = Convert.ToString((databaseReader.GetColumnValue((int)JobHistoryColumns.RESOURCE_NAME)), CultureInfo.InvariantCulture);
                        jobHistory.MachineName = Convert.ToString((databaseReader.GetColumnValue((int)JobHistoryColumns.MACHINE)), CultureInfo.InvariantCulture);
                        // The numeric and date conversions here have no IsDBNull guard. A NULL in
                        // these columns makes Convert throw InvalidCastException, which the
                        // DbException handler does not catch.
                        jobHistory.SetTime = Convert.ToDateTime((databaseReader.GetColumnValue((int)JobHistoryColumns.SET_TIME)), CultureInfo.InvariantCulture);
                        jobHistory.ProcessName = Convert.ToString((databaseReader.GetColumnValue((int)JobHistoryColumns.PROCESS_NAME)), CultureInfo.InvariantCulture);
                        jobHistory.Version = Convert.ToDouble((databaseReader.GetColumnValue((int)JobHistoryColumns.VERSION)), CultureInfo.InvariantCulture);
                        // PERFORMED holds the JobHistoryStatus as a small integer and is cast
                        // straight to the enum, so an unknown stored number becomes an undefined
                        // enum value instead of an error.
                        jobHistory.Status = (JobHistoryStatus)Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.PERFORMED)), CultureInfo.InvariantCulture);
                        jobHistory.Cost = Convert.ToDouble((databaseReader.GetColumnValue((int)JobHistoryColumns.COST)), CultureInfo.InvariantCulture);
                        jobHistory.TimeSpentInSeconds = Convert.ToInt32((databaseReader.GetColumnValue((int)JobHistoryColumns.TIME)), CultureInfo.InvariantCulture);
                        jobHistory.WorkingTimeSpentInSeconds = Convert.ToInt32((databaseReader.GetColumnValue((int)JobHistoryColumns.WORKING_TIME)), CultureInfo.InvariantCulture);
                        jobHistory.NodeId = Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.NODE_ID)), CultureInfo.InvariantCulture);
                        jobHistory.NodeIdAfterDecision = (Convert.ToInt32((databaseReader.GetColumnValue((int)JobHistoryColumns.NODE_ID_AFTR_DECN)), CultureInfo.InvariantCulture));
                        // The binary id columns that may be NULL are checked first; when NULL, the
                        // matching string property keeps its default value.
                        if (!databaseReader.IsDBNull((int)JobHistoryColumns.PROCESS_ID))
                            jobHistory.ProcessId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.PROCESS_ID)));
                        if (!databaseReader.IsDBNull((int)JobHistoryColumns.SUB_JOB_ID))
                            jobHistory.SubJobId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.SUB_JOB_ID)));
                        if (!databaseReader.IsDBNull((int)JobHistoryColumns.STARTED_SUB_JOB_ID))
                            jobHistory.StartedSubJobId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.STARTED_SUB_JOB_ID)));
                        jobHistory.EmbeddedProcessCount = Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.EMBEDDED_PROCESS_COUNT)), CultureInfo.InvariantCulture);
                        // RESOURCE_ID and, further down, JOB_ID are cast to byte[] without a NULL
                        // check, so both columns must always hold a value.
                        jobHistory.Resource.Id = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.RESOURCE_ID)));
                        // The stored activity type is converted to Int32 and then cast to
                        // LiveActivityType, so the numbers stored in the table must line up with
                        // that enum.
                        jobHistory.ActivityType = (LiveActivityType)((int)(Convert.ToInt32((databaseReader.GetColumnValue((int)JobHistoryColumns.ACTIVITY_TYPE)), CultureInfo.InvariantCulture)));
                        jobHistory.NodeType = (Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.NODE_TYPE)), CultureInfo.InvariantCulture));

                        // DueDate and MachineId are optional columns and are set only when
                        // present, leaving the object's defaults otherwise.
                        if (!databaseReader.IsDBNull((int)JobHistoryColumns.DUE_DATE))
                            jobHistory.DueDate = Convert.ToDateTime((databaseReader.GetColumnValue((int)JobHistoryColumns.DUE_DATE)), CultureInfo.InvariantCulture);
                        if (!databaseReader.IsDBNull((int)JobHistoryColumns.MACHINE_ID))
                            jobHistory.MachineId = (Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.MACHINE_ID)), CultureInfo.InvariantCulture));

                        // AUTO_TYPE is cast to AutomaticType through Int16, and COMPLETED_BY_AI
                        // goes through Convert.ToBoolean, where any non-zero number reads as true.
                        jobHistory.AutomaticType = (AutomaticType)Convert.ToInt16((databaseReader.GetColumnValue((int)JobHistoryColumns.AUTO_TYPE)), CultureInfo.InvariantCulture);
                        jobHistory.CompletedByDigitalAssistant = (Convert.ToBoolean((databaseReader.GetColumnValue((int)JobHistoryColumns.COMPLETED_BY_AI)), CultureInfo.InvariantCulture));
                        jobHistory.TimePendingInSeconds = (Convert.ToInt32((databaseReader.GetColumnValue((int)JobHistoryColumns.PENDING)), CultureInfo.InvariantCulture));
                        jobHistory.JobId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.JOB_ID)));

                        // The skin id is read only when the filter asks for skins and the column
                        // is not NULL. In every other case SkinIdentity stays as the JobHistory
                        // constructor left it.
                        if (jobHistoryFilter.ReturnSkin && !databaseReader.IsDBNull((int)JobHistoryColumns.SKIN_ID))
                        {   //Return Client Skin Id.
                            jobHistory.SkinIdentity = new SkinIdentity();
                            jobHistory.SkinIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue((int)JobHistoryColumns.SKIN_ID));
                        }

                        // ReturnSkin also picks the source of TargetProcessId:
                        // WEB_SERVICE_PROCESS_ID when it is false and TARGET_PROC_ID when it is
                        // true. Either way a NULL column leaves TargetProcessId unset.
                        if (!jobHistoryFilter.ReturnSkin)
                        {
                            if (!databaseReader.IsDBNull((int)JobHistoryColumns.WEB_SERVICE_PROCESS_ID))
                                jobHistory.TargetProcessId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.WEB_SERVICE_PROCESS_ID)));
                        }
                        else
                        {
                            if (!databaseReader.IsDBNull((int)JobHistoryColumns.TARGET_PROC_ID)) // Showing the targetprocess Id if it is populated
                                jobHistory.TargetProcessId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobHistoryColumns.TARGET_PROC_ID)));
                        }
                        // Both AI activity nodes and AI decision nodes get the same marker image
                        // name; every other node type leaves AIImageName unchanged.
                        if (jobHistory.NodeType == (Int16)AgilityJBPMNodeType.AI_ACTIVITY_NODE || jobHistory.NodeType == (Int16)AgilityJBPMNodeType.AI_DECISION_NODE)
                        {
                            jobHistory.AIImageName = "mark_ai.png";
                        }

                        jobHistoryCollection.Add(jobHistory);
                    }
                }

                return jobHistoryCollection;
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped. Validation failures and conversion errors from the
                // loop reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        /// <summary>
        /// This method will read archived job history and return DataTable
        /// </summary>
        /// <param name="jobIdentity">JobIdentity object</param>
        /// <returns>JobHistoryTableType collection</returns>
        public JobHistoryTableType GetArchivedJobHistory(JobIdentity jobIdentity)
        {
            // Reads one batch of archived history for a job into a DataTable and marks whether
            // that batch is the last one.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            JobHistoryTableType jobHistoryTable = new JobHistoryTableType();
            try
            {
                // One row more than the batch size is requested so the caller can tell whether
                // more rows remain. With a batch size of 500 the query asks for TOP (501).
                string recordCount = Convert.ToString(ApplicationSettings.ArchiveJobBatchSize + 1, CultureInfo.CurrentCulture).Trim();
                string jobArchiveSql = @"SELECT TOP (" + recordCount + ")";

                // The column list comes from JobSqlGenerator, so the DataTable's columns follow
                // whatever that generator returns for the false argument.
                string jobHistoryShortColumns = JobSqlGenerator.GetJobHistoryTableColumns(false);

                // Only FINISHED_JOB_HISTORY in the archive database is read, with NOLOCK, and rows
                // are filtered by the binary job id.
                jobArchiveSql = jobArchiveSql + jobHistoryShortColumns + " FROM FINISHED_JOB_HISTORY WITH (NOLOCK) WHERE FINISHED_JOB_HISTORY.JOB_ID=@JobId";
                // This query always uses the archive connection string, whatever the live database
                // holds for the job.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString);
                var dbcommand = databaseAccessor.GetSqlStringCommand(jobArchiveSql);
                databaseAccessor.AddInParameter(dbcommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                var dataSet = databaseAccessor.ExecuteDataSet(dbcommand);
                // Only the first result table is kept; the query returns a single result set.
                jobHistoryTable.JobHistoryDataTable = dataSet.Tables[0];
                // The batch is final when no extra row came back. With a batch size of 500, 320
                // rows or exactly 500 rows set FinalBatch, while 501 rows leave it at its default.
                if (jobHistoryTable.JobHistoryDataTable.Rows.Count <= ApplicationSettings.ArchiveJobBatchSize)
                    jobHistoryTable.FinalBatch = true;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }

            return jobHistoryTable;
        }

        /// <summary>
        /// This method will Check for job certain node, task id in the job history.
        /// </summary>
        /// <param name="jobNodeIdentity">JobNodeIdentity</param>
        /// <returns>No of time a node has been performed</returns>
        public int GetNodeCountInJobHistory(JobNodeIdentity jobNodeIdentity)
        {
            // Counts history rows for one node of one job that are marked for dependency tracking
            // and carry a finished-type status.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            int nodeCount = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // A row is counted only if job id, embedded process count and node id all match,
                // DEPENDENCY_INCLUDE equals the bound flag, and PERFORMED is one of four statuses,
                // including AdvancedWorkflowRulesSatisfied.
                string jobSql = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE JOB_ID = @JobId 
						        AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount 
						        AND NODE_ID = @NodeId 
						        AND DEPENDENCY_INCLUDE = @DependencyInclude 
						        AND (PERFORMED = @JobHistoryPerformed OR PERFORMED = @JobHistoryComplete 
                                     OR PERFORMED = @JobHistoryReadyForEvaluation OR PERFORMED = @JobHistoryAWFSatisfied)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(jobSql);

                //PARAM IN
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobNodeIdentity.NodeId);
                // The value true is bound to an Int16 parameter, so only rows whose
                // DEPENDENCY_INCLUDE equals the converted true value are counted.
                databaseAccessor.AddInParameter(dbCommand, "@DependencyInclude", DbType.Int16, true);
                // The JobHistoryStatus enum values are bound directly as Int16 parameters, so the
                // stored PERFORMED numbers must equal these enum values.
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryPerformed", DbType.Int16, JobHistoryStatus.Performed);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryComplete", DbType.Int16, JobHistoryStatus.JobComplete);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryReadyForEvaluation", DbType.Int16, JobHistoryStatus.ActivityReadyForEvaluation);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryAWFSatisfied", DbType.Int16, JobHistoryStatus.AdvancedWorkflowRulesSatisfied);

                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    // COUNT always yields one row, so the count is read from column 0. The initial
                    // 0 would stand only if no row came back at all.
                    if (databaseReader.Read())
                    {
                        nodeCount = Convert.ToInt32((databaseReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                    }
                }

                return nodeCount;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        /// <summary>
        /// This method will return the number of resources who have completed the activity for --
        /// --a certain node on a certain job.
        /// </summary>
        /// <param name="jobNodeIdentity">JobNodeIdentity</param>
        /// <returns>No of times a Node was completed(can be multiple resources)</returns>
        public int GetNumberOfResourcesWhoCompletedActivity(JobNodeIdentity jobNodeIdentity)
        {
            // Same shape as GetNodeCountInJobHistory, but it filters on PERF_RES_INCLUDE instead
            // of DEPENDENCY_INCLUDE. It also accepts only three statuses, leaving out
            // AdvancedWorkflowRulesSatisfied.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

            int nodeCount = 0;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The count is of matching history rows, so each row marked for resource counting
                // adds one, whoever the resource is.
                string jobSql = @"SELECT COUNT(JOB_ID) FROM JOB_HISTORY WHERE JOB_ID = @JobId 
						        AND EMBEDDED_PROCESS_COUNT = @EmbeddedProcessCount 
						        AND NODE_ID = @NodeId 
						        AND PERF_RES_INCLUDE = @ResourceInclude 
						        AND (PERFORMED = @JobHistoryPerformed OR PERFORMED = @JobHistoryComplete 
                                     OR PERFORMED = @JobHistoryReadyForEvaluation)";


                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(jobSql);
                //PARAM IN
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobNodeIdentity.NodeId);
                // As above, true is bound as the Int16 flag that PERF_RES_INCLUDE must equal.
                databaseAccessor.AddInParameter(dbCommand, "@ResourceInclude", DbType.Int16, true);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryPerformed", DbType.Int16, JobHistoryStatus.Performed);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryComplete", DbType.Int16, JobHistoryStatus.JobComplete);
                databaseAccessor.AddInParameter(dbCommand, "@JobHistoryReadyForEvaluation", DbType.Int16, JobHistoryStatus.ActivityReadyForEvaluation);
                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (databaseReader.Read())
                    {
                        // COUNT returns a single row; its first column is the number of qualifying
                        // history rows.
                        nodeCount = Convert.ToInt32((databaseReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                    }
                }

                return nodeCount;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        /// <summary>
        /// Method to get JobPositionDetails.
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <returns>JobPositionDetails</returns>
        public JobPositionDetails GetCurrentJobPosition(JobIdentity jobIdentity)
        {
            // Finds where a job currently stands, either from its latest Performed history row or,
            // when there is none, from the JOB row itself.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            JobPositionDetails jobPositionDetails = new JobPositionDetails();
            // dataFound records whether a query produced a row and decides whether the fallback
            // query runs and whether JobNotFound is thrown.
            bool dataFound = false;
            string jobPositionDetailsSql = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The subquery takes the latest SET_TIME among the job's Performed rows. The outer
                // query then takes rows at that time that are dependency-included, without
                // checking PERFORMED again, and SET_TIME_MILLISECS plays no part in the match.
                jobPositionDetailsSql = @"SELECT PROCESS_ID, VERSION, EMBEDDED_PROCESS_COUNT, NODE_ID, RESOURCE_ID,
							SET_TIME,
							USE_ADV_WORKFLOW_RULES,
							SET_TIME_MILLISECS,
                            PROCESS_NAME
							FROM
							JOB_HISTORY outer_history
							WHERE
							JOB_ID = @jobId
							AND DEPENDENCY_INCLUDE = @dependencyInclude AND                            
							SET_TIME = (SELECT MAX(SET_TIME)
							FROM JOB_HISTORY WHERE
							job_id = outer_history.job_id AND PERFORMED = @Performed )";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(jobPositionDetailsSql);

                //PARAM IN
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // DEPENDENCY_INCLUDE must be 1 for the outer row, so a latest Performed row that
                // is not dependency-included yields no result and triggers the fallback.
                databaseAccessor.AddInParameter(dbCommand, "@DependencyInclude", DbType.Int16, 1);
                databaseAccessor.AddInParameter(dbCommand, "@Performed", DbType.Int16, JobHistoryStatus.Performed);

                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first returned row is used; if several rows share the latest
                    // SET_TIME, any one of them may be picked.
                    if (databaseReader.Read())
                    {
                        dataFound = true;
                        jobPositionDetails.ProcessId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobPositionDetailsColumns.PROCESS_ID)));
                        jobPositionDetails.ProcessVersion = Convert.ToDouble((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.VERSION)), CultureInfo.InvariantCulture);
                        jobPositionDetails.EmbeddedProcessCount = Convert.ToInt16((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.EMBEDDED_PROCESS_COUNT)), CultureInfo.InvariantCulture);
                        jobPositionDetails.NodeId = Convert.ToInt16((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.NODE_ID)), CultureInfo.InvariantCulture);
                        jobPositionDetails.ResourceId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobPositionDetailsColumns.RESOURCE_ID)));
                        jobPositionDetails.PerformedTime = Convert.ToDateTime((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.SET_TIME)), CultureInfo.InvariantCulture);
                        jobPositionDetails.UseAdvWorkflowRules = Convert.ToInt16((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.USE_ADV_WORKFLOW_RULES)), CultureInfo.InvariantCulture);
                        jobPositionDetails.ProcessName = Convert.ToString((databaseReader.GetColumnValue((int)JobPositionDetailsColumns.PROCESS_NAME)), CultureInfo.InvariantCulture);
                        jobPositionDetails.NewJob = false;
                    }
                }

                //this is a new job, No job history for this job
                if (dataFound == false || jobPositionDetails.NodeId == -1)
                {
                    // The flag is reset so that only the JOB table lookup decides whether the job
                    // exists.
                    dataFound = false;
                    jobPositionDetailsSql = @"SELECT PROCESS_ID , VERSION , CREATOR,  PROCESS_NAME FROM JOB
								  WHERE JOB_ID = @JobId";
                    // The same accessor is reused for the fallback command, and @JobId is bound
                    // again because this is a new command object.
                    dbCommand = databaseAccessor.GetSqlStringCommand(jobPositionDetailsSql);

                    //PARAM
                    databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                    {
                        if (databaseReader.Read())
                        {
                            dataFound = true;
                            jobPositionDetails.NewJob = true;
                            // These columns are read through JobSearchResultColumns ordinals, so
                            // those enum values must match positions in this four-column SELECT.
                            jobPositionDetails.ProcessId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobSearchResultColumns.PROCESS_ID)));
                            jobPositionDetails.ProcessVersion = Convert.ToDouble((databaseReader.GetColumnValue((int)JobSearchResultColumns.VERSION)), CultureInfo.InvariantCulture);
                            // For a new job the creator's id stands in as the resource id.
                            jobPositionDetails.ResourceId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobSearchResultColumns.CREATOR_ID)));
                            jobPositionDetails.ProcessName = Convert.ToString((databaseReader.GetColumnValue((int)JobSearchResultColumns.PROCESS_NAME)), CultureInfo.InvariantCulture);
                        }
                    }

                    if (!dataFound)
                    {
                        // JobNotFound is a user exception thrown inside the try block. It is not a
                        // DbException, so it reaches the caller as is.
                        throw ExceptionHandler.CreateUserException(ErrorCode.JobNotFound, null);
                    }
                    else
                    {
                        // A job with no usable history is reported as not using advanced workflow
                        // rules.
                        jobPositionDetails.UseAdvWorkflowRules = 0;
                    }
                }

                return jobPositionDetails;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        /// <summary>
        /// Method to get dynamic role assigned to the job.
        /// </summary>
        /// <param name="allJobIds">List of jobIdentity</param>
        /// <returns>RoleCollection</returns>
        public RoleCollection GetDynamicRoleIdsForJob(List<string> allJobIds)
        {
            // The list must be non-null and non-empty; an empty list would otherwise produce an IN
            // clause with nothing in it.
            ArgumentValidator.ValidateListForNotNullOrEmpty("jobIdentity", allJobIds);
            RoleCollection roleCollection = new RoleCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                var instanceParameterCollection = new DatabaseParameterCollection();
                // Each string id is converted to bytes. The generator adds one binary parameter
                // per id to instanceParameterCollection and returns the IN clause text that names
                // them.
                string inParamConstruct = new CommonSqlGenerator().GenerateSqlForInOperator(allJobIds.Select(x => BinaryConverter.ConvertStringToByte(x)), DbType.Binary, instanceParameterCollection);
                // The fragment is concatenated with no spaces around it, so the generated text
                // must supply its own leading and trailing whitespace for the SQL to parse.
                string getRoleSql = @"SELECT DYNAMIC_ROLE_ID FROM JOB_ROLES WHERE JOB_ID" + inParamConstruct + "AND ROLE_TYPE=@roleType";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(getRoleSql);
                // The generated parameters must be attached to the command before execution, or
                // the IN clause refers to undeclared names.
                databaseAccessor.AddInParameters(dbCommand, instanceParameterCollection);
                databaseAccessor.AddInParameter(dbCommand, "@roleType", DbType.Int16, Convert.ToInt16(RoleType.OnTheFlyRole, CultureInfo.InvariantCulture));
                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    // There is no DISTINCT, so a dynamic role attached to several of the given
                    // jobs appears once per job row.
                    while (databaseReader.Read())
                    {
                        Role role = new Role();
                        // RoleType is set from the filter value rather than read, since the query
                        // returns only OnTheFlyRole rows.
                        role.RoleType = RoleType.OnTheFlyRole;
                        role.DynamicRoleId = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobRoleColumns.DYNAMIC_ROLE_ID)));
                        roleCollection.Add(role);
                    }
                }

                return roleCollection;

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        /// <summary>
        /// Method to get JobIdentity list for certain jobStatus for certain machine
        /// </summary>
        /// <param name="jobStatus">JobStatus</param>
        /// <param name="machineId">MachineId</param>
        /// <returns>JobIdentityCollection</returns>
        public JobIdentityCollection GetJobIdListWithStatusForMachine(JobStatus jobStatus, Int16 machineId)
        {
            // Returns ids of non-phantom jobs that have the given status on the given machine.
            ArgumentValidator.ValidateForNotNull("jobStatus", jobStatus);
            // A negative machine id is rejected; zero is accepted as a normal id.
            ArgumentValidator.ValidateNumberForNegative("machineId", machineId);

            JobIdentityCollection jobIdentityCollection = new JobIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Phantom jobs are excluded through TYPE <> @jobType, so every other job type with
                // the status and machine id is returned.
                string jobSql = @"SELECT JOB_ID FROM JOB
							  WHERE JOB_STATUS = @jobstatus AND
							  MACHINE_ID = @machineId AND TYPE <> @jobType";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(jobSql);
                // JobStatus and JobType are bound as their Int16 enum values, so the stored
                // numbers must match these enums.
                databaseAccessor.AddInParameter(dbCommand, "@jobstatus", DbType.Int16, Convert.ToInt16(jobStatus, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@machineId", DbType.Int16, Convert.ToInt16(machineId, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@jobType", DbType.Int16, Convert.ToInt16(JobType.Phantom, CultureInfo.InvariantCulture));
                using (DatabaseReader databaseReader = (DatabaseReader)databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        JobIdentity jobIdentity = new JobIdentity();
                        // JOB_ID is the only selected column, so the JobGenericColumns.JOB_ID
                        // ordinal must be 0 for this read to work.
                        jobIdentity.Id = BinaryConverter.ConvertByteToString((byte[])(databaseReader.GetColumnValue((int)JobGenericColumns.JOB_ID)));
                        jobIdentityCollection.Add(jobIdentity);
                    }
                }

                return jobIdentityCollection;


            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        ///<summary>
        ///This method will return a ExceptionMap ID for the custom exception and the jobIdentity.
        ///</summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="exceptionCode">Exception Code</param>
        /// <returns>ExceptionMapId</returns>
        public CustomExceptionSummary GetExceptionMapId(JobIdentity jobIdentity, string exceptionCode)
        {

            // Looks up the exception map for a job by resolving the job's process and delegating
            // to the process repository.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("exceptionCode", exceptionCode);
            JobFilter jobFilter = new JobFilter();
            jobFilter.Id = jobIdentity.Id;
            // LiveAndArchive lets the job be found whether it is still in the live database or
            // already archived.
            jobFilter.DatabaseConnectionType = DatabaseConnectionType.LiveAndArchive;

            try
            {

                Job job = new Job();
                // ReadJob's result supplies the process id; only the job's ProcessId is used from
                // it.
                job = ReadJob(jobFilter, false);
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = job.ProcessId;
                // Exceptions from the process repository other than DbException pass through
                // unchanged.
                return processCommonRepository.GetExceptionMapId(processIdentity, exceptionCode);

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataRetrievalFailed, dbException);
            }
        }

        #endregion  [Interface Implementation]
    }
}
