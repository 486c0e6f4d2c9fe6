/*
 * Reads and updates business-process, activity, entity and work-queue rows in the main database
 * for the partial ProcessCommonRepository. Every method validates its arguments, builds its own
 * DatabaseAccessor on the base MainDBConnectionString and runs parameterized SQL text. Ids are
 * strings in the model: BinaryConverter turns them into bytes for the binary key columns, and
 * turns read keys back into strings. A DbException raised inside a method's try block is rewrapped
 * as a system exception with the unexpected-database error code. A missing row is handled per
 * method: some methods throw a no-data error, while others return null or an empty collection, or
 * leave their input unchanged. The CODE_ANALYSIS symbol is defined so that the conditional
 * SuppressMessage attributes below take effect.
 */
#define CODE_ANALYSIS
namespace DalsaTix.Repository.SqlCommon
{
	#region Using

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Globalization;

	using Agility.Common.Validation;

	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Entities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Groupings;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Targets;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Model.WorkQueueDefinitions;

	#endregion Using

	/// <summary>
	/// Database Helper class for business process management
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
	"CA1506: Avoid excessive class coupling", Scope = "class",
	Justification = "No need to avoid excessive class coupling")]
	public
	partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{

		/// <summary>
		/// Get Expected Duration and form data and sections from DB
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <param name="form"></param>
		/// <param name="formSections"></param>
		/// <returns>duration</returns>
		///
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
		public Duration GetExpectedDurationAndFormDataOfProcess(ProcessIdentity processIdentity, out string form, out string formSections)
		{
			// Both checks run before any database work, so a null identity or an empty Id fails
			// before a command is built.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			// Stays null until a row is read. The out parameters are assigned on every normal
			// return, because the only other branch throws.
			Duration duration = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);


				// The row is keyed by both process id and version, so each version of a process
				// has its own target duration and form data.
				string strDBCommand = @"SELECT TARGET_DURATION_IN_SECONDS, FORM, FORM_SECTIONS 
										FROM BUSINESS_PROCESS WHERE 
										PROCESS_ID = @ProcessId 
										AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				// The string id is converted to bytes to match the binary PROCESS_ID column, and
				// the version is bound as a decimal.
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (databaseReader.Read())
					{
						// Only the first matching row is read. The duration column holds whole
						// seconds: a stored 5400 becomes Int32 5400 and is handed to
						// Duration.ConvertFromSeconds.
						duration = Duration.ConvertFromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture));
						// Form and sections are returned as raw text converted with invariant
						// culture. No parsing happens here.
						form = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formSections = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
					}
					else
					{
						// A missing process/version row is raised as a no-data error instead of
						// returning defaults.
						throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_NO_DATA_FOUND_STARTING_WITH_SEVERITY_AND_LAYER, null);
					}
				}
			}
			catch (DbException dbException)
			{
				// Only DbException is caught here, and the original exception is passed along when
				// it is rewrapped with the unexpected-database code.
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}

			return duration;
		}

        /// <summary>
		/// Get Fixed cost of a particular activity
		/// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="nodeId">Node id of the Activity</param>
		/// <returns></returns>
		public double GetFixedCostOfActivity(ProcessIdentity processIdentity, short nodeId)
		{
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			try
			{

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);
				
                // Process id, version and node id together select the activity, and only the first
                // row read is used.
                string strDBCommand = @"SELECT FIXED_COST FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND VERSION = @Version" +
                    " AND NODE_ID = @NodeId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The short nodeId is bound as Int16 to match NODE_ID.
                databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, nodeId);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // The value is returned from inside the using block, and the reader is
                        // still disposed on the way out.
                        return Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
					{
						// With no matching activity, this throws a no-data error instead of
						// returning 0, so a missing activity cannot be mistaken for a zero cost.
						throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_NO_DATA_FOUND_STARTING_WITH_SEVERITY_AND_LAYER, null);
					}
                    
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}
		}

		/// <summary>
		/// Release a BP
		/// </summary>
		/// <param name="processIdentity"></param>
		public void ReleaseBusinessProcess(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            try 
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);
                //get status of business process
                string strDBCommand = @"SELECT STATUS, SERVER_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                // Used when no row exists. InDevelopment is not Finalized, so a missing
                // process/version is rejected below with the not-finalized user error, not a
                // no-data error.
                ProcessStatusType processStatus = ProcessStatusType.InDevelopment;

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {                        
                        // STATUS is read as a small integer and cast straight to
                        // ProcessStatusType.
                        processStatus = (ProcessStatusType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);                        
                    }
                }

                // Only a Finalized version can be released. For example, a version that is already
                // Released or still InDevelopment raises a user exception, and no update runs.
                if (processStatus != ProcessStatusType.Finalized)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ERR_DB_RELEASE_BP_NOT_FINALIZED_STARTING_WITH_SEVERITY_AND_LAYER, null);
                }

                // The same accessor is reused with a new command, so the key parameters are bound
                // again. The read and the update are separate commands, with no transaction opened
                // in this method.
                strDBCommand = @"UPDATE BUSINESS_PROCESS SET STATUS = @ReleasedStatus WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The enum value is bound as the Int16 status, mirroring how STATUS is cast on
                // read.
                databaseAccessor.AddInParameter(databaseCommand, "@ReleasedStatus", DbType.Int16, ProcessStatusType.Released);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
            }
		}


		/// <summary>
		/// Update Activity Script Prog ids
		/// </summary>
		/// <param name="oldScriptProgId"></param>
		/// <param name="newScriptProgId"></param>
		public void UpdateScriptActivityProgIds(string oldScriptProgId, string newScriptProgId)
		{
			// The two prog ids are only checked for being non-empty; they are not compared with
			// each other.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("oldScriptProgId", oldScriptProgId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("newScriptProgId", newScriptProgId);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);

				// Only activities of Released process versions are selected. Activities in
				// versions with any other status keep their old engine name.
				string strDBCommand = @"SELECT ACTIVITY.PROCESS_ID , ACTIVITY.VERSION, 
					 ACTIVITY.NODE_ID 
				FROM ACTIVITY, BUSINESS_PROCESS 
				WHERE 
				(BUSINESS_PROCESS.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
				BUSINESS_PROCESS.VERSION    = ACTIVITY.VERSION AND 
				BUSINESS_PROCESS.STATUS = @ReleasedMapStatus) AND 
				ACTIVITY.SCRIPT_ENGINE_NAME = @OldScriptProgId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				databaseAccessor.AddInParameter(databaseCommand, "@ReleasedMapStatus", DbType.Int16, ProcessStatusType.Released);
				databaseAccessor.AddInParameter(databaseCommand, "@OldScriptProgId", DbType.String, oldScriptProgId);
                // Keys are buffered here so that all matches are read and the reader is disposed
                // before the first update runs. No update is issued while the result set is still
                // open.
                var activityIdCollection = new ProcessActivityIdentityCollection();

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
                    while (databaseReader.Read())
                    {
                        ProcessActivityIdentity activityId = new ProcessActivityIdentity();

                        // Columns are read by position in SELECT order: 0 is the process id, 1 the
                        // version and 2 the node id.
                        activityId.NodeId = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The version is held as a double here and is bound back as Decimal in the
                        // update.
                        activityId.Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The binary PROCESS_ID becomes its string form, and the update converts
                        // it back to bytes with ConvertStringToByte.
                        activityId.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));

						activityIdCollection.Add(activityId);
                    }
				}

				// One UPDATE runs per buffered activity, so three matches mean three statements.
				// With no matches nothing runs and no error is raised.
				foreach (ProcessActivityIdentity activityId in activityIdCollection)
				{
					// Each update targets one activity by its full key, so only the rows found
					// above change, even where the old name also appears under non-released
					// versions.
					strDBCommand = @"UPDATE ACTIVITY SET SCRIPT_ENGINE_NAME = @NewScriptProgId
												WHERE ACTIVITY.PROCESS_ID = @ProcessId AND ACTIVITY.VERSION = @Version AND ACTIVITY.NODE_ID = @NodeId";

					databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
					databaseAccessor.AddInParameter(databaseCommand, "@NewScriptProgId", DbType.String, newScriptProgId);
					databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityId.ProcessId));
					databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, activityId.Version);
					databaseAccessor.AddInParameter(databaseCommand, "@NodeId", DbType.Int16, activityId.NodeId);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}
		}


		/// <summary>
		/// Get Expected Finish Time And Notification
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <returns></returns>
		public VariableAssociationCollection GetExpectedFinishTimeAndNotification(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			// Returned empty when no row matches.
			VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);

				// The version in processIdentity is not used. The subquery picks the highest
				// VERSION stored for the process id, and both @ProcessId placeholders share the
				// one bound parameter.
				string strDBCommand =
				@"SELECT FINISH_TIME_VARID,
					EMAIL_SUBJECT_VAR_ID,
					EMAIL_CONTENT_VAR_ID,
					EMAIL_URL_VAR_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId
					AND VERSION=
					(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessId)";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);

				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// Each row can add up to four associations, one for each non-blank column, in
					// column order.
					while (databaseReader.Read())
					{
						// A column that is empty or only spaces is skipped, and Convert.ToString
						// turns null or DBNull into an empty string, so missing ids are skipped
						// too. The trim is used only for this test; the stored name keeps any
						// surrounding spaces.
						if (!String.IsNullOrEmpty(Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim()))
						{
							// Each usage gets its own call to InitializeVariableAssociation with
							// the process identity.
							VariableAssociation variableAssociationFinishTime = InitializeVariableAssociation(processIdentity);
							variableAssociationFinishTime.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture); ;
							// Id is given the same text as Name, which is the raw column value.
							variableAssociationFinishTime.Identity.Id = variableAssociationFinishTime.Identity.Name;
							// Example: if FINISH_TIME_VARID and EMAIL_URL_VAR_ID hold ids and both
							// email columns are blank, the result holds two entries, FinishTime
							// then EmailUrl.
							variableAssociationFinishTime.Usage = Usage.FinishTime;
							variableAssociationCollection.Add(variableAssociationFinishTime);
						}
						if (!String.IsNullOrEmpty(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim()))
						{
							VariableAssociation variableAssociationEmailSubject = InitializeVariableAssociation(processIdentity);
							variableAssociationEmailSubject.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture); ;
							variableAssociationEmailSubject.Identity.Id = variableAssociationEmailSubject.Identity.Name;
							variableAssociationEmailSubject.Usage = Usage.EmailSubject;
							variableAssociationCollection.Add(variableAssociationEmailSubject);
						}
						if (!String.IsNullOrEmpty(Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim()))
						{
							VariableAssociation variableAssociationEmailContent = InitializeVariableAssociation(processIdentity);
							variableAssociationEmailContent.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture); ;
							variableAssociationEmailContent.Identity.Id = variableAssociationEmailContent.Identity.Name;
							variableAssociationEmailContent.Usage = Usage.EmailContent;
							variableAssociationCollection.Add(variableAssociationEmailContent);
						}
						if (!String.IsNullOrEmpty(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim()))
						{
							VariableAssociation variableAssociationEmailUrl = InitializeVariableAssociation(processIdentity);
							variableAssociationEmailUrl.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
							variableAssociationEmailUrl.Identity.Id = variableAssociationEmailUrl.Identity.Name;
							variableAssociationEmailUrl.Usage = Usage.EmailUrl;
							variableAssociationCollection.Add(variableAssociationEmailUrl);
						}
					}
				}
			}

			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
            }

			return variableAssociationCollection;
		}

		/// <summary>
		/// Get entities for a case.
		/// </summary>
		/// <param name="processSummary"></param>
		/// <returns></returns>
		public SPPEntityDefinitionCollection GetEntities(ProcessSummary processSummary)
		{
			ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

			SPPEntityDefinitionCollection sppentityDefinitionCollection = new SPPEntityDefinitionCollection();
			string strDBCommand = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);
				// When a case id is present, the case's entities are read at the case's latest
				// version rather than processSummary.Identity.Version. Without a case, or with an
				// empty case id, the process's own entities at the supplied version are read.
				string ownerId = processSummary.Identity.Id;
				if (null != processSummary.AssociatedCase)
				{
					if (!string.IsNullOrEmpty(processSummary.AssociatedCase.CaseId))
					{
						ownerId = processSummary.AssociatedCase.CaseId;
						// This query text does not reference @Version. The version comes from the
						// highest BUSINESS_PROCESS.VERSION whose PROCESS_ID equals the case id.
						strDBCommand =
                        @"SELECT ENTITY_ID,NAME ,DESCRIPTION FROM ENTITY WHERE OWNER_ID=@ProcessID AND VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";

					}
					else
					{
						strDBCommand =
                        @"SELECT ENTITY_ID,NAME ,DESCRIPTION FROM ENTITY WHERE OWNER_ID=@ProcessID AND VERSION=@Version";
					}

				}
				else
				{
					strDBCommand =
                    @"SELECT ENTITY_ID,NAME ,DESCRIPTION FROM ENTITY WHERE OWNER_ID=@ProcessID AND VERSION=@Version";

				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				// The same two parameters are bound in every branch, so @Version is present even
				// when the chosen text does not use it.
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						SPPEntityDefinition sppEntityDefinition = new SPPEntityDefinition();
						// DESCRIPTION may be NULL; in that case Description keeps whatever value
						// the new object starts with.
						if (!databaseReader.IsDBNull(2))
						{
							sppEntityDefinition.Description = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
						sppEntityDefinition.Identity = new SPPEntityDefinitionIdentity();
						// ENTITY_ID is binary and is converted to the model's string id. NAME is
						// read without a null check.
						sppEntityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						sppEntityDefinition.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						sppentityDefinitionCollection.Add(sppEntityDefinition);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}

			// Empty when the owner has no entities at the chosen version.
			return sppentityDefinitionCollection;
		}

		/// <summary>
		/// Get the category id for entities
		/// </summary>
		/// <param name="groupingCollection"></param>
		/// <returns></returns>
		public GroupingCollection GetCategoryIdAssociatedWithEntity(GroupingCollection groupingCollection)
		{
			// The input collection is filled in place and the same instance is returned, so
			// callers holding the input see the categories set.
			ArgumentValidator.ValidateForNotNull("groupingCollection", groupingCollection);
			try
			{
                string strDBCommand = string.Empty;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);
				foreach (Grouping grouping in groupingCollection)
				{
					// One query runs per grouping, using the grouping's identity id as the
					// ENTITY_ID, so n groupings cost n round trips.
					strDBCommand =
					@"SELECT CATEGORY_ID FROM ENTITY WHERE ENTITY_ID = @EntityId";

					DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
					databaseAccessor.AddInParameter(databaseCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(grouping.Identity.Id));

					using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
					{
						// If several rows match, each one overwrites Category and the last row
						// read wins. If none match, Category is left as it was.
						while (databaseReader.Read())
						{
							CategoryIdentity categoryIdentity = new CategoryIdentity();
							// A NULL CATEGORY_ID is replaced with a fixed fallback id, so the id
							// is not left unset.
							if (!databaseReader.IsDBNull(0))
							{
								categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
							}
							else
							{
								//Wf Default Category
								categoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
							}
							// A new CategoryIdentity carrying only the id replaces any earlier
							// one; its name and description are not filled.
							grouping.Category = categoryIdentity;
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}

			return groupingCollection;
		}


        /// <summary>
        /// Update work queue definition.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="workQueueDefinitionIdentity"></param>
        /// <param name="workQueueExist"></param>
		public void UpdateBusinessProcessWorkQueueDefinition(ProcessIdentity processIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, short workQueueExist)
		{
			// The process identity and its id are required, and the definition identity must be
			// non-null even in the branch that does not read it.
			ArgumentValidator.ValidateForNotNull(@"processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);
				string strDBCommand = @"UPDATE BUSINESS_PROCESS SET DEFINITION_ID = @DefinitionId WHERE PROCESS_ID =  @ProcessId AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// Only the value 1 attaches the definition. Any other value, such as 0 or 2,
				// writes NULL to DEFINITION_ID and so detaches it.
				if (workQueueExist == 1)
				{
					// The definition id is bound as bytes, the same binary form used for process
					// ids.
					databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
				}
				else
				{
					// DBNull.Value makes the column SQL NULL, and the definition identity's Id is
					// ignored in this branch.
					databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, DBNull.Value);
				}
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
				// The affected row count is not checked, so an unknown process/version updates
				// nothing and raises no error.
				databaseAccessor.ExecuteNonQuery(databaseCommand);
			}
			catch (DbException dbException)
			{
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}
		}


        /// <summary>
        /// Get Work Queue Definition that is attached to a process model.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
		public WorkQueueDefinition GetWorkQueueDefinitionAssociatedWithMap(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

			// Stays null when the process row is missing or has no DEFINITION_ID. Null is then
			// returned without running the detail query.
			WorkQueueDefinition workQueueDefinition = null;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.MainInstance);

				string strDBCommand = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// A missing row and a NULL DEFINITION_ID are treated the same way.
					if (databaseReader.Read() && !(databaseReader.IsDBNull(0)))
					{
						// This object holds only the id and gates the second phase; it is replaced
						// when the detail query returns rows.
						workQueueDefinition = new WorkQueueDefinition();
						workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
					}

				}

				if (workQueueDefinition != null && !string.IsNullOrEmpty(workQueueDefinition.Id))
				{
					//Fetch entries from WorkQueueDefinition and WorkQueueDefinitionField tables
					strDBCommand = @"SELECT WQDEFN.DEFINITION_ID,WQDEFN.META_DATA,WQDEFN.CATEGORY_ID,CAT.NAME ,CAT.DESCRIPTION, WQDEFN.DEFINITION_NAME, WQDEFN.CHANGE_DATE, WQFIELD.FIELD_POSITION,WQFIELD.FIELD_NAME, WQFIELD.FIELD_DISPLAY_NAME, WQFIELD.FIELD_TYPE, WQFIELD.FIELD_DEFAULT_VALUE ,FIELD_SCOPE FROM WORK_QUEUE_DEFINITION WQDEFN
                        LEFT OUTER JOIN WORK_QUEUE_DEFINITION_FIELD WQFIELD ON  WQFIELD.DEFINITION_ID = WQDEFN.DEFINITION_ID
                        LEFT OUTER JOIN CATEGORY CAT ON WQDEFN.CATEGORY_ID = CAT.CATEGORY_ID
						  WHERE  WQDEFN.DEFINITION_ID = @WQDefinitionId";
					// The LEFT OUTER JOINs return one row per field, or a single row with NULL
					// field columns when the definition has no fields. A missing category leaves
					// the category columns NULL.
					databaseCommand = databaseAccessor.GetSqlStringCommand(strDBCommand);
					databaseAccessor.AddInParameter(databaseCommand, "@WQDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
					using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
					{
						// Header columns repeat on every joined row, so they are taken from the
						// first row only.
						Boolean firstRecord = true;
						while (databaseReader.Read())
						{
							if (firstRecord)
							{
								// The first-phase object is replaced here. If the detail query
								// returns no rows, the id-only object from the first phase
								// survives and is returned.
								workQueueDefinition = new WorkQueueDefinition();
								workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
								workQueueDefinition.Metadata = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
								workQueueDefinition.CategoryIdentity = new CategoryIdentity();
								workQueueDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
								workQueueDefinition.CategoryIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                                workQueueDefinition.CategoryIdentity.Description = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
								workQueueDefinition.Name = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
								// CHANGE_DATE is converted to a DateTime with invariant culture.
								workQueueDefinition.LastModifiedOn = Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
								workQueueDefinition.Fields = new WorkQueueDefinitionFieldCollection();
								firstRecord = false;
							}

							// A NULL FIELD_NAME marks the outer join's no-field row. Example: a
							// definition with two fields gives two rows and two entries, and one
							// with no fields gives one row and an empty Fields collection.
							if (!(databaseReader.IsDBNull(8)))
							{
								WorkQueueDefinitionField _wqField = new WorkQueueDefinitionField();
								_wqField.Position = Convert.ToInt16(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
								_wqField.Name = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
								_wqField.DisplayName = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
								// FIELD_TYPE is read as a small integer and cast to VariableType.
								_wqField.FieldType = (VariableType)Convert.ToInt16(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
								_wqField.DefaultValue = Convert.ToString(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
								// Scope is kept as the raw Int16 from FIELD_SCOPE.
								_wqField.Scope = Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
								workQueueDefinition.Fields.Add(_wqField);
							}
						}
					}
                    // Access tokens are fetched through a repository created by RepositoryFactory
                    // after the reader is closed. They are attached even when the detail query
                    // returned no rows.
                    ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                    workQueueDefinition.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(workQueueDefinition.Id, 0d);
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_DB_UNEXPECTED_STARTING_WITH_SEVERITY_AND_LAYER, dbException);
			}
			// Returns null, an id-only object, or a definition loaded with its fields and tokens.
			return workQueueDefinition;
		}
	}
}
