/*
 * Reads configuration records from the main ERMDB database: entity definitions, SharePoint
 * settings for a job, localisation strings, import connections and import sources. Each method
 * opens a DatabaseAccessor on MainDBConnectionString, builds a SQL text command, binds its
 * parameters, maps the reader's rows into model objects, and turns a DbException into a system
 * exception carrying ErrorCode.DatabaseError. When GetLocalisationStrings finds no rows, it calls
 * other repository methods to generate strings and then calls itself again to read them back. The
 * import connection readers deserialize XML settings, run password conversion with a security key,
 * and then load each connection's import sources once the reader is closed. The CODE_ANALYSIS
 * symbol keeps the SuppressMessage attributes below in the compiled output, because that attribute
 * is conditional on the symbol.
 */
#define CODE_ANALYSIS
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using System.Data.Common;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// ServerCommonRepository
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
        #region Implementation of IAdministrationRepository

		/// <summary>
		/// Gets the Entity Definitions
		/// </summary>
		/// <param name="entityDefinitionsIdentities">Entity Definitions Identity Collection</param>
		/// <returns>EntityDefinition Collection</returns>
		public SPPEntityDefinitionCollection GetEntityDefinitionsList(SPPEntityDefinitionIdentityCollection entityDefinitionsIdentities)
		{
			// A null collection is rejected here, before any connection or command is created.
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentityCollection", entityDefinitionsIdentities);

			StringBuilder sb = new StringBuilder();
			SPPEntityDefinitionCollection entityDefinitionList = new SPPEntityDefinitionCollection();
			// One accessor serves the main query, and the helper calls inside the read loop
			// (GetEntity, DoesEntityDefintionHaveInstances, GetBusinessProcessName) run while this
			// reader is still open.
			DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);

			try
			{
                // The inner join to AW_RESOURCE supplies the modifier's name, read later as column
                // 9, so a definition whose LAST_MODIFIED_BY_USER has no matching AW_RESOURCE row
                // is not returned at all.
                sb.Append(@"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.CATEGORY_ID, 
                                ENTITY_DEFINITION.NAME,
                                ENTITY_DEFINITION.DESCRIPTION, 
                                ENTITY_DEFINITION.ENTITY_DATA,
                                ENTITY_DEFINITION.AUDIT_LOG_FLAG,
                                ENTITY_DEFINITION.EVENT_PROCESS_ID,
                                ENTITY_DEFINITION.LAST_MODIFIED_DATE, 
                                ENTITY_DEFINITION.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_DEFINITION
                            JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID");

				if (entityDefinitionsIdentities != null)
				{
					// GetEntityDefinitionsListString's output is placed straight into the IN
					// clause text, so it must already be in SQL list form that matches the binary
					// ID column.
					string entityDefintionsIds = GetEntityDefinitionsListString(entityDefinitionsIdentities);
					sb.Append(" WHERE ENTITY_DEFINITION.ID IN(" + entityDefintionsIds + ")");
				}

				// The returned collection keeps this name order, because rows are added as they
				// are read.
				sb.Append(" ORDER BY ENTITY_DEFINITION.NAME ASC");

				DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sb.ToString());

				using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
				{
					while (objReader.Read())
					{
						SPPEntityDefinition entityDefinition = new SPPEntityDefinition();
						// The binary ID and CATEGORY_ID columns are turned into their string form
						// through BinaryConverter, the reverse of the ConvertStringToByte used
						// when ids are bound as parameters.
						entityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(0));
						entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(1));
						entityDefinition.Identity.Name = Convert.ToString(objReader.GetColumnValue(2), CultureInfo.InvariantCulture);

						// DESCRIPTION is optional; when it is null, the property keeps whatever
						// default SPPEntityDefinition gives it.
						if (!objReader.IsDBNull(3))
						{
							entityDefinition.Description = Convert.ToString(objReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						}

						SPPEntity entity = new SPPEntity();

                        // ENTITY_DATA is read as text and turned into an SPPEntity in business
                        // format by GetEntity, and ExpandLookup then fills in lookup details with
                        // a null second argument, before the entity is attached.
                        entity = this.GetEntity(Convert.ToString(objReader.GetColumnValue(4), CultureInfo.InvariantCulture), DataFormat.BusinessFormat);
						this.ExpandLookup(entity, null);
						entityDefinition.Entity = entity;

						// This call is made once per row, so the cost of the method grows with the
						// number of definitions returned.
						entityDefinition.HasInstances = this.DoesEntityDefintionHaveInstances(entityDefinition.Identity);

						entityDefinition.AuditLog = Convert.ToBoolean(objReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						
                        // EVENT_PROCESS_ID is optional; when it is present, the process name is
                        // looked up by the converted id, otherwise EventProcess keeps its
                        // defaults.
                        if (!objReader.IsDBNull(6))
                        {
                            entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(6));
                            entityDefinition.EventProcess.Name = GetBusinessProcessName(entityDefinition.EventProcess.Id);
                        }
                       
                        entityDefinition.LastModifiedDate = Convert.ToDateTime(objReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // LastModifiedUser receives the joined RESOURCE_NAME at column 9, not the
                        // raw user id selected at column 8.
                        entityDefinition.LastModifiedUser = Convert.ToString(objReader.GetColumnValue(9), CultureInfo.InvariantCulture);
						entityDefinitionList.Add(entityDefinition);
					}
				}
			}
			catch (DbException dbException)
			{
				// Only DbException is translated here; other exceptions, such as a failed cast of
				// a column value, reach the caller unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return entityDefinitionList;
		}

		/// <summary>
		/// Get the SharePoint details  
		/// </summary>
		/// <param name="jobId">Job Id for which SharePoint needs to check</param>
		/// <returns>SharePoint details</returns>
		public Sharepoint GetSharePointEntity(string jobId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobId);
			Sharepoint sharePointDetails = new Sharepoint();
			try
			{
				// Two queries run in sequence: the first finds the job's process id and version,
				// and the second uses them to find the parameter mapping XML of the matching
				// activity.
				DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);

				string processIdandVersion = @"SELECT PROCESS_ID, VERSION 
                        FROM JOB 
                        WHERE JOB_ID = @JOBID";

				DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(processIdandVersion);
				// The job id string is converted to bytes so that it can be compared with the
				// binary JOB_ID column.
				dataBaseAccessor.AddInParameter(dbCmd, "@JOBID", DbType.Binary, BinaryConverter.ConvertStringToByte(jobId));
				ProcessIdentity processIdentity = new ProcessIdentity();

				using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
				{
					if (objReader.Read())
					{
						// A null PROCESS_ID becomes an empty string. If no job row matches,
						// processIdentity keeps its defaults, and the check below then skips the
						// second query.
						processIdentity.Id = objReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(0));
						processIdentity.Version = Convert.ToDouble(objReader.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
				}

				// Both a process id and a non-zero version are required. For example, a job row
				// with VERSION 0 skips the activity lookup, and the caller gets the default, empty
				// Sharepoint object.
				if (!(string.IsNullOrEmpty(processIdentity.Id)) && (processIdentity.Version != 0))
				{
					string query = @"SELECT PARAMS_MAPPING_XML 
                            FROM DOTNET_ACTIVITY_DETAIL
                            WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND METHOD_NAME LIKE @METHODNAME";

					DatabaseCommand dbCmd2 = dataBaseAccessor.GetSqlStringCommand(query);
					dataBaseAccessor.AddInParameter(dbCmd2, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
					dataBaseAccessor.AddInParameter(dbCmd2, "@VERSION", DbType.Double, processIdentity.Version);
					// The trailing % lets LIKE match any method name that starts with
					// CreateSharePointSite. Only the first row read is used, so when several
					// activities match, the database's row order decides which one counts.
					dataBaseAccessor.AddInParameter(dbCmd2, "@METHODNAME", DbType.String, "CreateSharePointSite%");

					using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd2))
					{
						if (objReader.Read())
						{
							object xmlSource = Convert.ToString(objReader.GetColumnValue(0), CultureInfo.InvariantCulture);

							// Null or empty XML leaves the default Sharepoint instance in place;
							// otherwise ParseSharePointData builds the returned object from the
							// XML text.
							if (!(string.IsNullOrEmpty((string)xmlSource)))
							{
								sharePointDetails = ParseSharePointData((string)xmlSource);
							}
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return sharePointDetails;
		}
        
        /// <summary>
        /// Gets the localisation strings.
        /// </summary>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <returns>A localised string from the DataBase.</returns>
        public LocalisationStringsCollection GetLocalisationStrings(LocalisationIdentity localisationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
            // Both the identity and its Id are required, because Id is bound as the binary owner
            // key.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", localisationIdentity.Id);

            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();

            try
            {
                DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
                string sql = @"SELECT  LOCALISEDFORM.LANGUAGE, LOCALISEDFORM.LOCALISED_STRINGS
                                  FROM UI_LOCALISATION LOCALISEDFORM                                    
                                 WHERE LOCALISEDFORM.OWNER_ID = @OwnerId";

                // A positive version selects exactly that version, while zero or a negative value
                // selects the highest version stored for the owner. For example, with versions 1,
                // 2 and 3 stored and Version 0, the rows of version 3 are returned, one per
                // language.
                if (localisationIdentity.Version > 0)
                {
                    sql += " AND LOCALISEDFORM.VERSION = @Version";
                }
                else
                {
                    sql += " AND LOCALISEDFORM.VERSION = (SELECT MAX(VERSION)FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId)";
                }

                DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);
                dataBaseAccessor.AddInParameter(dbCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
                dataBaseAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal, localisationIdentity.Version);

                using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
                {
                    while (objReader.Read())
                    {
                        // Each row holds one language. Its LOCALISED_STRINGS XML is turned into
                        // strings by ResXDataGenerator, and OwnerId is copied from the request
                        // rather than read from the row.
                        LocalisationStrings localisationStrings = new LocalisationStrings();
                        localisationStrings.Language = Convert.ToString(objReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        object localisedStringsXml = Convert.ToString(objReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        localisationStrings.LocalisedStrings = ResXDataGenerator.GetLocalisedStringsFromXml((string)localisedStringsXml);
                        localisationStrings.OwnerId = localisationIdentity.Id;
                        localisationStringsCollection.Add(localisationStrings);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // When nothing was found, the strings are generated and the method calls itself to
            // read them back. Three fixed owner ids each have their own generator, and any other
            // id tries process, then skin, then work type generation.
            if ((localisationStringsCollection.Count == 0) && (localisationIdentity.Id == "04B74A1314E243AFB80070C9F5ECA43C"))
            {
                // AddLoalisationStringsForAllCategories writes strings for this fixed owner before
                // the repeat read.
                AddLoalisationStringsForAllCategories();
                localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
            }
            else if ((localisationStringsCollection.Count == 0) && (localisationIdentity.Id == "7EEB1BCB082E4BBE87447679A4106897") && GlobalSettings.ServerSettings != null && GlobalSettings.ServerSettings.ServerEntity != null && GlobalSettings.ServerSettings.ServerEntity.SLA != null)
            {
                AddSlaLocalization(GlobalSettings.ServerSettings.ServerEntity.SLA);                
                localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
            }
            else if((localisationStringsCollection.Count == 0) && (localisationIdentity.Id == "A85C727BA2D84AD297F4CF2C5978143D"))
            {
                // The page renditions are loaded first, because AddPageRenditionLocalization
                // builds its strings from them.
                PageRenditionCollection pageRenditions = GetPageRenditions();
                AddPageRenditionLocalization(pageRenditions);
                localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
            }
            else
            {
                if (localisationStringsCollection.Count == 0)
                {
                    ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
                    // The request's id and version are checked against process maps. A match means
                    // the strings are generated for a process; otherwise the id is treated as a
                    // skin.
                    bool isProcessMapExists = processCommonRepository.ProcessMapExists(new ProcessIdentity { Id = localisationIdentity.Id, Version = localisationIdentity.Version });
                
                    if (isProcessMapExists)
                    {
                        GenerateLocalisationStringsForProcess(localisationIdentity);
                        localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
                    }
                    else
                    {
                        try
                        {
                            // The caller's localisationIdentity is changed here: its Version is
                            // replaced with the latest skin version, so the generation step and
                            // the repeat read both use that version.
                            localisationIdentity.Version = processCommonRepository.GetLatestVersionForSkin(new SkinIdentity { Id = localisationIdentity.Id, Version = localisationIdentity.Version });
                        
                            GenerateLocalisationStringsForSkin(localisationIdentity);
                            localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
                        }
                        catch (UserException)
                        {
                            // suppress this as clicking a Map Type (Document, Stream, ...) tree node throws it, it doesn't have an instance
                        }
                    }
                }

                // Work type generation is the last attempt, made whenever the earlier steps left
                // the collection empty. The strings are reread only when
                // GenerateLocalisationStringsForWorkType returns true.
                if (localisationStringsCollection.Count == 0)
                {
                    try
                    {
                        if (GenerateLocalisationStringsForWorkType(localisationIdentity))
                        {
                            localisationStringsCollection = GetLocalisationStrings(localisationIdentity);
                        }
                    }
                    catch (UserException)
                    {
                        // suppress this as clicking a Map Type (Document, Stream, ...) tree node throws it, it doesn't have an instance
                    }
                }
            }

            // The collection can be empty when no generator produced any strings for the owner.
            return localisationStringsCollection;
        }

		/// <summary>
		/// Gets the localisation strings for export
		/// </summary>
		/// <param name="localisationIdentity">Localisation identity</param>
		/// <returns>Localised String</returns>
		/// <remarks>This method is specifically created for export purpose only</remarks>
		public string GetLocalisationStringsForExport(LocalisationIdentity localisationIdentity)
		{
			ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", localisationIdentity.Id);
			// Language is required here, unlike in GetLocalisationStrings, because the query
			// filters on a single language.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Language", localisationIdentity.Language);

			string localisedStringsXml = string.Empty;

			try
			{
				DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
				// The version is always the highest one stored for the owner, whatever
				// localisationIdentity.Version holds. That maximum is taken across all languages,
				// so a language that is missing from the newest version yields an empty string.
				string sql = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @language AND VERSION = (SELECT MAX(VERSION) FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId) ";

				DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);
				dataBaseAccessor.AddInParameter(dbCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
				dataBaseAccessor.AddInParameter(dbCmd, "@language", DbType.String, localisationIdentity.Language);

				using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
				{
					// If several rows match, the last one read wins, and no row at all leaves the
					// empty string in place.
					while (objReader.Read())
					{
						localisedStringsXml = Convert.ToString(objReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return localisedStringsXml;
		}

        #endregion 

        #region Implementation for GetImportConnection, GetImportConnections and GetImportSource.

        /// <summary>
        /// Gets the import connection.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="decryptPassword">if set to <c>true</c> [decrypt password].</param>
        /// <returns>The import connection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
		public ImportConnection GetImportConnection(ImportConnectionIdentity identity, bool decryptPassword = true)
		{
			// This overload always asks for destination mappings to be updated, and passes
			// decryptPassword through unchanged.
			return this.GetImportConnection(identity, true, decryptPassword);
		}

        /// <summary>
        /// Gets the import connection.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="updateDestinationMappings">if set to <c>true</c> [update destination mappings].</param>
        /// <param name="decryptPassword">if set to <c>true</c> [decrypt password].</param>
        /// <returns>The import connection.</returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// The exception thrown when a database error occurs
        /// </exception>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.UserException">The exception thrown when the required import connection is not found in the database.</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        public ImportConnection GetImportConnection(ImportConnectionIdentity identity, bool updateDestinationMappings, bool decryptPassword = true)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);

            // Lookup is by Id when one is set, otherwise by Name. When both are empty, the
            // ValidateForNotNull check on Id is the guard.
            if (string.IsNullOrEmpty(identity.Id) && string.IsNullOrEmpty(identity.Name))
            {
                ArgumentValidator.ValidateForNotNull("Id", identity.Id);
            }

            ImportConnection importConnection = null;

            try
            {
                DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
                string sql = string.Empty;

                // This branch and the parameter binding below test the same conditions in the same
                // order, so the placeholder in the SQL always matches the bound parameter.
                if (!string.IsNullOrEmpty(identity.Id))
                {
                    sql = @"SELECT ID, NAME, ACTIVE, CONNECTION_SETTINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID FROM IMPORT_CONNECTION WHERE ID = @Id";
                }
                else if (!string.IsNullOrEmpty(identity.Name))
                {
                    sql = @"SELECT ID, NAME, ACTIVE, CONNECTION_SETTINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID FROM IMPORT_CONNECTION WHERE NAME = @Name";
                }

                DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);

                if (!string.IsNullOrEmpty(identity.Id))
                {
                    dataBaseAccessor.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                }
                else if (!string.IsNullOrEmpty(identity.Name))
                {
                    dataBaseAccessor.AddInParameter(dbCmd, "@Name", DbType.String, identity.Name);
                }
                
                var connectionFound = false;
                using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
                {
                    // Only the first row is read. In a lookup by name that matches several
                    // connections, the database's row order decides which connection is returned.
                    if (objReader.Read())
                    {
                        importConnection = new ImportConnection();
                        importConnection.Identity = new ImportConnectionIdentity();
                        importConnection.Identity.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(0));
                        importConnection.Identity.Name = Convert.ToString(objReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        importConnection.Active = Convert.ToBoolean(objReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string settings = Convert.ToString(objReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // CONNECTION_SETTINGS holds XML that XmlConverter turns back into
                        // ImportConnectionSettings. Password conversion then runs with false,
                        // keyed on the connection's own id and the current
                        // GlobalSettings.SecurityKey.
                        importConnection.Settings = (ImportConnectionSettings)XmlConverter.ConvertFromXml(settings, typeof(ImportConnectionSettings));
                        importConnection.Settings.ApplyPasswordConversion(importConnection.Identity.Id, false, GlobalSettings.SecurityKey);
                        importConnection.LastModifiedDate = Convert.ToDateTime(objReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        importConnection.LastModifiedResource = new ResourceIdentity();
                        importConnection.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(5));
                        connectionFound = true;
                    }
                    else
                    {
                        // This UserException is thrown inside the try block but is not a
                        // DbException, so it reaches the caller unchanged rather than being
                        // wrapped as a database error.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportInvalidConnectionId, null);
                    }
                }

                if (connectionFound)
                {
                    // The sources are loaded after the reader is disposed, using the same security
                    // key, and decryptPassword is passed on to them.
                    importConnection.ImportSources = this.GetImportSources(importConnection.Identity.Id, GlobalSettings.SecurityKey, decryptPassword);

                    if (updateDestinationMappings)
                    {
                        // Destination mappings are refreshed on the loaded sources only when the
                        // caller asked for it.
                        this.UpdateDestinationMappings(importConnection.ImportSources);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return importConnection;
        }

        /// <summary>
        /// Gets the import connections.
        /// </summary>
        /// <returns>The import connections.</returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">The exception thrown when a database error occurs</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionIdentityCollection GetImportConnections()
        {
            // Only ids and names are read, with no settings or sources. An empty table gives an
            // empty collection, and with no ORDER BY the rows come in whatever order the database
            // returns.
            ImportConnectionIdentityCollection resultCollection = new ImportConnectionIdentityCollection();

            try
            {
                DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
                string sql = @"SELECT ID, NAME FROM IMPORT_CONNECTION";
                DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);
                
                using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
                {
                    while (objReader.Read())
                    {
                        ImportConnectionIdentity innerConnectionIdentity = new ImportConnectionIdentity();
                        innerConnectionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(0));
                        innerConnectionIdentity.Name = Convert.ToString(objReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resultCollection.Add(innerConnectionIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return resultCollection;
        }

        /// <summary>
        /// Gets the import connections.
        /// </summary>
        /// <param name="oldSecurityKey">The old security key.</param>
        /// <returns>The import connections.</returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">The exception thrown when a database error occurs</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionCollection GetImportConnections2(string oldSecurityKey)
        {
            ImportConnectionCollection resultCollection = new ImportConnectionCollection();

            try
            {
                DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
                // Full records are read for every connection, with the same columns and mapping as
                // GetImportConnection except for the security key.
                string sql = @"SELECT ID, NAME, ACTIVE, CONNECTION_SETTINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID FROM IMPORT_CONNECTION";
                DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);
                
                using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
                {
                    while (objReader.Read())
                    {
                        ImportConnection resultConnection = new ImportConnection();
                        resultConnection.Identity = new ImportConnectionIdentity();
                        resultConnection.Identity.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(0));
                        resultConnection.Identity.Name = Convert.ToString(objReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resultConnection.Active = Convert.ToBoolean(objReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string settings = Convert.ToString(objReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        resultConnection.Settings = (ImportConnectionSettings)XmlConverter.ConvertFromXml(settings, typeof(ImportConnectionSettings));
                        // Password conversion uses the supplied oldSecurityKey instead of
                        // GlobalSettings.SecurityKey.
                        resultConnection.Settings.ApplyPasswordConversion(resultConnection.Identity.Id, false, oldSecurityKey);
                        resultConnection.LastModifiedDate = Convert.ToDateTime(objReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        resultConnection.LastModifiedResource = new ResourceIdentity();
                        resultConnection.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])objReader.GetColumnValue(5));
                        resultCollection.Add(resultConnection);
                    }
                }

                // The sources are fetched in a second pass, after the reader is closed, with one
                // GetImportSources call per connection, oldSecurityKey and decryption turned on.
                foreach (ImportConnection ic in resultCollection)
                {
                    if (ic.Identity != null)
                    {
                        ic.ImportSources = this.GetImportSources(ic.Identity.Id, oldSecurityKey, true);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return resultCollection;
        }

        /// <summary>
        /// Get Import source by id
        /// </summary>
        /// <param name="importSourceIdentity">importsource identity object</param>
        /// <returns>The import source</returns>
        public ImportSource GetImportSource(ImportSourceIdentity importSourceIdentity)
        {
            // Only the identity object is checked here; its Id is converted to bytes for the query
            // without a further check.
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            ImportSource importSource = null;

            try
            {
                DatabaseAccessor dataBaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ERMDB);
                // PopulateImportSourceDetails reads this row, so the column list and its order
                // must match what that method expects.
                string sql = @"SELECT ID, NAME, ACTIVE, SOURCE_TYPE, SOURCE_SETTINGS, DESTINATION_MAPPINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID, IMPORT_CONNECTION_ID FROM IMPORT_SOURCE WHERE ID = @Id";

                DatabaseCommand dbCmd = dataBaseAccessor.GetSqlStringCommand(sql);
                dataBaseAccessor.AddInParameter(dbCmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importSourceIdentity.Id));

                using (DatabaseReader objReader = dataBaseAccessor.ExecuteReader(dbCmd))
                {
                    if (objReader.Read())
                    {
                        // Source details are built with the current GlobalSettings.SecurityKey,
                        // and the third argument is fixed to true.
                        importSource = this.PopulateImportSourceDetails(objReader, GlobalSettings.SecurityKey, true);
                    }
                    else
                    {
                        // The not-found message fills the DataNotFound template with the type name
                        // and the identity's Name. Being a UserException, it passes the
                        // DbException catch unchanged.
                        throw ExceptionHandler.CreateUserException(string.Format(
                            CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.DataNotFound),
                            "ImportSource",
                            importSourceIdentity.Name));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return importSource;
        }
            
		#endregion
	}
}
