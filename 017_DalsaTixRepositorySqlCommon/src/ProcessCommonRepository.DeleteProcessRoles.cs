using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This assembly holds the implementation of the SQL specific repository methods.
	/// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		/// <summary>
		/// Delete the activity info for this process.
		/// </summary> 
		private void DeleteProcessActivityInfo(ProcessIdentity processIdentity)
		{
			// Each delete below runs as its own command, so a DbException on one table stops the
			// rest while the tables already handled stay deleted.
			try
			{
				// The same accessor is reused for every table below, but each step builds a new
				// command with its own two parameters.
				string requestString = string.Empty;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Primary Key
				requestString = "Delete from ACTIVITY_NEW_JOB where PROCESS_ID = @ProcessId and VERSION <= @Version";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// Version is bound as Double here, while the lookup methods further down bind it
				// as Decimal.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Foreign Keys
				requestString = "Delete from ACTIVITY_NEW_JOB_INIT where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Foreign Keys
				requestString = "Delete from ACTIVITY_NEW_JOB_OUTPUT where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from DOTNET_ACTIVITY_DETAIL where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from WEBSERVICE_ACTIVITY_DETAIL where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from DYN_RES_ACTIVITY_VARIABLE where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from DYN_DUEDATE_ACTIVITY_VARIABLE where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from CACHED_MAP_DATA where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from ACTIVITY_EMAIL where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from ACTIVITY_INFO where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from NET_SCRIPT_ACTIVITY_DETAIL where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from DAS_ACTIVITY_DETAILS where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Foreign Keys
				requestString = "Delete from JOB_VARIABLE_NODE_DETAILS where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Foreign Keys
				requestString = "Delete from JOB_VARIABLE_NODE_MAP_INFO where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from BUSINESS_PROCESS_STATE where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from STATE_CREATEJOB_INIT where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from STATE_EVENT_DATA where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from RESINFO_ACTIVITY_DETAILS where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from RESINFO_NODE_VAR_DETAILS where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);

				//Primary Key
				requestString = "Delete from ACTIVITY_RULE_INPUT where PROCESS_ID = @ProcessId and VERSION <= @Version";
				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, processIdentity.Version);
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException ex)
			{
				// Only DbException is wrapped as a database system error; any other exception
				// passes through unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}

		/// <summary>
		/// Deletes the specified set of notes from the database
		/// </summary>
		/// <param name="processIdentity">Identifies the business process to which the notes apply.</param>
		/// <param name="notes">The set of notes to delete from the database.</param>
		/// <param name="getRollbackLogData">Specifies whether to return the deleted rows.  Only needed if the results will be used to construct rollback log data.</param>
		/// <returns>If getRollbackLogData is true, the method returns the rows deleted, otherwise returns null.</returns>
		private ProcessNoteCollection DeleteProcessNotes(ProcessIdentity processIdentity, ProcessNoteCollection notes, bool getRollbackLogData)
		{
			// Only processIdentity is checked here; notes is enumerated without a check of its
			// own.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// When getRollbackLogData is false, this empty collection is what gets returned, not
			// null.
			ProcessNoteCollection deletedProcessNotes = new ProcessNoteCollection();

			try
			{
				// The loop builds one placeholder per note, such as "@NoteId0,@NoteId1,@NoteId2",
				// so no note id is ever put into the SQL text.
				string inClause = string.Empty;
				List<string> noteIds = new List<string>();

				foreach (ProcessNote processNote in notes)
				{
					if (!string.IsNullOrEmpty(inClause))
					{
						inClause += ',';
					}
					// The placeholder number is taken from noteIds.Count before the Add below, so
					// placeholder N always pairs with noteIds[N].
					inClause += "@NoteId" + noteIds.Count.ToString(CultureInfo.InvariantCulture);
					noteIds.Add(processNote.Identity.Id);
				}

				string requestString = "DELETE FROM BUSINESS_PROCESS_NOTE ";
				if (getRollbackLogData)
				{
					// The order of the OUTPUT columns must match the column indexes 0 to 7 read in
					// ExecuteProcessNotesDataReaderForDelete. Reordering either side maps values
					// to the wrong fields.
					requestString +=
						@" OUTPUT
                               DELETED.CREATOR_ID, DELETED.CREATION_DATE, DELETED.PROCESS_NOTE, DELETED.ACTIONED, 
                               DELETED.ACTIONED_BY, DELETED.ACTIONED_DATE, DELETED.ACTIONED_TEXT, DELETED.UNIQUE_ID";
				}
				// Matching on PROCESS_ID as well as UNIQUE_ID limits the delete to notes that
				// belong to this process.
				requestString += " WHERE PROCESS_ID = @ProcessId AND UNIQUE_ID IN (" + inClause + ") ";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// These parameter names must follow the same numbering used when the IN clause was
				// built above.
				for (int index = 0; index < noteIds.Count; index++)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@NoteId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(noteIds[index]));
				}

				if (getRollbackLogData)
				{
					// With OUTPUT, the deleted rows come back as a result set, so the command is
					// run as a reader instead of as a non-query.
					deletedProcessNotes = this.ExecuteProcessNotesDataReaderForDelete(databaseAccessor, databaseCommand);
				}
				else
				{
					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return deletedProcessNotes;
		}
		/// <summary>
		/// Execute the data reader for ProcessNotes delete command.
		/// </summary> 
		/// <param name="databaseAccessor">The database accessor</param>
		/// <param name="databaseCommand">The database command</param>
		/// <returns>Process notes</returns>
		private ProcessNoteCollection ExecuteProcessNotesDataReaderForDelete(
			DatabaseAccessor databaseAccessor,
			DatabaseCommand databaseCommand)
		{
			// Reads the rows produced by the OUTPUT clause in DeleteProcessNotes, using column
			// positions rather than names.
			ProcessNoteCollection processNotes = new ProcessNoteCollection();

			using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					ProcessNote processNote = new ProcessNote();
					processNote.Creator = new ResourceIdentity();
					// Column 0 is CREATOR_ID. It is cast straight to byte[], so a NULL there would
					// fail the cast.
					processNote.Creator.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					processNote.CreatedDate = Convert.ToDateTime(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
					processNote.Notes = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
					// Column 3 is ACTIONED and is read as a 16-bit value.
					processNote.Actioned = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
					// Only ACTIONED_BY (column 4) is tested for NULL. When it has a value,
					// ACTIONED_DATE and ACTIONED_TEXT (columns 5 and 6) are read as well.
					if (!dataReader.IsDBNull(4))
					{
						processNote.ActionedByResource = new ResourceIdentity();
						processNote.ActionedByResource.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
						processNote.ActionedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						processNote.ActionedText = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
					}
					processNote.Identity = new ProcessNoteIdentity();
					// Column 7 is UNIQUE_ID, the note's own identity.
					processNote.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));

					processNotes.Add(processNote);
				}
			}

			return processNotes;
		}

		/// <summary>
		/// Delete the process's roles from a given process in the database
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="roles"></param>
		private void DeleteProcessRoles(ProcessIdentity processIdentity, RoleCollection roles)
		{
			// Both arguments must be non-null, because roles is enumerated below.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("roles", roles);

			try
			{
				// The process's role rows are deleted first, then each role's own resource row.
				// All of this depends on the roles collection the caller passes in.
				string requestString;

				// first delete all the roles
				requestString = "DELETE FROM BUSINESS_PROCESS_ROLES WHERE PROCESS_ID = @ProcessId";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				databaseAccessor.ExecuteNonQuery(databaseCommand);

				// now we delete the actual role resources for every role in the process objectthat we're deleting
				foreach (Role role in roles)
				{
					requestString = "DELETE FROM AW_RESOURCE WHERE RESOURCE_ID = @RoleId";
					// A new accessor is created for each role. Each delete stands alone, so a
					// failure part way through leaves the earlier roles already removed.
					databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

					databaseAccessor.AddInParameter(databaseCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));

					databaseAccessor.ExecuteNonQuery(databaseCommand);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}
		/// <summary>
		/// Delete process role's members from a given process in the database
		/// </summary>
		/// <param name="role"></param>
		private void DeleteProcessRoleMembers(Role role)
		{
			// Members are deleted by role id alone; the process is not part of the filter.
			ArgumentValidator.ValidateForNotNull("role", role);

			try
			{
				string requestString;

				// delete all the members of the role
				requestString = "DELETE FROM GROUP_MEMBERS WHERE GROUP_RESOURCE_ID = @RoleId";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Identity.Id));

				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}

		/// <summary>
		/// Checks if map is used in job schedules or any events and throws exception if it is being used.
		/// </summary>
		/// <param name="processIdentity">Identity of the process.</param>
		private void CheckProcessMapIsUsed(ProcessIdentity processIdentity)
		{
			// check if process is involved in job schedules
			if (this.IsMapInvolvedInJobSchedules(processIdentity))
			{
				// Job schedules are checked before events, so a map used by both reports the
				// schedule error.
				throw ExceptionHandler.CreateUserException(ErrorCode.ProcessInvolvedInJobSchedules, null);
			}

			// check if process is involved in any event or not
			if (this.IsMapInvolvedInEvents(processIdentity))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.ProcessInvolvedInEvents, null);
			}
		}

		/// <summary>
		/// Extract an Activities activation and target durations from process node stats table 
		/// based upon a processId (id and version) and an activity id (lane id and name id).
		/// </summary>
		/// <param name="processId">Identifier of the process.</param>
		/// <param name="version">Version of the process.</param>
		/// <param name="nodeId1">ID of node in NodeCollection to perform desired calculation on.</param>
		/// <param name="nodeId2">ID of node in NodeCollection to perform desired calculation on.</param>
		/// <param name="activationProbability1">Parameter that is populated with the 1. activation probability for the activity.</param>
		/// <param name="activationProbability2">Parameter that is populated with the 2. activation probability for the activity.</param>
		/// <exception cref="ArgumentException"><paramref name="processId"/> is <see langword="null"/>.</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
		public void GetActivationProbabilitiesFromNodeStats(string processId, double version, Int16 nodeId1, Int16 nodeId2, ref long activationProbability1, ref long activationProbability2)
		{

			// Check first that the return parameters aren't null. We need to do this here
			// because we may throw an exception before we set their value otherwise.
			ArgumentValidator.ValidateForNotNull("activationProbability1", activationProbability1);
			// Both out values are longs, so these null checks receive boxed values.
			ArgumentValidator.ValidateForNotNull("activationProbability2", activationProbability2);

			// Process id can not be null or empty here.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

			try
			{
				// A node with no BP_NODE_STATS row counts as zero performances.
				long numerator1 = 0;
				long numerator2 = 0;

				//calculate numerator 1
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				string requestString = @"SELECT NO_OF_TIMES_PERFORMED FROM BP_NODE_STATS  
									WHERE PROCESS_ID = @ProcessId 
									AND NODE_ID = @NodeId 
									AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
				// The version is bound as Decimal for the exact VERSION match.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId1);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dataReader.Read())
					{
						// NO_OF_TIMES_PERFORMED is read through Convert.ToInt32, so any value
						// outside the Int32 range throws here.
						numerator1 = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						numerator1 = 0;
					}
				}

				//calculate numerator 2
				databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				requestString = @"SELECT NO_OF_TIMES_PERFORMED FROM BP_NODE_STATS  
									WHERE PROCESS_ID = @ProcessId 
									AND NODE_ID = @NodeId 
									AND VERSION = @Version";

				databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId2);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dataReader.Read())
					{
						numerator2 = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						numerator2 = 0;
					}
				}


				// The sum is stored as a double so that the divisions below use floating point
				// rather than integer division. Without it, 3 / 4 would give 0.
				double denominator = numerator1 + numerator2;

				double prob1 = 0d;
				double prob2 = 0d;

				// If neither node has any performances, both shares stay 0 instead of dividing by
				// zero.
				if (denominator != 0)
				{
					// Each value is the node's percentage of the combined count. For example,
					// counts 3 and 1 give 75 and 25.
					prob1 = (numerator1 / denominator) * 100;
					prob2 = (numerator2 / denominator) * 100;
				}

				// Each share is rounded on its own, so the two results are not guaranteed to add
				// up to 100.
				activationProbability1 = RoundDoubleToLong(prob1);
				activationProbability2 = RoundDoubleToLong(prob2);

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}

		/// <summary>
		/// Extract an Activities activation and target durations from activities table 
		/// based upon a processId (id and version) and an activity id (lane id and name id).
		/// </summary>
		/// <param name="processId">Identifier of the process.</param>
		/// <param name="version">Version of the process.</param>
		/// <param name="nodeId">Node ID.</param>
		/// <param name="targetTime">Parameter is populated with the target time.</param>
		/// <param name="lagTime">Parameter is populated with the lag time.</param>
		/// <exception cref="ArgumentException"><paramref name="processId"/> is <see langword="null"/>.</exception>
		public void GetActivityDurations(string processId, double version, Int16 nodeId, ref long targetTime, ref long lagTime)
		{
			// Check first that the return parameters aren't null. We need to do this here
			// because we may throw an exception before we set their value otherwise.
			ArgumentValidator.ValidateForNotNull("targetTime", targetTime);
			// Both out values are longs, so these null checks receive boxed values.
			ArgumentValidator.ValidateForNotNull("lagTime", lagTime);

			// Process id can not be null or empty here.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// This fixed process id is used only by the library fallback query below.
				string defined_library_activity_blob = "C538E8620E9211D3817300104B71BA14";

				// Looks first for the activity row recorded directly under this process, version
				// and node.
				string requestString = @"SELECT DELAY_TIME_IN_SECONDS, 
									TARGET_TIME_IN_SECONDS 
									FROM ACTIVITY 
									WHERE ACTIVITY.PROCESS_ID = @ProcessId 
									AND ACTIVITY.NODE_ID = @NodeId 
									AND ACTIVITY.VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, version);
				databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId);
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dataReader.Read())
					{
						// Column 0 (DELAY_TIME_IN_SECONDS) goes to lagTime and column 1
						// (TARGET_TIME_IN_SECONDS) goes to targetTime. Both are read as Int32 and
						// widened to long.
						lagTime = Convert.ToInt32(dataReader.GetColumnValue(0),CultureInfo.InvariantCulture);
						targetTime = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
					else
					{

						//this means we are probably trying to query a library activity and go back to look at what the library activity actual values for lag time and target time. 
						//we need to repeat the query but we need to do one more straight
						//level of indirection
						//we need to hardcode this particular node name we are after as there is no way for us to extract it.
						DatabaseAccessor databaseAccessor2 = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
						// The fallback reads node 0, version 1.0 of the fixed process above. It
						// joins on BP_NODE.EMBEDDED_ITEM equal to ACTIVITY_NAME, using this
						// process's own node.
						Int16 library_node_id = 0;
						double library_version = 1.0;

						// The ACTIVITY and BP_NODE tables are aliased here because both have
						// PROCESS_ID, VERSION and NODE_ID columns.
						string requestString2 = @"SELECT DELAY_TIME_IN_SECONDS, 		
										TARGET_TIME_IN_SECONDS 
										FROM ACTIVITY ACT, BP_NODE BP 
										WHERE ACT.PROCESS_ID = @DefinedLibraryActivity 
										AND ACT.NODE_ID = @LibraryNode 
										AND ACT.VERSION = @LibraryVersion 
										AND BP.EMBEDDED_ITEM = ACT.ACTIVITY_NAME  
										AND BP.PROCESS_ID = @ProcessId 
										AND BP.VERSION = @Version 
										AND BP.NODE_ID = @NodeId";

						DatabaseCommand databaseCommand2 = databaseAccessor2.GetSqlStringCommand(requestString2);

						databaseAccessor2.AddInParameter(databaseCommand2, "@DefinedLibraryActivity", DbType.Binary, BinaryConverter.ConvertStringToByte(defined_library_activity_blob));
						databaseAccessor2.AddInParameter(databaseCommand2, "@LibraryVersion", DbType.Decimal, library_version);
						databaseAccessor2.AddInParameter(databaseCommand2, "@LibraryNode", DbType.Int16, library_node_id);
						databaseAccessor2.AddInParameter(databaseCommand2, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
						databaseAccessor2.AddInParameter(databaseCommand2, "@Version", DbType.Decimal, version);
						databaseAccessor2.AddInParameter(databaseCommand2, "@NodeId", DbType.Int16, nodeId);

						using (DatabaseReader dataReader2 = databaseAccessor2.ExecuteReader(databaseCommand2))
						{
							if (dataReader2.Read())
							{

								lagTime = Convert.ToInt32(dataReader2.GetColumnValue(0),CultureInfo.InvariantCulture);
								targetTime = Convert.ToInt32(dataReader2.GetColumnValue(1),CultureInfo.InvariantCulture);
							}
							else
							{
								// If neither query finds a row, the caller gets a user error. This
								// is not a DbException, so the catch below lets it through
								// unwrapped, and targetTime and lagTime keep the values they came
								// in with.
								throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNodeNameDoesNotExist, null);
							}
						}
					}
				}

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}
		}

		/// <summary>
		/// Check if the business process map is being referenced by a BI Process Tab report map.
		/// </summary>
		/// <param name="processIdentity">Process identity.</param>
		/// <returns>true if used by a map, otherwise false</returns>
		public bool IsMapInvolvedInReportingServer(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// Checking Id on its own rejects an empty id before it is converted to binary.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			bool IsMapInUse = false;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// Any matching row means the map is in use; the column that is selected is never
				// read.
				string requestString = @"SELECT PROCESS_ID FROM PROCESS_REFERENCE WHERE 
                                PROCESS_ID = @ProcessId AND VERSION = @Version AND
                                REFERENCE_ID = @RefId AND REFERENCE_TYPE = @RefType";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(requestString);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
				// The reference id is fixed, and the reference type is the process type. Both must
				// match the values stored in PROCESS_REFERENCE for a row to be found.
				databaseAccessor.AddInParameter(databaseCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte("5135536A8F9B7C74A597A0B26E44AE2B"));
				databaseAccessor.AddInParameter(databaseCommand, "@RefType", DbType.Int16, (short)AgilityType.Process);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (dataReader.Read())
					{
						IsMapInUse = true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseException, ex);
			}

			return IsMapInUse;
		}
	}
}
