/*
 * Keeps AI provider configurations in the AI_PROVIDER table and serves generated-item results from
 * the WORKER_TASK table, all through parameterised SQL Server commands. Each method opens its own
 * DatabaseAccessor on MainDBConnectionString, stores string Ids as binary through BinaryConverter,
 * and turns a DbException into a system error, or into a user error for duplicate Ids or names.
 * Adding or updating a provider writes its row first. It then clears the copilot, extraction or
 * classification flag on the other rows for each flag the saved provider sets, and finally
 * rebuilds the provider's process reference and OAuth server integration reference. Reads map
 * selected columns by index into AIProvider or AIProviderSummary objects, and pick the class for
 * SETTINGS_XML from the stored provider type.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.References.Integration;
using DalsaTix.Core.Model.Server;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Has no fields of its own, so every call builds a fresh DatabaseAccessor and command from the
	/// inherited MainDBConnectionString, and calls share no state between them.
	/// </summary>
	public class AICommonRepository : BaseRepository, IAIRepository
	{
		/// <summary>
		/// Inserts one provider row using the Id the caller supplies, since no key is generated
		/// here. It then runs the flag resets and reference writes that follow from the saved
		/// settings, and returns the caller's own identity object.
		/// </summary>
		public AIProviderIdentity AddAIProvider(AIProvider provider)
		{
			ArgumentValidator.ValidateForNotNull("provider", provider);
			try
			{
				// These checks run before any SQL, so a missing Settings, Summary or Identity, or
				// an empty Name, stops the call before anything is written.
				ArgumentValidator.ValidateForNotNull("Provider settings", provider.Settings);
				ArgumentValidator.ValidateForNotNull("Provider summary", provider.Summary);
				ArgumentValidator.ValidateForNotNull("Provider identity", provider.Summary.Identity);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("Provider name", provider.Summary.Identity.Name);

				// Insert the provider into the AI_PROVIDER table.
				string sql = " INSERT INTO AI_PROVIDER " +
									"(UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, USE_FOR_COPILOT, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME, USE_FOR_EXTRACTION, USE_FOR_CLASSIFICATION) " +
									"		    	            VALUES " +
									"(@ProviderId, @Name, @DisplayName, @ProviderType, @UseForCopilot, @SettingsXml, @LastModifiedResourceId, @LastModifiedDate, @UseForExtraction, @UseForClassification)";

				// The insert and each follow-up helper create separate accessors and commands, so
				// each statement is sent on its own and the later writes see the row already
				// inserted.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(sql);
				// UNIQUE_ID is binary, so the string Id is converted here. Every lookup in this
				// class uses the same conversion, so Ids must round-trip through BinaryConverter
				// to match.
				databaseAccessor.AddInParameter(insertCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.Identity.Id));
				// Name and DisplayName are trimmed before storage, and the readers trim again, so
				// surrounding spaces do not survive a save.
				databaseAccessor.AddInParameter(insertCommand, "@Name", System.Data.DbType.String, provider.Summary.Identity.Name.Trim());
				databaseAccessor.AddInParameter(insertCommand, "@DisplayName", System.Data.DbType.String, provider.Summary.DisplayName.Trim());
				// The enum is stored as a short. Readers cast it back and use it to choose the
				// settings class, so its numeric values must stay stable.
				databaseAccessor.AddInParameter(insertCommand, "@ProviderType", System.Data.DbType.Int16, (short)provider.Summary.AIProviderType);
				databaseAccessor.AddInParameter(insertCommand, "@UseForCopilot", System.Data.DbType.Boolean, provider.Summary.UseForCoPilot);
				// The settings object is stored as XML. GetAIProviderClassTypeBasedOnProviderType
				// later picks the class that reads it back from PROVIDER_TYPE, so the stored type
				// must match the settings object's class.
				databaseAccessor.AddInParameter(insertCommand, "@SettingsXml", System.Data.DbType.Xml, XmlConverter.ConvertToXml(provider.Settings));
				databaseAccessor.AddInParameter(insertCommand, "@LastModifiedResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.LastModifiedBy.Id));
				// Uses local server time; UpdateAIProvider stamps the row the same way.
				databaseAccessor.AddInParameter(insertCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(insertCommand, "@UseForExtraction", System.Data.DbType.Boolean, provider.Summary.UseForExtraction);
				databaseAccessor.AddInParameter(insertCommand, "@UseForClassification", System.Data.DbType.Boolean, provider.Summary.UseForClassification);
				// A duplicate Id or name makes this call raise the DbException that the catch
				// below classifies.
				databaseAccessor.ExecuteNonQuery(insertCommand);
				//Keep track of CoPIlot flag
				if (provider.Summary.UseForCoPilot)
				{
					// Runs only after the insert has succeeded. It clears USE_FOR_COPILOT on every
					// other row, so the new provider is the only one flagged. For example, if A is
					// flagged and B is inserted with the flag, A becomes 0 and B stays 1.
					ResetCoPilotFlagForRemainingProviders(provider.Summary.Identity.Id);
				}

				if (provider.Summary.UseForExtraction)
				{
					// Applies the same single-holder rule to the extraction flag; a provider saved
					// without the flag leaves the current extraction provider untouched.
					ResetExtractionFlagForRemainingProviders(provider.Summary.Identity.Id);
				}

				if (provider.Summary.UseForClassification)
				{
					// Applies the same single-holder rule to the classification flag.
					ResetClassificationFlagForRemainingProviders(provider.Summary.Identity.Id);
				}


				//Custom Provider
				AddProcessReferenceForCustomProvider(provider);

				// Runs after the process reference is added. It only writes something when the
				// settings carry an OAuth server identity with a non-empty Id.
				AddIntegrationReferencesForAuthenticationType(provider);
			}
			catch (DbException ex)
			{
				// A primary-key clash means the supplied Id already exists, and a
				// unique-constraint clash is reported as a duplicate name. Any other database
				// error becomes a generic access failure.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDuplicateID, ex);
				}
				if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDuplicateName, ex);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			// Returns the same identity instance that came in, unchanged by the insert.
			return provider.Summary.Identity;
		}

		/// <summary>
		/// Links the provider to an installation process in PROCESS_REFERENCE when its settings
		/// name one. A null process Id means there is no such process, and nothing is written.
		/// </summary>
		private void AddProcessReferenceForCustomProvider(AIProvider provider)
		{
			string installationProcessId = provider.GetProcessIdFromAIProviderSettings();

			if (installationProcessId != null)
			{
				//It is a custom Provider
				try
				{

					string sql = @"INSERT INTO PROCESS_REFERENCE (PROCESS_ID, VERSION, REFERENCE_ID, REFERENCE_TYPE, REFERENCE_NAME)
                VALUES (@ProcessId, @Version, @ReferenceId, @ReferenceType, @ReferenceName)";

					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

					DatabaseCommand insertCommand = databaseAccessor.GetSqlStringCommand(sql);
					databaseAccessor.AddInParameter(insertCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(installationProcessId));
					// The reference row is always written with version 0.
					databaseAccessor.AddInParameter(insertCommand, "@Version", System.Data.DbType.Decimal, 0);
					databaseAccessor.AddInParameter(insertCommand, "@ReferenceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.Identity.Id));
					// The ProcessAIProvider type marks what REFERENCE_ID points at.
					// DeleteProcessReferenceForCustomProvider removes rows by REFERENCE_ID alone,
					// whatever their type.
					databaseAccessor.AddInParameter(insertCommand, "@ReferenceType", System.Data.DbType.Int16, (short)IntegrationReferenceType.ProcessAIProvider);
					databaseAccessor.AddInParameter(insertCommand, "@ReferenceName", System.Data.DbType.String, provider.Summary.Identity.Name);
					databaseAccessor.ExecuteNonQuery(insertCommand);
				}
				catch (DbException ex)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
				}
			}
		}

		/// <summary>
		/// Records the OAuth server a provider authenticates through, taken from whichever of the
		/// two checked settings types the provider uses. Any other settings type, a null
		/// OAuthServerIdentity, or one with an empty Id adds no reference.
		/// </summary>
		private void AddIntegrationReferencesForAuthenticationType(AIProvider provider)
		{
			bool isValidOAuthReference = false;
			// This default is only read when isValidOAuthReference is true, and by then one of the
			// branches below has replaced it.
			OAuthServerIdentity referenceIdentity = new OAuthServerIdentity();
			var integrationReference = new IntegrationReferenceCollection();

			//For openAI
			var openAISettings = provider.Settings as ChatGPTOpenAIProviderSettings;
			// The as-cast gives null for any other settings type, so control falls to the second
			// settings type check.
			if (openAISettings != null && openAISettings.OAuthServerIdentity != null && !String.IsNullOrEmpty(openAISettings.OAuthServerIdentity.Id))
			{
				isValidOAuthReference = true;
				referenceIdentity = openAISettings.OAuthServerIdentity;
			}
			else
			{
				//for azure openAI
				var azureOpenAISettings = provider.Settings as AzureOpenAIProviderSettings;
				if (azureOpenAISettings != null && azureOpenAISettings.OAuthServerIdentity != null && !String.IsNullOrEmpty(azureOpenAISettings.OAuthServerIdentity.Id))
				{

					isValidOAuthReference = true;
					referenceIdentity = azureOpenAISettings.OAuthServerIdentity;
				}
			}

			if (isValidOAuthReference)
			{
				// The collection holds a single OAuthServer entry, carrying the server's Id and
				// Name.
				integrationReference.Add(new IntegrationReference()
				{
					ReferenceId = referenceIdentity.Id,
					ReferenceName = referenceIdentity.Name,
					ReferenceType = IntegrationReferenceType.OAuthServer,
				});

				IntegrationWriter writer = new IntegrationWriter();
				// Passes the collection to IntegrationWriter, keyed by the provider Id and
				// IntegrationType.AIProvider. UpdateAIProvider deletes this provider's integration
				// references just before calling this method.
				writer.UpdateIntegrationReferences(provider.Summary.Identity.Id, IntegrationType.AIProvider, integrationReference);
			}
		}

		/// <summary>
		/// Deletes the provider row first and raises AIProviderDoesNotExist when no row matched.
		/// The reference cleanups therefore run only for a provider that existed.
		/// </summary>
		public void DeleteAIProvider(AIProviderIdentity providerIdentity)
		{
			ArgumentValidator.ValidateForNotNull("AIProviderIdentity", providerIdentity);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string sql = "DELETE FROM AI_PROVIDER WHERE UNIQUE_ID = @ProviderId ";
				DatabaseCommand deleteCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(deleteCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));
				// ExecuteNonQuery returns the number of affected rows, so 0 means the Id matched
				// no provider.
				if (databaseAccessor.ExecuteNonQuery(deleteCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDoesNotExist, null);
				}

				DeleteProcessReferenceForCustomProvider(providerIdentity);
				DeleteIntergrationReferenceForAIProvider(providerIdentity);

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		/// <summary>
		/// Removes the worker task row whatever its status. A missing row is not reported, because
		/// the affected-row count is ignored.
		/// </summary>
		public void CancelGenerateItem(WorkerTaskIdentity workerTaskIdentity)
		{
			ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string sql = "DELETE FROM WORKER_TASK WHERE ID = @WorkerTaskId";
				DatabaseCommand deleteCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(deleteCommand, "@WorkerTaskId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskIdentity.Id));

				databaseAccessor.ExecuteNonQuery(deleteCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		/// <summary>
		/// Removes every PROCESS_REFERENCE row whose REFERENCE_ID is this provider, regardless of
		/// process or reference type. When there are no such rows it does nothing.
		/// </summary>
		private void DeleteProcessReferenceForCustomProvider(AIProviderIdentity providerIdentity)
		{
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);


				string sql = @"DELETE FROM PROCESS_REFERENCE WHERE REFERENCE_ID = @ReferenceId";

				DatabaseCommand deleteCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(deleteCommand, "@ReferenceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));
				databaseAccessor.ExecuteNonQuery(deleteCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		/// <summary>
		/// Delegates to the integration repository built by RepositoryFactory, keyed by the
		/// provider's Id string. Nothing is caught here, so a DbException it raises reaches the
		/// calling method's catch block.
		/// </summary>
		private void DeleteIntergrationReferenceForAIProvider(AIProviderIdentity providerIdentity)
		{
			IIntegrationRepository rep = RepositoryFactory.CreateIntegrationRepository();
			rep.DeleteIntegrationReferences(providerIdentity.Id);
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
		public ItemToGenerate GetGeneratedItem(WorkerTaskIdentity workerTaskIdentity)
		{
			ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

			ItemToGenerate generatedItem;
			try
			{
				Logger.LogMessage("GetGeneratedItem repository >> executing sql for worker task Id: {0}", workerTaskIdentity.Id);

				//Attempt to get a "finished" job for the requested worker task.
				//If we find it, remove the worker task entry.
				string sql = String.Format(CultureInfo.InvariantCulture, "DELETE FROM WORKER_TASK OUTPUT DELETED.DATA_XML WHERE ID=@Id AND STATUS={0}", (short)4);

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// The same accessor serves both queries, and each call to InternalGetGeneratedItem
				// builds its own command and @Id parameter.
				generatedItem = InternalGetGeneratedItem(databaseAccessor, sql, workerTaskIdentity.Id);

				//If we didn't find a match for a "finished" job, see if the job is merely pending
				if (generatedItem == null)
				{
					// Runs only when the first query found nothing. Reading without deleting
					// leaves the task row in place for later polls.
					sql = String.Format(CultureInfo.InvariantCulture, "SELECT DATA_XML FROM WORKER_TASK WHERE ID=@Id AND STATUS IN ({0},{1})", (short)0, (short)1);

					generatedItem = InternalGetGeneratedItem(databaseAccessor, sql, workerTaskIdentity.Id);
				}

				Logger.LogMessage("GetGeneratedItem repository >> finished executing sql");

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}

			return generatedItem;
		}

		/// <summary>
		/// Runs a query whose first column is DATA_XML for the given task Id and deserializes only
		/// the first row. If there is no row it returns null, which GetGeneratedItem uses to fall
		/// through to the pending-status query. The using block disposes the reader on the early
		/// return as well.
		/// </summary>
		private ItemToGenerate InternalGetGeneratedItem(DatabaseAccessor databaseAccessor, string sql, string workerTaskId)
		{
			DatabaseCommand getCommand = databaseAccessor.GetSqlStringCommand(sql);
			databaseAccessor.AddInParameter(getCommand, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskId));

			using (DatabaseReader reader = databaseAccessor.ExecuteReader(getCommand))
			{
				if (reader.Read())
				{
					return XmlConverter.ConvertFromXml<ItemToGenerate>((string)reader.GetColumnValue(0));
				}
			}
			return null;
		}

		/// <summary>
		/// Loads one full provider by Id when the Id is non-empty, otherwise by Name. It throws
		/// AIProviderDoesNotExist when nothing matches, so it never returns null.
		/// </summary>
		public AIProvider GetAIProvider(AIProviderIdentity providerIdentity)
		{
			ArgumentValidator.ValidateForNotNull("AIProviderIdentity", providerIdentity);
			AIProvider aiProvider = null;
			try
			{
				//first check if Id is given to filter using Id, otherwise use the Name
				string sql = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, USE_FOR_COPILOT, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME, USE_FOR_EXTRACTION, USE_FOR_CLASSIFICATION FROM AI_PROVIDER ";
				// The WHERE clause and the parameter below are chosen by the same test, which
				// keeps the SQL and its parameters in step. An identity with both Id and Name is
				// looked up by Id only.
				if (!String.IsNullOrEmpty(providerIdentity.Id))
				{
					sql += " WHERE UNIQUE_ID = @ProviderId";
				}
				else
				{
					// The Name is only validated on this path, so an identity whose Id and Name
					// are both empty fails here before any SQL runs.
					ArgumentValidator.ValidateStringForNotNullOrEmpty("Provider name", providerIdentity.Name);
					sql += " WHERE NAME = @Name";
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);

				if (!String.IsNullOrEmpty(providerIdentity.Id))
				{
					databaseAccessor.AddInParameter(providerCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerIdentity.Id));
				}
				else
				{
					databaseAccessor.AddInParameter(providerCommand, "@Name", System.Data.DbType.String, providerIdentity.Name);
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					if (reader.Read())
					{
						aiProvider = new AIProvider();
						// Column indexes follow the SELECT list above. Adding or reordering a
						// selected column means shifting every index that follows it.
						aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						aiProvider.Summary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForCoPilot = Convert.ToBoolean(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						// The settings class comes from the provider type read just above. For a
						// type outside the mapped cases, the lookup passes null as the target
						// type.
						aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));
						
						//update azure provider to an empty model meaning an invalid model,
						//we assume all azure ai providers to be an exact match during update
						if (aiProvider.Summary.AIProviderType == AIProviderType.AzureOpenAI)
						{
							(aiProvider.Settings as AzureOpenAIProviderSettings).Model = String.Empty;
						}
						aiProvider.Summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
						aiProvider.Summary.LastModified = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForExtraction = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForClassification = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
					}
					else
					{
						// With no matching row this method raises a user error. The ForCoPilot,
						// ForExtraction and ForClassification getters return null in that case
						// instead.
						throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDoesNotExist, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProvider;
		}

		/// <summary>
		/// Lists summaries without SETTINGS_XML, sorted by DISPLAY_NAME. A null filter, or a filter
		/// with no provider type, returns every row; otherwise only rows of that type are returned.
		/// With no rows the result is an empty collection.
		/// </summary>
		public AIProviderSummaryCollection GetAIProviders(AIProviderFilter filter)
		{
			AIProviderSummaryCollection aiProviders = new AIProviderSummaryCollection();
			try
			{
				string sql = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, USE_FOR_COPILOT, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME, USE_FOR_EXTRACTION, USE_FOR_CLASSIFICATION FROM AI_PROVIDER ";
				if (filter != null)
				{
					// This check and the HasValue check below test the same nullable value, so the
					// WHERE clause is added exactly when its parameter is.
					if (filter.AIProviderType != null)
					{
						sql += " WHERE PROVIDER_TYPE = @ProviderType";
					}
				}
				sql += " ORDER BY DISPLAY_NAME ASC";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);
				if (filter != null)
				{
					if (filter.AIProviderType.HasValue)
					{
						databaseAccessor.AddInParameter(providerCommand, "@ProviderType", System.Data.DbType.Int16, (short)filter.AIProviderType.Value);
					}
				}
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					while (reader.Read())
					{
						AIProviderSummary providerSummary = new AIProviderSummary();
						// SETTINGS_XML is not selected here, so the later indexes are one lower
						// than in GetAIProvider. For example, LAST_MODIFIED_RESOURCE is column 5
						// here but column 6 there.
						providerSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						providerSummary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						providerSummary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						providerSummary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						providerSummary.UseForCoPilot = Convert.ToBoolean(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						providerSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						providerSummary.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						providerSummary.UseForExtraction = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						providerSummary.UseForClassification = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						aiProviders.Add(providerSummary);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProviders;
		}

		/// <summary>
		/// Fetches full providers for a list of Id strings with a single IN query, using one binary
		/// parameter per Id. Ids with no row are simply missing from the result, and rows come back
		/// in database order, not input order.
		/// </summary>
		public AIProviderCollection GetAIProvidersByIdentities(StringCollection identities)
		{
			ArgumentValidator.ValidateForNotNull("identities", identities);
			AIProviderCollection aiProviders = new AIProviderCollection();
			try
			{
				List<string> parameterNames = new List<string>();
				List<byte[]> parameterValues = new List<byte[]>();
				foreach (string identity in identities)
				{
					// Parameter names are numbered from the running count. For example, three Ids
					// give @Id0, @Id1 and @Id2, and the shared index pairs each name with its
					// value below. A repeated Id adds two parameters, but the IN match returns its
					// row once.
					parameterNames.Add("@Id" + parameterNames.Count.ToString(CultureInfo.InvariantCulture));
					parameterValues.Add(BinaryConverter.ConvertStringToByte(identity));
				}

				// With no Ids the query would contain an empty IN list, so an empty collection is
				// returned without going to the database.
				if (parameterNames.Count == 0)
				{
					return aiProviders;
				}

				// Only the generated parameter names are concatenated into the SQL; the Id values
				// travel as parameters.
				string sql = @" SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME, USE_FOR_EXTRACTION, USE_FOR_COPILOT, USE_FOR_CLASSIFICATION FROM AI_PROVIDER 
        					WHERE UNIQUE_ID IN (" + String.Join(", ", parameterNames) + ")";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);
				for (int index = 0; index < parameterNames.Count; index++)
				{
					databaseAccessor.AddInParameter(providerCommand, parameterNames[index], System.Data.DbType.Binary, parameterValues[index]);
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					while (reader.Read())
					{
						AIProvider aiProvider = new AIProvider();
						aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						aiProvider.Summary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// In this SELECT, SETTINGS_XML is column 4 and USE_FOR_COPILOT is column
						// 8, an order unlike GetAIProvider's, so these indexes cannot be copied
						// between the methods.
						aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));
						aiProvider.Summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						aiProvider.Summary.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForExtraction = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForCoPilot = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForClassification = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
						aiProviders.Add(aiProvider);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProviders;
		}

		/// <summary>
		/// Returns the provider flagged for copilot, or null if none is flagged. The query has no
		/// ORDER BY and only the first row is read, so if several rows carry the flag, whichever
		/// the database returns first is used.
		/// </summary>
		public AIProvider GetAIProviderForCoPilot()
		{
			AIProvider aiProvider = null;
			try
			{
				string sql = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME, USE_FOR_EXTRACTION, USE_FOR_CLASSIFICATION FROM AI_PROVIDER WHERE USE_FOR_COPILOT = 1";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					if (reader.Read())
					{
						aiProvider = new AIProvider();
						aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						aiProvider.Summary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// Set directly, because the WHERE clause only returns rows with the flag
						// set.
						aiProvider.Summary.UseForCoPilot = true;
						aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));
						aiProvider.Summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						aiProvider.Summary.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForExtraction = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForClassification = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProvider;
		}

		/// <summary>
		/// Returns the provider flagged for extraction, or null if none is flagged, using the first
		/// row returned. USE_FOR_CLASSIFICATION is not selected, so UseForClassification keeps
		/// whatever value a new AIProvider starts with.
		/// </summary>
		public AIProvider GetAIProviderForExtraction()
		{
			AIProvider aiProvider = null;
			try
			{
				string sql = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME,USE_FOR_COPILOT  FROM AI_PROVIDER WHERE USE_FOR_EXTRACTION = 1";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					if (reader.Read())
					{
						aiProvider = new AIProvider();
						aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						aiProvider.Summary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						// Set directly, because the WHERE clause only matches rows with
						// USE_FOR_EXTRACTION = 1.
						aiProvider.Summary.UseForExtraction = true;
						aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));
						aiProvider.Summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						aiProvider.Summary.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForCoPilot = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProvider;
		}

		/// <summary>
		/// Returns the provider flagged for classification, or null if none is flagged, using the
		/// first row returned. USE_FOR_EXTRACTION is not selected, so UseForExtraction keeps
		/// whatever value a new AIProvider starts with.
		/// </summary>
		public AIProvider GetAIProviderForClassification()
		{
			AIProvider aiProvider = null;
			try
			{
				string sql = " SELECT UNIQUE_ID, NAME, DISPLAY_NAME, PROVIDER_TYPE, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATETIME,USE_FOR_COPILOT  FROM AI_PROVIDER WHERE USE_FOR_CLASSIFICATION = 1";

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand providerCommand = databaseAccessor.GetSqlStringCommand(sql);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(providerCommand))
				{
					if (reader.Read())
					{
						aiProvider = new AIProvider();
						aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						aiProvider.Summary.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.DisplayName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForClassification = true;
						aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));
						aiProvider.Summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
						aiProvider.Summary.LastModified = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						aiProvider.Summary.UseForCoPilot = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProvider;
		}


		/// <summary>
		/// Fills in the Id on the identity passed in, looked up by Name, and returns that same
		/// object. When no row matches, raiseError decides between throwing AIProviderDoesNotExist
		/// and returning the identity with its Id unchanged.
		/// </summary>
		public AIProviderIdentity GetAIProviderIdentity(AIProviderIdentity aiProviderIdentity, bool raiseError)
		{
			ArgumentValidator.ValidateForNotNull("aiProviderIdentity", aiProviderIdentity);
			// Only a null Name is rejected, so an empty Name still reaches the query.
			ArgumentValidator.ValidateForNotNull("aiProviderName", aiProviderIdentity.Name);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string sql = "SELECT UNIQUE_ID FROM AI_PROVIDER WHERE NAME = @Name";
				DatabaseCommand getCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(getCommand, "@Name", System.Data.DbType.String, aiProviderIdentity.Name);
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(getCommand))
				{
					if (reader.Read())
					{
						aiProviderIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
					}
					else if (raiseError)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDoesNotExist, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
			return aiProviderIdentity;
		}

		/// <summary>
		/// Returns the trimmed DISPLAY_NAME column, not NAME, for the given Id. When nothing
		/// matches and failIfNotFound is false, it returns null.
		/// </summary>
		public string GetAIProviderName(AIProviderIdentity aiProviderIdentity, bool failIfNotFound)
		{
			ArgumentValidator.ValidateForNotNull("aiProviderIdentity", aiProviderIdentity);
			ArgumentValidator.ValidateForNotNull("aiProviderName", aiProviderIdentity.Id);
			string aiProviderName = null;
			{
				try
				{
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
					string sql = "SELECT DISPLAY_NAME FROM AI_PROVIDER WHERE UNIQUE_ID = @ProviderId";
					DatabaseCommand getCommand = databaseAccessor.GetSqlStringCommand(sql);
					databaseAccessor.AddInParameter(getCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(aiProviderIdentity.Id));
					using (DatabaseReader reader = databaseAccessor.ExecuteReader(getCommand))
					{
						if (reader.Read())
						{
							aiProviderName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						}
						else if (failIfNotFound)
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDoesNotExist, null);
						}
					}
				}
				catch (DbException ex)
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
				}
			}
			return aiProviderName;
		}

		/// <summary>
		/// Maps the stored provider type to the settings class used to deserialize SETTINGS_XML,
		/// and returns null for any type outside the five cases. A new provider type needs a case
		/// here for its settings to be read back into their class.
		/// </summary>
		private Type GetAIProviderClassTypeBasedOnProviderType(AIProviderType providerType)
		{
			switch (providerType)
			{
				case AIProviderType.ChatGPT:
					return typeof(ChatGPTOpenAIProviderSettings);
				case AIProviderType.AzureOpenAI:
					return typeof(AzureOpenAIProviderSettings);
				case AIProviderType.CustomLLM:
					return typeof(CustomLLMProviderSettings);
				case AIProviderType.AIAgent:
					return typeof(AIAgentProviderSettings);
				case AIProviderType.TungstenAI:
					return typeof(TungstenAIProviderSettings);
				default:
					return null;

			}
		}

		/// <summary>
		/// Overwrites every column except UNIQUE_ID and NAME, so this method cannot rename a
		/// provider. It throws AIProviderDoesNotExist when the Id matches no row, applies the same
		/// flag resets as AddAIProvider, and rebuilds the provider's references by deleting and
		/// re-adding them.
		/// </summary>
		public void UpdateAIProvider(AIProvider provider)
		{
			ArgumentValidator.ValidateForNotNull("AIProvider", provider);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string sql = "UPDATE AI_PROVIDER SET DISPLAY_NAME = @DisplayName, PROVIDER_TYPE = @ProviderType, USE_FOR_COPILOT = @UseForCopilot, USE_FOR_EXTRACTION = @UseAsExtractionProvider, SETTINGS_XML = @SettingsXml, LAST_MODIFIED_DATETIME = @LastModifiedDate, LAST_MODIFIED_RESOURCE = @LastModifiedResourceId, USE_FOR_CLASSIFICATION = @UseAsClassificationProvider WHERE UNIQUE_ID = @ProviderId";

				DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(updateCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.Identity.Id));
				databaseAccessor.AddInParameter(updateCommand, "@DisplayName", System.Data.DbType.String, provider.Summary.DisplayName.Trim());
				databaseAccessor.AddInParameter(updateCommand, "@ProviderType", System.Data.DbType.Int16, (short)provider.Summary.AIProviderType);
				databaseAccessor.AddInParameter(updateCommand, "@UseForCopilot", System.Data.DbType.Boolean, provider.Summary.UseForCoPilot);
				databaseAccessor.AddInParameter(updateCommand, "@UseAsExtractionProvider", System.Data.DbType.Boolean, provider.Summary.UseForExtraction);
				databaseAccessor.AddInParameter(updateCommand, "@UseAsClassificationProvider", System.Data.DbType.Boolean, provider.Summary.UseForClassification);
				databaseAccessor.AddInParameter(updateCommand, "@SettingsXml", System.Data.DbType.Xml, XmlConverter.ConvertToXml(provider.Settings));
				databaseAccessor.AddInParameter(updateCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(updateCommand, "@LastModifiedResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(provider.Summary.LastModifiedBy.Id));

				// A missing provider throws before the flag resets run, so it never clears the
				// flags on other providers.
				if (databaseAccessor.ExecuteNonQuery(updateCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDoesNotExist, null);
				}
				//Keep track of CoPIlot flag
				if (provider.Summary.UseForCoPilot)
				{
					// Runs after this row has been saved with the flag set, so afterwards this
					// provider is the only copilot provider.
					ResetCoPilotFlagForRemainingProviders(provider.Summary.Identity.Id);
				}

				if (provider.Summary.UseForExtraction)
				{
					ResetExtractionFlagForRemainingProviders(provider.Summary.Identity.Id);
				}


				if (provider.Summary.UseForClassification)
				{
					ResetClassificationFlagForRemainingProviders(provider.Summary.Identity.Id);
				}


				//Custom Provider
				DeleteProcessReferenceForCustomProvider(provider.Summary.Identity);
				// Delete-then-add replaces the process reference. If the new settings name no
				// process, the old reference is simply removed.
				AddProcessReferenceForCustomProvider(provider);

				DeleteIntergrationReferenceForAIProvider(provider.Summary.Identity);
				// Same replacement for the OAuth server reference. If the provider no longer uses
				// an OAuth server, only the deletion takes effect.
				AddIntegrationReferencesForAuthenticationType(provider);

			}
			catch (DbException ex)
			{
				// A unique violation is reported as a duplicate name. There is no primary-key
				// branch here, because this UPDATE does not change UNIQUE_ID.
				if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.AIProviderDuplicateName, ex);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		/// <summary>
		/// Sets USE_FOR_COPILOT to 0 on every row except the given Id, including rows that are
		/// already 0. The extraction and classification resets touch only rows still set to 1, but
		/// the outcome is the same: only the given provider keeps the flag.
		/// </summary>
		private void ResetCoPilotFlagForRemainingProviders(string providerForCoPilot)
		{
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string sql = "UPDATE AI_PROVIDER SET USE_FOR_COPILOT = 0 WHERE UNIQUE_ID <> @ProviderId";
				DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(updateCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerForCoPilot));
				databaseAccessor.ExecuteNonQuery(updateCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		private void ResetExtractionFlagForRemainingProviders(string providerForExtraction)
		{
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Limiting the update to rows still flagged keeps the affected rows to those that
				// actually change. For example, with one other extraction provider, only that
				// single row is rewritten.
				string sql = "UPDATE AI_PROVIDER SET USE_FOR_EXTRACTION = 0 WHERE UNIQUE_ID <> @ProviderId AND USE_FOR_EXTRACTION = 1";
				DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(updateCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerForExtraction));
				databaseAccessor.ExecuteNonQuery(updateCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}

		private void ResetClassificationFlagForRemainingProviders(string providerForClassification)
		{
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Same approach as the extraction reset: only other rows still holding the
				// classification flag are cleared.
				string sql = "UPDATE AI_PROVIDER SET USE_FOR_CLASSIFICATION = 0 WHERE UNIQUE_ID <> @ProviderId AND USE_FOR_CLASSIFICATION = 1";
				DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(updateCommand, "@ProviderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(providerForClassification));
				databaseAccessor.ExecuteNonQuery(updateCommand);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedAccessingDatabase, ex);
			}
		}
	}
}
