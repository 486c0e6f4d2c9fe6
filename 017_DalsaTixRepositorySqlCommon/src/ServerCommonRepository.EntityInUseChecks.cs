/*
 * Runs delete statements and "is it in use" checks against the main SQL Server database for a
 * partial repository class. The deletes cover document-type zoom settings, failed worker tasks,
 * request tokens, expired OCR results, deployment schedule history, reporting tags, form
 * references, category access, navigation localisation and import sources; the checks cover entity
 * definitions, entity instances and time categories. Most methods create their own
 * DatabaseAccessor on MainDBConnectionString, send one parameterized SQL string command (two for
 * time categories), and read either rows or the affected count. String identifiers are converted
 * to binary parameters by BinaryConverter. Where a database exception is caught it is rethrown as
 * a DatabaseError system exception, and no state is kept between calls.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Xml;
	using Agility.Common.Validation;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Logging;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Model.BusinessCalendars;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Import;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.CloudOCR;
	using DalsaTix.Core.Model.Entities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Integration;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.JobSchedulers;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Navigation;
	using DalsaTix.Core.Model.Rules;	
	using DalsaTix.Integration.Common.Xml;
	using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
		#region DocType CustomZoom
		/// <summary>
		/// Removes the custom zoom rows of one document type and treats zero affected rows as
		/// failure. That user exception, with code DocTypeCustomZoomDeleteFailure, is thrown inside
		/// the try; it is not a DbException, so it reaches the caller unwrapped, while driver
		/// errors become a DatabaseError system exception.
		/// </summary>
		public void DeleteDocumentTypeCustomZoom(string documentTypeId)
		{
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = @"DELETE FROM DOC_TYPE_CUSTOM_ZOOM WHERE DOC_TYPE_ID = @DocTypeId";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));

				if (databaseAccessor.ExecuteNonQuery(dbCommand) < 1)
				{
					DalsaTix.Common.ErrorHandling.ApplicationException ex = ExceptionHandler.CreateUserException(ErrorCode.DocTypeCustomZoomDeleteFailure, null);
					throw ex;
				}
			}
			catch (DbException dbException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw ex;
			}
		}
		#endregion
		#region WorkerTask - Delete
		/// <summary>
		/// Deletes one batch of failed worker tasks whose type appears in the filter's list and
		/// returns true when at least one row was removed. The batch cap of 10000 rows is bound as
		/// a parameter to DELETE TOP, so a true result after exactly 10000 rows means matching rows
		/// may remain.
		/// </summary>
		public bool DeleteFailedNonSystemWorkerTasks(NonSystemTasksFilter nonSystemTasksFilter)
		{
			ArgumentValidator.ValidateForNotNull("nonSystemTasksFilter", nonSystemTasksFilter);

			try
			{
				var databaseAccessor = new DatabaseAccessor(
					MainDBConnectionString,
					DatabaseType.SqlServer);

				// The {0} slot is filled with a comma-separated list of numeric task type codes,
				// because an IN list cannot be passed as a single parameter.
				string sqlQuery = @"DELETE TOP (@RecordsToDelete) FROM WORKER_TASK WHERE TASK_TYPE IN ({0}) AND STATUS = @Status";

				StringBuilder stringBuilder = new StringBuilder();
				// isFirstTime both suppresses the leading comma and, after the loop, tells whether
				// the filter held any types at all.
				bool isFirstTime = true;
				foreach (CoreWorkerTaskType WorkerTaskType in nonSystemTasksFilter.WorkerTaskTypes)
				{                    
                    if (isFirstTime)
					{
                        isFirstTime = false;
                    }
                    else
                    {
                        stringBuilder.Append(",");
                    }

                    // Appends the numeric code of each enum value; for example, types with codes 3
                    // and 7 produce the text 3,7 and therefore the clause IN (3,7).
                    stringBuilder.Append((short)WorkerTaskType.TaskType);
				}

				// An empty type list would produce IN (), which is invalid SQL, so the method
				// returns false without touching the database.
				if (isFirstTime)
				{
					return false;
				}

				sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, stringBuilder);

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // The timeout comes from application settings rather than the command's default,
                // giving the large batch delete the configured amount of time.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

				databaseAccessor.AddInParameter(dbCommand, "@RecordsToDelete", DbType.Int32, 10000);
				databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (short) WorkerTaskStatus.Failed);

				return databaseAccessor.ExecuteNonQuery(dbCommand) > 0;
			}
			catch (DbException dbException)
			{
				SystemException exceptionToThrow = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw exceptionToThrow;
			}
		}
		#endregion

		#region Request Token - Delete Methods

		/// <summary>
		/// Deletes the Request Token specified by the supplied token string
		/// </summary>
		/// <param name="requestToken">Request Token as string value</param>
		/// <returns>True if the specified Request Token was deleted; Otherwise, false</returns>
		public bool DeleteRequestToken(string requestToken)
		{
			// Removes a single token by its id. Empty or whitespace-only input is rejected by the
			// validator before any database work. The result is true only when a row was actually
			// deleted, so an unknown token gives false rather than an error.
			bool returnValue = false;
			ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("requestToken", requestToken);

			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = @"DELETE FROM REQUEST_TOKEN WHERE TOKEN_ID = @TokenId";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@TokenId", DbType.Binary, BinaryConverter.ConvertStringToByte(requestToken));

				returnValue = databaseAccessor.ExecuteNonQuery(dbCommand) > 0;
			}
			catch (DbException dbException)
			{
				SystemException exceptionToThrow = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw exceptionToThrow;
			}

			return returnValue;
		}

		/// <summary>
		/// Deletes the Request Tokens exceeded its timeout interval
		/// </summary>
		/// <param name="requestTokenTimeoutIntervalInMinutes">Request Token Timeout in minutes</param>
		public void DeleteRequestTokensExceededTimeout(int requestTokenTimeoutIntervalInMinutes)
		{
			// Purges every token created at or before now minus the interval, with no result and
			// no check of the affected count. For example, an interval of 30 at 10:45 gives a
			// cutoff of 10:15, and an interval of 0 removes all tokens created up to now.
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// The cutoff is computed from the application server's local clock, not from the
				// database clock.
				var serverCurrentTime = DateTime.Now;
				var requestTokenExpirationTimespan = new TimeSpan(0, requestTokenTimeoutIntervalInMinutes, 0);
				var expiredRequestTokensValidToDate = serverCurrentTime - requestTokenExpirationTimespan;

				string sqlQuery = @"DELETE FROM REQUEST_TOKEN WHERE CREATED_DATE <= @CheckDateTime ";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@CheckDateTime", DbType.DateTime, expiredRequestTokensValidToDate);

				databaseAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbException)
			{
				SystemException exceptionToThrow = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw exceptionToThrow;
			}
		}
		#endregion // Request Token - Delete Methods

		#region Cloud OCR

		/// <summary>
		/// Removes completed asynchronous OCR worker tasks whose result completed before the
		/// retention window, and returns the storage blob ids those results referred to so they can
		/// be removed as well. The OUTPUT DELETED.DATA_XML clause lets one statement both delete
		/// the rows and hand back their XML, which the reader then parses.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Globalization",
			"CA1303:Do not pass literals as localized parameters",
			MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
			Justification = "Its for logging")]
		public AzureBlobsCollection DeleteTimedOutOcrResults()
		{
			var filesToBeDeletedFromStorage = new AzureBlobsCollection();

			try
			{
				Logger.LogMessage("DeleteTimedOutOcrResults() repository >> executing sql for retention policy");				

				// Example: a retention period of 3600 seconds at 12:00 gives a cutoff of 11:00,
				// and any task completed before 11:00 is removed.
				DateTime retentionNow = DateTime.Now.AddSeconds(-ApplicationSettings.OcrAsyncResultsRetentionPeriodInSecs);

				// CompletedDate is read from the first matching node of the stored XML and
				// converted with style 120, the ODBC canonical yyyy-mm-dd hh:mi:ss form, so the
				// stored text must follow that form for the conversion to succeed.
				string sqlQuery = @"DELETE FROM WORKER_TASK
                                OUTPUT DELETED.DATA_XML
                                WHERE STATUS=@Status AND TASK_TYPE=@TaskType AND
                                CONVERT(DATETIME2, DATA_XML.value('(/OCRDocumentResult/CompletedDate)[1]', 'varchar(80)'), 120) < @RetentionDate";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

				databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (short) WorkerTaskStatus.Completed);
				databaseAccessor.AddInParameter(dbCommand, "@TaskType", DbType.Int16, (short) CoreWorkerTaskType.OCRAsyncProcess);
				databaseAccessor.AddInParameter(dbCommand, "@RetentionDate", DbType.DateTime, retentionNow);

				// The rows are already deleted when the reader returns them; reading only collects
				// blob ids, and rows skipped below are still gone from the table.
				using (var reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						// Column 0 is the deleted DATA_XML, cast to string and deserialized into
						// an OCRDocumentResult.
						var ocrDocumentResult = XmlConverter.ConvertFromXml<OCRDocumentResult>((string)reader.GetColumnValue(0));
						// A result with neither blob id, or with no OCRDocument at all, leaves
						// nothing to clean up in storage. When only one id is present the entry is
						// still added, with the other id left null or blank.
						if (string.IsNullOrWhiteSpace(ocrDocumentResult.OCRDocument?.ReturnedPerfectedImageBlobId)
							&& string.IsNullOrWhiteSpace(ocrDocumentResult.OCRDocument?.ReturnedGeneratedPdfBlobId))
						{
							continue;
						}

						filesToBeDeletedFromStorage.Add(new AzureBlobs()
						{
							GeneratedPdfBlobId = ocrDocumentResult.OCRDocument?.ReturnedGeneratedPdfBlobId,
							PerfectedImageBlobId = ocrDocumentResult.OCRDocument?.ReturnedPerfectedImageBlobId
						});
					}
				}

				Logger.LogMessage("DeleteTimedOutOcrResults() repository >> finished executing sql for retention policy");
            }
			catch (DbException dbException)
			{
				SystemException exceptionToThrow = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw exceptionToThrow;
			}

			return filesToBeDeletedFromStorage;
		}
		#endregion

		#region Deployment schedule history

		/// <summary>
		/// Deletes the history row of one deployment schedule after rejecting a null identity. The
		/// affected count is ignored, so an id with no history completes silently.
		/// </summary>
		public void DeleteDeploymentScheduleHistory(JobScheduleIdentity scheduleIdentity)
		{
			ArgumentValidator.ValidateForNotNull("JobSchedulerIdentity", scheduleIdentity);

			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sqlQuery = @"DELETE FROM DEPLOYMENT_SCHEDULE_HISTORY WHERE UNIQUE_ID = @ScheduleId";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleIdentity.ScheduleId));
				databaseAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw ex;
			}
		}
		#endregion //Deployment schedule history

		#region Reporting Tags
		/// <summary>
		/// deletes all the reporting tags
		/// </summary>
		private void DeleteReportingTags()
		{
			// Clears the whole REPORTING_TAG table, since there is no WHERE clause. There is no
			// catch here, so any database exception reaches the caller in its original form.
			string query = "DELETE FROM REPORTING_TAG";
			var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
			databaseAccessor.ExecuteNonQuery(dbCommand);
		}
		#endregion //Reporting Tags

		#region NavigationRedirectReferences
		/// <summary>
		/// Method used to delete navigation forms references
		/// </summary>
		/// <param name="navId">The navigation id.</param>
		private void DeleteNavigationRedirectReferences(string navId)
		{
			// Only form references of the Navigation reference type are removed, so a row with the
			// same id but a different reference type stays.
			try
			{
				string sqlQuery = @"DELETE FROM FORM_REFERENCE WHERE REF_ID = @ID AND REF_TYPE = @RefType";
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(navId));
				databaseAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int32, (int)FormReferenceType.Navigation);
				databaseAccessor.ExecuteNonQuery(dbCommand);
			}

			catch (DbException dbException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw ex;
			}
		}

		#endregion //NavigationRedirectReferences

		#region SPPEntity
		/// <summary>
		/// Does The entity has instances?
		/// </summary>
		/// <param name="entityDefinitionIdentity">The Entity Definition Identity</param>
		private bool DoesEntityDefintionHaveInstances(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			// TOP 1 stops the scan at the first instance because only existence matters; a single
			// returned row makes the result true.
			ArgumentValidator.ValidateForNotNull("taEntityDefinitionIdentity", entityDefinitionIdentity);

			bool returnValue = false;
			string query = string.Empty;
			try
			{
				query = @"SELECT TOP 1 ENTITY_DEFINITION_ID FROM ENTITY_INSTANCE
                            WHERE ENTITY_DEFINITION_ID = @EntityDefinitionId";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@EntityDefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// An empty result leaves returnValue false, meaning the definition has no
					// instances.
					if (reader.Read())
						returnValue = true;
				}
			}
			catch (Microsoft.Data.SqlClient.SqlException sqlException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
				throw ex;
			}

			return returnValue;
		}
		#endregion

		#region Localised Mesasges
		/// <summary>
		/// Removes one localised error message from every LocalisationStrings entry stored under a
		/// fixed localisation identity at version 0, then saves the whole modified collection back
		/// in one call. The collection is loaded in full, edited in memory and written afterwards,
		/// so the save must follow every removal.
		/// </summary>
		private void DeleteErrorCodeLocalisation(string localisedErrorCodeId)
		{
			LocalisationIdentity id = new LocalisationIdentity();
			id.Id = "CA5133D56D1D47CCC68F358816398AA4";
			id.Version = 0;

			LocalisationStringsCollection localisationSettings = (LocalisationStringsCollection)GetLocalisationStrings(id);

			foreach (LocalisationStrings localisationString in localisationSettings)
			{
				LocalisedString localisedString = localisationString.LocalisedStrings.FindLocalisedStringBasedOnId(localisedErrorCodeId);
				localisationString.LocalisedStrings.Remove(localisedString);
			}

			SaveLocalisationStrings(id, localisationSettings);
		}

		#endregion

		#region Time Category

		/// <summary>
		/// This method is used to check whether the time category is in use or not.
		/// </summary>
		/// <param name="timeCategory">timeCategory</param>
		/// <returns>True or False</returns>
		private bool IsTimeCategoryInUse(TimeCategoryEntity timeCategory)
		{
			// Reports whether a time category is referenced by calendar dates or calendar days.
			// The date table is checked first, and the day table is queried only when no date row
			// matched; any single row in either table makes the category in use.
			string query = string.Empty;
			bool returnValue = false;
			try
			{


				query = @" SELECT TIME_CATEGORY_ID FROM CALENDAR_DEBIT_CREDIT_DATE WHERE TIME_CATEGORY_ID = @TimeCategoryId";


				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);


				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);


				databaseAccessor.AddInParameter(dbCommand, "@TimeCategoryId", DbType.Int32, timeCategory.Id);


				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					if (reader.Read())
						returnValue = true;
				}

				// The second query runs on a fresh accessor and command, with its own parameter
				// name.
				if (!returnValue)
				{
					query = @"SELECT TIME_CATEGORY_ID FROM CALENDAR_DEBIT_CREDIT_DAY WHERE TIME_CATEGORY_ID = @TimeCatId";


					databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);


					dbCommand = databaseAccessor.GetSqlStringCommand(query);


					databaseAccessor.AddInParameter(dbCommand, "@TimeCatId", DbType.Int32, timeCategory.Id);


					using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
					{
						if (reader.Read())
							returnValue = true;
					}
				}
				return returnValue;
			}
			catch (Microsoft.Data.SqlClient.SqlException sqlException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
				throw ex;
			}
		}
		#endregion Time Category

		#region SPPEntityDefinition
		/// <summary>
		/// This method is used to check whether the entity is in use or not.
		/// </summary>
		/// <param name="entityDefinitionIdentity">Represents the SPPEntityDefinitionIdentity</param>
		/// <returns>Returns the boolean value.</returns>
		private bool IsEntityInUse(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			// Answers by scanning on the client side. Every entity-type variable row with a
			// nonzero version is read, its XML parsed, and each DefinitionID element compared with
			// the definition id ignoring case; the method returns true at the first match. Because
			// SQL does not filter by definition id, the cost grows with the number of such
			// variables.
			ArgumentValidator.ValidateForNotNull("taEntityDefinitionIdentity", entityDefinitionIdentity);

			bool returnValue = false;
			string query = string.Empty;
			try
			{
				query = " SELECT VAR_VALUE FROM VARIABLE WHERE VAR_TYPE = @VarType AND VERSION <> 0.0";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@VarType", DbType.Int16, (short)VariableType.Entity);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						// NULL and empty values are skipped before parsing, since they hold no
						// definition ids.
						if (reader.IsDBNull(0))
						{
							continue;
						}

						string variableXML = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						if (!string.IsNullOrEmpty(variableXML))
						{
							// GetElementsByTagName finds DefinitionID elements at any depth, so
							// nested references in the variable XML are matched too.
							XmlNodeList entityDefinitionIDList = XmlHelper.GetXmlDocument(variableXML).GetElementsByTagName("DefinitionID");
							if (entityDefinitionIDList != null)
							{
								// Compare the node value with entity definition id
								foreach (XmlNode entityDefinitionID in entityDefinitionIDList)
								{
									if (string.Compare(entityDefinitionID.InnerText, entityDefinitionIdentity.ID.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
									{
										returnValue = true;
										return returnValue;
									}
								}
							}
						}
					}
				}
			}
			catch (Microsoft.Data.SqlClient.SqlException sqlException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
				throw ex;
			}

			return returnValue;
		}

		/// <summary>
		/// This method is used to check whether the entity is used entity or not.
		/// </summary>
		/// <param name="entityDefinitionIdentity">Represents the SPPEntityDefinitionIdentity</param>
		/// <returns>Return the Boolean value.</returns>
		private bool IsEntityUsedInEntity(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

			// UsedInEntity limits the lookup to relationships that point at this definition from a
			// different one, so a definition that refers only to itself counts as not used.
			EntityDefinitionRelationshipCollection collection = GetEntityDefinitionRelationships(entityDefinitionIdentity, EntityRelationsGetType.UsedInEntity);
			if (collection != null && collection.Count > 0)
				return true;
			return false;
		}
		#endregion

		#region EntityDefinition - Private Methods

		/// <summary>
		/// This method is used to get entity definition relationships.
		/// </summary>
		/// <param name="entityDefinitionIdentity">Represents the SPPEntityDefinitionIdentity</param>
		/// <param name="relationsGetType">To and From Entity Relationship </param>
		/// <returns>Returns the EntityDefinitionRelationshipCollection</returns>
		private EntityDefinitionRelationshipCollection GetEntityDefinitionRelationships(
			SPPEntityDefinitionIdentity entityDefinitionIdentity,
			EntityRelationsGetType relationsGetType = EntityRelationsGetType.Both)
		{
			// Builds the relationship query from a fixed base plus a WHERE clause chosen by
			// relationsGetType, binds the single @ENTITY_ID parameter shared by every listed case,
			// and maps each row into a relationship object. Both matches the id on either end,
			// FromEntity and ToEntity match one end each, and UsedInEntity matches the target end
			// while excluding self-references.
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
			ArgumentValidator.ValidateForNotNull("relationsGetType", relationsGetType);

			string query = string.Empty;
			try
			{
				query = @"SELECT FROM_ENTITY_ID, ATTRIBUTE_ID, TO_ENTITY_ID, REL_TYPE
						FROM ENTITY_RELATIONSHIP";

				// A value not listed in the switch appends no WHERE clause, which leaves the query
				// unfiltered.
				switch (relationsGetType)
				{
					case EntityRelationsGetType.Both:
						query += " WHERE FROM_ENTITY_ID = @ENTITY_ID OR TO_ENTITY_ID = @ENTITY_ID";
						break;
					case EntityRelationsGetType.FromEntity:
						query += " WHERE FROM_ENTITY_ID = @ENTITY_ID";
						break;
					case EntityRelationsGetType.ToEntity:
						query += " WHERE TO_ENTITY_ID = @ENTITY_ID";
						break;
					case EntityRelationsGetType.UsedInEntity:
						query += " WHERE TO_ENTITY_ID = @ENTITY_ID AND FROM_ENTITY_ID != @ENTITY_ID";
						break;
				}

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@ENTITY_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

				var entityDefinitionRelationShipCollection = new EntityDefinitionRelationshipCollection();

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						var entityDefinitionRelationship = new EntityDefinitionRelationship();

						// Each column is mapped only when it is not NULL, otherwise the matching
						// property keeps its default; the three id columns are binary and are
						// converted back to strings.
						if (!reader.IsDBNull(0))
						{
							entityDefinitionRelationship.FromEntityId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						}

						if (!reader.IsDBNull(1))
						{
							entityDefinitionRelationship.AttributeId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
						}

						if (!reader.IsDBNull(2))
						{
							entityDefinitionRelationship.ToEntityId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
						}

						if (!reader.IsDBNull(3))
						{
							entityDefinitionRelationship.RelationshipType = (EntityRelationshipType)reader.GetColumnValue(3);
						}

                        entityDefinitionRelationShipCollection.Add(entityDefinitionRelationship);
					}
				}

				return entityDefinitionRelationShipCollection;
			}
			catch (Microsoft.Data.SqlClient.SqlException sqlException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
				throw ex;
			}
		}
		#region Categories
		/// <summary>
		/// Removes all access rows of one category. A null identity and a null or empty id are both
		/// rejected before the database is opened, and an unknown id simply affects no rows.
		/// </summary>
		private void DeleteCategoryAccess(CategoryIdentity category)
		{
			ArgumentValidator.ValidateForNotNull("category", category);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryid", category.Id);

			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = null;
				string query = @"DELETE FROM CATEGORY_ACCESS WHERE CATEGORY_ID = @categoryId";
				dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
				databaseAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw ex;
			}
		} // DeleteCategoryAccess
		#endregion

		#endregion // EntityDefinition - Private methods


		#region Navigation

		#region private methods

		/// <summary>
		/// Delete the localized navigation text
		/// </summary>
		/// <param name="navigationMenuIdentity">The navigationmenuIdentity</param>
		private void DeleteNavigationLocalisation(NavigationMenuIdentity navigationMenuIdentity)
		{
			// Deletes every UI localisation row whose OWNER_ID equals the navigation menu's id,
			// after rejecting a null identity.
			ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);

			try
			{
				string sqlQuery = @" DELETE FROM UI_LOCALISATION WHERE OWNER_ID = @Id";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
				databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenuIdentity.Id));
				databaseAccessor.ExecuteNonQuery(dbCommand);
			}
			catch (DbException dbException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
				throw ex;
			}
		}
		#endregion // private methods

		#endregion
		#region Entity Instance
		/// <summary>
		/// Method used to check whether the entity instance is used in any other entity.
		/// </summary>
		/// <param name="sppEntityInstanceIdentity">The identity of the entity instance.</param>
		/// <returns>True - if the entity instance is used in some other entity. False - if the entity instance is not used in any entity.</returns>
		private bool IsInstanceUsedInEntity(SPPEntityInstanceIdentity sppEntityInstanceIdentity)
		{
			// Searches, in memory, every entity instance returned by GetEntityInstances(null) and
			// returns true at the first data field that points to the given instance id. Single
			// entity fields store their reference as XML, which is deserialized to an EntityField
			// before the comparison; entity list fields are compared through their EntityListField
			// items. Fields of any other type are ignored.
			var sppEntityInstancesIdentity = new SPPEntityInstancesIdentity
						{ Identity = { AutomaticallyPopulate = false } };

			foreach (var entity in GetEntityInstances(null))
			{
				foreach (ProcessDataFieldEntity dataField in entity.Entity.DataFieldsEntity.Fields)
				{
					if (dataField.Field.Type == ProcessDataType.Entity)
					{
						// A blank value carries no reference, and skipping it avoids deserializing
						// empty XML.
						if (dataField.Field.Value == null || string.IsNullOrEmpty(dataField.Field.Value.ToString()))
						{
							continue;
						}

						var objEntityField = new EntityField();
						objEntityField = (EntityField)XmlConverter.ConvertFromXml(dataField.Field.Value.ToString(), typeof(EntityField));

						// A failed deserialization, a missing EntityID or a different InstanceID
						// all move on to the next field rather than ending the search.
						if (objEntityField == null || objEntityField.EntityID == null || objEntityField.EntityID.InstanceID != sppEntityInstanceIdentity.Id)
						{
							continue;
						}
						return true;
					}
					else if (dataField.Field.Type == ProcessDataType.EntityList)
					{
						// The list is skipped when the raw value is blank or the parsed list is
						// missing or empty.
						if (dataField.Field.Value == null || string.IsNullOrEmpty(dataField.Field.Value.ToString()) || dataField.Field.EntityListField == null || dataField.Field.EntityListField.Count() <= 0)
						{
							continue;
						}
						foreach (var entityField in dataField.Field.EntityListField)
						{
							if (entityField.EntityID != null && entityField.EntityID.InstanceID == sppEntityInstanceIdentity.Id)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		#endregion //Entity Instance

		#region ImportConnections
		/// <summary>
		/// Deletes every import source attached to the import connection given by id. With
		/// getRollbackLogData set, an OUTPUT clause returns the deleted rows' columns, which
		/// ExecuteImportSourceCollectionDataReaderForDelete turns into the returned collection;
		/// otherwise the delete runs as a non-query and an empty collection is returned.
		/// </summary>
		private ImportSourceCollection DeleteImportSources(string id, bool getRollbackLogData = false)
		{
			ImportSourceCollection returnValue = new ImportSourceCollection();
			try
			{
				string query = "DELETE FROM IMPORT_SOURCE ";

				if (getRollbackLogData)
				{
					query += $" OUTPUT" +
                              $"{Environment.NewLine}" +
							  $"  DELETED.ID, DELETED.NAME, DELETED.ACTIVE, DELETED.SOURCE_TYPE, DELETED.SOURCE_SETTINGS, DELETED.DESTINATION_MAPPINGS, " +
							  $"{Environment.NewLine}" +
							  $"  DELETED.LAST_MODIFIED_DATE_TIME, DELETED.LAST_MODIFIED_RESOURCE_ID, DELETED.IMPORT_CONNECTION_ID";
				}

				// The WHERE clause is appended after the optional OUTPUT list because T-SQL
				// requires OUTPUT to come before WHERE in a DELETE.
				query += " WHERE IMPORT_CONNECTION_ID = @Id";

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(query);
				databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));

				if (getRollbackLogData)
				{
					returnValue = ExecuteImportSourceCollectionDataReaderForDelete(databaseAccessor, dbCommand);
				}
				else
				{
					databaseAccessor.ExecuteNonQuery(dbCommand);
				}
			}
			catch (Microsoft.Data.SqlClient.SqlException sqlException)
			{
				SystemException ex = ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlException);
				throw ex;
			}
			return returnValue;
		}
		#endregion ImportConnections
	}
}
