/*
 * Stores and reads work queue definitions in SQL Server. Each definition is a header row in
 * WORK_QUEUE_DEFINITION plus one row per field in WORK_QUEUE_DEFINITION_FIELD. Per-job values go
 * to LIVE_WORK_QUEUE_DEFINITION, whose FIELDnVALUE columns are addressed by field position, and
 * finished-job values are read from FINISHED_JOB_META_DATA on the archive connection. Most methods
 * open their own DatabaseAccessor, bind parameters and turn a DbException into a system or user
 * exception. Adding writes the header, then the fields, access tokens and localisation; updating
 * rewrites the header and replaces fields and tokens; deleting first checks use by processes and
 * live jobs.
 */
#pragma warning disable 1591

namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using System.Data;
	using System.Data.Common;
	using System.Globalization;
	using DalsaTix.Common.Database;
	using DalsaTix.Core;
	using System.Text;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Categories;
	using Agility.Common.Validation;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.SpaPackages;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Jobs;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Model.WorkQueueDefinitions;
	using DalsaTix.Core.Model.Package;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Repository.SqlCommon.SqlGenerators;
	#region WorkQueueDefinitionCommonRepository
	/// <summary>
	/// Provides the methods to read and save <see cref="WorkQueueDefinition"/> to the Agility database.
	/// </summary>
	public class WorkQueueDefinitionCommonRepository : BaseRepository, IWorkQueueDefinitionRepository
	{

        #region AddWorkQueueDefinition

        /// <summary>
        /// Adds a WorkQueueDefinition to the Agility system.
        /// </summary>
        /// <param name="workQueueDefinition">
        /// A <see cref="WorkQueueDefinition"/> defining the Full <b>Name</b> and zero or more
        /// <see cref="WorkQueueDefinitionField"/> instances in the <b>Fields</b> collection property.
        /// The <see cref="WorkQueueDefinitionCollection"/> also defines the <b>CategoryId</b>
        /// in which the category should be added.
        /// </param>
        /// <param name="isImport">whether the work queue definition is added as a part of import package or not</param>
        /// <param name="overwrite">whether the work queue definition is overwritten or not</param>
        /// <returns>ProcessImportItemValidationData based on Validations done while processing the WQ</returns>
        /// <exception cref="InvalidOperationException">
        /// In the case where the arguments are incomplete or in conflict
        /// </exception>
        /// <exception cref="AgilityApplicationException">
        /// In the case where the work queue category already exists.
        /// </exception>
		public ProcessImportItemValidationData AddWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool isImport, bool overwrite, ref RollbackLog rollbackLog)
		{
			// Returned unchanged when the insert succeeds. It is replaced only by the result of
			// ProcessWorkQueueDefinitionOnError, when an import insert fails with a DbException
			// that the overwrite path resolves or skips.
			ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
			ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
			// The category identity and its Id are checked only for null. Whether the Id names a
			// real category is settled later by CheckCategoryIdExists, which may replace it.
			ArgumentValidator.ValidateForNotNull("categoryId", workQueueDefinition.CategoryIdentity);
			ArgumentValidator.ValidateForNotNull("categoryId", workQueueDefinition.CategoryIdentity.Id);
			// Read once before any write. Rollback entries are recorded only when this setting is
			// true and the caller passed a non-null log; AddWorkQueueDefinitions always passes
			// null.
			bool allowRollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
			DatabaseAccessor databaseAccessor = null;
			try
			{
				workQueueDefinition.Identity.AutomaticallyPopulate = false;
				// Name and field rules are checked before the id is generated or anything is
				// written, so an invalid definition throws a user exception and leaves no rows
				// behind.
				this.CheckIfWorkQueueDefinitionValid(workQueueDefinition);
				// A blank or whitespace-only id is replaced with a generated GUID string. The
				// caller's object keeps it, so after the call the caller can read the id that was
				// written as DEFINITION_ID.
				if (string.IsNullOrWhiteSpace(workQueueDefinition.Id))
				{
					workQueueDefinition.Id = BinaryConverter.GenerateGuid();
				}
				// When the category repository reports the category missing, the definition is
				// moved to a fixed fallback category. The caller's CategoryIdentity is changed in
				// place, so it may differ after the call from what was passed in.
				// UpdateWorkQueueDefinition applies the same fallback.
				if (!RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(workQueueDefinition.CategoryIdentity.Id))
				{
					workQueueDefinition.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
				}
				// Used only for the header insert; the field rows are written by
				// AddWorkqueueDefinitionFields through an accessor of its own.
				databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Inserts the header and then the fields. A DEFINITION_ID that already exists
				// surfaces here as a DbException, and the catch below decides between overwrite,
				// skip and error.
				InternalAddWorkQueueDefinition(databaseAccessor, workQueueDefinition, isImport);
				// Passing false adds the definition's ResourceAccessTokens without deleting any
				// first. UpdateWorkQueueDefinition passes true, so there the existing tokens are
				// removed and rewritten.
				AddAccessTokens(workQueueDefinition, false);
                
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
				// The localisation strings are stored as base-language data owned by the
				// definition's identity id, and only then copied to the supporting languages under
				// the language key "base". DeleteWorkQueueDefinition removes these rows by the
				// same owner id.
				LocalisedStringCollection localisationStrings = workQueueDefinition.GetLocalisationStrings();
				serverRepository.AddBaseLanguageLocalisationData(workQueueDefinition.Identity.Id, 0, localisationStrings);
				serverRepository.UpdateLocalisationStringsForSupportingLanguages(new LocalisationIdentity() { Id = workQueueDefinition.Identity.Id, Language = "base" }, localisationStrings);

                // The new definition is logged only after the header, fields, tokens and
                // localisation writes have all returned, so an exception at any step leaves no
                // NewItems entry.
                if (allowRollback && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueWorkType(workQueueDefinition.Identity);
                }
			}
			catch (DbException ex)
			{
				// An import tries to resolve a clash with an existing definition; a non-import add
				// only translates the error into a user or system exception.
				if (isImport)
				{
                    // An empty holder that UpdateWorkQueueDefinition fills with the pre-update
                    // header and fields when the overwrite path runs. Its Identity.Id is set only
                    // on that path, so a non-empty id below means an existing definition was
                    // replaced.
                    WorkQueueDefinition currentWorkQueueDefinition = new WorkQueueDefinition();
					// A primary key clash with overwrite true updates the existing row. With
					// overwrite false nothing is written and an empty result comes back. A unique
					// constraint clash becomes a user exception, and any other error is rethrown.
					validationData = ProcessWorkQueueDefinitionOnError(workQueueDefinition, ex, overwrite, currentWorkQueueDefinition);
                    // The replaced definition is logged as modified, not new, because its row
                    // existed before this import; the holder carries its previous header and
                    // fields.
                    if (allowRollback && rollbackLog != null && !string.IsNullOrEmpty(currentWorkQueueDefinition.Identity.Id))
                    {
                        rollbackLog.InitializeModifiedItems();
                        rollbackLog.ModifiedItems.AddUniqueWorkType(currentWorkQueueDefinition);
                    }
				}
				else
				{
					// Outside an import, a unique constraint clash is reported as a user error and
					// any other database failure becomes a system error.
					if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintViolation, ex);
					}
					else
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
					}
				}
			}

			return validationData;
		}
		#endregion

		#region AddWorkQueueDefinitions

		/// <summary>
		/// Adds a WorkQueueDefinition collection to the Agility system.
		/// </summary>
		/// <param name="workQueueDefinitions">
		/// A <see cref="WorkQueueDefinitionCollection"/> defining the Full <b>Name</b> and zero or more
		/// <see cref="WorkQueueDefinitionField"/> instances in the <b>Fields</b> collection property.
		/// The <see cref="WorkQueueDefinitionCollection"/> also defines the <b>CategoryId</b>
		/// in which the category should be added.
		/// </param>
		/// <param name="overwrite">whether the work queue definitions are overwritten or not</param>
		/// <exception cref="InvalidOperationException">
		/// In the case where the arguments are incomplete or in conflict
		/// </exception>
		/// <exception cref="AgilityApplicationException">
		/// In the case where the work queue category already exists.
		/// </exception>
		public void AddWorkQueueDefinitions(WorkQueueDefinitionCollection workQueueDefinitions, bool overwrite)
		{
			ArgumentValidator.ValidateForNotNull("workQueueDefinitions", workQueueDefinitions);
			ArgumentValidator.ValidateForNotNull("overwrite", overwrite);

			// Each item is added as an import, so an existing id is updated when overwrite is true
			// and skipped otherwise. Items are handled in order, and the first exception stops the
			// loop with earlier items already written. The per-item validation data is not
			// collected.
			foreach (WorkQueueDefinition item in workQueueDefinitions)
			{
				try
				{
                    // A null log means no rollback entries are recorded for batch adds, whatever
                    // AllowSolutionRollback says.
                    RollbackLog rollbackLog = null;
					AddWorkQueueDefinition(item, true, overwrite, ref rollbackLog);
				}
				catch (DbException ex)
				{
					// Only a DbException that escapes AddWorkQueueDefinition, such as one rethrown
					// unchanged by ProcessWorkQueueDefinitionOnError, is wrapped here. User and
					// system exceptions created further down pass through untouched.
					throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
				}
			}
		}

		#endregion

		#region AddWorkQueueDefinitionVariablesToJob

		/// <summary>
		/// Add the associated work queue's variable details to the job;Copy the WorkQueueDefinitionId (from Process to Job).
		/// </summary>
		/// <param name="jobIdentity">Identity of the <see cref="Job"/></param>
		/// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity" /></param>
		/// <param name="variableCollection"><see cref="VariableCollection" /></param>
		/// <param name="updateJobIdentity"><see cref="Job" /></param>
		/// <param name="jobUpgradeMode">Indicates whether the work queue details to be saved in job upgrade mode</param>
		public void AddWorkQueueDefinitionVariablesToJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, VariableCollection variableCollection, JobIdentity updateJobIdentity, bool jobUpgradeMode)
		{
			// The four arguments must be non-null; the ids inside them are not checked for empty
			// here.
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
			ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);

			try
			{
				// One accessor serves both the upgrade-mode delete and the insert, but they run as
				// two separate commands.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// Upgrade mode first removes every live row of the job, so the insert below
				// replaces the job's values instead of adding a second row. The delete runs even
				// when the definition id is empty, and then the job is left with no live row.
				if (jobUpgradeMode)
				{
					//Delete the work queue data from the job in upgrade mode
					string query = "DELETE FROM LIVE_WORK_QUEUE_DEFINITION WHERE JOBID = @JobId";
					DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(command, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
					databaseAccessor.ExecuteNonQuery(command);
				}

				WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = null;

				// With no definition id nothing is inserted, and the job gets no work queue
				// values.
				if (!string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
				{
					workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
					// JobProcessor works out the field values from the variables and the update
					// job. The empty collection created above is passed in, and the returned
					// collection is what gets written.
					workQueueDefinitionFieldCollection = new JobProcessor().GetWorkQueueDefinitionSummaryDetails(jobIdentity, workQueueDefinitionIdentity, workQueueDefinitionFieldCollection, variableCollection, updateJobIdentity);

					WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
					// Column and parameter lists are generated for all 30 field slots and appended
					// straight after DEFINITION_NAME and @WorkqueueDefName, so each generated list
					// has to begin with its own separator. The loop below binds @Field1Value,
					// @Field2Value and so on, and these names must match the generated ones.
					string definitionFieldNames = workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(30);
					string definitionFieldParameters = workQueueDefinitionSqlGenerator.GetCommaSeparatedFieldParameterNames(30);
					string insertQuery = "INSERT INTO LIVE_WORK_QUEUE_DEFINITION (JOBID, DEFINITION_ID,UPDATE_ID,DEFINITION_NAME" + definitionFieldNames + ") " +
													 "VALUES(@JobId, @WorkqueueDefId, @UpdateId,@WorkqueueDefName" + definitionFieldParameters + ")";

					DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(insertQuery);
					databaseAccessor.AddInParameter(insertCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
					databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
					databaseAccessor.AddInParameter(insertCommand, "@UpdateId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
					databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefName", DbType.String, workQueueDefinitionIdentity.Name);

					// Parameter numbers follow the order of the collection returned by
					// JobProcessor, not each field's Position: the third field enumerated is bound
					// to @Field3Value.
					int fieldCounter = 1;
					foreach (WorkQueueDefinitionField item in workQueueDefinitionFieldCollection)
					{
						// Upgrade mode keeps a null value as a null string, while the normal path
						// turns null into an empty string through Convert.ToString. That
						// difference decides below whether an empty Text field is stored as an
						// empty string or as NULL.
						string value = null;
						if (jobUpgradeMode)
						{
							if (item.Value != null)
							{
								value = Convert.ToString(item.Value, CultureInfo.InvariantCulture);
							}
						}
						else
						{
							value = Convert.ToString(item.Value, CultureInfo.InvariantCulture);
						}
						// Number values pass through Convert.ToInt16. A fractional number is
						// rounded to the nearest even integer (12.5 gives 12, 12.7 gives 13), null
						// becomes 0, and a value beyond the Int16 range throws OverflowException.
						// The result is written as invariant text, so a null Number is stored as
						// "0" in either mode.
						if (item.FieldType == VariableType.Number) // We want to convert decimal into integer to make sure there is no decimal
						{
							value = Convert.ToInt16(item.Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
						}
						else if (item.FieldType == VariableType.DateTime || item.FieldType == VariableType.SqlDateTime)
						{
							if (!string.IsNullOrEmpty(Convert.ToString(value, CultureInfo.InvariantCulture)))
							{
								value = VariableConverter.ConvertToUniversalTime(item.Value, VariableDateFormat.DateTime).ToString();
							}
						}

						// Non-empty text is stored as is. An empty string on a Text or TextArea
						// field is stored as an empty string, and anything else empty or null is
						// stored as NULL. For example, a Text field with value null is NULL in
						// upgrade mode but an empty string otherwise, and an empty DateTime is
						// always NULL.
						if (!string.IsNullOrEmpty(value))
						{
							databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, value);
						}
						else
						{
							if ((item.FieldType == VariableType.Text || item.FieldType == VariableType.TextArea) && value != null && value.Length == 0)
							{
								databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, string.Empty);
							}
							else
							{
								databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, DBNull.Value);
							}
						}
						fieldCounter++;
					}

					// A single insert writes the whole row: job id, definition id, update job id,
					// definition name and field values.
					databaseAccessor.ExecuteNonQuery(insertCommand);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion
        #region AddMetadataToJob

        /// <summary>
        /// Adds the WorkQueueDefinition details to the job.
        /// </summary>
        /// <param name="jobIdentity">Identity of the <see cref="Job"/></param>
        /// <param name="workQueueDefinitionSummary"><see cref="WorkQueueDefinitionSummary" /></param>
        /// <param name="metadataCollection"><see cref="WorkQueueMetadataCollection" /></param>
        public void AddMetadataToJob(JobIdentity jobIdentity, WorkQueueDefinitionSummary workQueueDefinitionSummary, WorkQueueMetadataCollection metadataCollection)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("WorkQueueMetadataCollection", metadataCollection);
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionSummary", workQueueDefinitionSummary);
            // The summary's Identity and UpdateId are used below without checks of their own.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
                // Unlike AddWorkQueueDefinitionVariablesToJob, the column list is sized to the
                // metadata count. Three metadata items give three field columns, bound to
                // @Field1Value to @Field3Value in collection order.
                string definitionFieldNames = workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(metadataCollection.Count);
                string definitionFieldParameters = workQueueDefinitionSqlGenerator.GetCommaSeparatedFieldParameterNames(metadataCollection.Count);
                string insertQuery = "INSERT INTO LIVE_WORK_QUEUE_DEFINITION (JOBID, DEFINITION_ID,UPDATE_ID,DEFINITION_NAME" + definitionFieldNames + ") " +
                                                 "VALUES(@JobId, @WorkqueueDefId, @UpdateId,@WorkqueueDefName" + definitionFieldParameters + ")";

                DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(insertQuery);
                databaseAccessor.AddInParameter(insertCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionSummary.Identity.Id));
                databaseAccessor.AddInParameter(insertCommand, "@UpdateId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionSummary.UpdateId));
                databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefName", DbType.String, workQueueDefinitionSummary.Name);

                int fieldCounter = 1;
                foreach (WorkQueueMetadata item in metadataCollection)
                {
                    // ToString is called on the value directly, so every metadata item must carry
                    // a non-null Value. An item whose text is empty is stored as NULL; a non-empty
                    // one is bound as the original object rather than its text.
                    if (!string.IsNullOrEmpty(item.Value.ToString()))
                    {
                        databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, item.Value);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, DBNull.Value);
                    }
                    fieldCounter++;
                }

                databaseAccessor.ExecuteNonQuery(insertCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
        }

        #endregion
        #region AddFinishedMetadataCollectionToLiveJob

        /// <summary>
        /// Copy the WorkQueueMetadataCollection from archive process to live process
        /// </summary>
        /// <param name="jobIdentity"><see cref="Job"/></param>
        /// <param name="workQueueDefinitionSummaryCollection"><see cref="WorkQueueDefinitionSummaryCollection"/></param>
        public void AddFinishedMetadataCollectionToLiveJob(JobIdentity jobIdentity, WorkQueueDefinitionSummaryCollection workQueueDefinitionSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionSummaryCollection", workQueueDefinitionSummaryCollection);

            // Each summary becomes its own live row through AddFinishedMetadataToLiveJob, so a job
            // can end up with several rows. The first failure stops the loop, and rows already
            // inserted stay.
            foreach (WorkQueueDefinitionSummary item in workQueueDefinitionSummaryCollection)
            {
                this.AddFinishedMetadataToLiveJob(jobIdentity, item);
            }
        }

        #endregion

        #region AddFinishedMetadataToLiveJob

        /// <summary>
        /// Add the archive metadata to the Live job
        /// </summary>
        /// <param name="jobIdentity">Identity of the <see cref="Job"/></param>
        /// <param name="workQueueDefinitionSummary"><see cref="WorkQueueDefinitionSummary" /></param>
        public void AddFinishedMetadataToLiveJob(JobIdentity jobIdentity, WorkQueueDefinitionSummary workQueueDefinitionSummary)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionSummary", workQueueDefinitionSummary);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
                // The number of field columns follows the summary's own field count, matching the
                // order in which GetFinishedJobMetadata filled the Fields collection from the
                // archive.
                string definitionFieldNames = workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(workQueueDefinitionSummary.Fields.Count);
                string definitionFieldParameters = workQueueDefinitionSqlGenerator.GetCommaSeparatedFieldParameterNames(workQueueDefinitionSummary.Fields.Count);
                string insertQuery = "INSERT INTO LIVE_WORK_QUEUE_DEFINITION (JOBID, DEFINITION_ID,UPDATE_ID,DEFINITION_NAME" + definitionFieldNames + ") " +
                                                 "VALUES(@JobId, @WorkqueueDefId, @UpdateId,@WorkqueueDefName" + definitionFieldParameters + ")";

                DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(insertQuery);
                databaseAccessor.AddInParameter(insertCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionSummary.Identity.Id));
                databaseAccessor.AddInParameter(insertCommand, "@UpdateId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionSummary.UpdateId));
                databaseAccessor.AddInParameter(insertCommand, "@WorkqueueDefName", DbType.String, workQueueDefinitionSummary.Name);

                int fieldCounter = 1;
                foreach (WorkQueueDefinitionField item in workQueueDefinitionSummary.Fields)
                {
                    // There are three cases, whatever the field type. Non-empty text is bound as
                    // the original value, a non-null value whose text is empty is stored as an
                    // empty string, and null is stored as NULL. GetFinishedJobMetadata reads NULL
                    // columns as null, so NULL and empty values stay distinct when copied back to
                    // the live table.
                    if (!string.IsNullOrEmpty(Convert.ToString(item.Value, CultureInfo.InvariantCulture)))
                    {
                        databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, item.Value);
                    }
                    else
                    {
                        if (item.Value != null)
                        {
                            databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, string.Empty);
                        }
                        else
                        {
                            databaseAccessor.AddInParameter(insertCommand, "@Field" + fieldCounter.ToString() + "Value", DbType.String, DBNull.Value);
                        }
                    }
                    fieldCounter++;
                }

                databaseAccessor.ExecuteNonQuery(insertCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
        }

        #endregion

        #region AddWorkqueueDefinitionFields

        /// <summary>
        /// Inserts one WORK_QUEUE_DEFINITION_FIELD row per field, each as its own command on one
        /// accessor. Any exception in the loop, not only a DbException, is rethrown as
        /// DBNonSpecificError, and fields inserted before the failure remain.
        /// </summary>
        private void AddWorkqueueDefinitionFields(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkQueueDefinitionFieldCollection workqueueDefinitionFields)
		{
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateForNotNull("workqueueDefinitionFields", workqueueDefinitionFields);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				foreach (WorkQueueDefinitionField item in workqueueDefinitionFields)
				{

					string insertQuery = @"INSERT INTO WORK_QUEUE_DEFINITION_FIELD
									(DEFINITION_ID,FIELD_POSITION, FIELD_NAME, FIELD_DISPLAY_NAME, FIELD_TYPE, FIELD_DEFAULT_VALUE, FIELD_SCOPE)
									VALUES
									(@DefinitionId, @FieldPos, @FldName, @FldDisplayName, @FieldType, @FieldValue, @FieldScope)";
					DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(insertQuery);
					databaseAccessor.AddInParameter(insertCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
					// Position is stored as Int16 and read back with Convert.ToInt16. The
					// live-table updates use it as the column number, so a field at position 4 has
					// its live values in FIELD4VALUE.
					databaseAccessor.AddInParameter(insertCommand, "@FieldPos", DbType.Int16, item.Position);
					databaseAccessor.AddInParameter(insertCommand, "@FldName", DbType.String, item.Name);
					databaseAccessor.AddInParameter(insertCommand, "@FldDisplayName", DbType.String, item.DisplayName);
					// The VariableType is stored as its numeric value; readers turn it back into
					// the enum by casting the column read with Convert.ToInt32.
					databaseAccessor.AddInParameter(insertCommand, "@FieldType", DbType.Int16, item.FieldType);
					// A Text or SqlDateTime field with an empty default is stored as NULL. A
					// DateTime or SqlDateTime field with a default is stored as the universal-time
					// text of that date in DateOnly format, and a DateTime field with an empty
					// default keeps the empty value as given. Every other type, TextArea included,
					// is stored as given.
					if ((item.FieldType == VariableType.SqlDateTime || item.FieldType == VariableType.Text) && string.IsNullOrEmpty(Convert.ToString(item.DefaultValue, CultureInfo.InvariantCulture)))
					{
						databaseAccessor.AddInParameter(insertCommand, "@FieldValue", DbType.String, DBNull.Value);
					}
					else if (item.FieldType == VariableType.SqlDateTime || item.FieldType == VariableType.DateTime)
					{
						// Only DateTime can arrive here with an empty default, because an empty
						// SqlDateTime default was already sent to NULL above.
						if (!string.IsNullOrEmpty(Convert.ToString(item.DefaultValue, CultureInfo.InvariantCulture)))
						{
							databaseAccessor.AddInParameter(insertCommand, "@FieldValue", DbType.String, VariableConverter.ConvertToUniversalTime(item.DefaultValue, VariableDateFormat.DateOnly).ToString());
						}
						else
						{
							databaseAccessor.AddInParameter(insertCommand, "@FieldValue", DbType.String, item.DefaultValue);
						}
					}
					else
					{
						databaseAccessor.AddInParameter(insertCommand, "@FieldValue", DbType.String, item.DefaultValue);
					}
					// Scope is stored as Int16. The live-table updates key scope 0 values by
					// UPDATE_ID, shared by every row with that id, and scope 1 values by JOBID.
					databaseAccessor.AddInParameter(insertCommand, "@FieldScope", DbType.Int16, item.Scope);
					databaseAccessor.ExecuteNonQuery(insertCommand);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}
		#endregion

		#region InternalAddWorkQueueDefinition

		/// <summary>
		/// Writes the header row through the caller's accessor and then the field rows. The fields
		/// are inserted only after the header insert has succeeded, so a duplicate header fails
		/// before any field row of the existing definition is touched.
		/// </summary>
		private void InternalAddWorkQueueDefinition(DatabaseAccessor databaseAccessor, WorkQueueDefinition workQueueDefinition, bool isImport)
		{
			string query = @"INSERT INTO WORK_QUEUE_DEFINITION (DEFINITION_ID,CATEGORY_ID,DEFINITION_NAME,CHANGE_DATE,META_DATA) 
						VALUES (@DefinitionId, @CategoryId, @Name, @ChangeDate, @MetaData)";

			DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
			databaseAccessor.AddInParameter(command, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
			databaseAccessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.CategoryIdentity.Id));
			databaseAccessor.AddInParameter(command, "@Name", DbType.String, workQueueDefinition.Identity.Name);
			// An import keeps the timestamp carried by the package when it has one; otherwise the
			// server's local time is written. UpdateWorkQueueDefinition later compares this
			// CHANGE_DATE, to the second, when overwrite is false.
			if (isImport && workQueueDefinition.LastModifiedOn != default(DateTime))
			{
				databaseAccessor.AddInParameter(command, "@ChangeDate", DbType.DateTime, workQueueDefinition.LastModifiedOn);
			}
			else
			{
				databaseAccessor.AddInParameter(command, "@ChangeDate", DbType.DateTime, DateTime.Now);
			}
			databaseAccessor.AddInParameter(command, "@MetaData", DbType.String, workQueueDefinition.Metadata);
			databaseAccessor.ExecuteNonQuery(command);

			this.AddWorkqueueDefinitionFields(workQueueDefinition.Identity, workQueueDefinition.Fields);
            
		}

		/// <summary>
		/// Decides what an import does after its insert failed. A primary key clash is resolved by
		/// overwriting or skipping, a unique constraint clash becomes a user exception, and any
		/// other error is rethrown for the caller to wrap.
		/// </summary>
		private ProcessImportItemValidationData ProcessWorkQueueDefinitionOnError
			(WorkQueueDefinition workQueueDefinition, DbException ex, bool overwrite, WorkQueueDefinition currentWorkQueueDefinition)
		{
			ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();
			if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
			{
				if (overwrite)
				{
					// Overwrite is passed as true so the change-date comparison is left out, and
					// isImport keeps the imported timestamp. Rollback data is requested, so
					// currentWorkQueueDefinition receives the previous header and fields through
					// OUTPUT clauses.
					this.UpdateWorkQueueDefinition(workQueueDefinition, overwrite, true, currentWorkQueueDefinition, true);
					return processImportItemValidationData;
				}
			}
			else
			{
				if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintViolation, ex);
				}
                
				throw ex;
			}

			// Reached only for a primary key clash with overwrite false. The import of this item
			// is skipped with nothing written, and an empty result is returned.
			return processImportItemValidationData;
		}
        /// <summary>
        /// Add access tokens for a WQD.
        /// </summary>
        /// <param name="workQueueDefinition">
        /// A <see cref="WorkQueueDefinition"/> defining the <b>ResourceAccessTokens</b> collection.
        /// </param>
        /// <param name="removeExistingTokens">whether the delete and rewrite access token</param>
        private void AddAccessTokens(WorkQueueDefinition workQueueDefinition, bool removeExistingTokens)
        {
            ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
            // With removeExistingTokens, the definition's tokens are deleted before the new set is
            // written, which makes the call a full replacement; without it the tokens are only
            // added.
            if (removeExistingTokens)
            {
                securityRepository.DeleteResourceAccessTokens(workQueueDefinition.Identity.Id, 0, false);
            }
            securityRepository.AddResourceAccessTokens(workQueueDefinition.ResourceAccessTokens, workQueueDefinition.Identity.Id, 0);
        }

        #endregion

        #region DeleteWorkQueueDefinition

        /// <summary>
        /// Deletes the WorkQueueDefinition and its associated fields from the Agility system.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">
        /// A <see cref="WorkQueueDefinitionIdentity"/> that defines the id of the workQueue, which needs to be deleted.
        /// </param>
        /// <param name="ignoreAssociatedProcess">
        /// Deleting work queue will fail if that work queue is associated with any process, if flag is set to true, it will consider it
        /// to be unassociated from its associated process if it matches neither the process identity and is latest version.
        /// </param>
        /// <param name="associatedProcess"><see cref="ProcessIdentity" /></param>
        public void DeleteWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, bool ignoreAssociatedProcess, ProcessIdentity associatedProcess)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionidentity", workQueueDefinitionIdentity);

            try
            {
                // isDelete is true, so running jobs are checked as well as processes. The
                // associated process is looked at only when ignoreAssociatedProcess is true and at
                // least one process refers to the definition.
                if (this.IsWorkQueueDefinitionInUse(workQueueDefinitionIdentity.Id, true, ignoreAssociatedProcess, associatedProcess))
                {
                    // A user exception is not a DbException, so it leaves through the catch below
                    // unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CanNotDeleteWorkqueueDefinition);
                }

                // Tokens and field rows are deleted before the header, each with its own command,
                // so they are already gone when the header delete runs. The header delete's row
                // count alone decides between success and NonExistingWorkqueue.
                this.DeleteAccessTokens(workQueueDefinitionIdentity);
				this.DeleteWorkQueueDefinitionFields(workQueueDefinitionIdentity, false);

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string query = @"DELETE FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_ID = @DefinitionId";
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(command, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));

				// A positive count means the header existed. Only then are the localisation rows
				// owned by the definition id removed, which mirrors what AddWorkQueueDefinition
				// stored through the server repository.
				if (databaseAccessor.ExecuteNonQuery(command) > 0)
				{
					query = "Delete from UI_LOCALISATION WHERE OWNER_ID = @DefinitionId";
					command = databaseAccessor.GetSqlStringCommand(query);
					databaseAccessor.AddInParameter(command, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
					databaseAccessor.ExecuteNonQuery(command);
				}
				else
				{
					// The message uses the name of the identity as passed in, so the name is empty
					// when the caller supplied only an id.
					throw ExceptionHandler.CreateUserException(ErrorCode.NonExistingWorkqueue, null, workQueueDefinitionIdentity.Name);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion DeleteWorkQueueDefinition

		#region DeleteWorkQueueDefinitionFields

		/// <summary>
		/// Removes all field rows of a definition. With getRollbackLogData, the removed rows are
		/// returned through an OUTPUT clause in the column order that
		/// ExecuteWorkQueueDefinitionFieldsCollectionDataReaderForDelete reads; otherwise the
		/// returned collection is empty.
		/// </summary>
		private WorkQueueDefinitionFieldCollection DeleteWorkQueueDefinitionFields(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, bool getRollbackLogData)
		{
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionidentity", workQueueDefinitionIdentity);
			WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string query = "DELETE WORK_QUEUE_DEFINITION_FIELD ";
				if (getRollbackLogData)
				{
					// T-SQL requires OUTPUT between the DELETE target and the WHERE clause, which
					// is why the statement is assembled in three pieces rather than one literal.
					query += @" OUTPUT
                                DELETED.FIELD_NAME, DELETED.FIELD_DISPLAY_NAME,DELETED.FIELD_TYPE, DELETED.FIELD_DEFAULT_VALUE,
                                DELETED.FIELD_POSITION,DELETED.FIELD_SCOPE ";
				}
				query +=" WHERE DEFINITION_ID = @DefinitionId ";
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(command, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
				if (getRollbackLogData)
				{
					 // Executing through a reader runs the delete and reads back the deleted rows
					 // in the same round trip.
					 workQueueDefinitionFields = ExecuteWorkQueueDefinitionFieldsCollectionDataReaderForDelete(databaseAccessor, command);
				}
				else
				{
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException ex)
            {
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}

			return workQueueDefinitionFields;
		}

		/// <summary>
		/// Turns the OUTPUT rows of a field delete into field objects, using the same mapping as
		/// GetWorkQueueDefinitionFieldDetails, so rollback data has the same shape as a normal
		/// field read.
		/// </summary>
		private WorkQueueDefinitionFieldCollection ExecuteWorkQueueDefinitionFieldsCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
			using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (reader.Read())
				{
					WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
					// Convert.ToString yields an empty string for null or DBNull, so Trim never
					// sees null; a NULL name or display name becomes an empty string.
					workQueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
					workQueueDefinitionField.DisplayName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
					workQueueDefinitionField.FieldType = (VariableType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
					// A non-empty default of a date type goes through
					// VariableConverter.ConvertVariableValue before becoming text; other types are
					// only trimmed. A NULL default falls to the else branch, where
					// Convert.ToString gives an empty string, so NULL defaults read back as empty.
					if (reader.GetColumnValue(3) != null && !string.IsNullOrEmpty(reader.GetColumnValue(3).ToString()))
					{
						if (workQueueDefinitionField.FieldType == VariableType.DateTime || workQueueDefinitionField.FieldType == VariableType.SqlDateTime)
						{
							workQueueDefinitionField.DefaultValue = Convert.ToString(VariableConverter.ConvertVariableValue(reader.GetColumnValue(3), workQueueDefinitionField.FieldType,
													string.Empty, string.Empty, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
						}
						else
						{
							workQueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}
					}
					else
					{
						workQueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
					}
					workQueueDefinitionField.Position = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
					workQueueDefinitionField.Scope = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
					workQueueDefinitionFieldCollection.Add(workQueueDefinitionField);
				}
			}

			return workQueueDefinitionFieldCollection;
		}
		#endregion

		#region DeleteAccessTokens
		/// <summary>
		/// Deletes the definition's ACCESS_TOKEN rows with its own SQL rather than through the
		/// security repository. It has no try block, so a DbException here is wrapped by the
		/// calling DeleteWorkQueueDefinition.
		/// </summary>
		private void DeleteAccessTokens(WorkQueueDefinitionIdentity identity)
		{
			ArgumentValidator.ValidateForNotNull("identity", identity);
			DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
			string query = "DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @WorkQueueDefinitionId";
			DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
			databaseAccessor.AddInParameter(command, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
			databaseAccessor.ExecuteNonQuery(command);
		}
		#endregion DeleteAccessTokens

		#region GetJobWorkQueueDefinitionFields

		/// <summary>
		/// Get the all work queue details of a JOB
		/// </summary>
		/// <param name="jobIdentity">Identity of the job</param>
		/// <param name="fieldCount">Number of fields to be considered for summary details(maximum-30)</param>
		/// <param name="includeIsNullCheck">Should include the DBNull check, true - return null field value if db have null/empty</param>
		/// <returns></returns>
		public WorkQueueDefinitionSummaryCollection GetJobWorkQueueDefinitionFields(JobIdentity jobIdentity, int fieldCount, bool includeIsNullCheck)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			// fieldCount must be between 1 and 30 inclusive. 0 throws ArgumentGreaterThan0 and 31
			// throws ArgumentLessThan30, both as plain ArgumentExceptions before any database
			// work.
			if (fieldCount < 1) throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.ArgumentGreaterThan0));
			if (fieldCount > 30) throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.ArgumentLessThan30));
			try
			{
				WorkQueueDefinitionSummaryCollection workqueueDefinitionSummaryCollection = new WorkQueueDefinitionSummaryCollection();
				WorkQueueDefinitionSummary workQueueDefinitionSummary = null;
				WorkQueueDefinitionFieldCollection workqueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
				WorkQueueDefinitionField workqueueDefinitionField = null;

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
				// Column 0 is DEFINITION_NAME, column 1 is UPDATE_ID, and columns 2 to
				// fieldCount+1 are the field values. With fieldCount 3, reader columns 2, 3 and 4
				// hold the first three field slots.
				string queryString = "SELECT DEFINITION_NAME,UPDATE_ID" + workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(fieldCount) + " FROM LIVE_WORK_QUEUE_DEFINITION WHERE JOBID = @JobId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

				using (DatabaseReader redaer = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (redaer.Read())
					{
						workQueueDefinitionSummary = new WorkQueueDefinitionSummary();
						workqueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
						workQueueDefinitionSummary.Name = Convert.ToString(redaer.GetColumnValue(0), CultureInfo.InvariantCulture);
						// UPDATE_ID is cast straight to a byte array, so every live row read here
						// is expected to have it set.
						workQueueDefinitionSummary.UpdateId = BinaryConverter.ConvertByteToString((Byte[])redaer.GetColumnValue(1));
						for (int fieldCounter = 2; fieldCounter < fieldCount + 2; fieldCounter++)
						{
							workqueueDefinitionField = new WorkQueueDefinitionField();
							// With includeIsNullCheck, a NULL column gives a null Value. Without
							// it, Convert.ToString turns NULL into an empty string, so the caller
							// cannot tell a stored empty string from a NULL.
							if (redaer.IsDBNull(fieldCounter) && includeIsNullCheck)
							{
								workqueueDefinitionField.Value = null;
							}
							else
							{
								workqueueDefinitionField.Value = Convert.ToString(redaer.GetColumnValue(fieldCounter), CultureInfo.InvariantCulture);
							}
							// Only Value is set on each field. Its position is implied by its
							// index in the collection; name, type and scope are left unset.
							workqueueDefinitionFieldCollection.Add(workqueueDefinitionField);
						}
						workQueueDefinitionSummary.Fields = workqueueDefinitionFieldCollection;
						workqueueDefinitionSummaryCollection.Add(workQueueDefinitionSummary);
					}// end while
				}
				// Gives one summary per live row of the job, and a job with no row gives an empty
				// collection, not an exception. The summary's Identity is not filled here.
				return workqueueDefinitionSummaryCollection;
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion

		#region GetJobWorkQueueDefinition

		/// <summary>
		/// Get the WorkQueueDefinition associated with the JOB 
		/// </summary>
		/// <param name="jobIdentity"><see cref="Job"/></param>
		/// <returns><see cref="WorkQueueDefinitionIdentity"/></returns>
		public WorkQueueDefinitionIdentity GetJobWorkQueueDefinition(JobIdentity jobIdentity)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			WorkQueueDefinitionIdentity workQueueDefinitionIdentity = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = "SELECT WORK_QUEUE_DEFINITION_ID FROM JOB WHERE JOB_ID = @JobId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				
				using (DatabaseReader redaer = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// Null is returned both when the job row does not exist and when its
					// WORK_QUEUE_DEFINITION_ID is NULL; only the Id of the returned identity is
					// set.
					if (redaer.Read() && !redaer.IsDBNull(0))
					{
						workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
						workQueueDefinitionIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])redaer.GetColumnValue(0));						
					}
				}
				return workQueueDefinitionIdentity;
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}
		#endregion

		#region GetFinishedJobMetadata

		/// <summary>
		/// Retrieve Job data
		/// </summary>
		/// <param name="jobIdentity">Identity of the <see cref="Job"/></param>
		/// <param name="fieldCount">Number of fields to be considered for summary details(maximum-30)</param>
		/// <returns>WorkQueueDefinitionSummaryCollection</returns>
		public WorkQueueDefinitionSummaryCollection GetFinishedJobMetadata(JobIdentity jobIdentity, int fieldCount)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			if (fieldCount < 1) throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.ArgumentGreaterThan0));
			if (fieldCount > 30) throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.ArgumentLessThan30));
			try
			{
				WorkQueueDefinitionSummaryCollection workqueueDefinitionSummaryCollection = new WorkQueueDefinitionSummaryCollection();
				WorkQueueDefinitionSummary workQueueDefinitionSummary = null;
				WorkQueueDefinitionFieldCollection workqueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
				WorkQueueDefinitionField workqueueDefinitionField = null;

                // Reads from the archive database rather than the main one, using
                // FINISHED_JOB_META_DATA keyed by JOB_ID.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ArchiveDBConnectionString, DatabaseType.SqlServer);
				WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
				string queryString = "SELECT DEFINITION_NAME,UPDATE_ID" + workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(fieldCount, false) + " FROM FINISHED_JOB_META_DATA WHERE JOB_ID = @JobId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

				using (DatabaseReader redaer = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (redaer.Read())
					{
						workQueueDefinitionSummary = new WorkQueueDefinitionSummary();
						workqueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
						// An Identity is created so its Name can mirror the summary's name; its Id
						// is left unset.
						workQueueDefinitionSummary.Identity = new WorkQueueDefinitionIdentity();
						workQueueDefinitionSummary.Name = Convert.ToString(redaer.GetColumnValue(0), CultureInfo.InvariantCulture);
						workQueueDefinitionSummary.Identity.Name = workQueueDefinitionSummary.Name; // Add this for easier use on the client side.
						workQueueDefinitionSummary.UpdateId = BinaryConverter.ConvertByteToString((Byte[])redaer.GetColumnValue(1));
						for (int fieldCounter = 2; fieldCounter < fieldCount + 2; fieldCounter++)
						{
							workqueueDefinitionField = new WorkQueueDefinitionField();
							// NULL columns always become null values here, with no flag as in
							// GetJobWorkQueueDefinitionFields. That keeps the NULL-versus-empty
							// distinction that AddFinishedMetadataToLiveJob relies on.
							if (redaer.IsDBNull(fieldCounter))
							{
								workqueueDefinitionField.Value = null;
							}
							else
							{
								workqueueDefinitionField.Value = Convert.ToString(redaer.GetColumnValue(fieldCounter), CultureInfo.InvariantCulture);
							}
							workqueueDefinitionFieldCollection.Add(workqueueDefinitionField);
						}
						workQueueDefinitionSummary.Fields = workqueueDefinitionFieldCollection;
						workqueueDefinitionSummaryCollection.Add(workQueueDefinitionSummary);
					}// end while
				}
				return workqueueDefinitionSummaryCollection;
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion

		#region GetFieldDetailsForWorkQueueDefinition

		/// <summary>
		/// Gets the fields in the specified work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinition">Work queue definition to be used.</param>
		/// <returns></returns>
		public WorkQueueDefinitionFieldCollection GetFieldDetailsForWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinition, ref bool isWorkqueueDefinitionExists)
		{
			ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
			WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
			// Reset before the query so a missing definition reports false; it turns true on the
			// first row read.
			isWorkqueueDefinitionExists = false;
			try
			{
				string queryString = string.Empty;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// A blank id switches the lookup to the definition name. The IN subquery returns
				// the fields of every definition with that name, ordered by position, so
				// definitions sharing a name have their fields merged into one collection.
				if (string.IsNullOrWhiteSpace(workQueueDefinition.Id))
				{
					queryString = @"SELECT WQ.DEFINITION_ID, WQF.FIELD_NAME, WQF.FIELD_DISPLAY_NAME,FIELD_TYPE, WQF.FIELD_DEFAULT_VALUE, WQF.FIELD_POSITION, WQ.DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WQ 
                            LEFT JOIN 
                            WORK_QUEUE_DEFINITION_FIELD WQF ON WQ.DEFINITION_ID = WQF.DEFINITION_ID
			                WHERE WQ.DEFINITION_ID IN (SELECT DEFINITION_ID FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_NAME = @WQDefinitionName) ORDER BY WQF.FIELD_POSITION ASC";
				}
				else
				{
					queryString = @"SELECT WQ.DEFINITION_ID, WQF.FIELD_NAME, WQF.FIELD_DISPLAY_NAME,FIELD_TYPE, WQF.FIELD_DEFAULT_VALUE, WQF.FIELD_POSITION, WQ.DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WQ 
                             LEFT JOIN
                             WORK_QUEUE_DEFINITION_FIELD WQF ON WQ.DEFINITION_ID = WQF.DEFINITION_ID
			                 WHERE WQ.DEFINITION_ID = @WQDefinitionId ORDER BY WQF.FIELD_POSITION ASC";
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				if (string.IsNullOrWhiteSpace(workQueueDefinition.Id))
				{
					databaseAccessor.AddInParameter(databaseCommand, "@WQDefinitionName", DbType.String, workQueueDefinition.Name);
				}
				else
				{
					databaseAccessor.AddInParameter(databaseCommand, "@WQDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
				}
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// The LEFT JOIN keeps a definition with no fields. Such a definition yields
					// one row whose field columns are all NULL, so the existence flag becomes true
					// and the collection holds one field with no properties set.
					while (reader.Read())
					{
						isWorkqueueDefinitionExists = true;
						WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
						if (!reader.IsDBNull(0))
						{
							// The caller's identity is updated in place. A name lookup fills in
							// the Id, and each row also writes the name from column 6, so after
							// the call the identity carries both.
							workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						}
						if (!reader.IsDBNull(1))
						{
							workQueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(2))
						{
							workQueueDefinitionField.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(3))
						{
							workQueueDefinitionField.FieldType = (VariableType)Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(4))
						{
							workQueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(5))
						{
							workQueueDefinitionField.Position = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(6))
						{
							workQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						}
						workQueueDefinitionFields.Add(workQueueDefinitionField);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitionFields;
		}

		#endregion

		#region GetCategoryForWorkQueueDefinitionId

		/// <summary>
		/// Get the category information - for the given work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinitionId">Work queue definition id to be used.</param>
		/// <returns></returns>
		public CategoryIdentity GetCategoryForWorkQueueDefinitionId(string workQueueDefinitionId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionId);
			CategoryIdentity category = new CategoryIdentity();
			string queryString = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				queryString = @"SELECT CATEGORY.CATEGORY_ID, CATEGORY.NAME
                FROM CATEGORY, WORK_QUEUE_DEFINITION WHERE CATEGORY.CATEGORY_ID = WORK_QUEUE_DEFINITION.CATEGORY_ID 
                AND WORK_QUEUE_DEFINITION.DEFINITION_ID = @WorkQueueDefinitionId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// With no matching join row, the empty CategoryIdentity created above is
					// returned without an exception; GetCategoryIdForWQDefinitionId throws
					// WorkQueueNotFound in the same case.
					if (reader.Read())
					{
						category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						category.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return category;
		}

		#endregion

		#region GetWorkQueueDefinitionId

		/// <summary>
		/// Returns WorkQueueDefinitionIdentity for the work queue name passed
		/// </summary>
		/// <param name="workQueueName"> WorkQueueDefinitionIdentity</param>
		public void GetWorkQueueDefinitionId(WorkQueueDefinitionIdentity workQueueName)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueName);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("workQueueName", workQueueName.Name);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT DEFINITION_ID FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_NAME = @WorkQueueName ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueName", DbType.String, workQueueName.Name);

				// The id of the first row found is written into the identity passed in. The query
				// has no ORDER BY, so when names are duplicated the database decides which id is
				// taken.
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						workQueueName.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
					else
					{
						// The not-found user exception is thrown inside the try, but it is not a
						// DbException, so the caller receives it as is.
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion

		#region GetCategoryIdForWQDefinitionId

		/// <summary>
		/// Get the category information - for the given work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">Work queue definition identity to be used.</param>
		/// <returns></returns>
		public CategoryIdentity GetCategoryIdForWQDefinitionId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);
			CategoryIdentity category = new CategoryIdentity();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = "SELECT CATEGORY_ID FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_ID = @WorkQueueDefinitionId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// Only the category Id is set and the name stays empty. A missing
						// definition throws WorkQueueNotFound, unlike
						// GetCategoryForWorkQueueDefinitionId, which returns an empty identity.
						category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return category;
		}
		#endregion

		#region GetDefinitionIdAndUpdateIdForJob

		/// <summary>
		/// Get the work queue definition Id and Update Id for the given Job Id.
		/// </summary>
		/// <param name="jobIdentity">Job identity to be used.</param>
		/// <returns>WorkQueueDefinitionSummary.</returns>
		public WorkQueueDefinitionSummary GetDefinitionIdAndUpdateIdForJob(JobIdentity jobIdentity)
		{
			ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);
			WorkQueueDefinitionSummary defSummary = new WorkQueueDefinitionSummary();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID, LIVE_WORK_QUEUE_DEFINITION.UPDATE_ID 
                                FROM LIVE_WORK_QUEUE_DEFINITION WHERE JOBID = @JobIdentityId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@JobIdentityId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// Only the first live row of the job is read, and the query has no ORDER BY.
					// AddFinishedMetadataCollectionToLiveJob can give a job several rows, and the
					// query does not fix which of them is used.
					if (reader.Read())
					{
						defSummary.Identity = new WorkQueueDefinitionIdentity();
						defSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						defSummary.UpdateId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return defSummary;
		}
		#endregion

		#region GetDefinitionIdForJob

		/// <summary>
		/// Get the work queue definition Id and Update Id for the given Job Id.
		/// </summary>
		/// <param name="jobIdentity">Job identity to be used.</param>
		/// <returns>WorkQueueDefinitionSummary.</returns>
		public WorkQueueDefinitionIdentity GetDefinitionIdForJob(JobIdentity jobIdentity)
		{
			ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentityId", jobIdentity.Id);
			WorkQueueDefinitionIdentity workQueueIdentity = new WorkQueueDefinitionIdentity();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = "SELECT LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID FROM LIVE_WORK_QUEUE_DEFINITION WHERE JOBID = @JobIdentityId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@JobIdentityId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// Only the definition id is returned; the update id is not read. A job
						// with no live row throws WorkQueueNotFound.
						workQueueIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueIdentity;
		}
		#endregion

		#region GetDefinitionNameForMap

		/// <summary>
		/// Get the work queue definition Id and Update Id for the given Map Id.
		/// </summary>
		/// <param name="processIdentity">Process identity to be used.</param>
		/// <returns>WorkQueueIdentity.</returns>
		public WorkQueueDefinitionIdentity GetDefinitionNameForMap(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessIdentityId", processIdentity.Id);
			WorkQueueDefinitionIdentity workQueueIdentity = new WorkQueueDefinitionIdentity();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT WORK_QUEUE_DEFINITION.DEFINITION_NAME, WORK_QUEUE_DEFINITION.DEFINITION_ID FROM WORK_QUEUE_DEFINITION, BUSINESS_PROCESS WHERE 
                                WORK_QUEUE_DEFINITION.DEFINITION_ID = BUSINESS_PROCESS.DEFINITION_ID AND 
                                BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";
				// Version 0 selects the highest version stored for the process through a MAX
				// subquery. Any other value must match BUSINESS_PROCESS.VERSION exactly, so
				// version 2 returns only the definition tied to version 2.
				if (processIdentity.Version == 0)
				{
					queryString = @"SELECT WORK_QUEUE_DEFINITION.DEFINITION_NAME, WORK_QUEUE_DEFINITION.DEFINITION_ID FROM WORK_QUEUE_DEFINITION, BUSINESS_PROCESS WHERE 
                                WORK_QUEUE_DEFINITION.DEFINITION_ID = BUSINESS_PROCESS.DEFINITION_ID AND 
                                BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
				}
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// Bound in both cases, although the version-0 text does not refer to @Version.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						workQueueIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						workQueueIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueIdentity;
		}

		#endregion

		#region GetFieldDetailsForDefinition

		/// <summary>
		/// Get the Work Queue Definition information - for the given WorkQueueDefinitionIdentity.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity to be used.</param>
		/// <returns>WorkQueueDefinitionFieldCollection</returns>
		public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			// InternalGetFieldDetails prefers the Id; only an empty Id falls back to the name.
			return this.InternalGetFieldDetails(workQueueDefinitionIdentity);
		}

		#endregion

		#region GetFieldDetailsForDefinitionName

		/// <summary>
		/// Get the Work Queue Definition Field Details information - for the given WorkQueueDefinitionIdentity.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity to be used.</param>
		/// <returns>WorkQueueDefinitionFieldCollection</returns>
		public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			// Same body as GetFieldDetailsForDefinition: the name is used only when the identity's
			// Id is empty, otherwise the Id decides.
			return this.InternalGetFieldDetails(workQueueDefinitionIdentity);
		}

		#endregion

		#region GetFieldNamesForDefinition

		/// <summary>
		/// Get the Work Queue Definition Field Names information - for the given WorkQueueDefinitionIdentity.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity to be used.</param>
		/// <returns>WorkQueueDefinitionFieldCollection</returns>
		public WorkQueueDefinitionFieldCollection GetFieldNamesForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			WorkQueueDefinitionFieldCollection workqueueDefinitionFieldCollection = new WorkQueueDefinitionFieldCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Only the identity's name is used. The inner join makes a definition with no
				// fields return an empty collection, and a name shared by several definitions
				// returns all their fields, ordered by position.
				string queryString = @"SELECT WORK_QUEUE_DEFINITION_FIELD.FIELD_NAME FROM WORK_QUEUE_DEFINITION, WORK_QUEUE_DEFINITION_FIELD WHERE 
                                WORK_QUEUE_DEFINITION.DEFINITION_ID = WORK_QUEUE_DEFINITION_FIELD.DEFINITION_ID 
                                AND WORK_QUEUE_DEFINITION.DEFINITION_NAME = @WorkQueueDefinitionName ORDER BY WORK_QUEUE_DEFINITION_FIELD.FIELD_POSITION ASC";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionName", DbType.String, workQueueDefinitionIdentity.Name);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinitionField workqueueDefinitionField = new WorkQueueDefinitionField();
						workqueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionFieldCollection.Add(workqueueDefinitionField);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workqueueDefinitionFieldCollection;
		}

		#endregion

		#region GetLastUpdatedDateTimeForDefinition

		/// <summary>
		/// Gets the last updated date time for the given work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">Work queue definition identity to be used.</param>
		/// <returns><see cref="DateTime"/>Datetime</returns>
		public DateTime GetLastUpdateDateTimeForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);
			DateTime updatedDateTime;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = "SELECT CHANGE_DATE FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_ID = @WorkQueueDefinitionId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// CHANGE_DATE holds the server's local time of the last non-import write,
						// or the imported timestamp. UpdateWorkQueueDefinition compares it, with
						// milliseconds removed, when overwrite is false.
						updatedDateTime = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return updatedDateTime;
		}

		#endregion

		#region GetMapAssociationsForDefinition

		/// <summary>
		/// Gets the map associations for the given work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">Work queue definition identity to be used.</param>
		/// <returns><see cref="ProcessSummaryCollection"/>.</returns>
		public ProcessSummaryCollection GetMapAssociationsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);
			ProcessSummaryCollection processSummaryCollection = new ProcessSummaryCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// DISTINCT over process id, name, category, date, version and modifier gives one
				// entry per process version that refers to the definition. The outer join keeps
				// processes whose last modifier has no AW_RESOURCE row, and their modifier name
				// reads as an empty string.
				string queryString = @"SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID,BUSINESS_PROCESS.PROCESS_NAME,CATEGORY.CATEGORY_ID,CATEGORY.NAME,
                               BUSINESS_PROCESS.CHANGE_DATE, BUSINESS_PROCESS.VERSION,AW_RESOURCE.RESOURCE_NAME
                               FROM BUSINESS_PROCESS INNER JOIN CATEGORY
                               ON BUSINESS_PROCESS.CATEGORY_ID=CATEGORY.CATEGORY_ID 
                               LEFT OUTER JOIN AW_RESOURCE 
                               ON BUSINESS_PROCESS.LAST_MODIFY_RESOURCE=AW_RESOURCE.RESOURCE_ID 
                               WHERE DEFINITION_ID = @WorkQueueDefinitionId 
                               ORDER BY BUSINESS_PROCESS.PROCESS_NAME ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						ProcessSummary processSummary = new ProcessSummary();
						processSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						processSummary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
						processSummary.Category.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						processSummary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						processSummary.Identity.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						ResourceIdentity resourceIdentity = new ResourceIdentity();
						resourceIdentity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
						processSummary.LastModified = resourceIdentity;
						processSummaryCollection.Add(processSummary);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return processSummaryCollection;
		}

		#endregion

		#region GetPositionAndTypeForFieldInDefinition

		/// <summary>
		/// Get the data type for the Work Queue Field - for the given WorkQueueDefinitionIdentity.
		/// </summary>
		/// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity to be used.</param>
		/// <param name="workQueueDefinitionField">WorkQueueDefinition to be used.</param>
		/// <returns>WorkQueueDefinitionField</returns>
		public WorkQueueDefinitionField GetPositionAndTypeForFieldInDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkQueueDefinitionField workQueueDefinitionField)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionField", workQueueDefinitionField);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionField Name", workQueueDefinitionField.Name);
			WorkQueueDefinitionField workQueueDefField = new WorkQueueDefinitionField();
			try
			{
				// A leading lower-case c or p is removed, case-sensitively, matching how variable
				// ids are stripped before they are compared with field names elsewhere. "cAmount"
				// becomes "Amount", and "Amount" stays as it is. The change is made on the
				// caller's object.
				if (workQueueDefinitionField.Name.StartsWith("c", StringComparison.Ordinal) || workQueueDefinitionField.Name.StartsWith("p", StringComparison.Ordinal))
				{
					workQueueDefinitionField.Name = workQueueDefinitionField.Name.Remove(0, 1);
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT WORK_QUEUE_DEFINITION_FIELD.FIELD_POSITION, FIELD_TYPE FROM WORK_QUEUE_DEFINITION_FIELD WHERE 
                                WORK_QUEUE_DEFINITION_FIELD.DEFINITION_ID = @WorkQueueDefinitionId AND WORK_QUEUE_DEFINITION_FIELD.FIELD_NAME = @FieldName";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@FieldName", DbType.String, workQueueDefinitionField.Name);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// The returned field is a new object carrying only Position and FieldType; the
					// input's other values are not copied. A missing field is reported as
					// WorkQueueNotFound.
					if (reader.Read())
					{
						workQueueDefField.Position = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						workQueueDefField.FieldType = (VariableType)Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefField;
		}

		#endregion

		#region GetScopeForFieldInDefinition

		/// <summary>
		/// Get the scope of fields for the Work Queue - for the given WorkQueueDefinition.
		/// </summary>
		/// <param name="workQueueDefinition">WorkQueueDefinition to be used.</param>
		/// <returns>WorkQueueDefinitionFieldCollection</returns>
		public WorkQueueDefinitionFieldCollection GetScopeForFieldInDefinition(WorkQueueDefinition workQueueDefinition)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinition);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinition.Id);
			WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
			try
			{
				StringBuilder queryStringBuilder = new StringBuilder();
				List<string> fieldNames = new List<string>();
				// Builds "( FIELD_NAME = @FieldName1 OR FIELD_NAME = @FieldName2 … )" over the
				// fields that have a name; unnamed fields are skipped and take no number. For
				// fields "cA", "" and "B", @FieldName1 is "A" and @FieldName2 is "B", and the
				// caller's field names are changed to their unprefixed form.
				foreach (WorkQueueDefinitionField field in workQueueDefinition.Fields)
				{
					if (!string.IsNullOrEmpty(field.Name))
					{
						if (field.Name.StartsWith("c", StringComparison.Ordinal) || field.Name.StartsWith("p", StringComparison.Ordinal))
						{
							field.Name = field.Name.Remove(0, 1);
						}
						if (queryStringBuilder.Length <= 0)
						{
							queryStringBuilder.Append(" ( ");
						}
						else
						{
							queryStringBuilder.Append(" OR ");
						}
						fieldNames.Add(field.Name);
						queryStringBuilder.Append(" WORK_QUEUE_DEFINITION_FIELD.FIELD_NAME = @FieldName" + fieldNames.Count.ToString(CultureInfo.InvariantCulture));
					}
				}
				queryStringBuilder.Append(" ) ");
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT FIELD_NAME,WORK_QUEUE_DEFINITION_FIELD.FIELD_SCOPE FROM WORK_QUEUE_DEFINITION_FIELD WHERE 
                                WORK_QUEUE_DEFINITION_FIELD.DEFINITION_ID = @WorkQueueDefinitionId AND FIELD_SCOPE = @FieldScope AND " + queryStringBuilder.ToString();

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
				// Only scope-1 rows are returned, so the result lists just the named fields whose
				// scope is 1, each with its name and scope. Names are not trimmed here.
				databaseAccessor.AddInParameter(databaseCommand, "@FieldScope", DbType.Int16, (short)1);
				for (int index = 0; index < fieldNames.Count; index++)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@FieldName" + (index + 1).ToString(CultureInfo.InvariantCulture), DbType.String, fieldNames[index]);
				}
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinitionField workqueueDefinitionField = new WorkQueueDefinitionField();
						workqueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						workqueueDefinitionField.Scope = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						workQueueDefinitionFields.Add(workqueueDefinitionField);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitionFields;
		}
		#endregion

		#region GetWorkQueueDefinitions
		/// <summary>
		/// Gets the work queue definitions for the given resource
		/// </summary>
		/// <param name="workQueueDefinitionFilter"><see cref="WorkQueueDefinitionFilter"/></param>
        /// <returns><see cref="WorkQueueDefinitionIdentityCollection" /></returns>
		public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(WorkQueueDefinitionFilter workQueueDefinitionFilter)
		{
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionFilter", workQueueDefinitionFilter);
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", workQueueDefinitionFilter.ResourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", workQueueDefinitionFilter.ResourceIdentity.Id);
			WorkQueueDefinitionIdentityCollection workQueueDefinitionCollection = new WorkQueueDefinitionIdentityCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				StringBuilder queryStringBuilder = null;

				queryStringBuilder = new StringBuilder("SELECT DEFINITION_ID, DEFINITION_NAME FROM WORK_QUEUE_DEFINITION ");
				// A fixed resource id lifts the category-access restriction, and all definitions
				// are listed. @ResourceId is bound only when the text refers to it.
				if (!string.IsNullOrEmpty(workQueueDefinitionFilter.ResourceIdentity.Id) && !string.Equals(workQueueDefinitionFilter.ResourceIdentity.Id, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase))
				{
					queryStringBuilder.Append(" WHERE CATEGORY_ID IN (SELECT CATEGORY_ID FROM CATEGORY_ACCESS WHERE RESOURCE_ID = @ResourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID  FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))");
				}

				// Maintenance access adds a second restriction: only definitions holding an access
				// token of the requested type for the resource or one of its groups. It is joined
				// with AND when a WHERE is already present and starts the WHERE otherwise.
				if (workQueueDefinitionFilter.ApplyMaintenanceAccess)
				{
					queryStringBuilder.Append(queryStringBuilder.ToString().IndexOf(" WHERE ", StringComparison.OrdinalIgnoreCase) > -1 ? " AND" : " WHERE");
					queryStringBuilder.Append(" DEFINITION_ID IN (Select ACCESS.OWNER_ID from ACCESS_TOKEN ACCESS where ACCESS.ACCESS_TYPE IN (@AccessType) AND (ACCESS.RESOURCE_ID = @ResourceId OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) )");
				}

				// The search condition follows the same AND-or-WHERE rule. The search text is
				// wrapped in % on both sides, so "inv" matches any name containing it, and a % or
				// _ typed by the user acts as a LIKE wildcard.
				if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
				{
					if (queryStringBuilder.ToString().IndexOf(" WHERE ", StringComparison.OrdinalIgnoreCase) > -1)
					{
						queryStringBuilder.Append(" AND ");
					}
					else
					{
						queryStringBuilder.Append(" WHERE ");
					}
					queryStringBuilder.Append(" DEFINITION_NAME LIKE @SearchText");
				}
				queryStringBuilder.Append(" ORDER BY DEFINITION_NAME");
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryStringBuilder.ToString());
				if ((!string.IsNullOrEmpty(workQueueDefinitionFilter.ResourceIdentity.Id) && !string.Equals(workQueueDefinitionFilter.ResourceIdentity.Id, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase)) || workQueueDefinitionFilter.ApplyMaintenanceAccess)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionFilter.ResourceIdentity.Id));
				}
				if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
				{
					databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + workQueueDefinitionFilter.SearchText + "%");
				}

                // @AccessType is always bound. It is an empty string when maintenance access is
                // off, in which case the query text does not refer to it. Otherwise it is the code
                // of MaintenanceAccess as invariant text, matched as the single value in IN
                // (@AccessType).
                string accessType = GetAccessTypesToFilter(workQueueDefinitionFilter);
				databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.String, accessType);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinitionIdentity workQueueDefinition = new WorkQueueDefinitionIdentity();
						workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						workQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						workQueueDefinitionCollection.Add(workQueueDefinition);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitionCollection;
		}

        /// <summary>
        /// Gives the invariant text of the MaintenanceAccess code when the filter asks for
        /// maintenance access, and an empty string otherwise.
        /// </summary>
        private string GetAccessTypesToFilter(WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            string accessType = string.Empty;

            if (workQueueDefinitionFilter.ApplyMaintenanceAccess)
            {
                short accessTypeCode = (short)AccessType.MaintenanceAccess;
                accessType = accessTypeCode.ToString(CultureInfo.InvariantCulture);                
            }

            return accessType;
        }

        #endregion
        #region GetWorkQueueDefinitionsForResource

        /// <summary>
        /// Gets the work queue definitions which has access for the given resource and in the category
        /// </summary>
        /// <param name="categoryIdentity">Identity of the category <see cref="CategoryIdentity"/></param>
        /// <param name="resourceIdentity"><see cref="ResourceIdentity"/></param>
        /// <returns><see cref="WorkQueueDefinitionIdentityCollection" /></returns>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsForResource(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            WorkQueueDefinitionIdentityCollection workQueueDefinitionCollection = new WorkQueueDefinitionIdentityCollection();
            try
            {
                // Only Category and ResourceIdentity are set on the filter; SearchText and
                // ApplyMaintenanceAccess keep whatever the filter's constructor gives them.
                WorkQueueDefinitionFilter workQueueDefinitionFilter = new WorkQueueDefinitionFilter();
                workQueueDefinitionFilter.Category = categoryIdentity;
                workQueueDefinitionFilter.ResourceIdentity = resourceIdentity;

                workQueueDefinitionCollection = InternalGetWorkQueueDefinitionIdentities(workQueueDefinitionFilter);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionCollection;
        }
        #endregion

        #region GetWorkQueueDefinitionsInCategory

        /// <summary>
        /// Gets the work queue definition ids for the given category identity and work queue definition filter.
        /// </summary>
        /// <param name="workQueueDefinitionFilter"><see cref="WorkQueueDefinitionFilter"/></param>
        /// <returns><see cref="WorkQueueDefinitionIdentityCollection"/></returns>
        public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsInCategory(WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionFilter", workQueueDefinitionFilter);
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", workQueueDefinitionFilter.Category);
            ArgumentValidator.ValidateForNotNull("CategoryIdentity Id", workQueueDefinitionFilter.Category.Id);
            WorkQueueDefinitionIdentityCollection workQueueDefinitionCollection = new WorkQueueDefinitionIdentityCollection();
            try
            {
                // The same query builder as GetWorkQueueDefinitionsForResource, but driven here by
                // the caller's full filter, including search text and maintenance access.
                workQueueDefinitionCollection = InternalGetWorkQueueDefinitionIdentities(workQueueDefinitionFilter);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionCollection;
        }

        #endregion

        #region GetWorkQueueDefinition

        /// <summary>
        /// Gets the work queue definition associated with the given workQueueDefinitionIdentity.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity"/></param>
        /// <returns><see cref="WorkQueueDefinition"/></returns>
        public WorkQueueDefinition GetWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
            try
            {
                // Only a null Id counts as missing here. An empty Id with an empty name passes and
                // runs the name query with an empty name.
                if (workQueueDefinitionIdentity.Id == null && string.IsNullOrEmpty(workQueueDefinitionIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueDefinitionNameAndIdentityBlank);
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand;
                string queryString = string.Empty;
                // A fixed id is treated like no id, and the lookup goes by name instead.
                if (!string.IsNullOrEmpty(workQueueDefinitionIdentity.Id) && !string.Equals(workQueueDefinitionIdentity.Id, "AD0B6CF4EAE135E24E766D998478E27E", StringComparison.OrdinalIgnoreCase))
                {
                    queryString = @"SELECT CATEGORY_ID, DEFINITION_ID, META_DATA, CHANGE_DATE, DEFINITION_NAME
						    FROM WORK_QUEUE_DEFINITION 
						    WHERE DEFINITION_ID = @DefinitionId";
                                            
                    databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                    databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
                }
                else
                {
                    queryString = @"SELECT CATEGORY_ID, DEFINITION_ID, META_DATA, CHANGE_DATE, DEFINITION_NAME
						    FROM WORK_QUEUE_DEFINITION 
						    WHERE DEFINITION_NAME = @DefinitionName";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                    databaseAccessor.AddInParameter(databaseCommand, "@DefinitionName", DbType.String, workQueueDefinitionIdentity.Name);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row builds a fresh definition, so when a name matches several rows the
                    // last one read is returned. When nothing matches, the empty definition
                    // created before the try is returned, without an exception.
                    while (reader.Read())
                    {
                        workQueueDefinition = new WorkQueueDefinition();
                        workQueueDefinition.CategoryIdentity = new CategoryIdentity();
                        workQueueDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workQueueDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        workQueueDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // Fields and access tokens are loaded with further queries while this
                        // reader is still open.
                        workQueueDefinition.Fields = this.GetWorkQueueDefinitionFieldDetails(workQueueDefinition.Id);
                        workQueueDefinition.Metadata = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        workQueueDefinition.LastModifiedOn = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        this.GetAccessTokens(workQueueDefinition);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinition;
        }

        #endregion

        
        #region GetWorkQueueDefinitions 

        /// <summary>
        /// Gets the work queue definitions from the given collection
        /// </summary>
        /// <param name="workQueueDefinitionIds"><see cref="StringCollection"/></param>
        /// <returns><see cref="WorkQueueDefinitionCollection" /></returns>
        public WorkQueueDefinitionCollection GetWorkQueueDefinitions(StringCollection workQueueDefinitionIds)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIds", workQueueDefinitionIds);
            WorkQueueDefinitionCollection workQueueDefinitions = new WorkQueueDefinitionCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand;
                // The IN list holds one numbered parameter per id; three ids give
                // @DefinitionId1,@DefinitionId2,@DefinitionId3. AddIdParameters binds them with
                // the same numbering, in the collection's enumeration order.
                string queryString = @"SELECT CATEGORY_ID, DEFINITION_ID, META_DATA, CHANGE_DATE, DEFINITION_NAME
						    FROM WORK_QUEUE_DEFINITION 
						    WHERE DEFINITION_ID IN (" + GetIdParameterNames("@DefinitionId", workQueueDefinitionIds.Count) + ")";
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                AddIdParameters(databaseAccessor, databaseCommand, "@DefinitionId", workQueueDefinitionIds);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
                        workQueueDefinition.CategoryIdentity = new CategoryIdentity();
                        workQueueDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workQueueDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        workQueueDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        workQueueDefinition.Metadata = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        workQueueDefinition.LastModifiedOn = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        workQueueDefinitions.Add(workQueueDefinition);
                    }
                }
                // Fields and tokens are loaded after the reader is closed, with two further
                // lookups per definition. Ids with no row are simply missing from the result, and
                // the order is the database's.
                foreach (WorkQueueDefinition item in workQueueDefinitions)
                {
                    item.Fields = this.GetWorkQueueDefinitionFieldDetails(item.Id);
                    this.GetAccessTokens(item);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitions;
        }

        #endregion

		#region GetWorkQueueMetadata
		/// <summary>
		/// Gets the metadata for the given work queue definition id.
		/// </summary>
		/// <param name="workQueueDefinitionId">Work queue definition id to be used</param>
		/// <returns><c>string</c></returns>
		public string GetWorkQueueMetadata(string workQueueDefinitionId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionId);
			string metadata = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT META_DATA FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_ID = @DefinitionId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// A missing row and a NULL META_DATA both give an empty string. The value is
					// not trimmed, unlike the metadata read by GetWorkQueueDefinition.
					if (reader.Read())
					{
						metadata = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return metadata;
		}
		#endregion

		#region GetWorkQueueMetadataForName
		/// <summary>
		/// Retrieves the metadata for the given work queue definition name.
		/// </summary>
		/// <param name="workQueueDefinitionName">Work queue definition name to be used</param>
		/// <returns><c>string</c></returns>
		public string GetWorkQueueMetadataForName(string workQueueDefinitionName)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("WorkQueueDefinitionId", workQueueDefinitionName);
			string metadata = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT META_DATA FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_NAME = @DefinitionName";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@DefinitionName", DbType.String, workQueueDefinitionName);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					// When several definitions share the name, the first row found is used.
					if (reader.Read())
					{
						metadata = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return metadata;
		}
		#endregion
		#region GetWorkQueueDefinitionNameForId

		/// <summary>
		/// Gets the work queue definition name for the given workQueueDefinitionIdentity
		/// </summary>
		/// <param name="workQueueDefinitionIdentity"></param>
		/// <returns></returns>
		public WorkQueueDefinitionIdentity GetWorkQueueDefinitionNameForId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_ID = @WorkQueueDefinitionIdenityId ";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionIdenityId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						// The name is written into the identity passed in, and that same object is
						// returned.
						workQueueDefinitionIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitionIdentity;
		}

		#endregion

		#region GetWorkQueueDefinitionCollection

		/// <summary>
		/// Retrieves the collection of work queues for the given resource.
		/// </summary>
		/// <param name="resourceIdentity">resource Identity to be used.</param>
		/// <returns><see cref="WorkQueueDefinitionCollection"/></returns>
		public WorkQueueDefinitionCollection GetWorkQueueDefinitionCollection(ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
			WorkQueueDefinitionCollection workQueueDefinitions = new WorkQueueDefinitionCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// Lists definitions whose category the resource can access directly or through a
				// group it belongs to. Only direct membership in GROUP_MEMBERS is followed.
				string queryString = @" SELECT DEFINITION_ID, 
								DEFINITION_NAME, META_DATA
						        FROM WORK_QUEUE_DEFINITION 
						        WHERE CATEGORY_ID 
						        IN		
						        (SELECT CATEGORY_ID 
						        FROM CATEGORY_ACCESS 
						        WHERE RESOURCE_ID = @ResourceId
						        OR RESOURCE_ID 
						        IN 
						        (SELECT GROUP_RESOURCE_ID 
						        FROM GROUP_MEMBERS 
						        WHERE MEMBER_RESOURCE_ID = @ResourceId))
                                ORDER BY DEFINITION_NAME";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
						workQueueDefinition.Identity = new WorkQueueDefinitionIdentity();
						workQueueDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						workQueueDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // META_DATA is set only when it is not NULL. This query does not read
                        // CategoryIdentity or LastModifiedOn.
                        if (!reader.IsDBNull(2))
                        {
                            workQueueDefinition.Metadata = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
						// Field details and tokens are fetched for each definition while the outer
						// reader is still open.
						workQueueDefinition.Fields = this.GetWorkQueueDefinitionFieldDetails(workQueueDefinition.Id);
						this.GetAccessTokens(workQueueDefinition);
						workQueueDefinitions.Add(workQueueDefinition);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitions;
		}
		#endregion

        #region GetWorkTypeIdentitiesForCategories
        /// <summary>
        /// Get the set of <see cref="WorkQueueDefinitionIdentity"/> instances from the repository for the categories given in the package artifact filter.
        /// </summary>
        /// <param name="packageArtifactFilter"><see cref="PackageArtifactFilter"/></param>
        /// <returns><see cref="WorkQueueDefinitionIdentityCollection"/></returns>
        public WorkQueueDefinitionIdentityCollection GetWorkTypeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            string categoriesFilter = null;
            string packageExportFilter = null;
            // The category parameter list is built only when categories were given; two categories
            // give @CategoryId1,@CategoryId2. The branches below test whether categoriesFilter is
            // null.
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                categoriesFilter = GetIdParameterNames("@CategoryId", packageArtifactFilter.Categories.Count);
            }
            WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // UseCategoryFilter takes precedence over the date filter; with no category it
                // returns nothing. With no categories, the date filter applies to every definition. One
                // of the two flags has to be set to produce a query.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (categoriesFilter == null)
                    {
                        return workQueueDefinitionIdentityCollection;
                    }

                    packageExportFilter = @"SELECT DEFINITION_ID, DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE
                            CATEGORY_ID in ( " + categoriesFilter + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoriesFilter != null)
                {
                    packageExportFilter = @"SELECT DEFINITION_ID, DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE
                            CATEGORY_ID in ( " + categoriesFilter + ") AND CHANGE_DATE >= @StartLastModifiedDate";

                    // The end date is optional; with none set the query has only the lower bound
                    // CHANGE_DATE >= @StartLastModifiedDate.
                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        packageExportFilter += " AND CHANGE_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoriesFilter == null)
                {
                    packageExportFilter = @"SELECT DEFINITION_ID, DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE
                            CHANGE_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        packageExportFilter += " AND CHANGE_DATE <= @EndLastModifiedDate";
                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(packageExportFilter);
                // Category parameters are bound whenever the list was built, matching both
                // category branches of the query text.
                if (categoriesFilter != null)
                {
                    AddIdParameters(databaseAccessor, databaseCommand, "@CategoryId", packageArtifactFilter.Categories);
                }
                // The start date is bound whenever the date filter is on, and the end date only
                // when it has a value, in step with the text built above.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                        workQueueDefinitionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workQueueDefinitionIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // AddUnique keeps a definition out of the result when an equal identity is
                        // already present. Names are not trimmed here.
                        workQueueDefinitionIdentityCollection.AddUnique(workQueueDefinitionIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionIdentityCollection;
        }
        #endregion

        #region GetWorkQueueDefinitionFieldValuesForJob

        /// <summary>
        /// Gets the work queue definition field values for the given criteria.
        /// </summary>
        /// <param name="variableCollection"><see cref="VariableCollection"/></param>
        /// <param name="workQueueDefinitionFieldCollection"><see cref="WorkQueueDefinitionFieldCollection"/></param>
        /// <param name="updateJobIdentity"><see cref="JobIdentity"/></param>
        /// <returns><see cref="WorkQueueDefinitionFieldCollection"/></returns>
        public WorkQueueDefinitionFieldCollection GetWorkQueueDefinitionFieldValuesBasedOnScope
            (VariableCollection variableCollection, WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection, JobIdentity updateJobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionFieldCollection", workQueueDefinitionFieldCollection);
            ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
                // The live row is read with all 30 field slots after DEFINITION_NAME, so reader
                // column 1 is the first field slot.
                string definitionFieldNames = workQueueDefinitionSqlGenerator.GetCommaSeparatedFields(30);
                string queryString = "SELECT DEFINITION_NAME " + definitionFieldNames + " FROM LIVE_WORK_QUEUE_DEFINITION WHERE JOBID = @UpdateId ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                databaseAccessor.AddInParameter(databaseCommand, "@UpdateId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row whose JOBID equals the update job id is read; if there is
                    // no such row, WorkQueueNotFound is thrown.
                    if (reader.Read())
                    {
                        // Values are handed out in collection order, starting from column 1 to
                        // skip DEFINITION_NAME. Null entries are skipped and take no column, so
                        // for fields A, null, B, A gets column 1 and B gets column 2. A NULL
                        // column becomes an empty string.
                        int fieldCount = 1;
                        foreach (WorkQueueDefinitionField workQueueDefinitionField in workQueueDefinitionFieldCollection)
                        {
                            if (workQueueDefinitionField != null)
                            {
                                workQueueDefinitionField.Value = Convert.ToString(reader.GetColumnValue(fieldCount), CultureInfo.InvariantCulture).Trim();
                                fieldCount++;
                            }
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WorkQueueNotFound);
                    }
                }
                foreach (WorkQueueDefinitionField workQueueDefinitionField in workQueueDefinitionFieldCollection)
                {
                    // Scope 0 fields keep the stored live value; every other field is replaced by
                    // a matching variable when one exists.
                    if (workQueueDefinitionField.Scope != 0)
                    {
                        foreach (Variable variable in variableCollection)
                        {
                            string variableId = string.Empty;
                            // The variable id loses a leading lower-case c or p before a
                            // case-insensitive comparison, so field "Amount" matches "cAmount",
                            // "pAMOUNT" or "amount". When several variables match, each one
                            // overwrites the previous, so the last match in the collection wins.
                            if (variable.Identity.Id.StartsWith("c", StringComparison.Ordinal) || variable.Identity.Id.StartsWith("p", StringComparison.Ordinal))
                            {
                                variableId = variable.Identity.Id.Remove(0, 1);
                            }
                            else
                            {
                                variableId = variable.Identity.Id;
                            }
                            if (string.Compare(workQueueDefinitionField.Name, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string trimmedValue = string.Empty;
                                // A value longer than 100 characters is cut to its first 100 and
                                // trimmed; a shorter one goes through GetFieldValueToSave and is
                                // trimmed. A 150-character value keeps characters 0 to 99, less
                                // any trailing spaces.
                                if (Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Length > 100)
                                {
                                    trimmedValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Substring(0, 100).Trim();
                                }
                                else
                                {
                                    WorkQueueDefinitionField field = new WorkQueueDefinitionField();
                                    trimmedValue = field.GetFieldValueToSave(variable).Trim();
                                }

                                workQueueDefinitionField.SetFieldValue(trimmedValue);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionFieldCollection;
        }

        #endregion

        #region GetUniqueWorkQueueDefinitionName

        /// <summary>
        /// Given a copy number and an initial name, computes a unique workQueueDefinition name
        /// </summary>
        /// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity"/></param>
        /// <param name="category"><see cref="CategoryIdentity"/></param>
        /// <param name="copyNumber">number</param>
        /// <returns>name</returns>
        public string GetUniqueWorkQueueDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, CategoryIdentity category, short copyNumber)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("category", category);
            string duplicateName = workQueueDefinitionIdentity.Name;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder queryStringBuilder = new StringBuilder(@" SELECT DEFINITION_NAME
											         FROM WORK_QUEUE_DEFINITION WHERE
											         CATEGORY_ID = @CategoryId");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryStringBuilder.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
                List<string> workQueueDefinitionNames = new List<string>();
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        workQueueDefinitionNames.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

                // Names are compared ordinally and case-sensitively, and only within the given
                // category. Each candidate is built from the original name, not from the previous
                // candidate. copyNumber is used first as passed and then raised by one per try.
                // The limit of 40 matches the name length CheckIfWorkQueueDefinitionValid accepts.
                // If the original name is free, it is returned unchanged.
                while (workQueueDefinitionNames.Contains(duplicateName))
                {
                    duplicateName = StringHelper.GetDuplicateName(workQueueDefinitionIdentity.Name, copyNumber++, 40);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return duplicateName;
        }

        #endregion

        #region InternalGetAssociatedCategoryForWorkQueueDefinition

        /// <summary>
        /// Get the associated category to a work queue definition identity
        /// </summary>
        /// <param name="workQueueIdentity">Work Queue Definition Identity <see cref="WorkQueueDefinitionIdentity"/></param>
        /// <returns><see cref="CategoryIdentity"/></returns>
        public CategoryIdentity GetAssociatedCategoryForWorkQueueDefinitionIdentity(WorkQueueDefinitionIdentity workQueueIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workQueueIdentity", workQueueIdentity);
            // Delegates to the private lookup, which throws CategoryNotFound when the definition
            // has no row.
            return this.InternalGetAssociatedCategoryForWorkQueueDefinition(workQueueIdentity);
        }

        /// <summary>
        /// Get the associated category to a work queue definition identity
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">Work Queue Definition Identity <see cref="WorkQueueDefinitionIdentity"/></param>
        /// <returns><see cref="CategoryIdentity"/></returns>
        private CategoryIdentity InternalGetAssociatedCategoryForWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            CategoryIdentity categoryIdentity = new CategoryIdentity();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = null;
                StringBuilder queryStr = new StringBuilder(@"SELECT CATEGORY_ID
                                   FROM WORK_QUEUE_DEFINITION
                                   WHERE DEFINITION_ID = @Id");
                databaseCommand = databaseAccessor.GetSqlStringCommand(queryStr.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                    else
                    {
                        // GetCategoryIdForWQDefinitionId runs the same query but reports a missing
                        // definition as WorkQueueNotFound; this lookup reports it as
                        // CategoryNotFound.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotFound);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }

            return categoryIdentity;
        }

        #endregion

        #region GetWorkQueueDefinitionFieldDetails

        /// <summary>
        /// Reads all field rows of one definition id in position order. Default values of date
        /// types are passed through VariableConverter.ConvertVariableValue, which
        /// InternalGetFieldDetails does not do. GetWorkQueueDefinition, GetWorkQueueDefinitions and
        /// GetWorkQueueDefinitionCollection use it to fill Fields.
        /// </summary>
        private WorkQueueDefinitionFieldCollection GetWorkQueueDefinitionFieldDetails(string workQueueDefinitionId)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				string queryString = @"SELECT FIELD_NAME,FIELD_DISPLAY_NAME,FIELD_TYPE, FIELD_DEFAULT_VALUE, FIELD_POSITION,FIELD_SCOPE 
                            FROM WORK_QUEUE_DEFINITION_FIELD WHERE DEFINITION_ID = @WorkQueueDefinitionId ORDER BY FIELD_POSITION ASC";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinitionField workqueueDefinitionField = new WorkQueueDefinitionField();
						workqueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionField.DisplayName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionField.FieldType = (VariableType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// A NULL or empty default takes the else branch and becomes an empty
						// string. A non-empty date default goes through ConvertVariableValue with
						// empty format strings and every flag false.
						if (reader.GetColumnValue(3) != null && !string.IsNullOrEmpty(reader.GetColumnValue(3).ToString()))
						{
							if (workqueueDefinitionField.FieldType == VariableType.DateTime || workqueueDefinitionField.FieldType == VariableType.SqlDateTime)
							{
								workqueueDefinitionField.DefaultValue = Convert.ToString(VariableConverter.ConvertVariableValue(reader.GetColumnValue(3), workqueueDefinitionField.FieldType,
														string.Empty, string.Empty, false, false, false, false, false, false, false), CultureInfo.InvariantCulture);
							}
							else
							{
								workqueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
							}
						}
						else
						{
							workqueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						}
						workqueueDefinitionField.Position = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						workqueueDefinitionField.Scope = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						workQueueDefinitionFields.Add(workqueueDefinitionField);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
			return workQueueDefinitionFields;
		}
        #endregion

        #region InternalGetFieldDetails

        /// <summary>
        /// Get the Work Queue Definition information - for the given WorkQueueDefinitionIdentity.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">WorkQueueDefinitionIdentity to be used.</param>
        /// <returns>WorkQueueDefinitionFieldCollection</returns>
        private WorkQueueDefinitionFieldCollection InternalGetFieldDetails(WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = string.Empty;
                // A non-empty id selects by DEFINITION_ID. Otherwise the name is used with TOP 1,
                // so only one definition's fields come back even if the name is shared;
                // GetFieldDetailsForWorkQueueDefinition returns the fields of all of them.
                if (!string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    queryString = @"SELECT FIELD_NAME,FIELD_DISPLAY_NAME,FIELD_TYPE, FIELD_DEFAULT_VALUE, FIELD_POSITION,FIELD_SCOPE 
                            FROM WORK_QUEUE_DEFINITION_FIELD WHERE DEFINITION_ID = @WorkQueueDefinitionId ORDER BY FIELD_POSITION ASC";
                }
                else
                {
                    queryString = @"SELECT FIELD_NAME,FIELD_DISPLAY_NAME,FIELD_TYPE, FIELD_DEFAULT_VALUE, FIELD_POSITION,FIELD_SCOPE 
                                FROM WORK_QUEUE_DEFINITION_FIELD WHERE DEFINITION_ID IN (SELECT TOP 1 DEFINITION_ID FROM WORK_QUEUE_DEFINITION WHERE DEFINITION_NAME = @WorkQueueDefinitionName) ORDER BY FIELD_POSITION ASC";
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
                if (!string.IsNullOrEmpty(workQueueDefinitionIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefinitionName", DbType.String, workQueueDefinitionIdentity.Name);
                }
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						WorkQueueDefinitionField workqueueDefinitionField = new WorkQueueDefinitionField();
						workqueueDefinitionField.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionField.DisplayName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionField.FieldType = (VariableType)Convert.ToInt32(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// The default is only trimmed, with no date conversion, and a NULL default
						// becomes an empty string.
						workqueueDefinitionField.DefaultValue = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
						workqueueDefinitionField.Position = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						workqueueDefinitionField.Scope = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						workQueueDefinitionFields.Add(workqueueDefinitionField);
					}
				}
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionFields;
        }

        #endregion

        #region InternalGetWorkQueueDefinitionIdentities

        /// <summary>
        /// Gets the WorkQueueDefinitionIdentity collection on the filter.
        /// </summary>
        /// <param name="workQueueDefinitionFilter"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to have a lot of conditions for all different activity types")]
        private WorkQueueDefinitionIdentityCollection InternalGetWorkQueueDefinitionIdentities(WorkQueueDefinitionFilter workQueueDefinitionFilter)
        {
            WorkQueueDefinitionIdentityCollection workQueueDefinitionCollection = new WorkQueueDefinitionIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder queryStringBuilder = null;
                bool isDefaultCategory = false;
                bool isWorkQueueDefinitionAvailable = false;
                bool isCategoryRelated = false;
                // Subcategories are fetched for the filter's category and resource.
                // SubCategoriesString then numbers one @CategoryValue parameter for the category
                // itself and one per subcategory, so two subcategories give @CategoryValue1 to
                // @CategoryValue3.
                CategoryIdentityCollection categoryCollection = RepositoryFactory.CreateCategoryRepository().GetSubcategoriesForCategory(workQueueDefinitionFilter.Category, workQueueDefinitionFilter.ResourceIdentity);
                string subCategoriesQueryStr = this.SubCategoriesString(workQueueDefinitionFilter.Category, categoryCollection);
                // Compared with ==, so the fixed id has to match exactly, including case. No
                // category list is used for that category: with no resource every definition is
                // listed, and with a resource the list is limited by category access instead.
                if (workQueueDefinitionFilter.Category.Id == "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    isDefaultCategory = true;
                }
                // With no resource id, the query is first run as a probe to see whether it returns
                // any row at all; search and ordering are appended only when it does.
                if (string.IsNullOrEmpty(workQueueDefinitionFilter.ResourceIdentity.Id))
                {
                    if (isDefaultCategory)
                    {
                        queryStringBuilder = new StringBuilder("SELECT DEFINITION_ID,DEFINITION_NAME FROM WORK_QUEUE_DEFINITION");

                    }
                    else
                    {
                        queryStringBuilder = new StringBuilder("SELECT DEFINITION_ID,DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE CATEGORY_ID IN(" + subCategoriesQueryStr + ")");
                        isCategoryRelated = true;
                    }
                    DatabaseCommand checkCommand = databaseAccessor.GetSqlStringCommand(queryStringBuilder.ToString());
                    if (!isDefaultCategory)
                    {
                        // The probe needs the same @CategoryValue bindings as the final query: the
                        // filter's category as number 1, then each subcategory in collection
                        // order.
                        int cnt = 1;
                        databaseAccessor.AddInParameter(checkCommand, "@CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionFilter.Category.Id));
                        cnt++;
                        foreach (CategoryIdentity item in categoryCollection)
                        {
                            databaseAccessor.AddInParameter(checkCommand, "@CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(item.Id));
                            cnt++;
                        }
                    }
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(checkCommand))
                    {
                        if (reader.Read())
                        {
                            isWorkQueueDefinitionAvailable = true;
                        }
                    }
                    // When the probe finds nothing, the query is left without search and ORDER BY
                    // and run again below, where it still returns nothing.
                    if (isWorkQueueDefinitionAvailable)
                    {
                        if (isDefaultCategory)
                        {
                            isCategoryRelated = false;
                        }
                        else
                        {
                            isCategoryRelated = true;
                        }
                        if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
                        {
                            // The default-category query has no WHERE yet, so the search condition
                            // starts one; the category query already has a WHERE and adds AND.
                            queryStringBuilder.Append(isDefaultCategory ? " WHERE DEFINITION_NAME LIKE @SearchText" : " AND DEFINITION_NAME LIKE @SearchText");
                        }

                        queryStringBuilder.Append(" ORDER BY DEFINITION_NAME");

                    }
                }
                else
                {
                    if (isDefaultCategory)
                    {
                        // With a resource and the fixed category, definitions are limited to
                        // categories the resource reaches through CATEGORY_ACCESS, directly or
                        // through a group.
                        queryStringBuilder = new StringBuilder("SELECT DEFINITION_ID, DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE CATEGORY_ID IN (SELECT CATEGORY_ID FROM  CATEGORY_ACCESS WHERE RESOURCE_ID = @ResourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS  WHERE MEMBER_RESOURCE_ID = @ResourceId)) ");
                        isCategoryRelated = false;
                        if (workQueueDefinitionFilter.ApplyMaintenanceAccess)
                        {
                            queryStringBuilder.Append(" AND DEFINITION_ID IN (Select ACCESS.OWNER_ID from ACCESS_TOKEN ACCESS where ACCESS.ACCESS_TYPE IN (@AccessType) AND (ACCESS.RESOURCE_ID = @ResourceId OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) )");
                        }

                        if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
                        {
                            queryStringBuilder.Append(" AND DEFINITION_NAME LIKE @SearchText");
                        }
                        queryStringBuilder.Append(" ORDER BY DEFINITION_NAME");
                    }
                    else
                    {
                        // With a resource and any other category, only the category list restricts
                        // the result and CATEGORY_ACCESS is not consulted. The resource shapes
                        // only the subcategory list and, with maintenance access, the token check.
                        queryStringBuilder = new StringBuilder("SELECT DEFINITION_ID,DEFINITION_NAME FROM WORK_QUEUE_DEFINITION WHERE CATEGORY_ID IN(" + subCategoriesQueryStr + ") ");
                        isCategoryRelated = true;
                        if (workQueueDefinitionFilter.ApplyMaintenanceAccess)
                        {
                            queryStringBuilder.Append(" AND DEFINITION_ID IN (Select ACCESS.OWNER_ID from ACCESS_TOKEN ACCESS where ACCESS.ACCESS_TYPE IN (@AccessType) AND (ACCESS.RESOURCE_ID = @ResourceId OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) )");
                        }

                        if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
                        {
                            queryStringBuilder.Append(" AND DEFINITION_NAME LIKE @SearchText");
                        }
                        queryStringBuilder.Append(" ORDER BY DEFINITION_NAME");
                    }
                }
                // A new accessor for the final query; the previous one served only the probe.
                databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryStringBuilder.ToString());
                // @ResourceId is bound for a non-empty resource id only when the text refers to
                // it, that is, for the fixed category or with maintenance access. The non-default
                // category query without maintenance never uses it.
                if (!string.IsNullOrEmpty(workQueueDefinitionFilter.ResourceIdentity.Id))
                {
                    if (isDefaultCategory || workQueueDefinitionFilter.ApplyMaintenanceAccess)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionFilter.ResourceIdentity.Id));
                    }
                }

                if (!string.IsNullOrWhiteSpace(workQueueDefinitionFilter.SearchText))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + workQueueDefinitionFilter.SearchText + "%");
                }

                string accessType = GetAccessTypesToFilter(workQueueDefinitionFilter);
                databaseAccessor.AddInParameter(databaseCommand, "@AccessType", DbType.String, accessType);

                // Category values are bound in the numbering SubCategoriesString used: the
                // filter's category first, then the subcategories in the same order, so the counts
                // match.
                if (isCategoryRelated)
                {
                    int cnt = 1;
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionFilter.Category.Id));
                    cnt++;
                    foreach (CategoryIdentity item in categoryCollection)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(item.Id));
                        cnt++;
                    }
                }
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        WorkQueueDefinitionIdentity workQueueDefinition = new WorkQueueDefinitionIdentity();
                        workQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workQueueDefinition.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        workQueueDefinitionCollection.Add(workQueueDefinition);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workQueueDefinitionCollection;
        }

        #endregion

        #region InternalGetPositionScopeForFieldInDefinition

        /// <summary>
        /// Gets the position and scope for a field in definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity"/></param>
        /// <param name="variableIdentity"><see cref="VariableIdentity"/></param>
        /// <returns><see cref="WorkQueueDefinitionField"/></returns>
        private WorkQueueDefinitionField InternalGetPositionScopeForFieldInDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
            WorkQueueDefinitionField workqueueDefinitionField = new WorkQueueDefinitionField();
            try
            {
                string variableId = string.Empty;
                // The variable id loses a leading lower-case c or p, the same rule
                // GetPositionAndTypeForFieldInDefinition applies to field names.
                if (variableIdentity.Id.StartsWith("c", StringComparison.Ordinal) || variableIdentity.Id.StartsWith("p", StringComparison.Ordinal))
                {
                    variableId = variableIdentity.Id.Remove(0, 1);
                }
                else
                {
                    variableId = variableIdentity.Id;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = @"SELECT WORK_QUEUE_DEFINITION_FIELD.FIELD_POSITION, WORK_QUEUE_DEFINITION_FIELD.FIELD_SCOPE FROM WORK_QUEUE_DEFINITION_FIELD 
                                WHERE WORK_QUEUE_DEFINITION_FIELD.DEFINITION_ID = @WorkQueueDefId AND WORK_QUEUE_DEFINITION_FIELD.FIELD_NAME= @WorkQueueDefFieldName";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

                databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@WorkQueueDefFieldName", DbType.String, variableId);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // When no field matches, the new field is returned with its default Position
                    // and Scope. UpdateWorkQueueDefinitionVariableForJob reads a Position of 0 as
                    // no matching field.
                    if (reader.Read())
                    {
                        workqueueDefinitionField.Position = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        workqueueDefinitionField.Scope = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return workqueueDefinitionField;
        }
        #endregion

        #region IsWorkQueueDefinitionInUse

        /// <summary>
        /// Reports whether a definition is used by the latest released or latest designer version
        /// of any process that refers to it. When isDelete is true, a job in one of the listed
        /// statuses also counts. An ignore flag can exclude one named process.
        /// </summary>
        private bool IsWorkQueueDefinitionInUse(string workQueueDefinitionId, bool isDelete, bool ignoreAssociatedProcess, ProcessIdentity associatedProcess)
        {
            bool isInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The join with CATEGORY drops processes whose category row is missing. Any
                // version of a process that refers to the definition makes that process a
                // candidate.
                string commandText = @"	SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID, CATEGORY.NAME FROM BUSINESS_PROCESS, CATEGORY 
						WHERE BUSINESS_PROCESS.CATEGORY_ID = CATEGORY.CATEGORY_ID AND BUSINESS_PROCESS.DEFINITION_ID = @DefinitionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinitionId));

                ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();
                using (DatabaseReader processReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (processReader.Read())
                    {
                        ProcessIdentity identity = new ProcessIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])processReader.GetColumnValue(0));
                        processIdentities.Add(identity);
                    }
                }
                if (processIdentities.Count > 0)
                {
                    foreach (ProcessIdentity processIdentity in processIdentities)
                    {
                        IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                        // The latest released version is checked first and the latest designer
                        // version second; older versions that refer to the definition do not
                        // count. For example, a released version 3 using another definition and a
                        // designer version 4 using this one still make it in use.
                        double latestMapVersion = processRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false).LatestVersion;
                        isInUse = this.WorkQueueDefinitionInUse(processIdentity.Id, latestMapVersion, workQueueDefinitionId);
                        if (isInUse == false)
                        {
                            double latestMapVersionWorkInProgress = processRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.Designer, false).LatestVersion;
                            isInUse = this.WorkQueueDefinitionInUse(processIdentity.Id, latestMapVersionWorkInProgress, workQueueDefinitionId);
                        }
                        // Process ids are compared as strings with ==, so the associated process
                        // must carry the same id text. This override is applied after both version
                        // checks.
                        if (ignoreAssociatedProcess && associatedProcess.Id == processIdentity.Id)
                        {
                            isInUse = false;
                        }

                        // The loop stops at the first process that uses the definition.
                        if (isInUse)
                        {
                            break;
                        }
                    }
                }

                //Check in live job tables
                if (!isInUse && isDelete)
                {
                    // Updates pass isDelete false, so they check only process use; deletes also
                    // look at jobs.
                    isInUse = this.IsWorkQueueDefinitionInUseInLiveJob(workQueueDefinitionId);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return isInUse;
        }

        /// <summary>
        /// True when the given process version row refers to the definition. The version is bound
        /// as a double and must match exactly.
        /// </summary>
        private bool WorkQueueDefinitionInUse(string processId, double latestVersion, string definitionId)
        {
            bool isInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = null;
                string commandText = string.Empty;
                commandText = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS
							      WHERE PROCESS_ID = @ProcessMapId and VERSION = @VersionNum AND DEFINITION_ID = @DefinitId";
                databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessMapId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                databaseAccessor.AddInParameter(databaseCommand, "@VersionNum", DbType.Double, latestVersion);
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitId", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return isInUse;
        }

        /// <summary>
        /// Job statuses are written into the SQL as their short numeric codes taken from the enum,
        /// so nothing from the caller enters the text. Terminated and Completed are in the list, so
        /// jobs in those states also keep a definition in use.
        /// </summary>
        private bool IsWorkQueueDefinitionInUseInLiveJob(string definitionId)
        {
            bool isInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = null;
                StringBuilder commandText = new StringBuilder();
                commandText.Append(@"SELECT WORK_QUEUE_DEFINITION_ID FROM JOB
                                        WHERE JOB_STATUS IN (");
                commandText.Append((short)JobStatus.InProgress);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Received);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Scheduled);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Running);
                commandText.Append(",");
                commandText.Append((short)JobStatus.RunningWithErrors);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Suspended);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Suspending);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Terminating);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Terminated);
                commandText.Append(",");
                commandText.Append((short)JobStatus.Completed);
                commandText.Append(") AND WORK_QUEUE_DEFINITION_ID = @DefinitId");
                databaseCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitId", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                    {
                        isInUse = true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return isInUse;
        }

        #endregion

        #region SubCategories String

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "May need again")]
        private string SubCategoriesString(CategoryIdentity category, CategoryIdentityCollection subCategories)
        {
            int cnt = 1;
            string inStr = " @CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture);
            cnt++;

            if (subCategories != null && subCategories.Count > 0)
            {
                for (int index = 0; index < subCategories.Count; index++)
                {
                    inStr = inStr + ",  @CategoryValue" + cnt.ToString(CultureInfo.InvariantCulture);
                    cnt++;
                }
            }
            return inStr;
        }

        #endregion

        #region IdParameters

        private static string GetIdParameterNames(string prefix, int count)
        {
            StringBuilder parameterNames = new StringBuilder();
            for (int index = 1; index <= count; index++)
            {
                if (parameterNames.Length > 0)
                {
                    parameterNames.Append(",");
                }
                parameterNames.Append(prefix);
                parameterNames.Append(index.ToString(CultureInfo.InvariantCulture));
            }
            return parameterNames.ToString();
        }

        /// <summary>
        /// Binds each id as binary under the prefix plus its 1-based position in enumeration order,
        /// matching the names GetIdParameterNames produced.
        /// </summary>
        private static void AddIdParameters(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, string prefix, IEnumerable<string> ids)
        {
            int index = 1;
            foreach (string id in ids)
            {
                databaseAccessor.AddInParameter(databaseCommand, prefix + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                index++;
            }
        }

        #endregion

        #region GetAccessTokens

        /// <summary>
        /// Replaces the definition's ResourceAccessTokens with what the security repository holds
        /// for its id.
        /// </summary>
        private void GetAccessTokens(WorkQueueDefinition workQueueDefinition)
        {
            ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
            workQueueDefinition.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(workQueueDefinition.Id, 0);
        }

        #endregion

        #region UpdateWorkQueueDefinition

        /// <summary>
        /// Rewrites a definition: validates it, updates the header, deletes and re-inserts all
        /// fields, then replaces the access tokens. The return value tells whether a released or
        /// designer process version still uses the definition; it is computed after the update and
        /// does not stop it. With getRollbackLogData, currentWorkQueueDefinition receives the
        /// previous header and fields.
        /// </summary>
        public bool UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool overwrite, bool isImport, WorkQueueDefinition currentWorkQueueDefinition, bool getRollbackLogData)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
            ArgumentValidator.ValidateForNotNull("categoryId", workQueueDefinition.CategoryIdentity);
            ArgumentValidator.ValidateForNotNull("categoryId", workQueueDefinition.CategoryIdentity.Id);
            bool isWorkQueueDefinitionInUse = false;
            try
            {
                this.CheckIfWorkQueueDefinitionValid(workQueueDefinition);

                // The fields are deleted and written again only after the definition row update
                // has hit a row. When getRollbackLogData is set, the deleted rows come back
                // through an OUTPUT clause and become the previous field set recorded in
                // currentWorkQueueDefinition.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string queryString = @"UPDATE WORK_QUEUE_DEFINITION SET DEFINITION_NAME = @Name, CATEGORY_ID = @CategoryId , 
                           CHANGE_DATE = @ChangeDate , META_DATA = @MetaData";

                if (getRollbackLogData)
                {
                    // OUTPUT DELETED in an UPDATE returns the values from before the change. The
                    // column order must stay category, name, metadata, change date to match
                    // ExecuteWorkQueueDefinitionDataReaderForUpdate.
                    queryString += @" OUTPUT
                                  DELETED.CATEGORY_ID, DELETED.DEFINITION_NAME, DELETED.META_DATA, DELETED.CHANGE_DATE ";
                }
                queryString += " WHERE DEFINITION_ID = @DefinitionId ";
				// Without overwrite, the update hits the row only if its stored CHANGE_DATE, with
				// milliseconds removed in SQL, equals the caller's LastModifiedOn after
				// DateHelper.RemoveMilliseconds. A stored time of 10:15:30.457 is compared as
				// 10:15:30. If another write changed the date meanwhile, no row matches and the
				// call fails.
				if (!overwrite)
				{
					queryString += " AND  DATEADD(ms, -DATEPART(ms, CHANGE_DATE), CHANGE_DATE) = @OriginalChangeDate";
				}				
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);
				databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.Id));
				// Same fallback as AddWorkQueueDefinition: an unknown category is replaced by the
				// fixed fallback id on the caller's object.
				if (!RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(workQueueDefinition.CategoryIdentity.Id))
				{
					workQueueDefinition.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
				}
				databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(workQueueDefinition.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, workQueueDefinition.Identity.Name);
                // The new CHANGE_DATE is the imported timestamp on imports that carry one and the
                // server's local time otherwise. It becomes the value the next non-overwrite
                // update has to present.
                if (isImport && workQueueDefinition.LastModifiedOn != default(DateTime))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ChangeDate", DbType.DateTime, workQueueDefinition.LastModifiedOn);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ChangeDate", DbType.DateTime, DateTime.Now);
                }
                databaseAccessor.AddInParameter(databaseCommand, "@MetaData", DbType.String, workQueueDefinition.Metadata);
				if (!overwrite)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@OriginalChangeDate", DbType.DateTime, DateHelper.RemoveMilliseconds(workQueueDefinition.LastModifiedOn));
				}	
                int result = 0;
                if (getRollbackLogData)
                {
                    // The holder gets a fresh identity with the same id before the reader fills
                    // its category, name, metadata and change date from the OUTPUT row.
                    currentWorkQueueDefinition.Identity = new WorkQueueDefinitionIdentity();
                    currentWorkQueueDefinition.Identity.Id = workQueueDefinition.Identity.Id;
                    result = ExecuteWorkQueueDefinitionDataReaderForUpdate(currentWorkQueueDefinition, databaseAccessor, databaseCommand);
                }
                else
                {
                    result = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                // Zero rows means the id is unknown or, without overwrite, the stored change date
                // no longer matches. The user exception is not a DbException, so it leaves the
                // catch below unchanged.
                if (result <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkqueueDefinitionIdChangeDate);
                }
                // The new collection is written in full, so fields left out of it disappear, and
                // positions and names come only from the caller's collection.
                WorkQueueDefinitionFieldCollection deletedWorkQueueDefinitionFields = this.DeleteWorkQueueDefinitionFields(workQueueDefinition.Identity, getRollbackLogData);
                if (getRollbackLogData)
                {
                    currentWorkQueueDefinition.Fields = deletedWorkQueueDefinitionFields;
                }
				this.AddWorkqueueDefinitionFields(workQueueDefinition.Identity, workQueueDefinition.Fields);
                // isDelete false limits the check to process versions, and no process is ignored.
                isWorkQueueDefinitionInUse = this.IsWorkQueueDefinitionInUse(workQueueDefinition.Id, false, false, null);
				// Tokens are replaced last, after the in-use check, so a failure before this point
				// leaves the old token set in place.
				this.AddAccessTokens(workQueueDefinition, true);
            }
            catch (DbException ex)
            {
                // A unique constraint clash becomes a user error; other database errors become
                // DBNonSpecificError.
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueConstraintViolation, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
            return isWorkQueueDefinitionInUse;
        }
		#endregion

		#region UpdateWorkQueueDefinitionVariableForJob

		/// <summary>
		/// Update the work queue's variable value to the job.
		/// </summary>
		/// <param name="jobIdentity">Identity of the <see cref="Job"/></param>
		/// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity" /></param>
		/// <param name="variable"><see cref="Variable" /></param>
		public void UpdateWorkQueueDefinitionVariableForJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, Variable variable)
		{
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
			ArgumentValidator.ValidateForNotNull("Variable", variable);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("VariableId", variable.Identity.Id);
			try
			{
				WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
				// Position and scope come from the definition's field whose name matches the
				// variable id without its c or p prefix.
				workQueueDefinitionField = InternalGetPositionScopeForFieldInDefinition(workQueueDefinitionIdentity, variable.Identity);
				// Position 0 is the unmatched result, so a variable with no field in the
				// definition changes nothing.
				if (workQueueDefinitionField.Position != 0)
				{
					// The job identity is passed as the update job, so a scope-0 field is matched
					// on UPDATE_ID and any other scope on JOBID.
					InternalUpdateWorkQueueDefinitionVariableForJob(jobIdentity, workQueueDefinitionField, variable);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
			}
		}

		#endregion

        #region UpdateWorkQueueDefinitionVariablesForJob

        /// <summary>
        /// Update the work queue variable details for the given criteria
        /// </summary>
        /// <param name="singleOwnerId">conditional flag for variable check</param>
        /// <param name="updateJobIdentity">Identity of <see cref="Job"/></param>
        /// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity" /></param>
        /// <param name="jobIdentity">Identity of <see cref="Job"/></param>
        /// <param name="variableCollection"><see cref="VariableCollection" /></param>
        public void UpdateWorkQueueDefinitionVariablesForJob(bool singleOwnerId, JobIdentity updateJobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity jobIdentity, VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("UpdateId", updateJobIdentity.Id);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // An empty job id, or one equal to the update job id, means the update job's own
                // values are written in two passes by
                // InternalUpdateWorkQueueDefinitionVariablesForJob. Any other job id builds the
                // statements below.
                if (string.IsNullOrEmpty(jobIdentity.Id) || (jobIdentity.Id == updateJobIdentity.Id))
                {
                    this.InternalUpdateWorkQueueDefinitionVariablesForJob(singleOwnerId, workQueueDefinitionIdentity, updateJobIdentity, variableCollection);
                }
                else
                {
                    string livefieldUpdateQuery = "UPDATE LIVE_WORK_QUEUE_DEFINITION SET";
                    string casefieldUpdateQuery = livefieldUpdateQuery;
                    List<string> liveFieldValues = new List<string>();
                    List<string> caseFieldValues = new List<string>();

                    WorkQueueDefinitionFieldCollection fieldCollection = this.GetFieldDetailsForDefinition(workQueueDefinitionIdentity);
                    bool isLiveFieldUpdateNeeded = false;
                    bool isNonliveFieldUpdateNeeded = false;
                    foreach (WorkQueueDefinitionField workQueueDefinitionField in fieldCollection)
                    {
                        // Duplicates by id and owner are collapsed, keeping the last one: x(A)=1,
                        // y, x(A)=2 becomes y, x(A)=2. The unique list is rebuilt for every field
                        // and gives the same result each time.
                        VariableCollection uniqueVariableCollection = new VariableCollection();
                        foreach (Variable variable in variableCollection)
                        {
                            Variable vrble = uniqueVariableCollection.Find(x => x.Identity.Id == variable.Identity.Id && x.Identity.OwnerId == variable.Identity.OwnerId);
                            if (vrble != null)
                            {
                                uniqueVariableCollection.Remove(vrble);
                            }
                            uniqueVariableCollection.Add(variable);
                        }
                        foreach (Variable variable in uniqueVariableCollection)
                        {
                            string variableId = string.Empty;
                            if (variable.Identity.Id.StartsWith("c", StringComparison.Ordinal) || variable.Identity.Id.StartsWith("p", StringComparison.Ordinal))
                            {
                                variableId = variable.Identity.Id.Remove(0, 1);
                            }
                            else
                            {
                                variableId = variable.Identity.Id;
                            }
                            if (string.Compare(workQueueDefinitionField.Name, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string ownerId = string.Empty;
                                string id = string.Empty;
                                id = variable.Identity.Id;
                                // With singleOwnerId, any variable matching the field is used;
                                // otherwise the variable's owner id must equal the job id.
                                if (!singleOwnerId)
                                {
                                    ownerId = variable.Identity.OwnerId;
                                }
                                if (singleOwnerId || ownerId == jobIdentity.Id)
                                {
                                    string trimmedValue = string.Empty;
                                    if (Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Length > 100)
                                    {
                                        trimmedValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Substring(0, 100).Trim();
                                    }
                                    else
                                    {
                                        trimmedValue = GetFieldValue(variable);
                                    }

                                    // A c-prefixed variable on a scope-1 field is written at once
                                    // to the row whose JOBID is the update job. FindVariable is
                                    // then asked for the bare id and for the p-prefixed id. Only
                                    // when both return a variable is this one left out of the
                                    // case-field update below; otherwise it is also queued there.
                                    if (id.StartsWith("c", StringComparison.Ordinal) && workQueueDefinitionField.Scope == 1)
                                    {
                                        // The field's Position names the column, so position 4
                                        // gives FIELD4VALUE.
                                        string query = "UPDATE LIVE_WORK_QUEUE_DEFINITION SET FIELD" + workQueueDefinitionField.Position.ToString() + "VALUE=@FiledValue	WHERE JOBID = @UpdateJobId";
                                        DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(query);
                                        databaseAccessor.AddInParameter(updateCommand, "@FiledValue", DbType.String, trimmedValue);
                                        databaseAccessor.AddInParameter(updateCommand, "@UpdateJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                                        databaseAccessor.ExecuteNonQuery(updateCommand);
                                        id = id.Remove(0, 1);
                                        if (variableCollection.FindVariable(id) != null)
                                        {
                                            id = id.Insert(0, "p");
                                            if (variableCollection.FindVariable(id) != null)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    // Scope-1 values go to the case statement, keyed by both
                                    // UPDATE_ID and JOBID. Other values go to the live statement,
                                    // which updates every row with the same UPDATE_ID. Each
                                    // assignment takes the next number from its own list, so two
                                    // live fields at positions 2 and 5 give "SET FIELD2VALUE =
                                    // @LiveFieldValue1, FIELD5VALUE = @LiveFieldValue2,".
                                    if (workQueueDefinitionField.Scope == 1)
                                    {
                                        caseFieldValues.Add(trimmedValue);
                                        casefieldUpdateQuery += " FIELD" + workQueueDefinitionField.Position.ToString() + "VALUE = @CaseFieldValue" + caseFieldValues.Count.ToString(CultureInfo.InvariantCulture) + ",";
                                        isNonliveFieldUpdateNeeded = true;
                                    }
                                    else
                                    {
                                        liveFieldValues.Add(trimmedValue);
                                        livefieldUpdateQuery += " FIELD" + workQueueDefinitionField.Position.ToString() + "VALUE = @LiveFieldValue" + liveFieldValues.Count.ToString(CultureInfo.InvariantCulture) + ",";
                                        isLiveFieldUpdateNeeded = true;
                                    }
                                }
                            }
                        }
                    }

                    if (isLiveFieldUpdateNeeded)
                    {
                        // The trailing comma left by the last assignment is cut before the WHERE
                        // clause is added.
                        livefieldUpdateQuery = livefieldUpdateQuery.Substring(0, livefieldUpdateQuery.Length - 1);
                        string nonliveLastClause = string.Empty;
                        nonliveLastClause = " WHERE UPDATE_ID = @UpdateJobId";
                        livefieldUpdateQuery += nonliveLastClause;
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(livefieldUpdateQuery);
                        databaseAccessor.AddInParameter(databaseCommand, "@UpdateJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                        // Parameters are bound with the list index plus one, matching the numbers
                        // written into the text.
                        for (int index = 0; index < liveFieldValues.Count; index++)
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@LiveFieldValue" + (index + 1).ToString(CultureInfo.InvariantCulture), DbType.String, liveFieldValues[index]);
                        }
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                    if (isNonliveFieldUpdateNeeded)
                    {
                        casefieldUpdateQuery = casefieldUpdateQuery.Substring(0, casefieldUpdateQuery.Length - 1);
                        string liveLastClause = string.Empty;
                        liveLastClause = " WHERE UPDATE_ID = @UpdateJobId AND JOBID = @JobId";
                        casefieldUpdateQuery += liveLastClause;
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(casefieldUpdateQuery);
                        databaseAccessor.AddInParameter(databaseCommand, "@UpdateJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                        for (int index = 0; index < caseFieldValues.Count; index++)
                        {
                            databaseAccessor.AddInParameter(databaseCommand, "@CaseFieldValue" + (index + 1).ToString(CultureInfo.InvariantCulture), DbType.String, caseFieldValues[index]);
                        }
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
        }

        #endregion

        #region InternalUpdateWorkQueueDefinitionVariableForJob

        /// <summary>
        /// Writes one variable's value into the column at the field's position. For scope 0 the id
        /// is matched on UPDATE_ID, so every row sharing that update id changes; for any other
        /// scope it is matched on JOBID.
        /// </summary>
        private void InternalUpdateWorkQueueDefinitionVariableForJob(JobIdentity updateJobIdentity, WorkQueueDefinitionField workQueueDefinitionField, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("JobIdentity", updateJobIdentity);
            ArgumentValidator.ValidateForNotNull("WorkQueueDefinitionField", workQueueDefinitionField);
            ArgumentValidator.ValidateForNotNull("Variable", variable);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string updateQuery = string.Empty;

                if (workQueueDefinitionField.Scope == 0)
                {
                    updateQuery = "UPDATE LIVE_WORK_QUEUE_DEFINITION SET FIELD" + workQueueDefinitionField.Position.ToString() + "VALUE = @FieldValue WHERE UPDATE_ID = @JobId";
                }
                else
                {
                    updateQuery = "UPDATE LIVE_WORK_QUEUE_DEFINITION SET FIELD" + workQueueDefinitionField.Position.ToString() + "VALUE = @FieldValue WHERE JOBID = @JobId";
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateQuery);
                string trimmedValue = null;
                // A null value stays null and is stored as NULL. A value over 100 characters is
                // cut to its first 100 and trimmed; anything else goes through GetFieldValueToSave
                // untrimmed.
                if (variable.Value != null)
                {
                    if (Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Length > 100)
                    {
                        trimmedValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Substring(0, 100).Trim();
                    }
                    else
                    {
                        trimmedValue = GetFieldValue(variable);
                    }
                }
                // Same binding rule as AddWorkQueueDefinitionVariablesToJob: non-empty text as is,
                // an empty string on Text or TextArea as an empty string, anything else as NULL.
                // Here the type is judged by the variable rather than the field.
                if (!string.IsNullOrEmpty(trimmedValue))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@FieldValue", DbType.String, trimmedValue);
                }
                else
                {
                    if ((variable.VariableType == VariableType.Text || variable.VariableType == VariableType.TextArea) && trimmedValue != null && trimmedValue.Length == 0)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@FieldValue", DbType.String, string.Empty);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@FieldValue", DbType.String, DBNull.Value);
                    }
                }
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
        }

        #endregion

        #region UpdateWorkQueueData

        /// <summary>
        /// Builds and runs one UPDATE that sets every field with a matching variable. With
        /// isCaseData, all fields are considered and the WHERE clause also requires JOBID to equal
        /// the update job id. Without it, scope-1 fields are skipped and every row sharing the
        /// UPDATE_ID is updated.
        /// </summary>
        private void UpdateWorkQueueData(JobIdentity updateJobIdentity, WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection, VariableCollection variableCollection, bool singleOwnerId, bool isCaseData)
        {
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            StringBuilder updateQuery = new StringBuilder();
            updateQuery.Append("UPDATE LIVE_WORK_QUEUE_DEFINITION SET ");
            List<string> fieldValues = new List<string>();
            bool isFieldUpdateNeeded = false;
            bool isFirstField = true;
            foreach (WorkQueueDefinitionField workQueueDefinitionField in workQueueDefinitionFieldCollection)
            {
                // A case-data pass takes every field; the other pass leaves scope-1 fields out.
                if (isCaseData || workQueueDefinitionField.Scope != 1)
                {
                    VariableCollection uniqueVariableCollection = new VariableCollection();
                    foreach (Variable variable in variableCollection)
                    {
                        Variable vrble = uniqueVariableCollection.Find(x => x.Identity.Id == variable.Identity.Id && x.Identity.OwnerId == variable.Identity.OwnerId);
                        if (vrble != null)
                        {
                            uniqueVariableCollection.Remove(vrble);
                        }
                        uniqueVariableCollection.Add(variable);
                    }
                    foreach (Variable variable in uniqueVariableCollection)
                    {
                        string variableId = string.Empty;
                        if (variable.Identity.Id.StartsWith("c", StringComparison.Ordinal) || variable.Identity.Id.StartsWith("p", StringComparison.Ordinal))
                        {
                            variableId = variable.Identity.Id.Remove(0, 1);
                        }
                        else
                        {
                            variableId = variable.Identity.Id;
                        }
                        if (string.Compare(workQueueDefinitionField.Name, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            string ownerId = string.Empty;
                            if (!singleOwnerId)
                            {
                                ownerId = variable.Identity.OwnerId;
                            }
                            // Owner filtering works as in
                            // UpdateWorkQueueDefinitionVariablesForJob, except that the owner must
                            // equal the update job id.
                            if (singleOwnerId || ownerId == updateJobIdentity.Id)
                            {
                                string trimmedValue = string.Empty;
                                if (Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Length > 100)
                                {
                                    trimmedValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture).Substring(0, 100).Trim();
                                }
                                else
                                {
                                    trimmedValue = this.GetFieldValue(variable);
                                }
                                // isFirstField places the comma between assignments, so the text
                                // never ends with one.
                                if (!isFirstField)
                                {
                                    updateQuery.Append(" , ");
                                }
                                updateQuery.Append(" FIELD");
                                updateQuery.Append(workQueueDefinitionField.Position);
                                // An empty SqlDateTime value is written as the literal NULL with
                                // no parameter, so it takes no number. Every other value, an empty
                                // string included, gets the next @FieldValueN. So Text "" is
                                // stored as an empty string and SqlDateTime "" as NULL.
                                if (variable.VariableType == VariableType.SqlDateTime && string.IsNullOrEmpty(trimmedValue))
                                {
                                    updateQuery.Append("VALUE = NULL");
                                }
                                else
                                {
                                    fieldValues.Add(trimmedValue);
                                    updateQuery.Append("VALUE = @FieldValue");
                                    updateQuery.Append(fieldValues.Count.ToString(CultureInfo.InvariantCulture));
                                }
                                isFieldUpdateNeeded = true;
                                isFirstField = false;
                            }
                        }
                    } //inner foreach
                }
            } //outer foreach
            updateQuery.Append(" WHERE UPDATE_ID = @UpdateJobId");
            if (isCaseData)
            {
                updateQuery.Append(" AND JOBID = @UpdateJobId");
            }
            // When no variable matched, the assembled text is dropped and nothing runs.
            if (isFieldUpdateNeeded)
            {
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(updateQuery.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@UpdateJobId", DbType.Binary, BinaryConverter.ConvertStringToByte(updateJobIdentity.Id));
                for (int index = 0; index < fieldValues.Count; index++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@FieldValue" + (index + 1).ToString(CultureInfo.InvariantCulture), DbType.String, fieldValues[index]);
                }
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
        }
        #endregion

        #region UpdateWorkQueueDefinitionVariablesForJob

        /// <summary>
        /// Writes the update job's values in two passes over the same field list: first case data
        /// for the row whose JOBID is the update job, then non-case fields for every row with that
        /// UPDATE_ID.
        /// </summary>
        private void InternalUpdateWorkQueueDefinitionVariablesForJob
            (bool singleOwnerId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity updateJobIdentity, VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull("UpdateJobIdentity", updateJobIdentity);
            ArgumentValidator.ValidateForNotNull("VariableCollection", variableCollection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("UpdateJobId", updateJobIdentity.Id);
            try
            {
                WorkQueueDefinitionFieldCollection fieldCollection = null;

                fieldCollection = new WorkQueueDefinitionFieldCollection();
                fieldCollection = this.GetFieldDetailsForDefinition(workQueueDefinitionIdentity);
                this.UpdateWorkQueueData(updateJobIdentity, fieldCollection, variableCollection, singleOwnerId, true);
                this.UpdateWorkQueueData(updateJobIdentity, fieldCollection, variableCollection, singleOwnerId, false);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBNonSpecificError, ex);
            }
        }
        #endregion

        #region GetFieldValue

        /// <summary>
        /// A throwaway field object exists only to call GetFieldValueToSave; the result is not
        /// trimmed here.
        /// </summary>
        private string GetFieldValue(Variable variable)
        {
            WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
            return workQueueDefinitionField.GetFieldValueToSave(variable);
        }
        #endregion

        #region CheckIfWorkQueueDefinitionValid

        /// <summary>
        /// Throws a user exception for the first broken rule. Many name problems share the
        /// BlankName code, so the code alone does not tell which rule failed.
        /// </summary>
        private void CheckIfWorkQueueDefinitionValid(WorkQueueDefinition workQueueDefinition)
        {
            // A name is rejected if it contains any character from these sets or an apostrophe.
            char[] invalidChars = { '\\', '?', '/', ':', '*', '"', '<', '>', '|', '%', '#', '&' };
            char[] invalidCharsReserved = { '?', '*', '"', '<', '>', '|', '%', '#', '&' };
            char[] invalidCharFieldNames = { '(', ')', '+', '$', '£', '€', '^', '{', '}', '[', ']', '@', '~', '.', ',', ';', '!' };

            if (workQueueDefinition.Name == null || workQueueDefinition.Name.Length == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BlankName);
            }

            // More than 40 characters fails, so a 41-character name is refused.
            // GetUniqueWorkQueueDefinitionName keeps its copy names within the same 40.
            if (workQueueDefinition.Name.Length > 40)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNameLength);
            }

            // More than 30 fields fails; 30 is also the number of field slots the live-table
            // queries read and write.
            if (workQueueDefinition.Fields.Count > 30)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TooManyFieldsInWorkQueueDefinition);
            }

            // A name that ValidationHelper.ValidateInt32 accepts is refused, and so is a name
            // whose first character it accepts.
            if (ValidationHelper.ValidateInt32(workQueueDefinition.Name))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BlankName);
            }

            if (workQueueDefinition.Name.IndexOfAny(invalidChars) >= 0 ||
                  workQueueDefinition.Name.IndexOfAny(invalidCharsReserved) >= 0 ||
                  workQueueDefinition.Name.IndexOfAny(invalidCharFieldNames) >= 0 ||
                  workQueueDefinition.Name.IndexOfAny("'".ToCharArray()) >= 0
                  )
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BlankName);
            }

            char firstNameChar = workQueueDefinition.Name[0];
            if (ValidationHelper.ValidateInt32(firstNameChar.ToString()))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BlankName);
            }

            foreach (WorkQueueDefinitionField item in workQueueDefinition.Fields)
            {
                // A field name longer than 30 characters or a display name longer than 50 fails;
                // null names pass this check.
                if (item.Name != null && item.Name.Length > 30)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkQueueDefinitionFieldNameLength);
                }

                if (item.DisplayName != null && item.DisplayName.Length > 50)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidWorkQueueDefinitionFieldDisplayNameLength);
                }
            }

            // Every field is compared with every field, itself included, so a count of 1 is normal
            // and 2 or more means a clash. Positions 1, 2, 2 fail with
            // DuplicateWorkQueueDefinitionFieldPosition. Names compare with ==, ordinal and
            // case-sensitive, so "Amt" and "amt" may coexist, while two null names count as
            // duplicates. For each field the position check comes first.
            foreach (WorkQueueDefinitionField item in workQueueDefinition.Fields)
            {
                int positionCount = 0;
                int nameCount = 0;

                foreach (WorkQueueDefinitionField copyItem in workQueueDefinition.Fields)
                {
                    if (item.Position == copyItem.Position)
                    {
                        positionCount++;
                    }
                    if (item.Name == copyItem.Name)
                    {
                        nameCount++;
                    }
                }

                if (positionCount > 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWorkQueueDefinitionFieldPosition);
                }

                if (nameCount > 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWorkQueueDefinitionFieldName);
                }
            }
        }
        #endregion

        #region ExecuteWorkflowDataReader

        /// <summary>
        /// Runs the UPDATE with its OUTPUT clause and copies the first returned row, holding the
        /// values from before the update, into the holder. The result is 1 when a row came back and
        /// 0 otherwise, so it is at most 1 even if more rows changed.
        /// </summary>
        private int ExecuteWorkQueueDefinitionDataReaderForUpdate(WorkQueueDefinition currentWorkQueueDefinition, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int result = 0;
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (reader.Read())
                {
                    currentWorkQueueDefinition.CategoryIdentity = new CategoryIdentity();
                    currentWorkQueueDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    currentWorkQueueDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    currentWorkQueueDefinition.Metadata = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    currentWorkQueueDefinition.LastModifiedOn = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    result++;
                }
            }
            return result;
        }
        #endregion
    }

	#endregion
}
#pragma warning restore 1591
