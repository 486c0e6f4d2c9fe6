/*
 * Inserts web services, static data lists (lookups), currency codes and entity definitions into
 * the main SQL Server database. Each single-item Add method builds a parameterised INSERT on a new
 * DatabaseAccessor. If the insert throws a DbException, the method checks whether a primary key or
 * unique constraint was broken and chooses to raise an error, update the stored row, retry under a
 * new name or record a duplicate. The collection methods walk an import batch, call the
 * single-item methods with isImport true and merge their results. Import calls keep a supplied
 * last-modified date where one is set.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Security;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// This class provides the server common repository functions.
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region Add
		/// <summary>
		/// Adds one web service in two steps: a name lookup that raises a user error if the name is
		/// already taken, then the INSERT. In between it fills in a missing category id and a
		/// missing identity id. With isImport true, duplicate errors carry the service name and
		/// merge/overwrite instructions. Database errors from either step are mapped to user or
		/// system exceptions in the catch block.
		/// </summary>
		public void AddWebService(WebService webService, ResourceIdentity lastModifiedResource, bool isImport)
		{
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("webService", webService);

			DalsaTix.Common.Database.DatabaseAccessor databaseAccessor = null;
			DalsaTix.Common.Database.DatabaseCommand databaseCommand = null;

			try
			{
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("WebService", webService);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("categoryId", webService.CategoryIdentity);

                // Only NAME is compared, so any returned row means a service with the same name
                // already exists, whatever its category or id.
                string query = "SELECT WEBSERVICE_ID, NAME, CATEGORY_ID, URL, DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY FROM WEBSERVICE WHERE NAME=@WebServiceName";

				databaseAccessor = new DalsaTix.Common.Database.DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				databaseCommand = databaseAccessor.GetSqlStringCommand(query);

				databaseAccessor.AddInParameter(databaseCommand, "@WebServiceName", DbType.String, webService.WebServiceIdentity.Name);
                // Sets webService.CategoryIdentity.Id before the INSERT, because the INSERT reads
                // it later. Null, empty or unknown ids are all replaced by the fixed fallback id.
                // Only a non-empty id that CheckCategoryIdExists confirms is kept.
                if (webService.CategoryIdentity != null && webService.CategoryIdentity.Id != null)
                {
                    ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

                    if (String.IsNullOrEmpty(webService.CategoryIdentity.Id) || !categoryRepository.CheckCategoryIdExists(webService.CategoryIdentity.Id))
                    {
                        //use default category
                        webService.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.CategoryIdentity.Id));
                }
                else
                {
                    // This branch runs when the identity exists but its Id is null. The
                    // null-identity case was already rejected by the validation above.
                    webService.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // A single row is enough to reject the add. These user exceptions are not
                    // DbExceptions, so the catch block below does not handle them and they reach
                    // the caller unchanged.
                    if (reader.Read())
                    {
                        if (isImport)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ImportWebserviceAlreadyExists, null, webService.WebServiceIdentity.Name, ErrorCode.ImportInstructionsMergeOrOverwrite);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWebServiceName, null);
                        }
                    }
                }

                // A separate accessor and command are built for the INSERT, so no parameters added
                // for the name lookup carry over.
                databaseAccessor = new DalsaTix.Common.Database.DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                query = @"INSERT INTO WEBSERVICE (
							WEBSERVICE_ID, 
							CATEGORY_ID,
							NAME, 
							DATETIME_LAST_MODIFIED, 
							LAST_MODIFIED_BY,
							LATEST_PROXY_DLL,
							URL,
							SETTINGS_XML
						)
						VALUES (@webServiceId, @categoryId, @name, @LastModifiedDate, @LastModifiedUser, @latestProxyDll, @url, @settings)";

				databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                if (webService.WebServiceIdentity == null)
                    webService.WebServiceIdentity = new WebServiceIdentity();

				webService.WebServiceIdentity.AutomaticallyPopulate = false;

				// An id is generated only when none is supplied, so imported services keep their
				// ids. A reused id then breaks the primary key, which the import path of the catch
				// reports as a duplicate name.
				if (string.IsNullOrEmpty(webService.WebServiceIdentity.Id))
				{
					webService.WebServiceIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
				}

				databaseAccessor.AddInParameter(databaseCommand, "@webServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.WebServiceIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@name", DbType.String, webService.WebServiceIdentity.Name);
                // Imports keep the date stored with the service unless it was never set
                // (DateTime.MinValue). Every other case is stamped with the current local time.
                if (isImport && webService.LastModifiedDate != System.DateTime.MinValue)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, webService.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@latestProxyDll", DbType.String, webService.WebServiceIdentity.LatestProxyDllName);
				databaseAccessor.AddInParameter(databaseCommand, "@url", DbType.String, webService.Url.ToString());
                // The settings entity is stored as an XML string in SETTINGS_XML.
                databaseAccessor.AddInParameter(databaseCommand, "@settings", System.Data.DbType.String, XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity));
				databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbExec)
            {
                // On import, both primary key and unique clashes are reported as a duplicate name,
                // and other failures as WebServiceAddFailed. None of these wrap the DbException.
                // Outside import, only a unique clash becomes a user error. A primary key clash,
                // like any other failure, becomes a system DatabaseUpdateFailed.
                if (isImport)
                {

					if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer) || DatabaseAccessor.IsPrimaryKeyConstraintError(dbExec, DatabaseType.SqlServer))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWebServiceName, null, webService.WebServiceIdentity.Name);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.WebServiceAddFailed, null, webService.WebServiceIdentity.Name);
					}
                }
                else
                {
                    if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWebServiceName, dbExec);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }

                }
            }
        }

		/// <param name="webServices">WebServiceCollection type collection</param>
		/// <param name="lastModifiedResource">Last Modified Resource</param>
		/// <returns>StringCollection</returns>
		public StringCollection AddWebServices(WebServiceCollection webServices, ResourceIdentity lastModifiedResource)
		{
			// Imports each web service in turn and collects the messages of user exceptions
			// instead of stopping at them. For example, with three services where the second name
			// already exists, the result holds one message and the first and third are inserted.
			// Any other exception ends the loop, and the services already added stay in the
			// database.
			ArgumentValidator.ValidateForNotNull("WebServiceCollection", webServices);

			StringCollection userExceptions = new StringCollection();
			foreach (WebService webService in webServices)
			{
				try
				{
					AddWebService(webService, lastModifiedResource, true);
				}
				catch (UserException userExp)
				{
					userExceptions.Add(userExp.Message);
				}
			}

			return userExceptions;
		}

        /// <summary>
        /// Imports each lookup through AddLookup with isImport true. From each result it copies at
        /// most one duplicate entry and one modified entry into a combined result.
        /// </summary>
        public ProcessImportItemValidationData AddStaticDataLists(LookupCollection staticDataLists, ResourceIdentity lastModifiedResource, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("staticDataLists", staticDataLists);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("overwrite", overwrite);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();

            foreach (Lookup lookup in staticDataLists)
            {
                try
                {
                    // AddLookup rejects a null currentLookup and may replace or change it, so a
                    // new instance is passed for each item. Its final value is not used here.
                    Lookup currentLookupData = new Lookup();
                    ProcessImportItemValidationData validationResult = this.AddLookup(lookup, lastModifiedResource, true, overwrite, ref currentLookupData);
                    // Only the first element of each list is copied, because each AddLookup call
                    // handles a single lookup.
                    if (validationResult.DuplicateData != null && validationResult.DuplicateData.Count > 0)
                    {
                        validationData.DuplicateData.Add(validationResult.DuplicateData[0]);
                    }
                    if (validationResult.ModifiedData != null && validationResult.ModifiedData.Count > 0)
                    {
                        validationData.ModifiedData.Add(validationResult.ModifiedData[0]);
                    }
                }
                catch (DbException dbExec)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                }
            }
            return validationData;
        }

        /// <summary>
        /// Inserts one lookup into STATIC_DATA_LIST with its entries serialised as XML. A missing
        /// id is generated first. On import, an unknown category id is swapped for the fixed
        /// fallback id. On import, an id clash either updates the stored list (overwrite true) or
        /// marks currentLookup as skipped, and a name clash triggers a retry under a duplicate
        /// name. Outside import, a name clash is a user error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public ProcessImportItemValidationData AddLookup(Lookup lookup, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref Lookup currentLookup)
        {
            ArgumentValidator.ValidateForNotNull("Lookup", lookup);
            ArgumentValidator.ValidateForNotNull("currentLookup", currentLookup);
            ArgumentValidator.ValidateForNotNull("Lookup identity", lookup.Identity);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("categoryId", lookup.CategoryIdentity);
            ArgumentValidator.ValidateForNotNull("categoryId", lookup.CategoryIdentity.Id);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            try
            {
                if (string.IsNullOrEmpty(lookup.Identity.Id))
                {
                    lookup.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // The category is checked only on import. Direct adds pass the given category id
                // to the INSERT unchanged.
                if (isImport)
                {
                    ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                    if (!categoryRepository.CheckCategoryIdExists(lookup.CategoryIdentity.Id))
                    {
                        //use default category
                        lookup.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                String insertSQLString = @"INSERT INTO STATIC_DATA_LIST(ID, CATEGORY_ID, NAME, 
                									LIST_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                									VALUES(@Id, @CategoryId, @Name, @ListData,
                										   @LastModifiedDate, @LastModifiedUser);";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(insertSQLString);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(lookup.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(lookup.CategoryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, lookup.Identity.Name);
                if (isImport && lookup.LastModifiedDate != System.DateTime.MinValue)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, lookup.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                // The lookup's LastModifiedUser is set before the INSERT runs, so it stays changed
                // even if the insert fails.
                lookup.LastModifiedUser = lastModifiedResource;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                string xmlList = lookup.SetLookupAsXml();
                databaseAccessor.AddInParameter(databaseCommand, "@ListData", DbType.String, xmlList);

                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbExec)
            {
                // On import, a database error that is neither a primary key clash nor a unique
                // clash is rethrown as a system error.
                if (isImport)
                {
					// A primary key clash means a list with the same Id already exists.
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExec, DatabaseType.SqlServer))
					{
						if (overwrite)
						{
							// The value returned by UpdateLookup becomes the caller's
							// currentLookup, and IsUpdate marks the result as an update rather
							// than an insert.
							currentLookup = UpdateLookup(lookup, lastModifiedResource, overwrite, isImport);
                            validationData.IsUpdate = true;
						}
						else
						{
							// When overwrite is false, a null Identity on currentLookup is how the
							// caller learns that the lookup was skipped.
							currentLookup.Identity = null;
						}
					}
					else if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer))
					{
                        // A name clash makes StringHelper build a new name from the current name,
                        // the counter 1 and a length limit of 40. The lookup is then inserted
                        // again through a recursive call, which can rename it again if the new
                        // name also clashes. currentLookup gets the new name so the caller sees
                        // what was stored.
                        short i = 1;
                        lookup.Identity.Name = StringHelper.GetDuplicateName(lookup.Identity.Name, i++, 40);
						currentLookup.Identity.Name = lookup.Identity.Name;
						this.AddLookup(lookup, lastModifiedResource, isImport, overwrite, ref currentLookup);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }
                }
                else
                {
                    // Outside import, only a unique clash is reported as a duplicate list. Primary
                    // key clashes and all other failures become system errors.
                    if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateStaticDataList, dbExec);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }
                }
            }

            return validationData;
        }

        /// <summary>
        /// Inserts one currency code, with the code itself as the key that clashes. When solution
        /// rollback is allowed and a log is given, a new code is recorded as a new item. When
        /// import with overwrite updates an existing code, the version returned by
        /// UpdateCurrencyCode is recorded as a modified item. An import clash without overwrite is
        /// added to DuplicateData instead of being thrown.
        /// </summary>
        public ProcessImportItemValidationData AddCurrencyCode(CurrencyCode currencyCode, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("CurrencyCode", currencyCode);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Lookup identity", currencyCode.Code);
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            // The setting is read once, before the try block, so the insert path and the update
            // path use the same value.
            bool allowRollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                String insertSQLString = @"INSERT INTO CURRENCY_CODE(CODE, NAME, SYMBOL, LAST_MODIFIED_DATE, LAST_MODIFIED_BY) 
                			   VALUES(@Code, @Name, @Symbol, @LastModifiedDate, @LastModifiedUser);";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(insertSQLString);

                databaseAccessor.AddInParameter(databaseCommand, "@Code", DbType.String, currencyCode.Code);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, currencyCode.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Symbol", DbType.String, currencyCode.Symbol);
                // The same timestamp is written to the row and copied back onto currencyCode, so
                // the object matches what was stored. Unlike the other Add methods, an import does
                // not keep a supplied date here.
                DateTime lastModifiedDate = DateTime.Now;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, lastModifiedDate);
                currencyCode.LastModifiedDate = lastModifiedDate;
                currencyCode.LastModifiedUser = lastModifiedResource;
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Logging happens only after ExecuteNonQuery succeeds, so a failed insert leaves
                // no entry. InitializeNewItems is called before the add each time.
                if (allowRollback && rollbackLog != null)
                {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueCurrencyCode(currencyCode);
                }
            }
            catch (DbException dbExec)
            {
                if (isImport)
                {
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExec, DatabaseType.SqlServer))
					{
						if (overwrite)
						{
							CurrencyCode oldCurrencyCode = UpdateCurrencyCode(currencyCode, lastModifiedResource, overwrite, isImport);
							if (allowRollback && rollbackLog != null)
							{
								rollbackLog.InitializeModifiedItems();
								rollbackLog.ModifiedItems.AddUniqueCurrencyCode(oldCurrencyCode);
							}
						}
						else
						{
							// The duplicate entry uses the code as its Id, because currency codes
							// have no separate identifier.
							ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
							duplicateItem.Id = currencyCode.Code;
							duplicateItem.Name = currencyCode.Name;
							validationData.DuplicateData.Add(duplicateItem);
						}
					}
					else
					{
						// On import, any failure other than a primary key clash, unique clashes
						// included, becomes a system error.
						throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
					}
                }
                else
                {
                    // Outside import, a primary key clash, meaning the code already exists, is a
                    // user error.
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExec, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateCurrencyCodeExists, dbExec);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }
                }
            }
            return validationData;
        }
		#endregion

		#region Template Objects
        /// <summary>
        /// Imports each entity definition through AddEntityDefinition with isImport true. For each
        /// one it merges at most the first duplicate entry and the first modified entry into a
        /// combined result. Each DbException that reaches this loop is rethrown as
        /// DatabaseUpdateFailed and ends the batch.
        /// </summary>
        public ProcessImportItemValidationData AddEntityDefinitions(SPPEntityDefinitionCollection entityDefinitions, ResourceIdentity lastModifiedResource, bool overwrite, DataFormat dataFormat, bool isImportingFrom55)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinitions", entityDefinitions);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("overwrite", overwrite);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();

            foreach (SPPEntityDefinition entityDefinition in entityDefinitions)
            {
                try
                {
                    ProcessImportItemValidationData validationResult = this.AddEntityDefinition(entityDefinition, lastModifiedResource, true, overwrite, dataFormat, isImportingFrom55);
                    if (validationResult.DuplicateData != null && validationResult.DuplicateData.Count > 0)
                    {
                        validationData.DuplicateData.Add(validationResult.DuplicateData[0]);
                    }
                    if (validationResult.ModifiedData != null && validationResult.ModifiedData.Count > 0)
                    {
                        validationData.ModifiedData.Add(validationResult.ModifiedData[0]);
                    }
                }
                catch (DbException dbExec)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                }
            }
            return validationData;
        }

        /// <summary>
        /// Inserts one entity definition with its serialised entity data, then adds its
        /// localisation data. The data passes through ConvertFrom55Entity, controlled by
        /// isImportingFrom55. On import, an id clash is resolved by UpdateEntityDefinition when
        /// overwrite is true, and a name clash by a retry under a duplicate name. The returned
        /// validation data is never filled in by this method.
        /// </summary>
        public ProcessImportItemValidationData AddEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, DalsaTix.Core.Model.Enumerations.DataFormat dataFormat, bool isImportingFrom55)
        {
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("categoryId", entityDefinition.Category);
            ArgumentValidator.ValidateForNotNull("categoryId", entityDefinition.Category.Id);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                String insertSQLString = @"INSERT INTO ENTITY_DEFINITION(ID, CATEGORY_ID, NAME, 
                								DESCRIPTION, ENTITY_DATA, ENTITY_TYPE, AUDIT_LOG_FLAG, EVENT_PROCESS_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                								VALUES(@Id, @CategoryId, @Name, @Description, @EntityData,
                									    @EntityType, @AuditLogFlag, @EventProcessID, @LastModifiedDate, @LastModifiedUser);";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(insertSQLString);

                entityDefinition.Identity.AutomaticallyPopulate = false;
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.Identity.ID));
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.Category.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, entityDefinition.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, entityDefinition.Description);
                // PopulateStringMappings runs before the entity is converted for @EntityData, so
                // its changes to the definition are stored with the row.
                PopulateStringMappings(entityDefinition);
                databaseAccessor.AddInParameter(databaseCommand, "@EntityData", DbType.String, ConvertFrom55Entity(entityDefinition.Entity, isImportingFrom55));
                databaseAccessor.AddInParameter(databaseCommand, "@EntityType", DbType.Int16, Convert.ToInt16(entityDefinition.EntityType, CultureInfo.CurrentCulture));
                databaseAccessor.AddInParameter(databaseCommand, "@AuditLogFlag", DbType.Int16, Convert.ToInt16(entityDefinition.AuditLog));
                // EVENT_PROCESS_ID is written as NULL when there is no event process or its Id is
                // null or empty.
                if (entityDefinition.EventProcess != null)
                {
                    if (!string.IsNullOrEmpty(entityDefinition.EventProcess.Id))
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EventProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.EventProcess.Id));
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EventProcessID", DbType.Binary, DBNull.Value);
                    }
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EventProcessID", DbType.Binary, DBNull.Value);
                }
                // Only an unset date (default DateTime) is replaced: imports get
                // SqlDateTime.MinValue, the earliest value a SQL Server datetime column accepts,
                // and other calls get the current time. A date that is already set is kept even
                // when isImport is false.
                if (entityDefinition.LastModifiedDate == default(DateTime))
                {
                    entityDefinition.LastModifiedDate = isImport ? SqlDateTime.MinValue.Value : DateTime.Now;
                }

                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, entityDefinition.LastModifiedDate);
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Localisation data is added only after the INSERT succeeds. The overwrite path in
                // the catch block calls UpdateEntityDefinition and never reaches this line.
                this.AddEntityLocalisationData(entityDefinition);
            }
            catch (DbException dbExec)
            {
                if (isImport)
                {
					// An id clash with overwrite false is ignored: the existing row stays and the
					// method returns empty validation data without raising an error.
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbExec, DatabaseType.SqlServer))
					{
						if (overwrite)
						{
								UpdateEntityDefinition(entityDefinition, lastModifiedResource, overwrite, dataFormat, isImport);
						}
					}
					else if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer))
					{
                        // A name clash makes StringHelper build a new name from the current name,
                        // the counter 1 and a length limit of 40. The whole insert then runs again
                        // recursively, so the localisation data is added inside that call.
                        short i = 1;
                        entityDefinition.Identity.Name = DalsaTix.Common.Utilities.StringHelper.GetDuplicateName(entityDefinition.Identity.Name, i++, 40);
                        AddEntityDefinition(entityDefinition, lastModifiedResource, isImport, overwrite, dataFormat, isImportingFrom55);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }
                }
                else
                {
                    // Outside import, a unique clash is reported as a duplicate workflow template.
                    // Primary key clashes and all other failures become system errors.
                    if (DatabaseAccessor.IsUniqueConstraintError(dbExec, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateWorkflowTemplate, dbExec);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbExec);
                    }
                }
            }

            return validationData;
        }
		#endregion
    }
}
