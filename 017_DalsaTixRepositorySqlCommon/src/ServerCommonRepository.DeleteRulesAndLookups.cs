/*
 * Deletes rows for note types, web services, lookups, text codes, currency codes, add-ins,
 * references, security questions, server groups, variables, entity definitions and instances,
 * clears reporting staging data, and answers three existence queries. Each method validates its
 * argument, opens a new DatabaseAccessor on the main connection string (the staging connection for
 * the reporting clear), binds parameters, and runs one statement. String ids are converted to
 * binary parameters before binding. Every catch rethrows database failures as a system exception
 * carrying ErrorCode.NoEntitiesDeleted, including those raised by the read-only checks. Business
 * rule deletion is the most involved step: it checks the lock, removes logging rows and a range of
 * rule versions, may drop the map, and finally removes the source control item.
 */
namespace DalsaTix.Repository.SqlCommon
{
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;

	using Agility.Common.Validation;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Core.Model.References.DotNet;

	using Microsoft.Data.SqlClient;

	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.BusinessRules;
	using DalsaTix.Core.Model.Entities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Groupings;
	using DalsaTix.Core.Model.Lookups;
	using DalsaTix.Core.Model.Navigation;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.References.WebServices;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.SourceControl;
	using DalsaTix.Core.Model.Tags;
	using DalsaTix.Core.Model.Variables;

	/// <summary>
	/// Repository class which is responsible for performing CRUD operation for the various server entities.
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region IServerRepository Members

		#region Delete Methods

		/// <summary>
		/// Deletes a noteType.
		/// </summary>
		/// <param name="noteTypeId">NoteType ID.</param>
		public void DeleteNoteType(string noteTypeId)
		{
			// Empty strings are rejected here as well as null.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("noteTypeId", noteTypeId);

			#region Sql Connection

			try
			{
				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = null;

				string sql = "DELETE FROM NOTE_TYPE WHERE NOTE_TYPE_ID  = @noteTypeId";

				command = databaseAccessor.GetSqlStringCommand(sql);
				// The string id passes through BinaryConverter and is bound as DbType.Binary,
				// because the key column is compared against a byte value.
				databaseAccessor.AddInParameter(command, "@noteTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(noteTypeId));

				// A count of zero means no note type had this id, and that is reported as a user
				// exception rather than passing silently; the catch below converts only
				// DbException.
				if (databaseAccessor.ExecuteNonQuery(command) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoEntitiesDeleted, null);
				}
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

		/// <summary>
		/// Deletes a WebService
		/// </summary>
		/// <param name="webServiceId">WebServiceIdentity Instance</param>
		public void DeleteWebService(string webServiceId)
		{
			
			// Only null is rejected here, so an empty string still reaches the converter.
			ArgumentValidator.ValidateForNotNull("webServiceId", webServiceId);

			#region Sql Connection

			try
			{
				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = null;

				string sql = "DELETE FROM WEBSERVICE WHERE WEBSERVICE_ID   = @webServiceId";

				command = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(command, "@webServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceId));

				// As with note types, a zero-row delete is raised as a user exception with
				// ErrorCode.NoEntitiesDeleted.
				if (databaseAccessor.ExecuteNonQuery(command) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoEntitiesDeleted, null);
				}
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

		/// <summary>
		/// Deletes a Lookup.
		/// </summary>
		/// <param name="lookupIdentity">Lookup Identity Id</param>
		/// <returns>Returns True if successful.</returns>
		public bool DeleteLookup(LookupIdentity lookupIdentity)
		{
			//// store the success
			bool returnValue = false;

			ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);
			// The Id is validated separately, because a non-null identity can still carry a null
			// or empty Id.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("lookup Id", lookupIdentity.Id);

			#region Sql Connection

			try
			{
				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand cmd = null;
				string sql = @"DELETE FROM STATIC_DATA_LIST WHERE ID = @Id";

				cmd = db.GetSqlStringCommand(sql);
				db.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(lookupIdentity.Id));
				// The affected-row count is ignored, so deleting a lookup that does not exist
				// still returns true.
				db.ExecuteNonQuery(cmd);

				returnValue = true;
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion

			// This returns true whenever the method returns at all, because every failure path
			// throws instead.
			return returnValue;
		}

		/// <summary>
		/// Deletes a TextCode record.
		/// </summary>
		/// <param name="textCodeId">textCode Id</param>
		public void DeleteTextCode(string textCodeId)
		{
			ArgumentValidator.ValidateForNotNull("textCodeId", textCodeId);

			#region Sql Connection

			try
			{
				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand cmd = null;
				string sql = @"DELETE FROM TEXT_CODE WHERE UNIQUE_ID = @Id";

				cmd = db.GetSqlStringCommand(sql);
				db.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(textCodeId));
				db.ExecuteNonQuery(cmd);
				// The text code row is removed first and its localisation after it; a DbException
				// from either step is converted by the same catch.
				this.DeleteErrorCodeLocalisation(textCodeId);
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

        /// <summary>
        /// Deletes a Currency Code.
        /// </summary>
        /// <param name="currencyCode">Currency Code</param>
        /// <returns>Returns True if successful.</returns>
        public bool DeleteCurrencyCode(string currencyCode)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CurrencyCode", currencyCode);

            //// store the success
            bool returnValue = false;
            #region Sql Connection

            try
            {
                var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = null;
                string sql = @"DELETE FROM CURRENCY_CODE WHERE CODE = @Code";

                cmd = db.GetSqlStringCommand(sql);
                // Currency codes are bound as plain strings rather than converted to binary,
                // unlike the other keys here.
                db.AddInParameter(cmd, "@Code", DbType.String, currencyCode);
                // The row count is ignored, so an unknown code still yields true.
                db.ExecuteNonQuery(cmd);

                returnValue = true;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
            }

            #endregion

            return returnValue;
        }

        /// <summary>
		/// Removes all staging data that was not yet written to the Reporting Snapshot database.
		/// </summary>
		public void DeleteReportingStagingData()
		{
			#region Sql Connection
			try
			{
				// This uses the reporting staging connection string, not the main database.
				var db = new DatabaseAccessor(this.ReportingStagingConnectionString, DatabaseType.SqlServer);
				DatabaseCommand cmd = db.GetStoredProcCommand("SP_TRUNCATE_TABLES");
				// The configured number of seconds replaces the command's default timeout for the
				// stored procedure call.
				cmd.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
				db.ExecuteNonQuery(cmd);
			}
			catch (System.Data.Common.DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

		/// <summary>
		/// Deletes a business rule.
		/// </summary>
		/// <param name="businessRuleIdentity">Business Rule Identity.</param>
		/// <param name="callingResource">The resource that is calling this method.</param>
		/// <param name="isSolutionRollback">Indicating whether this api is called by solution rollback to .</param>
		/// <param name="tags">Tags to replace the parent folders of the map.</param>
		/// <returns>Returns True if successful.</returns>
		public bool DeleteBusinessRule(
			BusinessRuleIdentity businessRuleIdentity,
			ResourceIdentity callingResource,
			bool isSolutionRollback = false,
			TagIdentityCollection tags = null)
		{
			ArgumentValidator.ValidateForNotNull("businessRule", businessRuleIdentity);
			ArgumentValidator.ValidateForNotNull("callingResource", callingResource);

			// The calling resource id is kept for the lock comparison below.
			string callingResourceStr = callingResource.Id;

			//// store the success
			bool isFullyDeleted = false;

			#region Sql Connection

			try
			{
				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// This one instance serves the lock lookup, the latest-version lookup and the map
				// deletion.
				ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();

				// The map identity shares the rule's ProcessId and Version.
				var processIdentity = new ProcessIdentity
				{
					Id = businessRuleIdentity.ProcessId,
					Version = businessRuleIdentity.Version
				};

				// On a rollback this stays 0, but every test that reads it also requires
				// isSolutionRollback to be false.
				double latestMapVersion = 0;

				// A solution rollback skips both the lock check and the version lookup.
				if (isSolutionRollback == false)
				{
					// Get the lock details for Map
					ResourceIdentity processLockDetails = processCommonRepository.IsProcessLocked(processIdentity);

					// Deletion is refused when another resource holds the map lock. A caller whose
					// id equals the fixed id in this condition is exempt, and so is the lock
					// holder itself.
					if ((processLockDetails != null) &&
							(callingResourceStr != "7DF43CCDF24611D2804B00104B71BD10") &&
							(processLockDetails.Id != callingResource.Id))
					{
						// The catch below rethrows ResourcesLockUsing unchanged, so callers see
						// this exact code.
						throw ExceptionHandler.CreateUserException(ErrorCode.ResourcesLockUsing, null);
					}

					// Get the version number of the Process.
					latestMapVersion = processCommonRepository.GetLatestMapVersion(processIdentity, ProcessStatusType.All, false).LatestVersion;
				}

				// Logging rows are shared by every version of a rule, so they are removed only
				// when the deleted version is at or above the latest map version. Example:
				// deleting version 3 when the latest is 3 removes them; deleting version 2 when
				// the latest is 3 keeps them.
				if (isSolutionRollback == false && businessRuleIdentity.Version >= latestMapVersion)
				{
					//// Get the BusinessRule logging data
					string businessRuleLoggingSql = "DELETE FROM BUSINESS_RULE_LOGGING WHERE RULE_ID = @BusinessRuleId";

					DatabaseCommand businessRuleLoggingCommand = db.GetSqlStringCommand(businessRuleLoggingSql);
					db.AddInParameter(businessRuleLoggingCommand, "@BusinessRuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
					db.ExecuteNonQuery(businessRuleLoggingCommand);
				}

				string sql = "DELETE FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleId";

				if (isSolutionRollback == false)
				{
					// A normal delete removes this version and every older one. Example: Version
					// 2.0 deletes rows 1.0, 1.5 and 2.0 but leaves 3.0.
					sql = sql + " AND VERSION  <= @Version";
				}
				else
				{
					// A rollback removes only the exact version.
					sql = sql + " AND VERSION  = @Version";
				}

				DatabaseCommand command = db.GetSqlStringCommand(sql);
				db.AddInParameter(command, "@BusinessRuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
				// Version is bound as a double, so the equality and <= comparisons depend on the
				// stored value matching exactly.
				db.AddInParameter(command, "@Version", DbType.Double, businessRuleIdentity.Version);
				db.ExecuteNonQuery(command);

				// The map is dropped only when no job uses it. The identity passed to DeleteMap
				// carries the same values as processIdentity.
				if (new JobCommonRepository().IsMapInvolvedInJobs(processIdentity, isSolutionRollback) == false)
				{
					//// We should delete the map
					processCommonRepository.DeleteMap(new ProcessIdentity { Id = businessRuleIdentity.ProcessId, Version = businessRuleIdentity.Version }, isSolutionRollback, tags);
				}

				// A rule counts as fully deleted only when its latest version was removed;
				// rollbacks never reach this branch and always return false.
				if (isSolutionRollback == false && businessRuleIdentity.Version == latestMapVersion)
				{
					isFullyDeleted = true;

					//// delete from source control as well
					ISourceControlRepository sourceControlRepository = RepositoryFactory.CreateSourceControlRepository();
					SourceControlItemIdentity itemIdentity = new SourceControlItemIdentity();
					// The source control item is keyed by the rule's own Id.
					itemIdentity.Id = businessRuleIdentity.Id;

					sourceControlRepository.DeleteItemFromSourceControl(itemIdentity);
				}
			}
			catch (UserException exp)
			{
				// In case of any validation errors thrown by UserException
				if (exp.ErrorCode == ErrorCode.ResourcesAreLocked)
				{
					// A ResourcesAreLocked error raised anywhere in the try is reported as
					// NoUserSelected, with the original kept as the inner exception.
					throw ExceptionHandler.CreateUserException(ErrorCode.NoUserSelected, exp);
				}
				else if (exp.ErrorCode == ErrorCode.ResourcesLockUsing)
				{
					throw;
				}
				else
				{
					// Every other user exception from the lock check, the job check, the map
					// deletion or source control is wrapped as BusinessRuleDeletionAborted.
					throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleDeletionAborted, exp);
				}
			}
			catch (SqlException ex)
			{
				// Only SqlException is converted here; other exception types propagate unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion

			// Example: deleting version 3 when the latest map version is 3 returns true, while
			// deleting version 2 when the latest is 3 returns false even though rows were removed.
			return isFullyDeleted;
		}

		/// <summary>
		/// Deletes information about the specified add-in from the database.
		/// </summary>
		/// <param name="addInRefEntity">The add-in</param>
		public void DeleteAddIn(AddInIdentity addInRefEntity)
		{
			ArgumentValidator.ValidateForNotNull("addInRefEntity", addInRefEntity);

			#region Sql Connection
			try
			{
				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				var query = @"DELETE FROM ADD_IN
								WHERE ADDIN_ID = @Id";

				DatabaseCommand command = db.GetSqlStringCommand(query);

				// The add-in is matched on its Id alone, and the affected count is not checked.
				db.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(addInRefEntity.Id));
				db.ExecuteNonQuery(command);
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

		/// <summary>
		/// Delete External dot net reference.
		/// </summary>
		/// <param name="reference">Instance of the .net reference entity.</param>
		public void DeleteDotNetReference(DotNetReferenceIdentity reference)
		{
			ArgumentValidator.ValidateForNotNull("reference", reference);

			try
			{
				string query = "DELETE FROM REFERENCE WHERE REFERENCE_ID = @ReferenceID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				// The row is matched on ReferenceId, not on an Id property.
				db.AddInParameter(dbCommand, "@ReferenceID", DbType.Binary, BinaryConverter.ConvertStringToByte(reference.ReferenceId));

				db.ExecuteNonQuery(dbCommand);
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		/// <summary>
		/// Deletes Security Question.
		/// </summary>
		/// <param name="securityQuestionId">SecurityQuestion ID.</param>
		public void DeleteSecurityQuestion(string securityQuestionId)
		{
			ArgumentValidator.ValidateForNotNull("securityQuestionId", securityQuestionId);

			#region Sql Connection

			try
			{
				// T-SQL accepts DELETE without FROM, so this form is equivalent to DELETE FROM.
				string query = "DELETE SECURITY_QUESTION WHERE SECURITY_QUESTION_ID = @SecurityQuestion_ID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				db.AddInParameter(dbCommand, "@SecurityQuestion_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(securityQuestionId));

				db.ExecuteNonQuery(dbCommand);
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			#endregion
		}

		/// <summary>
		/// Deletes a server group.
		/// </summary>
		/// <param name="entity">Server Group Entity.</param>
		public void DeleteServerGroup(Grouping entity)
		{
			ArgumentValidator.ValidateForNotNull("entity", entity);

			string query = string.Empty;

			try
			{
				// Both the category and the entity id must match, so the same entity id under
				// another category is left in place.
				query = "DELETE ENTITY WHERE CATEGORY_ID = @Category_ID " +
						" AND ENTITY_ID=@Entity_ID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				db.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(entity.Category.Id));
				db.AddInParameter(dbCommand, "@Entity_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(entity.Identity.Id));

				db.ExecuteNonQuery(dbCommand);
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		/// <summary>
		/// Deletes a server variable.
		/// </summary>
		/// <param name="variableSummaryEntity">Variable Summary Entity.</param>
		public void DeleteServerVariable(VariableSummary variableSummaryEntity)
		{
			ArgumentValidator.ValidateForNotNull("variableSummaryEntity", variableSummaryEntity);

			string query = string.Empty;

			try
			{
				query = "DELETE VARIABLE WHERE CATEGORY_ID = @Category_ID " +
						" AND VAR_ID=@Var_ID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				// The variable id is bound as a string, while the category id on the next line is
				// converted to binary.
				db.AddInParameter(dbCommand, "@Var_ID", DbType.String, variableSummaryEntity.Identity.Id);
				db.AddInParameter(dbCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummaryEntity.Category.Id));

				db.ExecuteNonQuery(dbCommand);

				// Variables of type TorrovioXmlExpression also own a row in XML_EXPRESSION, which
				// is removed by a separate statement after the variable row.
				if (variableSummaryEntity.VariableType == VariableType.TorrovioXmlExpression)
				{
					this.DeleteServerXmlExpressionVariable(variableSummaryEntity);
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		/// <summary>
		/// Deletes a server XML Expression variable.
		/// </summary>
		/// <param name="variableSummaryEntity">Variable Summary Entity.</param>
		public void DeleteServerXmlExpressionVariable(VariableSummary variableSummaryEntity)
		{
			ArgumentValidator.ValidateForNotNull("variableSummaryEntity", variableSummaryEntity);

			try
			{
				// An expression is matched by both its owner and its expression id, and the
				// expression id is the variable's own id.
				string query = "DELETE XML_EXPRESSION WHERE OWNER_ID = @Owner_ID " +
								" AND EXPRESSION_ID=@Var_ID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				db.AddInParameter(dbCommand, "@Var_ID", DbType.String, variableSummaryEntity.Identity.Id);
				// The owner comes from Identity.OwnerId, not from the category used when the
				// variable row was deleted.
				db.AddInParameter(dbCommand, "@Owner_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variableSummaryEntity.Identity.OwnerId));

				db.ExecuteNonQuery(dbCommand);
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		/// <summary>
		/// Deletes the entity definition.
		/// </summary>
		/// <param name="entityDefinitionIdentity">The entity definition identity.</param>
		/// <returns>Returns true if able to delete the ED else false.</returns>
		public bool DeleteEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("EntityDefinitionIdentity", entityDefinitionIdentity);

			bool isEntityDeleted = false;

			// if the entity definition has existing instances, then it cannot be deleted.
			var query = string.Empty;

			try
			{
				// All three reference checks must return false. Because && short-circuits, the
				// remaining checks are skipped as soon as one reports a use.
				if (this.DoesEntityDefintionHaveInstances(entityDefinitionIdentity) == false &&
					this.IsEntityInUse(entityDefinitionIdentity) == false &&
					this.IsEntityUsedInEntity(entityDefinitionIdentity) == false)
				{
					query = "DELETE FROM ENTITY_DEFINITION WHERE ID = @Id";

					var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

					db.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

					db.ExecuteNonQuery(dbCommand);
					// The flag is set only after the delete runs, so a refused definition returns
					// false with nothing removed.
					isEntityDeleted = true;
				}

				if (isEntityDeleted == true)
				{
					// Relationships and localisation strings are cleared only after the definition
					// row itself was deleted.
					this.DeleteEntityDefinitionRelationships(entityDefinitionIdentity);
					this.DeleteLocalisationStrings(entityDefinitionIdentity.ID, 0, true);
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			return isEntityDeleted;
		}

		/// <summary>
		/// Deletes entity instance.
		/// </summary>
		/// <param name="entityInstanceIdentity">Entity instance identity.</param>
		/// <param name="dataFormat">The data format for the audit logging.</param>
		public void DeleteEntityInstance(SPPEntityInstanceIdentity entityInstanceIdentity, DataFormat dataFormat)
		{
			ArgumentValidator.ValidateForNotNull("entityInstanceIdentity", entityInstanceIdentity);

			var query = string.Empty;

			try
			{
				// An instance that another entity refers to is not deleted.
				if (this.IsInstanceUsedInEntity(entityInstanceIdentity) == false)
				{
					// The instance is read before the delete so that the audit log can still
					// record its contents afterwards.
					var entityInstance = this.GetEntityInstance(entityInstanceIdentity, dataFormat, null);

					query = "DELETE FROM ENTITY_INSTANCE WHERE ID = @Id";

					var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

					db.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityInstanceIdentity.Id));

					db.ExecuteNonQuery(dbCommand);

					// If the read found nothing, the row delete still runs but no audit entry is
					// written.
					if (entityInstance != null)
					{
						this.AddSPPAuditLogEntityInstance(entityInstance, AuditLogChangeType.DeleteInstance, dataFormat);
					}
				}
				else
				{
					System.Data.Common.DbException rootException = null;
					// A referenced instance produces a user exception with no inner exception; the
					// catch below handles only SqlException.
					throw ExceptionHandler.CreateUserException(ErrorCode.SPPEntityIsReferenced, rootException);
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		/// <summary>
		/// Delete a Web Service reference.
		/// </summary>
		/// <param name="webServiceIdentity">Identity of Web Service that should be deleted.</param>
		public void DeleteWebServiceIdentity(WebServiceIdentity webServiceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("webServiceIdentity", webServiceIdentity);

			var query = string.Empty;

			try
			{
				query = "DELETE FROM WEBSERVICE WHERE WEBSERVICE_ID=@WebServiceID";

				var db = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = db.GetSqlStringCommand(query);

				db.AddInParameter(dbCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceIdentity.Id));

				// Fewer than one affected row is treated as the web service being referenced,
				// which differs from DeleteWebService, where zero rows means not found.
				if (db.ExecuteNonQuery(dbCommand) < 1)
				{
					// A new UserException is supplied as the inner exception because there is no
					// underlying database error to attach.
					throw ExceptionHandler.CreateSystemException(ErrorCode.WebServiceIsReferenced, new UserException());
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}
		}

		#endregion

		#region Exists Methods

		/// <summary>
		/// Determines wether a specific Lookup id exists.
		/// </summary>
		/// <param name="lookupIdentity">The lookup entity to check for.</param>
		/// <returns>A value indicating whether the specific lookup exists.</returns>
		public bool DoesLookupExist(LookupIdentity lookupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);

			bool returnValue = false;
			string sql = string.Empty;

			try
			{
				// NAME is selected only so that a row exists to read; its value is never used.
				sql = "SELECT NAME FROM STATIC_DATA_LIST WHERE ID = @ListId";

				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);

				databaseAccessor.AddInParameter(command, "@ListId", DbType.Binary, BinaryConverter.ConvertStringToByte(lookupIdentity.Id));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					// Reading one row is enough to answer the question, so the reader is closed by
					// the using block on the early return.
					if (reader.Read())
					{
						returnValue = true;
						return returnValue;
					}
				}
			}
			catch (SqlException ex)
			{
				// Query failures are reported with the same NoEntitiesDeleted code as the delete
				// methods.
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			return returnValue;
		}

		/// <summary>
		/// Determines whether a Navigation menu with the specified name exists.
		/// </summary>
		/// <param name="navigationMenuIdentity">Navigation Menu identity</param>
		/// <param name="categoryId">Navigation Menu category id</param>
		/// <returns>Returns true if menu exists, false otherwise</returns>
		public bool DoesNavigationExist(NavigationMenuIdentity navigationMenuIdentity, string categoryId)
		{
			ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);

			bool returnValue = false;
			string sql = string.Empty;

			try
			{
				// The menu's own id is excluded, so the result is true only when a different menu
				// in the same category already uses this name, for example when checking a rename.
				sql = "SELECT NAME FROM NAVIGATION WHERE NAME = @Name AND NAV_ID <> @Id AND CATEGORY_ID = @CategoryId";

				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);

				databaseAccessor.AddInParameter(command, "@Name", DbType.String, navigationMenuIdentity.Name);
				databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationMenuIdentity.Id));
				databaseAccessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					if (reader.Read())
					{
						returnValue = true;
						return returnValue;
					}
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			return returnValue;
		}

		/// <summary>
		/// Determines whether an entity def exists.
		/// </summary>
		/// <param name="entityDefinitionIdentity">Entity def identity.</param>
		/// <returns>Returns true if the entity def exists</returns>
		public bool DoesEntityDefinitionExist(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

			bool returnValue = false;
			var sql = string.Empty;

			try
			{
				// The LEFT OUTER JOIN never removes definition rows, so the result depends only on
				// whether a row with the given ID exists.
				sql = @"SELECT ENTITY_DEFINITION.ID FROM ENTITY_DEFINITION
                            LEFT OUTER JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_DEFINITION.ID = @EntityId";

				var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
				databaseAccessor.AddInParameter(command, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					// One row is enough to report that the definition exists.
					if (reader.Read())
					{
						returnValue = true;
						return returnValue;
					}
				}
			}
			catch (SqlException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.NoEntitiesDeleted, ex);
			}

			return returnValue;
		}

		#endregion

		#endregion
	}
}
