/*
 * Writes a job's child records (notes, state history, events, variable history, milestones,
 * document-set documents and job history rows) into the main database, and stores or clears
 * finished-job data in the archive database. Each method that touches the database builds its own
 * DatabaseAccessor from MainDBConnectionString or ArchiveDBConnectionString and runs one
 * parameterised command per row, so the methods share no state beyond those connection strings.
 * The collection methods loop over their items and pass each one to a single-row insert, which
 * stops at the first failure. Most database errors are caught as DbException and turned into
 * ExceptionHandler system or user errors with ErrorCode values. A working-day counter walks
 * calendar dates one day at a time, with an optional business calendar.
 */
#region Using

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using JobDocumentCollection = DalsaTix.Core.Model.Jobs.JobDocumentCollection;

#endregion Using

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class used to handle job activity
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class JobCommonRepository :BaseRepository, IJobRepository
    {
        #region Private Methods
        /// <summary>
        /// Inserts one row into JOB_NOTE from the note's fields. The string ids are turned into
        /// bytes with BinaryConverter because the id columns are bound as DbType.Binary.
        /// </summary>
        private void AddJobNote(JobNote jobNote)
        {
            var sqlStr = String.Empty;
            // The column list and the values list are in the same order, so each value lines up
            // with the column at the same position; keep both lists in step when adding a column.
            sqlStr = @"Insert into JOB_NOTE
							(JOB_ID,
							RESOURCE_ID,
							CREATION_DATE,
							JOB_NOTE,
							CREATION_DATE_MILLISECS,
							NOTE_TYPE_ID)
							values (@JobId, @resourceId, @creationDate, @jobNote, @CreationDateInSeconds, @noteTypeId)";

            DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlStr);
            dataAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.JobId));
            dataAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.ResourceId));
            // The creation date is converted with the invariant culture, so a string date must be
            // in a culture-neutral format rather than the user's local format.
            dataAccessor.AddInParameter(dbCommand, "@creationDate", DbType.DateTime, Convert.ToDateTime(jobNote.CreationDate, CultureInfo.InvariantCulture));
            dataAccessor.AddInParameter(dbCommand, "@jobNote", DbType.String, Convert.ToString(jobNote.JobNoteText, CultureInfo.InvariantCulture));
            // Convert.ToInt16 accepts only values from -32768 to 32767 and throws
            // OverflowException outside that range, for example 40000, so the stored value must
            // fit a short.
            dataAccessor.AddInParameter(dbCommand, "@CreationDateInSeconds", DbType.Int16, Convert.ToInt16(jobNote.CreationDateInMilliseconds, CultureInfo.InvariantCulture));
            dataAccessor.AddInParameter(dbCommand, "@noteTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobNote.NoteTypeId));
            if (!String.IsNullOrEmpty(jobNote.NoteTypeDes))
            {
                dataAccessor.AddInParameter(dbCommand, "@noteTpeDescription", DbType.String, Convert.ToString(jobNote.NoteTypeDes, CultureInfo.InvariantCulture));
            }

            // No DbException handling wraps this call, so database errors reach the caller as raw
            // DbException instead of an ExceptionHandler error.
            dataAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Saves job variable history collection 
        /// </summary>
        /// <param name="variableCollection"></param>
        private void AddJobVariableHistoryCollection(JobVariableHistoryCollection variableCollection)
        {
            // Saves one history row per item by delegating to InternalSaveJobVariableHistory. An
            // empty collection writes nothing, and an exception on one item stops the loop with
            // the earlier items already written.
            foreach (JobVariableHistory var in variableCollection)
            {
                InternalSaveJobVariableHistory(var);
            }
        }

        ///<summary>
        ///Method to add a collection of states to the state history
        ///</summary>
        ///<param name ="stateHistoryCollection">StateHistoryCollection</param>
        private void AddJobStateHistoryCollection(StateHistoryCollection stateHistoryCollection)
        {
            // Each state goes through AddJobStateHistory as its own insert, in collection order. A
            // failure on one item leaves the earlier rows in place and skips the rest.
            foreach (StateHistory state in stateHistoryCollection)
            {
                AddJobStateHistory(state);
            }
        }

        ///<summary>
        ///Method to add state to the state history
        ///</summary>
        ///<param name ="state">StateHistory</param>
        private void AddJobStateHistory(StateHistory state)
        {
            // STATE is stored as the state's name text, not an id, while the job and the resource
            // are stored as binary ids.
            string insertSql =
                @"INSERT INTO JOB_STATE_HISTORY(
											JOB_ID,
											PERFORMED_TIME,
											RESOURCE_ID,
											STATE)
											VALUES(@jobId, @performedDate, @resourceId, @state)";
            DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(insertSql);
            dataAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(state.JobId));
            dataAccessor.AddInParameter(dbCommand, "@performedDate", DbType.DateTime, state.PerformedTime);
            // Reads state.ResourceIdentity.Id and state.StateIdentity.Name, so both identities
            // must be set on the StateHistory before it is saved.
            dataAccessor.AddInParameter(dbCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(state.ResourceIdentity.Id));
            dataAccessor.AddInParameter(dbCommand, "@state", DbType.String, state.StateIdentity.Name);
            try
            {
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // The database error is wrapped as a system error with E_SQL_EXCEPTION, keeping
                // the original DbException as the cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }

        /// <summary>
        /// Saves job event history collection 
        /// </summary>
        /// <param name="jobEventCollection"></param>
        private void AddJobEventCollection(JobEventCollection jobEventCollection)
        {
            // Writes each event through AddEvent, one call per item in collection order; nothing
            // is written for an empty collection.
            foreach (JobEvent jobEvent in jobEventCollection)
            {
                AddEvent(jobEvent);
            }
        }

        /// <summary>
        /// Saves job milestone collection 
        /// </summary>
        /// <param name="milestoneCollection"></param>
        private void AddJobMilestoneCollection(JobMilestoneCollection milestoneCollection)
        {
            // Each milestone is inserted by AddJobMilestone. A duplicate milestone raises
            // E_JOB_MILESTONE_ALREADY_EXISTS and stops the loop, leaving the milestones before it
            // saved.
            foreach (JobMilestone jobMilestone in milestoneCollection)
            {
                AddJobMilestone(jobMilestone);
            }
        }

        /// <summary>
        /// Adds job Documents
        /// </summary>		
        /// <param name="jobDocuments">JobDocumentCollection</param>
        private void AddJobDocumentSetDocuments(JobIdentity jobIdentity, JobDocumentCollection jobDocuments)
        {
            // Both arguments are checked before any row is written, so a null argument leaves the
            // table untouched.
            ArgumentValidator.ValidateForNotNull("jobDocuments", jobDocuments);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            try
            {
                // Each document is written with its own accessor and command. The job id comes
                // from jobIdentity, not from the document, so every row in this call gets the same
                // JOB_ID.
                foreach (JobDocument jobDocument in jobDocuments)
                {
                    var dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    string sqlStr = @"INSERT INTO JOB_DOCUMENT_SET
                               (INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID)
                               VALUES
                               (@InstanceId, @DocumentName, @JobId, @DocumentTypeId, @Fields, @Url, @DocumentId)";

                    DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlStr);
                    // A document without an instance id is given a new GUID here. This assignment
                    // changes the caller's JobDocumentIdentity, so after the call the object
                    // carries the id that was stored.
                    if (String.IsNullOrEmpty(jobDocument.JobDocumentIdentity.InstanceId))
                    {
                        jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.GenerateGuid();
                    }

                    dataAccessor.AddInParameter(dbCommand, "@InstanceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDocument.JobDocumentIdentity.InstanceId));
                    dataAccessor.AddInParameter(dbCommand, "@DocumentName", DbType.String, Convert.ToString(jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name, CultureInfo.InvariantCulture));
                    dataAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    dataAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Id));
                    // Fields, Url and DocumentId are optional. Each is sent as DBNull when
                    // missing, and Url and DocumentId also count an empty string as missing.
                    // Fields, when present, is stored as XML text produced by XmlConverter.
                    if (jobDocument.Fields == null)
                    {
                        dataAccessor.AddInParameter(dbCommand, "@Fields", DbType.String, DBNull.Value);
                    }
                    else
                    {
                        dataAccessor.AddInParameter(dbCommand, "@Fields", DbType.String, XmlConverter.ConvertToXml(jobDocument.Fields));
                    }

                    if (String.IsNullOrEmpty(jobDocument.Url))
                    {
                        dataAccessor.AddInParameter(dbCommand, "@Url", DbType.String, DBNull.Value);
                    }
                    else
                    {
                        dataAccessor.AddInParameter(dbCommand, "@Url", DbType.String, Convert.ToString(jobDocument.Url, CultureInfo.InvariantCulture));
                    }

                    if (String.IsNullOrEmpty(jobDocument.DocumentId))
                    {
                        dataAccessor.AddInParameter(dbCommand, "@DocumentId", DbType.Binary, DBNull.Value);
                    }
                    else
                    {
                        dataAccessor.AddInParameter(dbCommand, "@DocumentId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDocument.DocumentId));
                    }

                    try
                    {
                        // Executes one insert per document, so a failure part-way through the loop
                        // leaves the earlier documents inserted.
                        dataAccessor.ExecuteNonQuery(dbCommand);
                    }
                    catch (DbException dbException)
                    {
                        // A primary key violation means a row with the same key already exists. It
                        // is reported as the user error E_RECORD_EXISTS; any other database error
                        // becomes a system error.
                        if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.E_RECORD_EXISTS, dbException);
                        }

                        throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Maps any other DbException raised inside the loop to the system error
                // E_SQL_EXCEPTION.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }
               
        ///<summary>
        /// Adds a new job milestone
        ///</summary>
        ///<param name="jobMilestone">JobMilestone</param>
        ///<returns>No return</returns>
        private void AddJobMilestone(JobMilestone jobMilestone)
        {
            // Inserts one row into JOB_MILESTONES for the milestone's job and process version. A
            // unique-constraint violation is mapped to a user error so that callers can tell a
            // duplicate milestone from other SQL failures.
            try
            {
                var dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlStr = @"INSERT INTO JOB_MILESTONES
                                (JOB_ID,
                               MILESTONE, 
                               TARGET_FINISH_TIME, 
                               ACTUAL_DATE_TIME, 
                               LAST_UPDATED_DATE_TIME,
                               PROCESS_ID,
                               VERSION)
							   VALUES(@JOB_ID,
                               @MILESTONE, 
                               @TARGET_FINISH_TIME, 
                               @ACTUAL_DATE_TIME, 
                               @LAST_UPDATED_DATE_TIME,
                               @ProcessId,
                               @Version)";

                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlStr);
                dataAccessor.AddInParameter(dbCommand, "@JOB_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.JobId));
                dataAccessor.AddInParameter(dbCommand, "@MILESTONE", DbType.String, jobMilestone.Name);
                // The target finish time and the actual date are nullable. A missing value is
                // bound as DBNull so the column stays NULL instead of holding a default DateTime.
                if (jobMilestone.TargetFinishTime.HasValue)
                {
                    dataAccessor.AddInParameter(dbCommand, "@TARGET_FINISH_TIME", DbType.DateTime, jobMilestone.TargetFinishTime.Value);
                }
                else
                {
                    dataAccessor.AddInParameter(dbCommand, "@TARGET_FINISH_TIME", DbType.DateTime, DBNull.Value);
                }

                if (jobMilestone.ActualDate.HasValue)
                {
                    dataAccessor.AddInParameter(dbCommand, "@ACTUAL_DATE_TIME", DbType.DateTime, jobMilestone.ActualDate.Value);
                }
                else
                {
                    dataAccessor.AddInParameter(dbCommand, "@ACTUAL_DATE_TIME", DbType.DateTime, DBNull.Value);
                }

                dataAccessor.AddInParameter(dbCommand, "@LAST_UPDATED_DATE_TIME", DbType.DateTime, jobMilestone.LastUpdatedDateTime);
                // The milestone is tied to a specific process version through PROCESS_ID and
                // VERSION, so ProcessIdentity must be set before saving.
                dataAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.ProcessIdentity.Id));
                dataAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, jobMilestone.ProcessIdentity.Version);
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // A unique-constraint violation becomes the user error
                // E_JOB_MILESTONE_ALREADY_EXISTS; every other DbException becomes E_SQL_EXCEPTION.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.E_JOB_MILESTONE_ALREADY_EXISTS, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }


        #region Calculating WorkingTime

        /// <summary>
        /// Counts calendar dates from startDate up to, but not including, the date of endDate,
        /// ignoring the time of day. For example, start Monday 09:00 and end Wednesday 08:00 counts
        /// Monday and Tuesday, so the result is 2. When the business calendar is in use, only dates
        /// it reports as working days are counted. A start later than the end returns 0, and so
        /// does a start on the same date as the end.
        /// </summary>
        private long GetActualWorkingDaysBetweenDateTimes(DateTime startDate, DateTime endDate)
        {
            long noOfDays = 0;
            // This guard also keeps the loop below finite: when start is not after end, adding
            // whole days must reach end's date.
            if (startDate > endDate)
            {
                return noOfDays;
            }

            bool useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);
            BusinessCalendar busCal = new BusinessCalendar();
            // Shared calendar settings are loaded only when GlobalSettings enables the business
            // calendar; otherwise every date counts and the calendar object stays unused.
            if (useBusinessCalendar)
            {
                busCal.ReadFromSharedProperties(useBusinessCalendar);
            }

            while (IsSameDate(startDate, endDate) == false)
            {
                if (useBusinessCalendar)
                {
                    if (busCal.IsWorkingDay(startDate))
                    {
                        noOfDays++;
                    }
                }
                else
                {
                    noOfDays++;
                }

                // Adding exactly one day keeps the time of day, so the comparison below still
                // depends only on the date part.
                startDate = startDate + oneDay;
            }

            return noOfDays;
        }

        /// <summary>
        /// Compares only year, month and day, so two times on the same date match whatever their
        /// hours or DateTimeKind.
        /// </summary>
        private bool IsSameDate(DateTime startDate, DateTime endDate)
        {
            if (startDate.Year == endDate.Year && startDate.Month == endDate.Month && startDate.Day == endDate.Day)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the job history SQL with JobSqlGenerator from the addHistory, status and
        /// simulation flags, then binds every value from the JobHistory and runs the command. The
        /// optional parameters are bound under the same conditions the generator uses, so changes
        /// to either side must be matched on the other.
        /// </summary>
        private void ExecuteJobHistorySql(JobHistory jobHistory, bool addHistory, bool useJobHistoryStatus, JobHistoryStatus status)
        {
            DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            JobSqlGenerator jobSqlGenerator = new JobSqlGenerator(null, null);
            string sqlStr;
            // A run counts as simulated only when a history row is being added and SimulationId is
            // non-empty. An update, or an empty SimulationId, takes the normal path.
            bool simulated = addHistory && !string.IsNullOrEmpty(jobHistory.SimulationId);
            sqlStr = jobSqlGenerator.GenerateJobHistorySql(addHistory, useJobHistoryStatus, status, simulated);


            DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlStr);
            dataAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.JobId));
            dataAccessor.AddInParameter(dbCommand, "@EmbeddedProcessCount", DbType.Int16, jobHistory.EmbeddedProcessCount);
            dataAccessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, jobHistory.NodeId);
            dataAccessor.AddInParameter(dbCommand, "@SetTime", DbType.DateTime, jobHistory.SetTime);
            // Stores the millisecond part of SetTime, 0 to 999, in its own column; for example a
            // SetTime of 10:15:30.250 gives 250.
            dataAccessor.AddInParameter(dbCommand, "@SetTimeMillisecs", DbType.Int16, jobHistory.SetTime.Millisecond);
            dataAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, jobHistory.Version);
            dataAccessor.AddInParameter(dbCommand, "@Performed", DbType.Int16, jobHistory.Status);
            dataAccessor.AddInParameter(dbCommand, "@Overrun", DbType.Int16, jobHistory.Overrun);
            dataAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.ProcessId));
            dataAccessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, jobHistory.ProcessName);
            dataAccessor.AddInParameter(dbCommand, "@NodeName", DbType.String, jobHistory.NodeName);
            dataAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.Resource.Id));
            dataAccessor.AddInParameter(dbCommand, "@Cost", DbType.Double, jobHistory.Cost);
            dataAccessor.AddInParameter(dbCommand, "@ExpectedCost", DbType.Double, jobHistory.ExpectedCost);
            dataAccessor.AddInParameter(dbCommand, "@TimeSpentInSeconds", DbType.Int32, jobHistory.TimeSpentInSeconds);
            dataAccessor.AddInParameter(dbCommand, "@NodeIdAfterDecision", DbType.Int16, jobHistory.NodeIdAfterDecision);
            // The enum is cast to int first and then to Int16, so its numeric value, not its name,
            // is stored.
            dataAccessor.AddInParameter(dbCommand, "@OverrunException", DbType.Int16, (Int16)(int)jobHistory.OverrunException);
            dataAccessor.AddInParameter(dbCommand, "@MachineId", DbType.Int16, jobHistory.MachineId);
            dataAccessor.AddInParameter(dbCommand, "@WorkingTimeSpentInSeconds", DbType.Int32, jobHistory.WorkingTimeSpentInSeconds);
            dataAccessor.AddInParameter(dbCommand, "@DependencyInclude", DbType.Int16, jobHistory.DependencyInclude);
            dataAccessor.AddInParameter(dbCommand, "@UseAdvWorkflowRules", DbType.Int16, jobHistory.UseAdvWorkflowRules);
            dataAccessor.AddInParameter(dbCommand, "@PerfResInclude", DbType.Int16, jobHistory.PerformedResourceInclude);
            dataAccessor.AddInParameter(dbCommand, "@TimePendingInSecs", DbType.Int32, jobHistory.TimePendingInSeconds);
            dataAccessor.AddInParameter(dbCommand, "@WorkingTimePendingInSecs", DbType.Int32, jobHistory.WorkingTimePendingInSeconds);
            dataAccessor.AddInParameter(dbCommand, "@ActivityType", DbType.Int32, jobHistory.ActivityType);
            dataAccessor.AddInParameter(dbCommand, "@DesignTimeType", DbType.Int32, jobHistory.NodeType);
            dataAccessor.AddInParameter(dbCommand, "@DocumentCount", DbType.Int32, jobHistory.DocumentCount);
            dataAccessor.AddInParameter(dbCommand, "@PageCount", DbType.Int32, jobHistory.PageCount);
            dataAccessor.AddInParameter(dbCommand, "@CompletedByDA", DbType.Int16, jobHistory.CompletedByDigitalAssistant);

            // Each nullable date and each optional id is bound as DBNull when it has no value or
            // is an empty string, so the column stays NULL.
            if (!jobHistory.DueDate.HasValue)
            {
                dataAccessor.AddInParameter(dbCommand, "@DueDate", DbType.DateTime, DBNull.Value);
            }
            else
            {
                dataAccessor.AddInParameter(dbCommand, "@DueDate", DbType.DateTime, jobHistory.DueDate);
            }


            if (String.IsNullOrEmpty(jobHistory.SubJobId))
            {
                dataAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, DBNull.Value);
            }
            else
            {
                dataAccessor.AddInParameter(dbCommand, "@SubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.SubJobId));
            }

            if (String.IsNullOrEmpty(jobHistory.StartedSubJobId))
            {
                dataAccessor.AddInParameter(dbCommand, "@StartedSubJobId", DbType.Binary, DBNull.Value);
            }
            else
            {
                dataAccessor.AddInParameter(dbCommand, "@StartedSubJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.StartedSubJobId));
            }

            if (!jobHistory.MonitoringDueDate.HasValue)
            {
                dataAccessor.AddInParameter(dbCommand, "@MonitoringDueDate", DbType.DateTime, DBNull.Value);
            }
            else
            {
                dataAccessor.AddInParameter(dbCommand, "@MonitoringDueDate", DbType.DateTime, jobHistory.MonitoringDueDate);
            }

            dataAccessor.AddInParameter(dbCommand, "@TargetTimeInSeconds", DbType.Int32, jobHistory.TargetTimeInSeconds);
            dataAccessor.AddInParameter(dbCommand, "@Automatic", DbType.Int16, jobHistory.AutomaticType);
            // The @status parameter is added only for TransitionToUser, and only when
            // useJobHistoryStatus is set; for any other status no @status value is bound.
            if (useJobHistoryStatus && status == JobHistoryStatus.TransitionToUser)
            {
                dataAccessor.AddInParameter(dbCommand, "@status", DbType.Int16, status);
            }

            if (String.IsNullOrEmpty(jobHistory.TargetProcessId))
            {
                dataAccessor.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, DBNull.Value);
            }
            else
            {
                dataAccessor.AddInParameter(dbCommand, "@targetProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.TargetProcessId));
            }

            // @SimulationId is bound only on the simulated path, which matches the SQL the
            // generator produced for simulated history.
            if (simulated)
            {
                dataAccessor.AddInParameter(dbCommand, "@SimulationId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobHistory.SimulationId));
            }

            dataAccessor.ExecuteNonQuery(dbCommand);
        }

        #endregion WorkingTimeCalculation

        /// <summary>
        ///  Archives FINISHED_JOB_ROLES
        /// </summary>
        /// <param name="jobRoleCollection"> JobRoleCollection</param>               
        private void ArchiveRolesData(JobRoleCollection jobRoleCollection, JobIdentity jobIdentity)
        {
            // We need to archive Finished Job_Roles to Database. 
            try
            {
                // Writes to the archive database, not the main one. An empty role collection opens
                // no command, and in that case the job identity is not checked.
                var dataAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                if (jobRoleCollection.Count > 0)
                {
                    ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                    ArgumentValidator.ValidateForNotNull("Job Id", jobIdentity.Id);
                    string sqlForLogging =
                            @"INSERT INTO FINISHED_JOB_ROLES
                                                (JOB_ID, ROLES_DATA) VALUES
                                                (@JobId, @RoleData)";

                    DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(sqlForLogging);
                    dataAccessor.AddInParameter(dbCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                    // The whole role collection is converted to a RoleCollection and stored as a
                    // single XML value, giving one FINISHED_JOB_ROLES row per job rather than one
                    // row per role.
                    RoleCollection roles = jobRoleCollection.ConvertToRoles();
                    dataAccessor.AddInParameter(dbCommand, "@RoleData", DbType.Xml, XmlConverter.ConvertToXml(roles));

                    dataAccessor.ExecuteNonQuery(dbCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }

        #endregion

        #region IJobRepository Members

        /// <summary>
        /// Delete Job Note for given job
        /// </summary>
        /// <param name="jobId">string</param>
        /// <param name="dt">DateTime</param>
        public void DeleteNote(string jobId, DateTime dt)
        {
            // Deletes the job's note whose CREATION_DATE equals dt exactly. The match needs the
            // precise stored timestamp, and no row is deleted when nothing matches.
            ArgumentValidator.ValidateForNotNull("Date Time", dt);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job id", jobId);
            try
            {
                // Uses the main database, so it affects notes of active jobs and not the archived
                // FINISHED_JOB_NOTE table.
                DatabaseAccessor dataAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string deleteSql = @"DELETE FROM JOB_NOTE WHERE JOB_ID = @jobId AND CREATION_DATE = @CreationDate";

                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.AddInParameter(dbCommand, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
                dataAccessor.AddInParameter(dbCommand, "@CreationDate", DbType.DateTime, dt);
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }

        /// <summary>
        /// Removes all completed jobs
        /// </summary>
        public void RemoveAllCompletedJobs()
        {
            // Empties all ten finished-job tables in the archive database, one TRUNCATE statement
            // at a time, on a single accessor.
            string deleteSql = String.Empty;
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);

                // Clear table for Finished Job
                deleteSql = "TRUNCATE TABLE FINISHED_JOB";
                DatabaseCommand dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job History
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_HISTORY";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Note
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_NOTE";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Variables
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_VARIABLE";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Variable History
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_VARIABLE_HISTORY";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Meta Data
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_META_DATA";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Case Instance
                deleteSql = "TRUNCATE TABLE FINISHED_CASE_INSTANCE";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Milestones
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_MILESTONES";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job Event
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_EVENT";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);

                // Clear table for Finished Job State History
                deleteSql = "TRUNCATE TABLE FINISHED_JOB_STATE_HISTORY";
                dbCommand = dataAccessor.GetSqlStringCommand(deleteSql);
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // Error mapping order: a permission failure gets its own error code; otherwise the
                // inner exception, when present, is reported in place of the outer DbException.
                if (DatabaseAccessor.IsLowPermissionConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.E_NOT_ENOUGH_PERMISSION_TO_ADMIN_DATABASE, dbException);
                }

                if (dbException.InnerException != null)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException.InnerException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }

        /// <summary>
        /// Removes completed jobs for completion date ranges
        /// </summary>
        /// <param name="dateFrom">DateTime</param>
        /// <param name="dateTo">DateTime</param>
        public void RemoveCompletedJobs(DateTime dateFrom, DateTime dateTo)
        {
            // Removal for the date range is done by the awsp_RemoveCompletedJobs stored procedure
            // in the archive database. This method passes dateFrom and dateTo through unchanged,
            // so whether the range is inclusive depends on the procedure.
            try
            {
                DatabaseAccessor dataAccessor = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dataAccessor.GetStoredProcCommand("awsp_RemoveCompletedJobs");
                dataAccessor.AddInParameter(dbCommand, "@DateFrom", DbType.DateTime, dateFrom);
                dataAccessor.AddInParameter(dbCommand, "@DateTo", DbType.DateTime, dateTo);
                dataAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // A failure inside the procedure is reported as E_SQL_EXCEPTION, with the
                // DbException kept as the cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_SQL_EXCEPTION, dbException);
            }
        }

        #endregion IJobRepository Members

    }
}
