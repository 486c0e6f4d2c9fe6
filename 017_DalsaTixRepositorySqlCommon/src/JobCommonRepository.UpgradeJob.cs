/*
 * Writes job-related changes to the main database: embedded process rows, version upgrades,
 * history rows, document set data, skin and SLA timing, activation status, floating-role
 * assignments and milestone targets. Most methods create a new DatabaseAccessor on
 * MainDBConnectionString and build a parameterized SQL command. They convert string identifiers to
 * binary with BinaryConverter before binding them, and run the command with ExecuteNonQuery.
 * Database failures are mostly rethrown through ExceptionHandler.CreateSystemException with
 * ErrorCode.DatabaseError, but some methods catch only DbException while others catch any
 * Exception. No state is shared between calls beyond the connection string and the
 * processCommonRepository used for milestone escalations.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region Public Methods

        /// <summary>
        /// Applies one embedded process change for a job, choosing the SQL from
        /// ChangeControlStatus. New inserts a full row, Modified rewrites only STATUS, and Removed
        /// deletes the row. Rows are matched by JOB_ID plus EMBEDDED_PROCESS_COUNT, so parentId is
        /// only used when inserting. Any other status leaves dbCommand null, and the method then
        /// returns without touching the database.
        /// </summary>
        public void UpdateEmbeddedProcess(string jobId, short parentId, DalsaTix.Core.Model.EmbeddedProcesses.EmbeddedProcess embeddedProcess)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcess", embeddedProcess);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                string commandText = string.Empty;
                // The accessor is built before the switch so that every branch binds its
                // parameters on the same instance.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                DatabaseCommand dbCommand = null;

                switch (embeddedProcess.ChangeControlStatus)
                {
                    case JobVariableChangeControl.New:
                        commandText = @"Insert into EMBEDDED_PROCESS 
						(EMBEDDED_PROCESS_COUNT, 
						PARENT_IDENTIFIER,NODE_ID, 
						PROCESS_ID, 
						VERSION, 
						JOB_ID, 
						STATUS, 
						SUB_JOB_ID, 
						SUB_JOB_RESOURCE_ID, PROCESS_NAME, SKIN_ID";
                        commandText += @" ) Values(@epc,@parentid,@nodeid, @processid, @version, 
                        @jobid,@status,@subjobid, @subjobres,@processname,
                        @skinid";
                        commandText += ")";

                        dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                        // Parameter names must match the placeholders in the VALUES list above;
                        // the order in which they are added does not have to follow the column
                        // order.
                        databaseAccessor.AddInParameter(dbCommand, "@epc", DbType.Int16, embeddedProcess.EmbeddedProcessCount);
                        databaseAccessor.AddInParameter(dbCommand, "@parentid", DbType.Int16, parentId);
                        databaseAccessor.AddInParameter(dbCommand, "@nodeid", DbType.Int16, embeddedProcess.NodeId);
                        databaseAccessor.AddInParameter(dbCommand, "@processid", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcess.ProcessId));
                        databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Double, embeddedProcess.ProcessVersion);
                        databaseAccessor.AddInParameter(dbCommand, "@jobid", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        databaseAccessor.AddInParameter(dbCommand, "@status", DbType.Int16, (short)embeddedProcess.Status);

                        // An empty sub-job id is stored as a database NULL rather than as an empty
                        // binary value; the two checks that follow treat the sub-job resource id
                        // and the skin id the same way.
                        if (embeddedProcess.SubJobId.Length == 0)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@subjobid", DbType.Binary, DBNull.Value);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@subjobid", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcess.SubJobId));
                        }

                        if (embeddedProcess.SubJobResourceId.Length == 0)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@subjobres", DbType.Binary, DBNull.Value);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@subjobres", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcess.SubJobResourceId));
                        }

                        // Convert.ToString with the invariant culture turns a null process name
                        // into an empty string rather than passing null.
                        databaseAccessor.AddInParameter(dbCommand, "@processname", DbType.String, Convert.ToString(embeddedProcess.ProcessName, CultureInfo.InvariantCulture));

                        if (embeddedProcess.SkinId.Length == 0)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@skinid", DbType.Binary, DBNull.Value);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@skinid", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcess.SkinId));
                        }
                        break;

                    case JobVariableChangeControl.Modified:
                        // Only the status is changed for a modified embedded process; node,
                        // version, sub-job and skin columns keep the values written at insert
                        // time.
                        commandText = @"UPDATE EMBEDDED_PROCESS SET STATUS = @status 
                            where JOB_ID = @jobid and EMBEDDED_PROCESS_COUNT = @epc";

                        dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                        databaseAccessor.AddInParameter(dbCommand, "@status", DbType.Int16, (short)embeddedProcess.Status);
                        databaseAccessor.AddInParameter(dbCommand, "@jobid", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        databaseAccessor.AddInParameter(dbCommand, "@epc", DbType.Int16, embeddedProcess.EmbeddedProcessCount);
                        break;

                    case JobVariableChangeControl.Removed:
                        commandText = @"Delete from EMBEDDED_PROCESS where JOB_ID = @jobid and 
                             EMBEDDED_PROCESS_COUNT = @epc";

                        dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                        databaseAccessor.AddInParameter(dbCommand, "@jobid", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                        databaseAccessor.AddInParameter(dbCommand, "@epc", DbType.Int16, embeddedProcess.EmbeddedProcessCount);
                        break;

                    // Unchanged or unrecognised statuses fall through here, so callers can pass
                    // every embedded process and let only the changed ones reach the database.
                    default:
                        break;
                }

                // The null check is what turns the default branch into a no-op instead of a call
                // with no command.
                if (dbCommand != null)
                {
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        /// <summary>
        /// Moves a job to the version in processData through up to three separate commands on one
        /// accessor, run in a fixed order. The JOB row is updated first, optionally with a new
        /// TYPE; then, if insertCaseReference is true, a CASE_INSTANCE row is inserted. Finally the
        /// job's LIVE_ACTIVITY rows for that process id are set to the new version. A failure part
        /// way through leaves the earlier statements already executed, since each is its own
        /// ExecuteNonQuery call.
        /// </summary>
        public void UpgradeJob(JobIdentity job, ProcessData processData, bool insertCaseReference)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("processData", processData);


            string commandText = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);

                commandText = "UPDATE JOB SET VERSION = @Version";
                // For example, with insertCaseReference true the text becomes "UPDATE JOB SET
                // VERSION = @Version, TYPE = @Type  WHERE JOB_ID = @JobId"; with false it is
                // "UPDATE JOB SET VERSION = @Version WHERE JOB_ID = @JobId".
                if (insertCaseReference)
                {
                    commandText += ", TYPE = @Type ";
                }

                commandText += " WHERE JOB_ID = @JobId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processData.Identity.Version);
                // @Type is bound in both cases, but the SQL only refers to it when the TYPE clause
                // was appended.
                databaseAccessor.AddInParameter(dbCommand, "@Type", DbType.Int16, processData.ProcessSummary.ProcessType);
                databaseAccessor.ExecuteNonQuery(dbCommand);

                if (insertCaseReference)
                {
                    // The case reference is the job id in its string form, while JOB_ID holds the
                    // same id converted to binary.
                    commandText = "INSERT INTO CASE_INSTANCE (CASE_REFERENCE, JOB_ID) VALUES (@CaseReference, @JobId)";
                    dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@CaseReference", DbType.String, job.Id);
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }

                // Only live activities of the upgraded process id are moved to the new version;
                // live activities of other processes in the same job keep their version.
                commandText = "UPDATE LIVE_ACTIVITY SET VERSION = @Version WHERE JOB_ID=@JobId AND PROCESS_ID=@ProcessId";
                dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processData.Identity.Version);
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Overwrites the job's score and stamps LAST_MODIFIED_DATE with the local DateTime.Now.
        /// </summary>
        public void UpdateJobScore(string jobId, int score)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                string commandText = "UPDATE JOB SET SCORE = @Score, LAST_MODIFIED_DATE = @ModifiedDate WHERE JOB_ID = @JobId";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Score", DbType.Int32, score);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                databaseAccessor.AddInParameter(dbCommand, "@ModifiedDate", DbType.Date, DateTime.Now);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        /// <summary>
        /// Records, on one JOB_HISTORY row, which nodes satisfied branching rules when an activity
        /// was performed. The row is pinned by job, embedded process count, node and the exact
        /// performed time. That time is matched both as a date-time and as a separate millisecond
        /// value, so performedTime must equal the time stored when the history row was written.
        /// When branchingRulesSatisfiedNodes is null or empty, no accessor is created and nothing
        /// is executed.
        /// </summary>
        public void UpdateActivityPerformedStatus(JobActivityIdentity jobActivityIdentity, DateTime performedTime, NodeIdentityCollection branchingRulesSatisfiedNodes)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            try
            {
                string commandText = string.Empty;
                string branchRulesSatisfiedNodes = string.Empty;
                bool firstNode = true;

                // The collection is flattened into a comma-separated list of node ids, with the
                // separator written before every node except the first. For example, nodes 3, 7
                // and 12 produce "3,7,12".
                if (branchingRulesSatisfiedNodes != null && branchingRulesSatisfiedNodes.Count > 0)
                {
                    foreach (NodeIdentity node in branchingRulesSatisfiedNodes)
                    {
                        if (!firstNode)
                        {
                            branchRulesSatisfiedNodes += ",";
                        }

                        branchRulesSatisfiedNodes += node.Id.ToString(CultureInfo.InvariantCulture);
                        firstNode = false;
                    }

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                    commandText = "UPDATE JOB_HISTORY SET BR_SATISIFIED_NODES = @BRANCHING_NODES WHERE JOB_ID = @JOBID AND\r\n                        SET_TIME =@SETTIME AND SET_TIME_MILLISECS =@MILISEC AND \r\n                        EMBEDDED_PROCESS_COUNT = @EPCCOUNT AND NODE_ID = @NODEID";

                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(dbCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                    databaseAccessor.AddInParameter(dbCommand, "@SETTIME", DbType.DateTime, performedTime);
                    // Milliseconds are bound separately because SET_TIME_MILLISECS is part of the
                    // row key alongside SET_TIME; for 10:15:30.250 the value is 250.
                    databaseAccessor.AddInParameter(dbCommand, "@MILISEC", DbType.Int32, performedTime.Millisecond);
                    databaseAccessor.AddInParameter(dbCommand, "@EPCCOUNT", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                    databaseAccessor.AddInParameter(dbCommand, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
                    databaseAccessor.AddInParameter(dbCommand, "@BRANCHING_NODES", DbType.String, branchRulesSatisfiedNodes);

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        /// <summary>
        /// Stores the branching rule outcomes XML on JOB_HISTORY for a job, embedded process count
        /// and node. Unlike UpdateActivityPerformedStatus there is no set-time filter, so every
        /// history row for that job, embedded process and node receives the same XML.
        /// </summary>
        public void UpdateLastExecutedActivityOutcomes(JobActivityIdentity jobActivityIdentity, string branchingRuleOutcomesXml)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                string commandText = @"UPDATE JOB_HISTORY SET OUTCOME_NODE_INFO = @BRANCHING_RULE_OUTCOMES WHERE JOB_ID = @JOBID AND 
                        EMBEDDED_PROCESS_COUNT = @EPCCOUNT AND NODE_ID = @NODEID";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobActivityIdentity.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@EPCCOUNT", DbType.Int16, jobActivityIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(dbCommand, "@NODEID", DbType.Int16, jobActivityIdentity.NodeId);
                // The string is bound as DbType.Xml without being parsed here, so malformed XML
                // only fails when the database rejects it.
                databaseAccessor.AddInParameter(dbCommand, "@BRANCHING_RULE_OUTCOMES", DbType.Xml, branchingRuleOutcomesXml);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        /// <summary>
        /// Serializes the document set status with XmlConverter and writes the resulting text to
        /// JOB.DOCUMENT_SET_RULES, updating LAST_MODIFIED_DATE to the local time at the same
        /// moment.
        /// </summary>
        public void UpdateJobDocumentSetStatus(JobIdentity jobIdentity, JobDocumentSetStatus jobDocumentSetStatus)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDocumentSetStatus", jobDocumentSetStatus);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                string commandText = "UPDATE JOB SET DOCUMENT_SET_RULES = @JobDocumentSetStatus, LAST_MODIFIED_DATE = @ModifiedDate WHERE JOB_ID = @JobId";
                
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@JobDocumentSetStatus", DbType.String, XmlConverter.ConvertToXml(jobDocumentSetStatus));
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ModifiedDate", DbType.Date, DateTime.Now);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }

            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        /// <summary>
        /// Rewrites the job's process name, expected cost, duration, finish time, skin and the four
        /// SLA status dates from the values already held on the job object. A null or empty skinId
        /// clears SKIN_ID to NULL rather than leaving the previous skin in place. Every listed
        /// column is overwritten on each call, so the job object must carry current values for all
        /// of them.
        /// </summary>
        public void UpdateSkinProperties(Job job, string skinId)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", job.Id);

            try
            {
                string commandText = @"UPDATE JOB SET PROCESS_NAME = @ProcessName, EXPECTED_COST = @ExpectedCost, 
                                   EXPECTED_DURATION_IN_SECONDS = @ExpectedDuration, EXPECTED_FINISH_TIME = @ExpectedFinishTime, 
                                   SKIN_ID = @SkinId,
                                   SLA_STATUS2_DATE=@SlaStatus2Date,SLA_STATUS3_DATE=@SlaStatus3Date, 
                                   SLA_STATUS4_DATE=@SlaStatus4Date,SLA_STATUS5_DATE=@SlaStatus5Date WHERE JOB_ID = @JobId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);


                databaseAccessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, job.ProcessName);

                if (!string.IsNullOrEmpty(skinId))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbCommand, "@ExpectedCost", DbType.Double, job.ExpectedCost);
                databaseAccessor.AddInParameter(dbCommand, "@ExpectedDuration", DbType.Int32, job.ExpectedDurationInSeconds);
                databaseAccessor.AddInParameter(dbCommand, "@ExpectedFinishTime", DbType.DateTime, job.ExpFinishTime);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus2Date", DbType.DateTime, job.SlaStatus2Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus3Date", DbType.DateTime, job.SlaStatus3Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus4Date", DbType.DateTime, job.SlaStatus4Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus5Date", DbType.DateTime, job.SlaStatus5Date);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Puts a job into Processing, clears REASON_FOR_HOLD and sets its activation time,
        /// expected finish time and SLA status dates. The WHERE clause skips jobs whose status is
        /// Archiving or DeArchiving, so for such jobs the command updates no rows and raises no
        /// error. When resetException is true, DURATION_OVERRUN is also reset to 0.
        /// </summary>
        public void UpdateJobStatusActivationAndFinishTime(Job job, DateTime activationDate, bool resetException)
        {
            ArgumentValidator.ValidateForNotNull("jobid", job);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobid", job.Id);
            ArgumentValidator.ValidateForNotNull("Finish time", job.ExpFinishTime);
            string resetExceptionText = string.Empty;
            if (resetException)
            {
                // The leading comma lets this fragment be placed straight after the
                // SLA_STATUS5_DATE assignment through the {0} placeholder below; when
                // resetException is false the placeholder is empty and the column is untouched.
                resetExceptionText = ",DURATION_OVERRUN = 0";
            }

            try
            {
                StringBuilder commandText = new StringBuilder();
                commandText.AppendFormat(CultureInfo.InvariantCulture, "UPDATE JOB SET JOB_STATUS = @JobStatus, REASON_FOR_HOLD = @HoldReason, EXPECTED_FINISH_TIME = @FinishedTime, ACTIVATION_TIME = @ActivationTime, SLA_STATUS2_DATE=@SlaStatus2Date, SLA_STATUS3_DATE=@SlaStatus3Date, SLA_STATUS4_DATE=@SlaStatus4Date, SLA_STATUS5_DATE=@SlaStatus5Date {0} WHERE JOB_ID = @JobId AND JOB_STATUS <> @Archiving AND JOB_STATUS <> @DeArchiving", resetExceptionText);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());

                databaseAccessor.AddInParameter(dbCommand, "@JobStatus", DbType.Decimal, (short)JobStatus.Processing);
                databaseAccessor.AddInParameter(dbCommand, "@FinishedTime", DbType.DateTime, job.ExpFinishTime);
                databaseAccessor.AddInParameter(dbCommand, "@ActivationTime", DbType.DateTime, activationDate);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus2Date", DbType.DateTime, job.SlaStatus2Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus3Date", DbType.DateTime, job.SlaStatus3Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus4Date", DbType.DateTime, job.SlaStatus4Date);
                databaseAccessor.AddInParameter(dbCommand, "@SlaStatus5Date", DbType.DateTime, job.SlaStatus5Date);
                databaseAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Archiving", DbType.Int16, (short)JobStatus.Archiving);
                databaseAccessor.AddInParameter(dbCommand, "@DeArchiving", DbType.Int16, (short)JobStatus.DeArchiving);
                // Binding DBNull clears any hold reason, since the job is leaving a held state for
                // Processing.
                databaseAccessor.AddInParameter(dbCommand, "@HoldReason", DbType.String, DBNull.Value);

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Replaces the serialized field collection of one job document set instance, identified by
        /// INSTANCE_ID. The accessor and command are created before the try block, so exceptions
        /// from creating them are not wrapped as database errors.
        /// </summary>
        public void UpdateJobDocumentFields(JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
        {
            ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            string commandText = @"UPDATE JOB_DOCUMENT_SET 
                          SET FIELDS = @Fields
                          WHERE INSTANCE_ID = @InstanceId";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

            try
            {
                databaseAccessor.AddInParameter(dbCommand, "@Fields", DbType.String, XmlConverter.ConvertToXml(fields));
                databaseAccessor.AddInParameter(dbCommand, "@InstanceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDocumentIdentity.InstanceId));

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Re-distributes live activities that are assigned to a floating role when its membership
        /// changes. The first step reads every distinct live activity whose ASSIGNED_RESOURCE_ID is
        /// the role's own id into summaries holding job id, node id, embedded process count and
        /// sub-node id. If no activity is assigned to the role, the method stops there. Otherwise
        /// it runs a pair of helper calls chosen by action, and the order within each pair is
        /// fixed. Actions other than the three handled ones do nothing.
        /// </summary>
        public void UpdateJobActivitiesAssignedToFloatingRole(RoleIdentity roleIdentity, ResourceIdentityCollection resources, RoleMemberAction action)
        {
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
            ArgumentValidator.ValidateForNotNull("resources", resources);
            LiveActivitySummaryCollection liveActivities = new LiveActivitySummaryCollection();

            string commandText = @"SELECT DISTINCT LAR.JOB_ID, LAR.NODE_ID, LAR.EMBEDDED_PROCESS_COUNT, LAR.SUB_NODE_ID 
                           FROM LIVE_ACTIVITY_RESOURCE LAR                            
                           WHERE 
                           LAR.ASSIGNED_RESOURCE_ID = @FloatingRoleId";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

            try
            {
                databaseAccessor.AddInParameter(dbCommand, "@FloatingRoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(roleIdentity.Id));

                databaseAccessor.ExecuteNonQuery(dbCommand);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        LiveActivitySummary liveActivitySummary = new LiveActivitySummary();

                        // Column positions 0 to 3 follow the SELECT list order, so changing the
                        // query's column order requires changing these indexes.
                        liveActivitySummary.JobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                        liveActivitySummary.NodeId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        liveActivitySummary.EmbeddedProcessCount = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        liveActivitySummary.SubNodeId = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        liveActivities.Add(liveActivitySummary);
                    }
                }

                if (liveActivities.Count > 0)
                {
                    switch (action)
                    {
                        // Adding members calls InternalAddLiveActivityDataForRoleMembers with the
                        // given resources first and DeleteLiveActivityForFloatingResource for the
                        // role id second.
                        case RoleMemberAction.AddRoleMember:
                            InternalAddLiveActivityDataForRoleMembers(roleIdentity, liveActivities, resources);
                            DeleteLiveActivityForFloatingResource(liveActivities, roleIdentity.Id);
                            break;

                        // Removing members calls InternalDeleteRoleOrRoleMember with the given
                        // resources first, then GetResourcesAndAddLiveActivityDataForRoleMembers
                        // with only the role and activities.
                        case RoleMemberAction.DeleteRoleMember:
                            InternalDeleteRoleOrRoleMember(roleIdentity.Id, resources, liveActivities);
                            GetResourcesAndAddLiveActivityDataForRoleMembers(roleIdentity, liveActivities);
                            break;

                        // Replacing members calls InternalDeleteRoleOrRoleMember with a null
                        // resource list first and then InternalAddLiveActivityDataForRoleMembers
                        // with the given resources, so the deletion step receives no resource list
                        // and the new list is used only for the additions.
                        case RoleMemberAction.ReplaceRoleMembers:
                            InternalDeleteRoleOrRoleMember(roleIdentity.Id, null, liveActivities);
                            InternalAddLiveActivityDataForRoleMembers(roleIdentity, liveActivities, resources);
                            break;
                    }
                }
            }

            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }
        }

        /// <summary>
        /// Updates the target finish time of each milestone in the collection, one command per
        /// milestone, and stamps LAST_UPDATED_DATE_TIME with the local time. After each update it
        /// asks processCommonRepository for escalations defined on the milestone's process. When
        /// there are any, it calls UpdateMilestoneEscalations with the same job, milestone name and
        /// target time. An empty or null collection is rejected by the validator before any work.
        /// Exceptions here are not wrapped, so database errors reach the caller unchanged, and
        /// milestones processed before a failure stay updated.
        /// </summary>
        public void UpdateDependantMilestones(JobMilestoneCollection milestones)
        {
            ArgumentValidator.ValidateListForNotNullOrEmpty("milestones", milestones);

            foreach (JobMilestone milestone in milestones)
            {
                string commandText = @"UPDATE JOB_MILESTONES SET TARGET_FINISH_TIME = @targetFinishTime, LAST_UPDATED_DATE_TIME = @lastUpdatedTime WHERE JOB_ID = @jobId AND MILESTONE = @milestoneName";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.psql);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());

                // TargetFinishTime is read through .Value, so every milestone passed in is
                // expected to carry a target finish time.
                databaseAccessor.AddInParameter(dbCommand, "@targetFinishTime", DbType.DateTime, milestone.TargetFinishTime.Value);
                databaseAccessor.AddInParameter(dbCommand, "@lastUpdatedTime", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(milestone.JobId));
                databaseAccessor.AddInParameter(dbCommand, "@milestoneName", DbType.String, Convert.ToString(milestone.Name, CultureInfo.InvariantCulture));

                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Escalations are looked up by process identity, not by job, so milestones of the
                // same process repeat the same lookup.
                MilestoneEscalationCollection escalations = processCommonRepository.GetMilestoneEscalations(milestone.ProcessIdentity);
                if (escalations != null && escalations.Count > 0)
                {
                    UpdateMilestoneEscalations(milestone.JobId, milestone.Name, milestone.TargetFinishTime.Value, escalations);
                }
            }
        }

        /// <summary>
        /// Delegates the history write to ExecuteJobHistorySql, passing false as its second
        /// argument together with the caller's status flag and status. Only DbException is wrapped
        /// as a database error.
        /// </summary>
        public void UpdateJobHistory(JobHistory jobHistory, bool useJobHistoryStatus, JobHistoryStatus status)
        {
            ArgumentValidator.ValidateForNotNull("jobHistory", jobHistory);

            try
            {
                ExecuteJobHistorySql(jobHistory, false, useJobHistoryStatus, status);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbe);
            }
        }

        #endregion
    }
}
