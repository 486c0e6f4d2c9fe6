/*
 * Writes job-related records to SQL Server through DatabaseAccessor: milestones, case references,
 * breakpoints and job documents go to the main database, while historical job notes and archived
 * job documents go to the archive database. Every insert follows the same steps: build a
 * parameterised command, convert string ids to binary with BinaryConverter, execute it, and turn a
 * DbException into a system or user exception from ExceptionHandler. Some methods treat a
 * duplicate-key failure as success, one reports it to the user, and the rest treat it as a
 * database error. AddHistoryCollectionToDataTable only fills an in-memory DataTable of job history
 * rows for another caller to write. InternalAddLiveActivityDataForRoleMembers fans live activity
 * summaries out across every member of a role.
 */
namespace DalsaTix.Repository.SqlCommon
{
	#region Using Directives

	using System;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlTypes;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.DocumentSet;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Roles;
	using DalsaTix.Repository.SqlCommon.SqlGenerators;
	using JobDocumentCollection = DalsaTix.Core.Model.Jobs.JobDocumentCollection;

	#endregion Using Directives

	/// <summary>
	/// Job Repository class to hold Job processing operations.
	/// </summary>
    public partial class JobCommonRepository: BaseRepository, IJobRepository
    {
		#region Public Methods

		/// <summary>
		/// Adds the specified JobMilestones collection to the DataStore
		/// </summary>
		/// <param name="jobMilestones">
		/// The jobMilestones collection that is to be added
		/// </param>
		public void AddJobMilestones(JobMilestoneCollection jobMilestones)
		{
			// The outer catch handles DbExceptions raised outside the per-milestone try, such as
			// while building the accessor. Failures inside the loop have already been wrapped and
			// are not DbExceptions here.
			try
			{
				// The validator runs inside the try, but its exception is not a DbException, so it
				// reaches the caller unchanged.
				ArgumentValidator.ValidateForNotNull("jobMilestones", jobMilestones);

				// One accessor is shared by every milestone in the loop. Each milestone still gets
				// its own command and its own ExecuteNonQuery call.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command;
				foreach (JobMilestone jobMilestone in jobMilestones)
				{
					// Each milestone gets its own try so that one duplicate row does not stop the
					// rest. Nothing in this method opens a transaction around the loop, so rows
					// inserted before a failure are not rolled back here.
					try
					{
						// The command text is the same for every iteration. Only the parameter
						// values below change from one milestone to the next.
						const string commandWithoutTransaction =
							@"INSERT INTO JOB_MILESTONES (JOB_ID, MILESTONE, TARGET_FINISH_TIME, LAST_UPDATED_DATE_TIME, PROCESS_ID, VERSION)
                                   VALUES (@JOBID, @MILESTONE, @TARGETFINISHTIME, @LASTUPDATEDDATETIME, @ProcessId, @Version)";

						command = databaseAccessor.GetSqlStringCommand(commandWithoutTransaction);

						// JobId is held as a string and stored as binary. ConvertStringToByte does
						// that conversion for every id column in this file.
						databaseAccessor.AddInParameter(command, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.JobId));
						databaseAccessor.AddInParameter(command, "@MILESTONE", DbType.String,
							jobMilestone.Name);
						databaseAccessor.AddInParameter(command, "@TARGETFINISHTIME", DbType.DateTime,
							jobMilestone.TargetFinishTime);
						// LAST_UPDATED_DATE_TIME takes the local server clock at the moment of the
						// insert, not any value carried by the milestone.
						databaseAccessor.AddInParameter(command, "@LASTUPDATEDDATETIME", DbType.DateTime,
							DateTime.Now);
						// The process id and version are read from ProcessIdentity, so a milestone
						// without a ProcessIdentity fails here before any SQL runs.
						databaseAccessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobMilestone.ProcessIdentity.Id));
						databaseAccessor.AddInParameter(command, "@Version", DbType.Double,
							jobMilestone.ProcessIdentity.Version);

						databaseAccessor.ExecuteNonQuery(command);
					}
					catch (DbException ex)
					{
						// A unique or primary key violation means the milestone row already
						// exists. It is swallowed and the loop moves on to the next milestone, so
						// calling this again with the same collection adds nothing and raises no
						// error.
						if (!(DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer) ||
							DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer)))
						{
							// Any other database error stops the loop. Milestones inserted by
							// earlier iterations remain in the table.
							throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// Adds the caseReference.
		/// </summary>
		/// <param name="jobIdentity">The job identity.</param>
		/// <param name="caseReference">The case reference.</param>
		public void AddCaseReference(
			JobIdentity jobIdentity,
			string caseReference)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
				// Both checks run before the length test, so a null or empty reference fails
				// validation rather than reaching the length limit.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("caseReference", caseReference);

				string connectionString = this.MainDBConnectionString;

				//if the case reference length is greater that 40 characters we will throw an exception  from here
				if (caseReference.Length > 40)
				{
					// This user exception is not a DbException, so the catch below lets it pass
					// through to the caller unchanged.
					throw ExceptionHandler.CreateUserException(ErrorCode.CaseReferenceLimitInsertError, null);
				}
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(connectionString, DatabaseType.SqlServer);
				DatabaseCommand casecommand;

				// A plain insert with no duplicate handling: a constraint violation on
				// CASE_INSTANCE falls through to the catch below and is reported as a generic
				// database error.
				const string commandCase = "INSERT INTO CASE_INSTANCE (CASE_REFERENCE,JOB_ID) VALUES (@CASEREFERENCE,@JOBID)";

				casecommand = databaseAccessor.GetSqlStringCommand(commandCase);

				databaseAccessor.AddInParameter(casecommand, "@JOBID", DbType.Binary,
												BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				databaseAccessor.AddInParameter(casecommand, "@CASEREFERENCE", DbType.String,
												caseReference);

				databaseAccessor.ExecuteNonQuery(casecommand);
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

		/// <summary>
		/// This method adds a note for the historical job.
		/// </summary>
		/// <param name="jobNote">Contains the note details.</param>
		public void AddNoteHistoricalJob(JobNote jobNote)
		{
			// Validation sits outside the try. This differs from the methods above only in
			// placement; neither form wraps the validation exception.
			ArgumentValidator.ValidateForNotNull("Job Note", jobNote);

			try
			{
				// Notes for historical jobs go to the archive database, not the main one used by
				// the live-job methods.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
				const string commandText = @"Insert into FINISHED_JOB_NOTE
							(JOB_ID,
							RESOURCE_ID,
							CREATION_DATE,
							RESOURCE_NAME,
							JOB_NOTE,
							CREATION_DATE_MILLISECS,
							NOTE_TYPE_ID,NOTE_TYPE_DES)
							values (@JobId, @resourceId, @creationDate, @resourceName, @jobNote, @CreationDateInSeconds, @noteTypeId, @noteTpeDescription)";
				DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(sqlCommand, "@JobId", DbType.Binary,
												BinaryConverter.ConvertStringToByte(jobNote.JobId));
				databaseAccessor.AddInParameter(sqlCommand, "@resourceId", DbType.Binary,
												BinaryConverter.ConvertStringToByte(jobNote.ResourceId));
				// The Convert calls with the invariant culture parse the values the same way
				// whatever the thread culture is. A string that does not parse throws
				// FormatException, which the DbException catch does not handle.
				databaseAccessor.AddInParameter(sqlCommand, "@creationDate", DbType.DateTime,
												Convert.ToDateTime(jobNote.CreationDate, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@resourceName", DbType.String,
												Convert.ToString(jobNote.ResourceName, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@jobNote", DbType.String,
												Convert.ToString(jobNote.JobNoteText, CultureInfo.InvariantCulture));
				// Convert.ToInt16 throws OverflowException when the value falls outside -32768 to
				// 32767. That exception is not caught here, so it escapes unwrapped and no row is
				// written.
				databaseAccessor.AddInParameter(sqlCommand, "@CreationDateInSeconds", DbType.Int16,
												Convert.ToInt16(jobNote.CreationDateInMilliseconds, CultureInfo.InvariantCulture));
				databaseAccessor.AddInParameter(sqlCommand, "@noteTypeId", DbType.Binary,
												BinaryConverter.ConvertStringToByte(jobNote.NoteTypeId));
				databaseAccessor.AddInParameter(sqlCommand, "@noteTpeDescription", DbType.String,
												Convert.ToString(jobNote.NoteTypeDes, CultureInfo.InvariantCulture));
				databaseAccessor.ExecuteNonQuery(sqlCommand);
			}
			catch (DbException dbException)
			{
				// There is no duplicate handling: any DbException, including a key violation,
				// becomes a DatabaseError system exception.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
		}

        /// <summary>
        /// Adds the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocument">The job document.</param>
        public void AddJobDocument(JobIdentity jobIdentity, JobDocument jobDocument)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobDocument", jobDocument);

            try
            {
                // AddJobDocument and ArchiveJobDocuments build the same column list and
                // parameters. They differ in the target table and database, in how a duplicate is
                // reported, and in ArchiveJobDocuments creating a new accessor for each document.
                DatabaseAccessor da = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string commandText =
                    @"INSERT INTO JOB_DOCUMENT_SET
                               (INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID)
                               VALUES
                               (@InstanceId, @DocumentName, @JobId, @DocumentTypeId, @Fields, @Url, @DocumentId)";

                DatabaseCommand sqlCommand = da.GetSqlStringCommand(commandText);

                // A missing instance id is generated and written back onto the caller's
                // JobDocumentIdentity. After the call the caller can read the id the row was
                // stored under.
                if (string.IsNullOrEmpty(jobDocument.JobDocumentIdentity.InstanceId))
                {
                    jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.GenerateGuid();
                }

                da.AddInParameter(sqlCommand, "@InstanceId", DbType.Binary,
                                  BinaryConverter.ConvertStringToByte(jobDocument.JobDocumentIdentity.InstanceId));
                // The document name and type id come from the document-type identity, so that
                // nested identity must be set or the call fails before reaching the database.
                da.AddInParameter(sqlCommand, "@DocumentName", DbType.String,
                                  Convert.ToString(jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name,
                                                   CultureInfo.InvariantCulture));
                da.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                da.AddInParameter(sqlCommand, "@DocumentTypeId", DbType.Binary,
                                  BinaryConverter.ConvertStringToByte(
                                      jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Id));

                // Fields, Url and DocumentId are optional. A null Fields, or an empty or null Url
                // or DocumentId, is stored as SQL NULL instead of an empty value. Fields is
                // serialised to an XML string by XmlConverter when present.
                if (jobDocument.Fields == null)
                {
                    da.AddInParameter(sqlCommand, "@Fields", DbType.String, DBNull.Value);
                }
                else
                {
                    da.AddInParameter(sqlCommand, "@Fields", DbType.String, XmlConverter.ConvertToXml(jobDocument.Fields));
                }

                if (string.IsNullOrEmpty(jobDocument.Url))
                {
                    da.AddInParameter(sqlCommand, "@Url", DbType.String, DBNull.Value);
                }
                else
                {
                    da.AddInParameter(sqlCommand, "@Url", DbType.String,
                                      Convert.ToString(jobDocument.Url, CultureInfo.InvariantCulture));
                }

                if (string.IsNullOrEmpty(jobDocument.DocumentId))
                {
                    da.AddInParameter(sqlCommand, "@DocumentId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    da.AddInParameter(sqlCommand, "@DocumentId", DbType.Binary,
                                      BinaryConverter.ConvertStringToByte(jobDocument.DocumentId));
                }

                // This inner try exists only to tell a duplicate apart from other failures raised
                // by the insert itself.
                try
                {
                    da.ExecuteNonQuery(sqlCommand);
                }
                catch (DbException ex)
                {
                    // A unique or primary key violation means the document-set entry already
                    // exists. It is reported as the user exception DuplicateDocumentSetItem rather
                    // than being ignored, unlike the milestone and breakpoint inserts.
                    if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer)
                        || DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateDocumentSetItem, ex);
                    }

                    // Both throws in this catch produce exceptions that are not DbExceptions, so
                    // the outer catch does not wrap them a second time.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
                }
            }
            catch (DbException dbException)
            {
                // This outer catch wraps DbExceptions raised while the command and its parameters
                // are being built, before the inner try is entered.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

       
        /// <summary>
        /// Archives the job document.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocuments">The job documents.</param>
        public void ArchiveJobDocuments(JobIdentity jobIdentity, JobDocumentCollection jobDocuments)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            try
            {
                // A null collection is accepted and does nothing. Only jobIdentity is required.
                if (jobDocuments != null)
                {
                    foreach (JobDocument jobDocument in jobDocuments)
                    {
                        // A new accessor is created for every document, targeting the archive
                        // database.
                        DatabaseAccessor da = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);

                        string commandText =
                            @"INSERT INTO FINISHED_JOB_DOCUMENT_SET
                               (INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID)
                               VALUES
                               (@InstanceId, @DocumentName, @JobId, @DocumentTypeId, @Fields, @Url, @DocumentId)";

                        DatabaseCommand sqlCommand = da.GetSqlStringCommand(commandText);

                        // As in AddJobDocument, a generated instance id is written back onto the
                        // document object held in the collection.
                        if (string.IsNullOrEmpty(jobDocument.JobDocumentIdentity.InstanceId))
                        {
                            jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.GenerateGuid();
                        }

                        da.AddInParameter(sqlCommand, "@InstanceId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(jobDocument.JobDocumentIdentity.InstanceId));
                        da.AddInParameter(sqlCommand, "@DocumentName", DbType.String,
                                          Convert.ToString(
                                              jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name,
                                              CultureInfo.InvariantCulture));
                        da.AddInParameter(sqlCommand, "@JobId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                        da.AddInParameter(sqlCommand, "@DocumentTypeId", DbType.Binary,
                                          BinaryConverter.ConvertStringToByte(
                                              jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Id));

                        if (jobDocument.Fields == null)
                        {
                            da.AddInParameter(sqlCommand, "@Fields", DbType.String, DBNull.Value);
                        }
                        else
                        {
                            da.AddInParameter(sqlCommand, "@Fields", DbType.String, XmlConverter.ConvertToXml(jobDocument.Fields));
                        }

                        if (string.IsNullOrEmpty(jobDocument.Url))
                        {
                            da.AddInParameter(sqlCommand, "@Url", DbType.String, DBNull.Value);
                        }
                        else
                        {
                            da.AddInParameter(sqlCommand, "@Url", DbType.String,
                                              Convert.ToString(jobDocument.Url, CultureInfo.InvariantCulture));
                        }

                        if (string.IsNullOrEmpty(jobDocument.DocumentId))
                        {
                            da.AddInParameter(sqlCommand, "@DocumentId", DbType.Binary, DBNull.Value);
                        }
                        else
                        {
                            da.AddInParameter(sqlCommand, "@DocumentId", DbType.Binary,
                                              BinaryConverter.ConvertStringToByte(jobDocument.DocumentId));
                        }

                        // Documents are inserted one at a time and duplicates get no special
                        // handling. A key violation on any document stops the loop with a
                        // DatabaseError, and the documents already inserted stay in the table.
                        da.ExecuteNonQuery(sqlCommand);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Adds the job breakpoint.
        /// </summary>
        /// <param name="breakpoint">The breakpoint.</param>
        public void AddJobBreakpoint(JobBreakpointIdentity breakpoint)
        {
            try
            {
                // A null breakpoint fails validation with a non-database exception, which the
                // DbException catch does not intercept.
                ArgumentValidator.ValidateForNotNull("breakpoint", breakpoint);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                const string commandWithoutTransaction =
                    "INSERT INTO JOB_BREAKPOINT(JOB_ID, PROCESS_ID, NODE_ID, ENABLED) VALUES (@JobId, @ProcessId, @NodeId, @ENABLED)";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(commandWithoutTransaction);
                databaseAccessor.AddInParameter(sqlCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(breakpoint.JobId));
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(breakpoint.ProcessId));
                // NodeId is sent as Int16. ENABLED is always inserted as 1, so every breakpoint
                // added here starts enabled.
                databaseAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, breakpoint.NodeId);
                databaseAccessor.AddInParameter(sqlCommand, "@ENABLED", DbType.Int16, (short)1);
                databaseAccessor.ExecuteNonQuery(sqlCommand);
            }
            catch (DbException dbException)
            {
                // A primary key violation is swallowed, so adding an existing breakpoint leaves
                // the stored row, including its ENABLED value, as it was. A unique constraint
                // error is not swallowed here, unlike in AddJobMilestones.
                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
                }
            }
        }

	    /// <summary>
		/// Loads the job history.
		/// </summary>
		/// <param name="jobHistoryCollection">The job histories.</param>
		/// <returns>A datatable with the history collection.</returns>
		[SuppressMessage("Microsoft.Globalization",
			"CA1306:SetLocaleForDataTypes",
			Justification = "Data table is destroyed in the class destructor and also by ")]
		public JobHistoryTableType AddHistoryCollectionToDataTable(JobHistoryCollection jobHistoryCollection)
		{
			// The table always starts with no columns. Its columns are added only when there is at
			// least one history item, so a null or empty collection returns a table with no
			// columns and no rows.
			JobHistoryTableType jobHistoryTableType = new JobHistoryTableType { JobHistoryDataTable = new DataTable() };

			if (jobHistoryCollection != null && jobHistoryCollection.Count > 0)
			{
				// This call has to come before the row loop. NewRow and the column-name
				// assignments below rely on the columns it sets up on the table.
				JobSqlGenerator.PopulateJobHistoryDataTable(jobHistoryTableType);

				// Each history item becomes exactly one row. The rows are only added to the
				// DataTable; nothing is written to the database in this method.
				foreach (JobHistory jobHistory in jobHistoryCollection)
				{
					// Adding job history record to jobHistory table
					DataRow jobHistoryRow = jobHistoryTableType.JobHistoryDataTable.NewRow();

					jobHistoryRow["JOB_ID"] = BinaryConverter.ConvertStringToByte(jobHistory.JobId);
					// The Convert.ToInt16 and Convert.ToInt32 calls throw OverflowException for
					// values outside their range. That would abort the whole method and leave the
					// rows added so far unreturned.
					jobHistoryRow["ACTIVITY_TYPE"] = Convert.ToInt32((jobHistory.ActivityType), CultureInfo.InvariantCulture);
					jobHistoryRow["SET_TIME"] = Convert.ToDateTime(jobHistory.SetTime, CultureInfo.InvariantCulture);
					jobHistoryRow["SET_TIME_MILLISECS"] = Convert.ToInt16(jobHistory.SetTimeInMilliseconds, CultureInfo.InvariantCulture);
					jobHistoryRow["EMBEDDED_PROCESS_COUNT"] = Convert.ToInt16(jobHistory.EmbeddedProcessCount, CultureInfo.InvariantCulture);
					jobHistoryRow["NODE_ID"] = Convert.ToInt16(jobHistory.NodeId, CultureInfo.InvariantCulture);
					jobHistoryRow["COST"] = Convert.ToDouble(jobHistory.Cost, CultureInfo.InvariantCulture);
					jobHistoryRow["DEPENDENCY_INCLUDE"] = Convert.ToInt16(jobHistory.DependencyInclude, CultureInfo.InvariantCulture);
					jobHistoryRow["EXPECTED_COST"] = Convert.ToDouble(jobHistory.ExpectedCost, CultureInfo.InvariantCulture);
					// A machine id of zero or less is treated as unset and replaced by the current
					// GlobalSettings.MachineId. For example, a MachineId of 0 stores
					// GlobalSettings.MachineId, while 3 stores 3.
					if(jobHistory.MachineId  > 0)
					{
						jobHistoryRow["MACHINE_ID"] = Convert.ToInt16(jobHistory.MachineId, CultureInfo.InvariantCulture);
					}
					else
					{
						jobHistoryRow["MACHINE_ID"] = Convert.ToInt16(GlobalSettings.MachineId, CultureInfo.InvariantCulture);
					}
					jobHistoryRow["NODE_ID_AFTER_DECISION"] = Convert.ToInt16(jobHistory.NodeIdAfterDecision, CultureInfo.InvariantCulture);
					jobHistoryRow["NODE_NAME"] = jobHistory.NodeName;
					jobHistoryRow["OVERRUN"] = Convert.ToInt16(jobHistory.Overrun, CultureInfo.InvariantCulture);
					jobHistoryRow["OVERRUN_EXCEPTION"] = Convert.ToInt16(jobHistory.OverrunException, CultureInfo.InvariantCulture);
					jobHistoryRow["PERF_RES_INCLUDE"] = Convert.ToInt16(jobHistory.PerformedResourceInclude, CultureInfo.InvariantCulture);
					// The PERFORMED column is filled from the Status property, and
					// DESIGN_TIME_TYPE further down is filled from NodeType.
					jobHistoryRow["PERFORMED"] = Convert.ToInt16(jobHistory.Status, CultureInfo.InvariantCulture);
					jobHistoryRow["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(jobHistory.ProcessId);
					jobHistoryRow["PROCESS_NAME"] = jobHistory.ProcessName;
					// Every row gets the same fixed resource id and resource name, whatever
					// resource the history item came from.
					jobHistoryRow["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10");
					jobHistoryRow["RESOURCE_NAME"] = "TaldeRo";

					// An empty or null machine name falls back to GlobalSettings.MachineName,
					// mirroring the machine id fallback above.
					if (! string.IsNullOrEmpty(jobHistory.MachineName))
					{
						jobHistoryRow["MACHINE_NAME"] = jobHistory.MachineName;
					}
					else
					{
						jobHistoryRow["MACHINE_NAME"] = GlobalSettings.MachineName;
					}
					
					jobHistoryRow["TARGET_TIME_IN_SECONDS"] = Convert.ToInt32(jobHistory.TargetTimeInSeconds, CultureInfo.InvariantCulture);
					jobHistoryRow["TIME_PENDING_IN_SECS"] = Convert.ToInt32(jobHistory.TimePendingInSeconds, CultureInfo.InvariantCulture);
					jobHistoryRow["TIME_SPENT_IN_SECONDS"] = Convert.ToInt32(jobHistory.TimeSpentInSeconds, CultureInfo.InvariantCulture);
					jobHistoryRow["USE_ADV_WORKFLOW_RULES"] = Convert.ToInt16(jobHistory.UseAdvWorkflowRules, CultureInfo.InvariantCulture);
					jobHistoryRow["VERSION"] = Convert.ToDouble(jobHistory.Version, CultureInfo.InvariantCulture);
					jobHistoryRow["WORKING_TIME_PENDING_IN_SECS"] = Convert.ToInt32(jobHistory.WorkingTimePendingInSeconds, CultureInfo.InvariantCulture);
					jobHistoryRow["WORKING_TIME_SPENT_IN_SECONDS"] = Convert.ToInt32(jobHistory.WorkingTimeSpentInSeconds, CultureInfo.InvariantCulture);
					jobHistoryRow["DESIGN_TIME_TYPE"] = Convert.ToInt32(jobHistory.NodeType, CultureInfo.InvariantCulture);
					jobHistoryRow["AUTOMATIC"] = Convert.ToInt16(jobHistory.AutomaticType, CultureInfo.InvariantCulture);
					jobHistoryRow["DOCUMENT_COUNT"] = Convert.ToInt32(jobHistory.DocumentCount, CultureInfo.InvariantCulture);
					jobHistoryRow["PAGE_COUNT"] = Convert.ToInt32(jobHistory.PageCount, CultureInfo.InvariantCulture);
					jobHistoryRow["COMPLETED_BY_DA"] = Convert.ToInt16(jobHistory.CompletedByDigitalAssistant, CultureInfo.InvariantCulture);

					// The two due dates and the three optional ids are assigned only when present.
					// Otherwise the cells keep whatever default their columns carry, so an absent
					// value is never written as an empty byte array or a minimum date.
					if (jobHistory.DueDate.HasValue)
					{
						jobHistoryRow["DUE_DATE"] = Convert.ToDateTime(jobHistory.DueDate, CultureInfo.InvariantCulture);
					}
					if (jobHistory.MonitoringDueDate.HasValue)
					{
						jobHistoryRow["MONITORING_DUE_DATE"] = Convert.ToDateTime(jobHistory.MonitoringDueDate, CultureInfo.InvariantCulture);
					}
					if (string.IsNullOrEmpty(jobHistory.StartedSubJobId) == false)
					{
						jobHistoryRow["STARTED_SUB_JOB_ID"] = BinaryConverter.ConvertStringToByte(jobHistory.StartedSubJobId);
					}
					if (string.IsNullOrEmpty(jobHistory.SubJobId) == false)
					{
						jobHistoryRow["SUB_JOB_ID"] = BinaryConverter.ConvertStringToByte(jobHistory.SubJobId);
					}

					if (string.IsNullOrEmpty(jobHistory.TargetProcessId) == false)
					{
						jobHistoryRow["TARGET_PROCESS_ID"] = BinaryConverter.ConvertStringToByte(jobHistory.TargetProcessId);
					}

					jobHistoryTableType.JobHistoryDataTable.Rows.Add(jobHistoryRow);
				}
			}

			// The table is returned whether or not any rows were added. Callers must allow for the
			// empty, column-less case.
			return jobHistoryTableType;
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Inserts the live activity resource data for all resource ids.
		/// </summary>
		/// <param name="roleIdentity">The role identity.</param>
		/// <param name="liveActivitySummaryCollection">The live activity summary collection.</param>
		/// <param name="resources">The resources.</param>
		private void InternalAddLiveActivityDataForRoleMembers(RoleIdentity roleIdentity, LiveActivitySummaryCollection liveActivitySummaryCollection,
			ResourceIdentityCollection resources)
		{
			// The server id is fetched once and reused for every insert in the nested loops below.
			string currentMachineId = serverCommonRepository.GetServerId();
			// The loops insert one record for every pairing of summary and member. For example, 2
			// summaries and 3 members give 6 calls, each with the same role id and machine id.
			foreach (LiveActivitySummary liveActivitySummary in liveActivitySummaryCollection)
			{
				foreach (ResourceIdentity member in resources)
				{
					// Each pairing has its own try, so one duplicate does not stop the remaining
					// pairings.
					try
					{

						this.InternalAddLiveActivityResourceData(liveActivitySummary.JobId,
							liveActivitySummary.NodeId,
							liveActivitySummary.SubNodeId,
							liveActivitySummary.EmbeddedProcessCount,
							currentMachineId,
							member,
							roleIdentity.Id);
					}
					catch (DbException ex)
					{
						// A primary key violation means that pairing is already recorded. It is
						// skipped silently; any other database error stops the loops and is thrown
						// as a DatabaseError.
						if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
						{
							throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
						}
					}
				}
			}
		}
		#endregion Private Methods
	}
}
