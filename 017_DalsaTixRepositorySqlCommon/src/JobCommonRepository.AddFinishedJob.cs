/*
 * Writes job data to SQL Server: a finished job's full row goes to the archive database, while
 * budget, milestone and duration escalation rows and job-role links go to the main database. Each
 * method builds a parameterized SQL string, opens a new DatabaseAccessor on the matching
 * connection string, binds values by parameter name and runs ExecuteNonQuery once per row.
 * Optional values are sent as DBNull when empty or unset, and string ids are turned into binary
 * with BinaryConverter before binding. Database errors are rewrapped through ExceptionHandler,
 * except where a primary key violation is treated as an already-present row. AddJobRoles rewrites
 * dynamic role ids before the roles are saved through the resource repository, then swaps them
 * back before inserting the job-role links.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region IJobRepository Members

        /// <summary>
        /// Archives a finished job as one FINISHED_JOB row. Returns false after a successful insert
        /// and true when the insert hits a primary key violation, meaning the row is already there.
        /// Any other database error is rethrown as a system exception.
        /// </summary>
        public bool AddFinishedJob(ResourceIdentity resource, Job job)
        {
            try
            {
                // A null job fails here, before any working-day calculation or database work.
                ArgumentValidator.ValidateForNotNull("job", job);

                // The working-day count between start and finish comes from a helper on this
                // repository and fills the WORKING_DURATION_DAYS column.
                long workingDurationDays = this.GetActualWorkingDaysBetweenDateTimes(job.StartTime, job.FinishTime);
                // Values are bound to these named parameters rather than by position, so the
                // AddInParameter calls below need not follow the column order.
                string insertString = @"Insert INTO FINISHED_JOB 
                                (CREATOR, 
                                JOB_ID, 
                                PROCESS_ID, 
                                CREATION_TIME, 
                                START_TIME, 
                                FINISH_TIME, 
                                EXPECTED_FINISH_TIME, 
                                JOB_STATUS, 
                                VERSION, 
                                COST_OVERRUN, 
                                DURATION_OVERRUN, 
                                ORIGIN_SERVER_ID, 
                                ORIGIN_SERVER_NAME, 
                                RESOURCE_NAME, 
                                PROCESS_NAME, 
                                CUST_DATA, 
                                MACHINE_ID, 
                                RAISED_BY, 
                                EXCEPTION_CODE, 
                                OWNER_PROCESS_ID, 
                                PRIORITY, 
                                WORK_QUEUE_DEFINITION_ID, 
                                JOB_OWNER_ID, 
                                STATE, 
                                JOB_PERCENT, 
                                ASSOCIATED_CASE_ID, 
                                BUDGET, 
                                HOLD_TIME, 
                                ACTIVATION_TIME, 
                                REASON_FOR_HOLD,
                                SKIN_ID,
                                SPEND, 
                                TYPE, 
                                ROOT_JOB_ID, 
                                WORKING_DURATION_DAYS, 
                                CATEGORY_ID,
                                ASSESSED_FOR_SAMPLING,
                                ASSESSED_FOR_CHECKING,
                                SELECTED_FOR_SAMPLING,
                                SELECTED_FOR_CHECKING,
                                EXPECTED_COST,
                                EXPECTED_DURATION_IN_SECONDS,
                                LAST_MODIFIED_DATE,
                                SCORE,
                                SLA_STATUS2_DATE,
                                SLA_STATUS3_DATE,
                                SLA_STATUS4_DATE,
                                SLA_STATUS5_DATE,
                                OWNER_NAME,
                                JOB_SOURCE,
                                LANGUAGE,
                                CAPTURE_ENABLED,
                                DOCUMENT_SET_RULES) 
                                VALUES 
                                (@CreatorId, 
                                @JobId, 
                                @ProcessId,
                                @CreationTime, 
                                @StartTime, 
                                @FinishTime, 
                                @ExpFinishTime, 
                                @Status, 
                                @Version,
                                @CostOver, 
                                @DurationOverun, 
                                @ServerId,
                                @ServerName, 
                                @ResourceName,
                                @ProcessName,
                                @CustData, 
                                @MachineId, 
                                @RaisedBy, 
                                @ExceptionCode, 
                                @OwnerProcessId,
                                @Priority, 
                                @WQDefinitionId, 
                                @OwnerJobId, 
                                @State, 
                                @JobPercent, 
                                @AssociatedCaseId, 
                                @Budget, 
                                @HoldTime, 
                                @ActivationTime,
                                @ReasonForHold,
                                @skinid,
                                @Spend,
                                @JobType,
                                @RooTJobId, 
                                @WorkingDurationDays,
                                @CategoryId,
                                @AssessedForSampling,
                                @AssessedForChecking,
                                @SelectedForSampling,
                                @SelectedForChecking,
                                @ExpectedCost,
                                @ExpectedDurationInSeconds,
                                @LastModifiedDate,
                                @Score,  
                                @SLA_STATUS2_DATE,
                                @SLA_STATUS3_DATE,
                                @SLA_STATUS4_DATE,
                                @SLA_STATUS5_DATE,
                                @OwnerName,
                                @JobSource,
                                @Language,
                                @CaptureEnabled,
                                @DocumentSetRules)";

                // Finished jobs go to the archive database, not to the main database that the
                // escalation and role methods use.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                // The command is filled with parameters one by one and only runs at
                // ExecuteNonQuery at the end of the try block.
                DatabaseCommand insertCmd = dbAccessor.GetSqlStringCommand(insertString);

                // The model holds ids as strings, and each one is converted to bytes for the
                // binary id columns.
                dbAccessor.AddInParameter(insertCmd, "@CreatorId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Creator.Id));
                dbAccessor.AddInParameter(insertCmd, "@ResourceName", DbType.String, job.ResourceName);
                dbAccessor.AddInParameter(insertCmd, "@State", DbType.String, job.State);
                // When the job belongs to a case with a non-empty case id, that case id is stored;
                // otherwise the job's own id goes into ASSOCIATED_CASE_ID.
                if (job.AssociatedCaseJob != null && !string.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))
                {
                    dbAccessor.AddInParameter(insertCmd, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.AssociatedCaseJob.CaseId));
                }
                else
                {
                    // Fallback when there is no associated case job or its case id is empty: the
                    // same value as JOB_ID is stored.
                    dbAccessor.AddInParameter(insertCmd, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                }

                // The value computed at the start of the method.
                dbAccessor.AddInParameter(insertCmd, "@WorkingDurationDays", DbType.Int64, workingDurationDays);
                dbAccessor.AddInParameter(insertCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.Id));
                dbAccessor.AddInParameter(insertCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.ProcessId));
                dbAccessor.AddInParameter(insertCmd, "@ProcessName", DbType.String, job.ProcessName);
                dbAccessor.AddInParameter(insertCmd, "@CreationTime", DbType.DateTime, job.CreationTime);
                dbAccessor.AddInParameter(insertCmd, "@StartTime", DbType.DateTime, job.StartTime);
                dbAccessor.AddInParameter(insertCmd, "@FinishTime", DbType.DateTime, job.FinishTime);
                dbAccessor.AddInParameter(insertCmd, "@ExpFinishTime", DbType.DateTime, job.ExpFinishTime);
                dbAccessor.AddInParameter(insertCmd, "@Status", DbType.Int16, job.Status);
                dbAccessor.AddInParameter(insertCmd, "@Version", DbType.Double, job.ProcessVersion);
                dbAccessor.AddInParameter(insertCmd, "@CostOver", DbType.Int16, job.CostOver);
                dbAccessor.AddInParameter(insertCmd, "@DurationOverun", DbType.Int16, job.DurationOverrun);
                // Origin server id and name come from the global settings of the running server,
                // not from the job.
                dbAccessor.AddInParameter(insertCmd, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                dbAccessor.AddInParameter(insertCmd, "@ServerName", DbType.String, GlobalSettings.ServerSettings.ServerName);
                dbAccessor.AddInParameter(insertCmd, "@CustData", DbType.String, job.CustomData);
                dbAccessor.AddInParameter(insertCmd, "@MachineId", DbType.Int16, job.MachineId);
                // RaisedBy is converted to a short with the invariant culture before it is bound
                // as Int16.
                dbAccessor.AddInParameter(insertCmd, "@RaisedBy", DbType.Int16, Convert.ToInt16(job.RaisedBy, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(insertCmd, "@ExceptionCode", DbType.String, job.ExceptionCode);

                // A null or empty owner process id is stored as NULL instead of being passed to
                // the converter.
                if (string.IsNullOrEmpty(job.OwnerProcessId))
                {
                    dbAccessor.AddInParameter(insertCmd, "@OwnerProcessId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@OwnerProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.OwnerProcessId));
                }

                // The owner job id is set only when an owner exists and has a non-empty id;
                // OWNER_NAME further down only checks the owner for null.
                if (job.JobOwner != null && !string.IsNullOrEmpty(job.JobOwner.Id))
                {
                    dbAccessor.AddInParameter(insertCmd, "@OwnerJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.JobOwner.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@OwnerJobId", DbType.Binary, DBNull.Value);
                }



                // A null or empty work queue definition id becomes NULL; otherwise it is converted
                // to bytes.
                if (string.IsNullOrEmpty(job.WorkQueueDefinitionId))
                {
                    dbAccessor.AddInParameter(insertCmd, "@WQDefinitionId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@WQDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.WorkQueueDefinitionId));
                }

                dbAccessor.AddInParameter(insertCmd, "@Priority", DbType.Int16, job.Priority);
                dbAccessor.AddInParameter(insertCmd, "@Budget", DbType.Decimal, job.Budget);
                dbAccessor.AddInParameter(insertCmd, "@JobPercent", DbType.Int16, job.JobPercent);
                dbAccessor.AddInParameter(insertCmd, "@JobType", DbType.Int16, job.JobType);
                // Root job id is converted without an empty check, unlike the optional ids above.
                dbAccessor.AddInParameter(insertCmd, "@RootJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.RootJobId));
                dbAccessor.AddInParameter(insertCmd, "@Spend", DbType.Decimal, job.Spend);

                // An empty hold reason becomes NULL, so an empty string is never stored in
                // REASON_FOR_HOLD.
                if (string.IsNullOrEmpty(job.ReasonForHold))
                {
                    dbAccessor.AddInParameter(insertCmd, "@ReasonForHold", DbType.String, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@ReasonForHold", DbType.String, job.ReasonForHold);
                }
                // A null or empty skin id becomes NULL; otherwise it is converted to bytes.
                if (string.IsNullOrEmpty(job.SkinId))
                {
                    dbAccessor.AddInParameter(insertCmd, "@skinid", DbType.Binary, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@skinid", DbType.Binary, BinaryConverter.ConvertStringToByte(job.SkinId));
                }

                // Category id is also converted without an empty check.
                dbAccessor.AddInParameter(insertCmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(job.CategoryId));

                // Activation and hold times are nullable on the job; when unset they are stored as
                // NULL.
                if (job.ActivationTime.HasValue)
                {
                    dbAccessor.AddInParameter(insertCmd, "@ActivationTime", DbType.DateTime, job.ActivationTime);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@ActivationTime", DbType.DateTime, DBNull.Value);
                }

                if (job.HoldTime.HasValue)
                {
                    dbAccessor.AddInParameter(insertCmd, "@HoldTime", DbType.DateTime, job.HoldTime);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@HoldTime", DbType.DateTime, DBNull.Value);
                }

                // The four sampling and checking flags are bound as booleans exactly as they are
                // on the job.
                dbAccessor.AddInParameter(insertCmd, "@AssessedForSampling", DbType.Boolean, job.AssessedForSampling);
                dbAccessor.AddInParameter(insertCmd, "@AssessedForChecking", DbType.Boolean, job.AssessedForChecking);
                dbAccessor.AddInParameter(insertCmd, "@SelectedForSampling", DbType.Boolean, job.SelectedForSampling);
                dbAccessor.AddInParameter(insertCmd, "@SelectedForChecking", DbType.Boolean, job.SelectedForChecking);
                dbAccessor.AddInParameter(insertCmd, "@ExpectedCost", DbType.Decimal, job.ExpectedCost);
                dbAccessor.AddInParameter(insertCmd, "@ExpectedDurationInSeconds", DbType.Int32, job.ExpectedDurationInSeconds);
                // A LastModifiedTime left at DateTime.MinValue, as in a default DateTime, is
                // stored as NULL rather than as the year-1 date.
                dbAccessor.AddInParameter(insertCmd, "@LastModifiedDate", DbType.DateTime, job.LastModifiedTime != DateTime.MinValue ? (object)job.LastModifiedTime : DBNull.Value);
                dbAccessor.AddInParameter(insertCmd, "@Score", DbType.Int32, job.Score);
                // The SLA status dates are bound as given, with no mapping to NULL.
                dbAccessor.AddInParameter(insertCmd, "@SLA_STATUS2_DATE", DbType.DateTime, job.SlaStatus2Date);
                dbAccessor.AddInParameter(insertCmd, "@SLA_STATUS3_DATE", DbType.DateTime, job.SlaStatus3Date);
                dbAccessor.AddInParameter(insertCmd, "@SLA_STATUS4_DATE", DbType.DateTime, job.SlaStatus4Date);
                dbAccessor.AddInParameter(insertCmd, "@SLA_STATUS5_DATE", DbType.DateTime, job.SlaStatus5Date);
                // OWNER_NAME is NULL only when there is no owner at all; an owner with an empty id
                // still supplies its name.
                dbAccessor.AddInParameter(insertCmd, "@OwnerName", DbType.String, job.JobOwner != null ? (object)job.JobOwner.Name : DBNull.Value);
                dbAccessor.AddInParameter(insertCmd, "@JobSource", DbType.String, job.JobSource);
                dbAccessor.AddInParameter(insertCmd, "@Language", DbType.String, job.Language);
                dbAccessor.AddInParameter(insertCmd, "@CaptureEnabled", DbType.Int16, job.CaptureEnabled);

                // Only null maps to NULL here; an empty JSON string is stored as it is.
                if (job.DocumentSetRulesJson == null)
                {
                    dbAccessor.AddInParameter(insertCmd, "@DocumentSetRules", DbType.String, DBNull.Value);
                }
                else
                {
                    dbAccessor.AddInParameter(insertCmd, "@DocumentSetRules", DbType.String, job.DocumentSetRulesJson);
                }

                // A single statement inserts the whole row.
                dbAccessor.ExecuteNonQuery(insertCmd);
            }
            catch (DbException ex)
            {
                // A duplicate key means this finished job is already archived, so it is reported
                // to the caller as true and not as an error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    return true;
                }
                else
                {
                    // Every other database failure is wrapped as a system error with
                    // DB_QUERY_ERROR_OCCURRED.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
                }
            }

            // Reached only after the insert has run without a database exception.
            return false;
        }

        /// <summary>
        /// Inserts one JOB_BUDGET_ESCALATIONS row per escalation in the main database. An empty
        /// collection runs no statements, and a null one fails validation before any connection is
        /// made.
        /// </summary>
        public void AddJobBudgetEscalations(JobBudgetEscalationCollection jobBudgetEscalationCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("budgetTriggers", jobBudgetEscalationCollection);

                // One accessor serves every insert in the loop, and each row runs as its own
                // command.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (JobBudgetEscalation jobBudgetEscalation in jobBudgetEscalationCollection)
                {
                    // The {0} and {1} placeholders extend the column list and the value list.
                    string insertString = @"INSERT INTO JOB_BUDGET_ESCALATIONS 
                                  (JOB_ID, JOB_COST_ESCALATION_ID,ESCALATION_AT_COST, EXCEPTION_MAP_ID,ALERT_TASK_DATA {0}) 
                                   VALUES (@JOBID, @JOBCOSTESCALATIONID, @ESCALATIONATCOST, @EXCEPTIONMAPID, @ALERTTASKDATA {1})";

                    string columns = string.Empty;
                    string columnValues = string.Empty;
                    // With both strings empty, formatting leaves the lists as written; for example
                    // "ALERT_TASK_DATA {0})" becomes "ALERT_TASK_DATA )".
                    insertString = string.Format(CultureInfo.InvariantCulture, insertString, columns, columnValues);
                    DatabaseCommand insertCmd = dbAccessor.GetSqlStringCommand(insertString);
                    dbAccessor.AddInParameter(insertCmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobBudgetEscalation.JobId));
                    dbAccessor.AddInParameter(insertCmd, "@JOBCOSTESCALATIONID", DbType.Int16, jobBudgetEscalation.EscalationId);
                    dbAccessor.AddInParameter(insertCmd, "@ESCALATIONATCOST", DbType.Double, jobBudgetEscalation.EscalationCost);

                    // An escalation with an exception map id stores that id with ALERT_TASK_DATA
                    // NULL; without one, EXCEPTION_MAP_ID is NULL and the alert data is stored as
                    // XML.
                    if (!String.IsNullOrEmpty(jobBudgetEscalation.ExceptionMapId))
                    {
                        dbAccessor.AddInParameter(insertCmd, "@EXCEPTIONMAPID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobBudgetEscalation.ExceptionMapId));
                        dbAccessor.AddInParameter(insertCmd, "@ALERTTASKDATA", DbType.String, DBNull.Value);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(insertCmd, "@EXCEPTIONMAPID", DbType.Binary, DBNull.Value);
                        // Alert data is serialized to XML and bound with DbType.Xml.
                        dbAccessor.AddInParameter(insertCmd, "@ALERTTASKDATA", DbType.Xml, XmlConverter.ConvertToXml(jobBudgetEscalation.AlertData));
                    }

                    // A failure on one row ends the loop, and the remaining escalations are not
                    // attempted.
                    dbAccessor.ExecuteNonQuery(insertCmd);
                }
            }
            catch (DbException ex)
            {
                // Database failures are wrapped as system errors with DB_QUERY_ERROR_OCCURRED.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
            }
        }

        /// <summary>
        /// Inserts one JOB_MILESTONE_ESCALATIONS row per escalation in the main database. Rows
        /// follow the same exception-map-or-alert-data rule as the budget escalations.
        /// </summary>
        public void AddJobMilestoneEscalations(JobMilestoneEscalationCollection jobMilestoneEscalationCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobMilestoneEscalationCollection", jobMilestoneEscalationCollection);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (JobMilestoneEscalation jobMilestoneEscalation in jobMilestoneEscalationCollection)
                {
                    string insertString = @"INSERT INTO JOB_MILESTONE_ESCALATIONS 
                                 (JOB_ID, MILESTONE,JOB_MLS_ESCALATION_ID, MONITOR_TARGET_DATE, EXCEPTION_MAP_ID,ALERT_TASK_DATA {0}) 
                                  VALUES (@JOBID, @MILESTONE,@JOBMLSESCALATIONID, @MONITORTARGETDATE, @EXCEPTIONMAPID, @ALERTTASKDATA {1})";

                    string columns = string.Empty;
                    string columnValues = string.Empty;
                    // Empty placeholder values leave the column and value lists unchanged.
                    insertString = string.Format(CultureInfo.InvariantCulture, insertString, columns, columnValues);
                    DatabaseCommand insertCmd = dbAccessor.GetSqlStringCommand(insertString);
                    // JOB_ID is taken from the escalation's OwnerId.
                    dbAccessor.AddInParameter(insertCmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestoneEscalation.OwnerId));
                    // The milestone is identified by its name, not by an id, so Milestone must be
                    // set on every escalation.
                    dbAccessor.AddInParameter(insertCmd, "@MILESTONE", DbType.String, jobMilestoneEscalation.Milestone.Name);
                    dbAccessor.AddInParameter(insertCmd, "@JOBMLSESCALATIONID", DbType.Int16, jobMilestoneEscalation.EscalationId);
                    // The milestone target time is stored as the monitoring target date.
                    dbAccessor.AddInParameter(insertCmd, "@MONITORTARGETDATE", DbType.DateTime, jobMilestoneEscalation.MilestoneTargetTime);

                    // With a map id, the alert data is NULL; without one, the map id is NULL and
                    // the alert data is stored as XML.
                    if (!String.IsNullOrEmpty(jobMilestoneEscalation.ExceptionMapId))
                    {
                        dbAccessor.AddInParameter(insertCmd, "@EXCEPTIONMAPID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestoneEscalation.ExceptionMapId));
                        dbAccessor.AddInParameter(insertCmd, "@ALERTTASKDATA", DbType.String, DBNull.Value);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(insertCmd, "@EXCEPTIONMAPID", DbType.Binary, DBNull.Value);
                        dbAccessor.AddInParameter(insertCmd, "@ALERTTASKDATA", DbType.Xml, XmlConverter.ConvertToXml(jobMilestoneEscalation.AlertData));
                    }

                    // Each milestone escalation runs as a separate statement, and a failure stops
                    // the loop at that row.
                    dbAccessor.ExecuteNonQuery(insertCmd);
                }
            }
            catch (DbException ex)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
            }
        }

        /// <summary>
        /// With update true, only MONITORING_DUE_DATE of the row matching the job id and escalation
        /// id is changed. With update false, a new row is inserted with the due date plus either
        /// the exception map id or the alert XML. The row count from ExecuteNonQuery is not
        /// checked, so an update that matches no row goes unnoticed here.
        /// </summary>
        public void AddJobDurationEscalation(JobDurationEscalation jobDurationEscalation, DateTime monitoringDueDate, bool update)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobMilestoneEscalationCollection", jobDurationEscalation);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = String.Empty;
                DatabaseCommand insertCmd = null;

                // The update leaves EXCEPTION_MAP_ID and ALERT_TASK_DATA as they are and binds no
                // parameters for them.
                if (update)
                {
                    queryString = @"UPDATE JOB_DURATION_ESCALATIONS SET MONITORING_DUE_DATE = @MonitoringDate
						    WHERE JOB_ID = @JobId AND JOB_DURATION_ESCALATION_ID = @JobDurartionEscalationId";

                    insertCmd = dbAccessor.GetSqlStringCommand(queryString);
                }
                else
                {
                    // The insert needs all five columns, so the map and alert parameters are added
                    // only in this branch.
                    queryString = @"INSERT INTO JOB_DURATION_ESCALATIONS 	(JOB_ID, JOB_DURATION_ESCALATION_ID,MONITORING_DUE_DATE, 
						   EXCEPTION_MAP_ID,ALERT_TASK_DATA {0}) 
						    VALUES(@JobId,@JobDurartionEscalationId,@MonitoringDate,@ExceptionMapId,@AlertTaskData {1})";

                    string columns = string.Empty;
                    string columnValues = string.Empty;

                    // Empty placeholder values leave the column and value lists as written.
                    queryString = string.Format(CultureInfo.InvariantCulture, queryString, columns, columnValues);
                    insertCmd = dbAccessor.GetSqlStringCommand(queryString);

                    // A null or empty map id stores NULL and the alert data as XML; otherwise the
                    // map id is stored and the alert data is NULL.
                    if (String.IsNullOrEmpty(jobDurationEscalation.ExceptionMapId))
                    {
                        dbAccessor.AddInParameter(insertCmd, "@ExceptionMapId", DbType.Binary, DBNull.Value);
                        dbAccessor.AddInParameter(insertCmd, "@AlertTaskData", DbType.Xml, XmlConverter.ConvertToXml(jobDurationEscalation.AlertData));
                    }
                    else
                    {
                        dbAccessor.AddInParameter(insertCmd, "@ExceptionMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDurationEscalation.ExceptionMapId));
                        dbAccessor.AddInParameter(insertCmd, "@AlertTaskData", DbType.String, DBNull.Value);
                    }

                }
                // These three parameters are bound after the branch because both the UPDATE and
                // the INSERT reference them.
                dbAccessor.AddInParameter(insertCmd, "@JobDurartionEscalationId", DbType.Int16, jobDurationEscalation.EscalationId);
                dbAccessor.AddInParameter(insertCmd, "@MonitoringDate", DbType.DateTime, monitoringDueDate);
                dbAccessor.AddInParameter(insertCmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDurationEscalation.JobId));

                // The same command variable holds either the update or the insert, whichever the
                // flag chose.
                dbAccessor.ExecuteNonQuery(insertCmd);

            }
            catch (DbException ex)
            {
                // Database failures from either branch are wrapped as system errors.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
            }
        }

        /// <summary>
        /// Saves a job's roles in two stages: first the roles themselves through the resource
        /// repository, then one JOB_ROLES link row per role. The ids of dynamic roles are rewritten
        /// in place, so afterwards each one holds its static id in Identity.Id and its dynamic id
        /// in DynamicRoleId.
        /// </summary>
        public void AddJobRoles(JobRoleCollection jobRoles, bool ignoreDuplicates, ResourceIdentity lastModifiedResource, bool isJobRestart = false, bool isJobUpgrade = false)
        {
            // Validation sits outside the try block, so its failure is not wrapped as a database
            // error.
            ArgumentValidator.ValidateForNotNull("roles", jobRoles);

            try
            {
                // The resource repository saves the role records, and this class only writes the
                // JOB_ROLES links.
                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand insertCmd = null;

                foreach (JobRole jobRole in jobRoles)
                {
                    // 1. set dynamic role id (role clone history)
                    // 2. all roles, from the dynamic process will get new role ids
                    if (jobRole.RoleData.RoleType == RoleType.Dynamic)
                    {
                        // On upgrade, the job's current dynamic copy of this role is looked up and
                        // its floating job role is deleted before the ids are rewritten.
                        if (isJobUpgrade && jobRole.RoleData.RoleType == RoleType.Dynamic)
                        {
                            RoleIdentity identity = new RoleIdentity();
                            JobIdentity jobId = new JobIdentity();
                            identity = jobRole.RoleData.Identity;
                            jobId.Id = jobRole.OwnerId;
                            RoleIdentity roleIdentity = new RoleIdentity();
                            roleIdentity = ((IJobRepository)this).GetDynamicRoleId(jobId, identity);
                            ((IJobRepository)this).DeleteFloatingJobRole(jobId, roleIdentity);
                        }

                        // On restart, the existing dynamic id is reused: Identity.Id and
                        // DynamicRoleId trade values, so static S with dynamic D becomes
                        // Identity.Id D and DynamicRoleId S.
                        if (isJobRestart)
                        {
                            string tempId = jobRole.RoleData.DynamicRoleId;
                            string roleId = jobRole.RoleData.Identity.Id;

                            // clone role: store the static id into the dynamic id property
                            jobRole.RoleData.DynamicRoleId = roleId;

                            jobRole.RoleData.Identity.Id = tempId;
                        }
                        else
                        {
                            // For a new dynamic role, static id S moves to DynamicRoleId and
                            // Identity.Id gets a fresh GUID G, so the role saved below has id G.
                            jobRole.RoleData.DynamicRoleId = jobRole.RoleData.Identity.Id;
                            jobRole.RoleData.Identity.Id = BinaryConverter.GenerateGuid();
                        }
                    }
                }

                // 3. batch roles
                RoleCollection roles = jobRoles.ConvertToRoles();
                // At this point each dynamic role carries its dynamic id in Identity.Id, and that
                // is what ConvertToRoles sees. The roles are saved with RoleType.Dynamic, and
                // ignoreDuplicates is passed on.
                resourceRepository.AddRoles(roles, RoleType.Dynamic, ignoreDuplicates, lastModifiedResource);

                // 4. batch job roles
                foreach (var jobRole in jobRoles)
                {
                    bool doesFloatingRoleNameExist = false;
                    if (jobRole.RoleData.RoleType == RoleType.Dynamic)
                    {
                        // swap the ids back
                        string tempId = jobRole.RoleData.DynamicRoleId;
                        // Trace for a new role: before the swap, Identity.Id is G and
                        // DynamicRoleId is S; after it, Identity.Id is S and DynamicRoleId is G,
                        // so STATIC_ROLE_ID gets S and DYNAMIC_ROLE_ID gets G.
                        jobRole.RoleData.DynamicRoleId = jobRole.RoleData.Identity.Id;
                        jobRole.RoleData.Identity.Id = tempId;

                        // A dynamic role whose name already exists as a floating role for this job
                        // gets no new link row. Roles that are not dynamic skip this check and are
                        // always inserted.
                        doesFloatingRoleNameExist = DoesFloatingRoleNameExist(jobRole.OwnerId, jobRole.RoleData.Identity.Name);
                    }

                    if (!doesFloatingRoleNameExist)
                    {
                        string queryString = @"INSERT INTO JOB_ROLES (JOB_ID, STATIC_ROLE_ID,DYNAMIC_ROLE_ID,ROLE_NAME,ROLE_TYPE)
                                VALUES (@JOBID, @STATICROLEID,@DYNAMICROLEID,@ROLENAME,@ROLETYPE)";

                        insertCmd = dbAccessor.GetSqlStringCommand(queryString);
                        dbAccessor.AddInParameter(insertCmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobRole.OwnerId));
                        dbAccessor.AddInParameter(insertCmd, "@STATICROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobRole.RoleData.Identity.Id));
                        // When no dynamic id is set, DYNAMIC_ROLE_ID repeats the static id, so
                        // both columns hold the same value.
                        if (!string.IsNullOrEmpty(jobRole.RoleData.DynamicRoleId))
                        {
                            dbAccessor.AddInParameter(insertCmd, "@DYNAMICROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobRole.RoleData.DynamicRoleId));
                        }
                        else
                        {
                            dbAccessor.AddInParameter(insertCmd, "@DYNAMICROLEID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobRole.RoleData.Identity.Id));
                        }
                        dbAccessor.AddInParameter(insertCmd, "@ROLENAME", DbType.String, jobRole.RoleData.Identity.Name);
                        // The role type is stored as a short.
                        dbAccessor.AddInParameter(insertCmd, "@ROLETYPE", DbType.Int16, jobRole.RoleData.RoleType);

                        // Each link insert has its own handler, so a duplicate can be skipped for
                        // that role without ending the loop.
                        try
                        {
                            dbAccessor.ExecuteNonQuery(insertCmd);
                        }
                        catch (DbException ex)
                        {
                            // When ignoreDuplicates is set, a primary key violation from this
                            // single insert is skipped and the loop moves on to the next role.
                            if (ignoreDuplicates && DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer)) continue;

                            // Otherwise, a duplicate link is reported as a user error and any
                            // other database failure as a system error.
                            if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                            {
                                // A duplicate link without ignoreDuplicates is reported as a user
                                // error with DB_PRIMARY_KEY_CONSTRAINT_ERROR.
                                throw ExceptionHandler.CreateUserException(ErrorCode.DB_PRIMARY_KEY_CONSTRAINT_ERROR, ex);
                            }
                            throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Catches database errors from steps outside the inner insert handler, such as the
                // upgrade lookup and delete, AddRoles and the floating-name check.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_QUERY_ERROR_OCCURRED, ex);
            }


        }

        #endregion

    }
}
