/*
 * Copies the records of a finished job into archive tables, with one public method for each kind
 * of record: variable history, job history, state history, work-queue metadata, milestones, case
 * reference, roles and events. Each method checks its arguments, builds a parameterized command
 * through DatabaseAccessor using this instance's connection string properties, and runs it. Most
 * methods insert one row per command with no transaction, so a failure partway leaves the earlier
 * rows in place. The methods do not call one another; ArchiveJobRoles splits roles by owner and
 * hands each group to ArchiveRolesData. Database errors are rethrown as DatabaseError system
 * exceptions.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        /// <summary>
        /// To save the finished job node variable in archive database.
        /// </summary>
        /// <param name="jobNodeIdentity">Represents a JobNodeIdentity</param>
        /// <param name="jobVariableHistory">Represents a JobVariableHistory</param>
        public void InternalSaveFinishedJobVariableHistory(JobNodeIdentity jobNodeIdentity, JobVariableHistory jobVariableHistory)
        {
            // Validation runs outside the try block, so argument failures are never wrapped as
            // DatabaseError.
            ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobNodeIdentity.JobId);
            ArgumentValidator.ValidateForNotNull("JobVariableHistory", jobVariableHistory);

            try
            {
                // Variable history is written to the archive database, not the main one.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);

                string sqlInsertStatement = @"INSERT INTO FINISHED_JOB_VARIABLE_HISTORY(
                            JOB_ID, 
                            EMBEDDED_PROCESS_COUNT, 
                            NODE_ID, SET_TIME, 
                            SET_TIME_MILLISECS, 
                            VAR_ID, 
                            VAR_TYPE, 
                            VAR_VALUE_BEFORE, 
                            VAR_VALUE_AFTER) 
                             VALUES
                            (@JobId,
                            @Epc,  
                            @NodeId, 
                            @SetTime, 
                            @SetTimeInSecs, 
                            @VarId, 
                            @VarType, 
                            @VarValueBefore, 
                            @VarValueAfter)";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlInsertStatement);
                // The string job id is converted to bytes because JOB_ID is bound as binary, and
                // the same conversion is used for every id column in this file.
                databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNodeIdentity.JobId));
                databaseAccessor.AddInParameter(command, "@Epc", DbType.Int16, jobNodeIdentity.EmbeddedProcessCount);
                databaseAccessor.AddInParameter(command, "@NodeId", DbType.Int16, jobNodeIdentity.NodeId);
                databaseAccessor.AddInParameter(command, "@SetTime", DbType.DateTime, jobVariableHistory.SetTime);
                // SetTimeSeconds is bound as Int16 into SET_TIME_MILLISECS, so the value has to
                // fit in the Int16 range.
                databaseAccessor.AddInParameter(command, "@SetTimeInSecs", DbType.Int16, jobVariableHistory.SetTimeSeconds);
                databaseAccessor.AddInParameter(command, "@VarId", DbType.String, jobVariableHistory.VariableIdentity.Id);
                databaseAccessor.AddInParameter(command, "@VarType", DbType.Int32, jobVariableHistory.VariableType);
                databaseAccessor.AddInParameter(command, "@VarValueBefore", DbType.String, jobVariableHistory.VariableValueBefore);
                databaseAccessor.AddInParameter(command, "@VarValueAfter", DbType.String, jobVariableHistory.VariableValueAfter);
                // A single row is inserted per call.
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only DbException is translated here, so any other exception from parameter
                // conversion reaches the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To add a record for JOB_HISTORY along with the referecnes archived.
        /// </summary>
        /// <param name="jobHistoryDataTable">Represents a JobHistoryTableType</param>
        /// <param name="fromLiveDatabase">True, if we need to fire the query on live database else s false.</param>
        /// <returns>Nothing</returns>
        public void AddJobHistory(JobHistoryTableType jobHistoryDataTable, bool fromLiveDatabase)
        {
            // Both the wrapper and the DataTable inside it are required, because the finally block
            // disposes the inner table.
            ArgumentValidator.ValidateForNotNull("jobHistoryDataTable", jobHistoryDataTable);
            ArgumentValidator.ValidateForNotNull("JobHistoryDataTable", jobHistoryDataTable.JobHistoryDataTable);

            try
            {
                DatabaseAccessor databaseAccessor = null;

                // This default target is kept only when fromLiveDatabase is true.
                string targetTableName = "FINISHED_JOB_HISTORY";

                List<string> excludeColumns = null;
                // The flag picks both the connection and the target table. When it is false, the
                // call goes to the main database and JOB_HISTORY and leaves out RESOURCE_NAME and
                // MACHINE_NAME. When it is true, the call goes to the archive database and
                // FINISHED_JOB_HISTORY with every column.
                if (!fromLiveDatabase)
                {
                    databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                    excludeColumns = new List<string> { "RESOURCE_NAME", "MACHINE_NAME" };
                    targetTableName = "JOB_HISTORY";
                }
                else
                {
                    databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                }

                // A single stored procedure call inserts every row of the table. It receives the
                // target table name, the column list and the rows themselves.
                DatabaseCommand databaseCommand = databaseAccessor.GetStoredProcCommand("JOB_HISTORY_BATCH_INSERT2");
                CommonSqlGenerator sqlGenerator = new CommonSqlGenerator();
                // The column list comes from the DataTable's own columns, minus the excluded names
                // when a list is given. With a null exclude list, every column is included.
                string commaSeparatedColumnNames = sqlGenerator.JoinDataTableColumnNames(jobHistoryDataTable.JobHistoryDataTable, excludeColumns);
                databaseAccessor.AddInParameter(databaseCommand, "@TargetTableName", DbType.String, targetTableName);
                databaseAccessor.AddInParameter(databaseCommand, "@ColumnNames", DbType.String, commaSeparatedColumnNames);
                // The SqlParameter is added straight to the underlying command because
                // AddInParameter takes a DbType. A DataTable value is sent as a structured,
                // table-valued parameter.
                databaseCommand.Command.Parameters.
                      Add(new SqlParameter("@SourceHistoryTable", jobHistoryDataTable.JobHistoryDataTable));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (Exception exception)
            {
                // Unlike the other methods, this one wraps every exception, including validation
                // failures raised inside the try block.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
            finally
            {
                // The table is disposed and cleared whether or not the insert succeeded. Callers
                // therefore cannot reuse it, and the wrapper holds null afterwards.
                jobHistoryDataTable.JobHistoryDataTable.Dispose();
                jobHistoryDataTable.JobHistoryDataTable = null;
            }
        }

        /// <summary>
        /// To Archive Job State Change History
        /// </summary>
        /// <param name="jobIdentity">Represents a JobIdentity</param>
        /// <param name="stateHistoryCollection">Represents StateHistoryCollection</param>
        /// <returns>Nothing</returns>
        public void ArchiveJobStateChangeHistory(JobIdentity jobIdentity, StateHistoryCollection stateHistoryCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

            DatabaseCommand command;
            string query = string.Empty;

            try
            {
                // A null collection writes nothing and raises no error.
                if (stateHistoryCollection != null)
                {
                    foreach (StateHistory stateHistory in stateHistoryCollection)
                    {
                        // Checks run per entry, so a bad entry stops the loop after the earlier
                        // entries have already been inserted.
                        ArgumentValidator.ValidateForNotNull("State ResourceIdentity", stateHistory.ResourceIdentity);
                        ArgumentValidator.ValidateForNotNull("State Identity", stateHistory.StateIdentity);
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("State Resource Id", stateHistory.ResourceIdentity.Id);

                        // A new accessor is created for each entry.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                        query = @"INSERT INTO FINISHED_JOB_STATE_HISTORY(
										JOB_ID,
										PERFORMED_TIME,
										RESOURCE_ID,
                                        RESOURCE_NAME,
										STATE)
										VALUES(@jobId, @performedDate, @resourceId,@resourceName, @state)";
                        command = databaseAccessor.GetSqlStringCommand(query);
                        // The entry's own JobId overrides the method's job id when it is
                        // non-empty. For example, with job "A", an entry with JobId "B" is stored
                        // under B, and an entry with an empty JobId is stored under A.
                        string tempJobId = jobIdentity.Id;
                        if (!string.IsNullOrEmpty(stateHistory.JobId))
                        {
                            tempJobId = stateHistory.JobId;
                        }

                        databaseAccessor.AddInParameter(command, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(tempJobId));
                        databaseAccessor.AddInParameter(command, "@performedDate", DbType.DateTime, stateHistory.PerformedTime);
                        databaseAccessor.AddInParameter(command, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(stateHistory.ResourceIdentity.Id));
                        // The state is stored by its name, not by an id.
                        databaseAccessor.AddInParameter(command, "@state", DbType.String, stateHistory.StateIdentity.Name);
                        databaseAccessor.AddInParameter(command, "@resourceName", DbType.String, stateHistory.ResourceIdentity.Name);

                        // Each entry is inserted with its own command.
                        databaseAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To Archive Job MetaData
        /// </summary>
        /// <param name="jobIdentity">Represents a JobIdentity  instance containing values of Id </param>
        /// <param name="workQueueDefinitionSummaryCollection">Represents a WorkQueueDefinitionSummaryCollection instance contains WorkQueueDefinitionSummary object</param>
        /// <returns>Nothing</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
        public void AddMetaDataToArchiveDB(JobIdentity jobIdentity, WorkQueueDefinitionSummaryCollection workQueueDefinitionSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // Unlike the other archive methods, a null collection here is an error rather than a
            // no-op.
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionSummary", workQueueDefinitionSummaryCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                // One accessor is shared by every summary in the loop.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                foreach (WorkQueueDefinitionSummary wqDefinitionSummary in workQueueDefinitionSummaryCollection)
                {
                    WorkQueueDefinitionSqlGenerator sqlGenerator = new WorkQueueDefinitionSqlGenerator();
                    // The extra column list and placeholder list both depend only on the field
                    // count. The binding loop below names its parameters @Field1Value to
                    // @FieldNValue, so the generator's placeholders must follow the same
                    // numbering. With zero fields, only JOB_ID, UPDATE_ID and DEFINITION_NAME are
                    // inserted.
                    string commaSeparatedFields = sqlGenerator.GetCommaSeparatedFields(wqDefinitionSummary.Fields.Count);
                    string commaSeparatedFieldParameterNames = sqlGenerator.GetCommaSeparatedFieldParameterNames(wqDefinitionSummary.Fields.Count);

                    string query = "INSERT INTO FINISHED_JOB_META_DATA (JOB_ID, UPDATE_ID, DEFINITION_NAME" + commaSeparatedFields + ") VALUES (@JobId, @UpdateId, @WorkqueueDefName" + commaSeparatedFieldParameterNames + ")";

                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                    databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@UpdateId", DbType.Binary, BinaryConverter.ConvertStringToByte(wqDefinitionSummary.UpdateId));
                    databaseAccessor.AddInParameter(command, "@WorkqueueDefName", DbType.String, wqDefinitionSummary.Name);

                    // Numbering starts at 1 and advances for every field, including empty and null
                    // ones, so each parameter lines up with its position in the field list.
                    int paramValueCounter = 1;
                    foreach (WorkQueueDefinitionField field in wqDefinitionSummary.Fields)
                    {
                        // With the invariant culture, a null Value becomes an empty string here.
                        string valueAsString = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
                        if (field.FieldType == VariableType.Double)
                        {
                            // Double fields are stored as the round-trip text of the double
                            // value, written with the invariant culture.
                            valueAsString = Convert.ToDouble(field.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                        }
                        else if (field.FieldType == VariableType.DateTimeGMT || field.FieldType == VariableType.DateTimeGMTRounded)
                        {
                            // Empty date values skip conversion and fall through to the empty or
                            // null handling below.
                            if (!string.IsNullOrEmpty(valueAsString))
                            {
                                // The value is converted to universal time using the short date
                                // pattern. The result is then turned into text with its default
                                // ToString, without the invariant culture used above.
                                object result = VariableConverter.ConvertToUniversalTime(field.Value, VariableDateFormat.DateTimeUsingShortDatePattern);
                                valueAsString = result.ToString();
                            }
                        }

                        // Non-empty text is stored as is. Empty text from a non-null value, such
                        // as "", is stored as an empty string. A null value is stored as DBNull.
                        if (!string.IsNullOrEmpty(valueAsString))
                        {
                            databaseAccessor.AddInParameter(command, "@Field" + paramValueCounter + "Value", DbType.String, valueAsString);
                        }
                        else if (field.Value != null)
                        {
                            databaseAccessor.AddInParameter(command, "@Field" + paramValueCounter + "Value", DbType.String, string.Empty);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(command, "@Field" + paramValueCounter + "Value", DbType.String, DBNull.Value);
                        }

                        paramValueCounter++;
                    }

                    // Each work-queue definition summary becomes one row.
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To Archive Job MileStones
        /// </summary>
        /// <param name="jobMilestoneCollection">Represents a JobMilestoneCollection containing JobMilestone objects</param>
        /// <returns>Nothing</returns>
        public void ArchiveJobMilestones(JobMilestoneCollection jobMilestoneCollection)
        {
            DatabaseCommand command;
            string query = string.Empty;

            try
            {
                // A null collection writes nothing. The job id comes from each milestone, since no
                // job identity is passed in.
                if (jobMilestoneCollection != null)
                {
                    foreach (JobMilestone jobMilestone in jobMilestoneCollection)
                    {
                        // A milestone that fails these checks stops the loop after the earlier
                        // milestones have been inserted.
                        ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestone);
                        ArgumentValidator.ValidateForNotNull("job id", jobMilestone.JobId);

                        // A new accessor is created for each milestone.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                        query = @"INSERT INTO FINISHED_JOB_MILESTONES 
                            (JOB_ID, 
                            MILESTONE, 
                            TARGET_FINISH_TIME, 
                            ACTUAL_DATE_TIME, 
                            LAST_UPDATED_DATE_TIME,
                            PROCESS_ID,
                            VERSION)
							VALUES
                            (@JobId, 
                            @MileStone, 
                            @TargetFinishTime, 
                            @ActualTime, 
                            @LastUpdatedDateTime,
                            @ProcessId,
                            @Version)";
                        command = databaseAccessor.GetSqlStringCommand(query);

                        databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.JobId));
                        databaseAccessor.AddInParameter(command, "@MileStone", DbType.String, jobMilestone.Name);
                        databaseAccessor.AddInParameter(command, "@TargetFinishTime", DbType.DateTime, jobMilestone.TargetFinishTime);
                        databaseAccessor.AddInParameter(command, "@ActualTime", DbType.DateTime, jobMilestone.ActualDate);
                        databaseAccessor.AddInParameter(command, "@LastUpdatedDateTime", DbType.DateTime, jobMilestone.LastUpdatedDateTime);
                        // The process id and version come from ProcessIdentity, which is not
                        // checked above. The version is stored as a double.
                        databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.ProcessIdentity.Id));
                        databaseAccessor.AddInParameter(command, "@Version", DbType.Double, jobMilestone.ProcessIdentity.Version);

                        databaseAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To Archive Case Reference
        /// </summary>
        /// <param name="jobIdentity">Represents a JobIdentity  instance containing values of Id </param>
        /// <param name="caseReference">Represents a Case Reference</param>
        /// <returns>Nothing</returns>
        public void ArchiveCaseReference(JobIdentity jobIdentity, string caseReference)
        {
            ArgumentValidator.ValidateForNotNull("jobidentity", jobIdentity);
            // Only null is rejected here. An empty job id passes, unlike in the methods that use
            // ValidateStringForNotNullOrEmpty.
            ArgumentValidator.ValidateForNotNull("job id ", jobIdentity.Id);

            DatabaseCommand command;
            string query = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
                query = @"INSERT INTO FINISHED_CASE_INSTANCE (CASE_REFERENCE, JOB_ID)" + 
                        @"VALUES (@CaseReference, @JobId)";
                command = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                // The case reference is bound without any check, so null or empty values reach the
                // insert.
                databaseAccessor.AddInParameter(command, "@CaseReference", DbType.String, caseReference);

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To archive job roles 
        /// </summary>
        /// <param name="jobRoleCollection">Represents a JobRoleCollection containing JobRole objects</param>
        /// <param name="jobIdentity">Represents a JobIdentity  instance containing values of Id and Name</param>
        /// <param name="subJobIdentities">Represents a JobIdentityCollection object</param>
        /// <returns>Nothing</returns>
        public void ArchiveJobRoles(JobRoleCollection jobRoleCollection, JobIdentity jobIdentity, JobIdentityCollection subJobIdentities)
        {
            try
            {
                // A null role collection writes nothing. Roles are grouped by OwnerId before being
                // archived.
                if (jobRoleCollection != null)
                {
                    // Roles owned by the job itself are archived under the job identity.
                    // ArchiveRolesData is called even if this group is empty.
                    JobRoleCollection jobLevelRoleCollection = new JobRoleCollection();

                    jobLevelRoleCollection.AddRange(jobRoleCollection.FindAll(delegate (JobRole item)
                    {
                        return item.OwnerId == jobIdentity.Id;
                    }));

                    this.ArchiveRolesData(jobLevelRoleCollection, jobIdentity);
                    
                    if (subJobIdentities != null)
                    {
                        // Each sub-job gets only the roles whose OwnerId equals its id. For
                        // example, with roles owned by J, S1 and X, job J and sub-jobs [S1], X's
                        // role is not archived.
                        foreach (JobIdentity subJobIdentity in subJobIdentities)
                        {
                            JobRoleCollection subJobLevelRoleCollection = new JobRoleCollection();
                            subJobLevelRoleCollection.AddRange(jobRoleCollection.FindAll(delegate (JobRole item)
                            {
                                return item.OwnerId == subJobIdentity.Id;
                            }));

                            this.ArchiveRolesData(subJobLevelRoleCollection, subJobIdentity);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only DbException raised by ArchiveRolesData is translated here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// To archive Job Events
        /// </summary>
        /// <param name="jobEventCollection">Represents a JobEventCollection containing JobEvent objects</param>
        /// <returns>Nothing</returns>
        public void ArchiveJobEvents(JobEventCollection jobEventCollection)
        {
            try
            {
                // The accessor is created before the null check and shared by every event.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);

                // A null collection writes nothing.
                if (jobEventCollection != null)
                {
                    foreach (JobEvent jobEvent in jobEventCollection)
                    {
                        // Each event is checked before it is written, so a bad event stops the
                        // loop after the earlier events have been inserted.
                        ArgumentValidator.ValidateForNotNull("JobIdentity", jobEvent.JobIdentity);
                        ArgumentValidator.ValidateForNotNull("Job Id", jobEvent.JobIdentity.Id);
                        ArgumentValidator.ValidateForNotNull("Unique Id", jobEvent.UniqueId);

                        string query = @"INSERT INTO FINISHED_JOB_EVENT 
                                    (UNIQUE_ID,
								    JOB_ID,
								    EVENT,
								    SOURCE,
								    RAISED_DATETIME)
								    VALUES
                                    (@uniqueId, 
                                    @JobId, 
                                    @event, 
                                    @eventSource, 
                                    @raisedDatetime)";

                        DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                        databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobEvent.JobIdentity.Id));
                        // The unique id is converted to bytes like the job id and bound as binary.
                        databaseAccessor.AddInParameter(command, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobEvent.UniqueId));
                        databaseAccessor.AddInParameter(command, "@event", DbType.String, jobEvent.Event);
                        databaseAccessor.AddInParameter(command, "@eventSource", DbType.String, jobEvent.Source);
                        databaseAccessor.AddInParameter(command, "@raisedDatetime", DbType.DateTime, jobEvent.RaisedDateTime);
                        // Each event is inserted with its own command.
                        databaseAccessor.ExecuteNonQuery(command);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Only database errors are wrapped; validation failures inside the loop reach the
                // caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }
    }
}
