/*
 * Reads machine services, access permissions, import sources, web service certificate settings, a
 * count of pending OCR worker tasks and the server settings from the main ASDB database, and
 * filters in-memory summary collections by name. Each query method opens a DatabaseAccessor on
 * MainDBConnectionString, builds a parameterized SQL string, maps the rows it reads into model
 * objects, and turns a DbException into a system exception with the SqlDataAccessProcessHelper
 * code. The two permission lookups work in two steps: first a direct ACCESS_TOKEN row for the
 * resource, then the highest permission among the groups that list the resource as a member.
 * IsMapUsedAsCustomStorageSecurityProcess depends on InternalGetServerSettings to deserialize the
 * stored settings XML. Several public methods only validate their arguments and then hand off to
 * Internal methods of this partial class.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Integration.Common.Xml;

    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Gets the machine services.
        /// </summary>
        /// <param name="machineServiceFilter">The machine service filter.</param>
        /// <returns>The list of machine Services</returns>
        public MachineServiceCollection GetMachineServices(MachineServiceFilter machineServiceFilter)
        {
            // Returned empty, never null, when no rows match or every row is marked Removed.
            var machineServiceCollection = new MachineServiceCollection();

            try
            {
                // When the filter is null, or sets none of its Use flags, this query runs without
                // a WHERE clause and reads every machine row.
                const string MachineNamesQuery = "SELECT MACHINE_ID, MACHINE_NAME, SERVICE_TYPE, STATUS, LAST_MODIFIED_DATE FROM MACHINE_NAMES";
                string dbQuery = MachineNamesQuery;
                if (machineServiceFilter != null)
                {
                    // WHERE is added only once, and only if at least one flag is set. The status
                    // and service type conditions each end in AND, which is trimmed further down.
                    if (machineServiceFilter.UseStatus || machineServiceFilter.UseServiceType || machineServiceFilter.UseMachine)
                    {
                        dbQuery += " WHERE ";
                    }

                    if (machineServiceFilter.UseStatus)
                    {
                        dbQuery += " STATUS = @status AND";
                    }

                    if (machineServiceFilter.UseServiceType)
                    {
                        dbQuery += " SERVICE_TYPE = @serviceType AND";
                    }

                    // The machine condition is appended last and has no trailing AND, so it closes
                    // the clause. If both MachineId and MachineName are set, MachineId wins.
                    if (machineServiceFilter.UseMachine)
                    {
                        if (machineServiceFilter.MachineId > 0)
                        {
                            dbQuery += " MACHINE_ID = @machineId";
                        }
                        else if (!string.IsNullOrEmpty(machineServiceFilter.MachineName))
                        {
                            dbQuery += " MACHINE_NAME = @machineName";
                        }
                        else
                        {
                            // UseMachine with neither a positive id nor a name is rejected. This
                            // is not a DbException, so it passes through the catch below
                            // unchanged.
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidParameterMachineService, null);
                        }
                    }
                }

                // With status and service type only, the query ends in "SERVICE_TYPE =
                // @serviceType AND", and cutting the last three characters leaves a valid clause.
                // When the machine condition is present, the query doesn't end in AND and nothing
                // is trimmed.
                if (dbQuery.EndsWith("AND", StringComparison.OrdinalIgnoreCase))
                {
                    dbQuery = dbQuery.Substring(0, dbQuery.Length - 3);
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(dbQuery.ToString());

                // Parameters are added under exactly the same conditions that built the SQL text.
                // Both blocks must be changed together, or the command will name a parameter that
                // was never added.
                if (machineServiceFilter != null)
                {
                    if (machineServiceFilter.UseStatus)
                    {
                        databaseAccessor.AddInParameter(command, "@status", DbType.Int16, (short)machineServiceFilter.Status);
                    }

                    if (machineServiceFilter.UseServiceType)
                    {
                        databaseAccessor.AddInParameter(command, "@serviceType", DbType.Int32, (short)machineServiceFilter.ServiceType);
                    }

                    if (machineServiceFilter.UseMachine)
                    {
                        if (machineServiceFilter.MachineId > 0)
                        {
                            databaseAccessor.AddInParameter(command, "@machineId", DbType.Int16, machineServiceFilter.MachineId);
                        }
                        else if (!string.IsNullOrEmpty(machineServiceFilter.MachineName))
                        {
                            databaseAccessor.AddInParameter(command, "@machineName", DbType.String, machineServiceFilter.MachineName);
                        }
                    }
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        var machineService = new MachineService();
                        // Columns are read by position, so they must stay in the order of the
                        // SELECT list above.
                        machineService.Machine.Id = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        machineService.Machine.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        machineService.ServiceType = (ServiceType)Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        machineService.Status = (MachineStatus)Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        machineService.Machine.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // Removed machines are dropped here in code rather than in SQL. A status
                        // filter of Removed therefore always yields an empty collection.
                        if (machineService.Status != MachineStatus.Removed) machineServiceCollection.Add(machineService);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only database errors are wrapped. Other exceptions, such as the user exception
                // above, propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }
            return machineServiceCollection;
        }

        /// <summary>
        /// Gets the associated category for the navigation menu.
        /// </summary>
        /// <param name="navigationIdentity">The navigation identity.</param>
        /// <returns>The associated category identity</returns>
        public CategoryIdentity GetAssociatedCategoryForNavigation(NavigationMenuIdentity navigationIdentity)
        {
            // A null identity is rejected before the internal lookup runs.
            ArgumentValidator.ValidateForNotNull("navigationIdentity", navigationIdentity);

            return InternalGetAssociatedCategoryForNavigation(navigationIdentity);
        }

        /// <summary>
        /// Gets the associated category for the entity definition.
        /// </summary>
        /// <param name="entityIdentity">The entity identity.</param>
        /// <returns>The associated category identity</returns>
        public CategoryIdentity GetAssociatedCategoryForEntityDefinition(EntityIdentity entityIdentity)
        {
            // A null identity is rejected before the internal lookup runs.
            ArgumentValidator.ValidateForNotNull("entityIdentity", entityIdentity);

            return this.InternalGetAssociatedCategoryForEntityDefinition(entityIdentity);
        }

        /// <summary>
        /// Gets the business data.
        /// </summary>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <param name="throwException"> if set to <c>true</c> [throw exception].</param>
        /// <returns>
        /// Returns the list of variable
        /// </returns>
        public BusinessDataVariableCollection GetBusinessData(BusinessRuleIdentity ruleIdentity, bool throwException = true)
        {
            // throwException is passed unchanged to InternalGetBusinessData.
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);

            return this.InternalGetBusinessData(ruleIdentity, throwException);
        }

        /// <summary>
        /// Gets the access permission for security profile.
        /// </summary>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <param name="resourceId">The resource identity.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <returns>
        /// Returns the permission Type
        /// </returns>
        public PermissionType GetAccessPermission(BusinessRuleIdentity ruleIdentity, string resourceId, AccessType accessType)
        {
            ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
            // The rule Id must be non-empty, because it is converted to bytes for the binary
            // OWNER_ID comparison.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleIdentity", ruleIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceId);

            var accessPermissionType = PermissionType.NotSet;
            // For this one fixed resource id the default starts as Granted instead of NotSet. Both
            // queries below can still replace it; it survives only when neither finds a
            // permission.
            if ("7DF43CCDF24611D2804B00104B71BD10" == resourceId)
            {
                accessPermissionType = PermissionType.Granted;
            }

            bool recordExist = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);

                // Try getting the specific resource permission
                string query = string.Empty;
                // Looks for a direct token for this resource and access type. It is restricted to
                // the highest VERSION stored for the rule, so tokens from older versions of the
                // rule are ignored.
                query = @"SELECT PERMISSION_TYPE FROM ACCESS_TOKEN WHERE OWNER_ID = @RuleId
							   AND VERSION = (SELECT MAX(VERSION) FROM ACCESS_TOKEN WHERE OWNER_ID = @RuleId) 
                               AND RESOURCE_ID = @ResourceId AND ACCESS_TYPE = @AccessType ";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(command, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    if (dataReader.Read())
                    {
                        // Only this exact match sets recordExist. The group lookup runs only when
                        // it stays false.
                        recordExist = true;
                        accessPermissionType = (PermissionType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // No record found, try getting permission for the group
                if (!recordExist)
                {
                    // The fallback considers every group whose member list contains the resource
                    // and takes MAX(PERMISSION_TYPE), so the highest numeric permission among
                    // those groups wins. For example, groups holding 1 and 2 give 2. It uses the
                    // same latest-version restriction as the direct query.
                    query = @"SELECT  MAX(PERMISSION_TYPE) FROM ACCESS_TOKEN WHERE ACCESS_TYPE = @AccessType
				                AND OWNER_ID = @RuleId AND VERSION = (SELECT MAX(VERSION) FROM ACCESS_TOKEN WHERE OWNER_ID = @RuleId)
                                AND RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID 
                                FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)";

                    // A fresh command is created, and the same three values are bound to it again.
                    command = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameter(command, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                    databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, accessType);

                    using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                    {
                        // MAX over no rows still returns one row holding NULL. The DBNull check
                        // then keeps the earlier value, which is NotSet or the fixed Granted
                        // default.
                        if (dataReader.Read() && !dataReader.IsDBNull(0))
                        {
                            accessPermissionType = (PermissionType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }

            return accessPermissionType;
        }

        /// <summary>
        /// Get Import Sources for Import Connection Id defined
        /// </summary>
        /// <param name="importConnectionId">Import ConnectionId</param>
        /// <param name="oldSecurityKey">old Security Key</param>
        /// <param name="decryptPassword">if set to <c>true</c> [decrypt password].</param>
        /// <returns>
        /// Returns the list of import sources
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        public ImportSourceCollection GetImportSources(string importConnectionId, string oldSecurityKey, bool decryptPassword = true)
        {
            // Left empty when the connection has no import sources.
            ImportSourceCollection importSourceCollection = new ImportSourceCollection();
            try
            {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                // ORDER BY LAST_MODIFIED_DATE_TIME returns the oldest-modified source first, and
                // the collection keeps that order.
                string query = @"SELECT ID, NAME, ACTIVE, SOURCE_TYPE, SOURCE_SETTINGS, DESTINATION_MAPPINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID, IMPORT_CONNECTION_ID FROM IMPORT_SOURCE WHERE IMPORT_CONNECTION_ID = @Id ORDER BY LAST_MODIFIED_DATE_TIME";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                // The connection id string is converted to bytes to match the binary
                // IMPORT_CONNECTION_ID column.
                databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(importConnectionId));
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        // PopulateImportSourceDetails turns each row into an ImportSource and is
                        // handed oldSecurityKey and decryptPassword along with the reader.
                        var importSource = this.PopulateImportSourceDetails(dataReader, oldSecurityKey, decryptPassword);
                        importSourceCollection.Add(importSource);

                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }
            return importSourceCollection;
        }

        /// <summary>
        /// Loads a reduced view of the import sources that belong to any of the given connection
        /// ids: only the identity, the destination mappings and the connection identity are filled
        /// in. Null input is rejected. An empty list returns an empty collection without querying,
        /// since an empty IN list is not valid SQL.
        /// </summary>
        public ImportSourceCollection GetImportSourcesByImportConnectionIds(StringCollection importConnectionIds)
        {
            ArgumentValidator.ValidateForNotNull("importConnectionIds", importConnectionIds);

            ImportSourceCollection importSources = new ImportSourceCollection();
            if (importConnectionIds.Count == 0)
            {
                return importSources;
            }
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                List<string> ids = importConnectionIds.ToList();
                // Creates one parameter name per id, numbered by position. For example, three ids
                // give @Id0, @Id1 and @Id2, and the clause IN (@Id0, @Id1, @Id2).
                List<string> parameterNames = ids.Select((id, index) => "@Id" + index.ToString(CultureInfo.InvariantCulture)).ToList();
                string query = @"SELECT ID, DESTINATION_MAPPINGS, IMPORT_CONNECTION_ID FROM IMPORT_SOURCE WHERE IMPORT_CONNECTION_ID IN (" + string.Join(", ", parameterNames) + ")";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                // Each id is bound to the parameter with the same index, which keeps names and
                // values aligned.
                for (int index = 0; index < ids.Count; index++)
                {
                    databaseAccessor.AddInParameter(command, parameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(ids[index]));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // There is no ORDER BY, so the row order is whatever the database returns. A
                    // duplicated input id does not duplicate rows, because IN matches each row
                    // only once.
                    while (dataReader.Read())
                    {
                        var importSource = new ImportSource();
                        importSource.Identity = new ImportSourceIdentity();
                        // ID and IMPORT_CONNECTION_ID are read as byte arrays and converted back
                        // to their string form.
                        importSource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        string destinationMapping = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // DESTINATION_MAPPINGS holds XML, which is deserialized into
                        // ImportDestinationMappings.
                        importSource.DestinationMapping = (ImportDestinationMappings)XmlConverter.ConvertFromXml(destinationMapping, typeof(ImportDestinationMappings));
                        importSource.ImportConnectionIdentity = new ImportConnectionIdentity();
                        importSource.ImportConnectionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));

                        importSources.Add(importSource);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }
            return importSources;
        }

        /// <summary>
        /// Gets the Import Sources for given ImportSourceIds
        /// </summary>
        /// <param name="importSourceIds">Import SourceIds</param>
        /// <returns>Import Source Collection</returns>
        public ImportSourceCollection GetImportSourcesByImportSourceIds(StringCollection importSourceIds)
        {
            // A null list is rejected, and an empty list returns early for the same reason as in
            // GetImportSourcesByImportConnectionIds.
            ArgumentValidator.ValidateForNotNull("importSourceIds", importSourceIds);

            ImportSourceCollection importSources = new ImportSourceCollection();
            if (importSourceIds.Count == 0)
            {
                return importSources;
            }
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                List<string> ids = importSourceIds.ToList();
                List<string> parameterNames = ids.Select((id, index) => "@Id" + index.ToString(CultureInfo.InvariantCulture)).ToList();
                // Uses the same numbered-parameter scheme as
                // GetImportSourcesByImportConnectionIds, but the IN list matches the source ID
                // itself. The row mapping below is identical to that method's.
                string query = @"SELECT ID, DESTINATION_MAPPINGS, IMPORT_CONNECTION_ID FROM IMPORT_SOURCE WHERE ID IN (" + string.Join(", ", parameterNames) + ")";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                for (int index = 0; index < ids.Count; index++)
                {
                    databaseAccessor.AddInParameter(command, parameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(ids[index]));
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        var importSource = new ImportSource();
                        importSource.Identity = new ImportSourceIdentity();
                        importSource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        string destinationMapping = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        importSource.DestinationMapping = (ImportDestinationMappings)XmlConverter.ConvertFromXml(destinationMapping, typeof(ImportDestinationMappings));
                        importSource.ImportConnectionIdentity = new ImportConnectionIdentity();
                        importSource.ImportConnectionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(2));

                        importSources.Add(importSource);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }
            return importSources;
        }

        /// <summary>
        /// Filters the document group by name.
        /// </summary>
        /// <param name="searchItemName">Name of the search item.</param>
        /// <param name="collection">The collection.</param>
        /// <returns>
        /// Returns the filtered collection
        /// </returns>
        public IEnumerable<DocumentGroupSummary> FilterDocumentGroupByName(string searchItemName, DocumentGroupSummaryCollection collection)
        {
            // The result is deferred: the filter runs only when the caller enumerates it, against
            // the collection's contents at that moment.
            IEnumerable<DocumentGroupSummary> query = collection;
            if (!string.IsNullOrEmpty(searchItemName))
            {
                // Matches a substring without regard to case by upper-casing both sides with the
                // invariant culture. For example, "inv" matches "Invoice" and "SALES INVOICES". A
                // null or empty search returns the collection itself, unfiltered.
                query = from items in query where items.Name.ToUpperInvariant().Contains(searchItemName.ToUpperInvariant()) select items;
            }

            return query;
        }

        /// <summary>
        /// Filters the name of the folder type by.
        /// </summary>
        /// <param name="searchItemName">Name of the search item.</param>
        /// <param name="collection">The collection.</param>
        /// <returns>
        /// Returns the filtered collection
        /// </returns>
        public IEnumerable<FolderTypeSummary> FilterFolderTypeByName(string searchItemName, FolderTypeSummaryCollection collection)
        {
            IEnumerable<FolderTypeSummary> query = collection;
            if (!string.IsNullOrEmpty(searchItemName))
            {
                // Uses the same invariant upper-case substring match as FilterDocumentGroupByName.
                // A null or empty search returns the collection unfiltered.
                query = from items in query where items.Name.ToUpperInvariant().Contains(searchItemName.ToUpperInvariant()) select items;
            }

            return query;
        }

        /// <summary>
        /// Filters the name of the classification group by.
        /// </summary>
        /// <param name="searchItemName">Name of the search item.</param>
        /// <param name="collection">The collection.</param>
        /// <returns>
        /// Returns the filtered collection
        /// </returns>
        public IEnumerable<ClassificationGroupSummary> FilterClassificationGroupByName(string searchItemName, ClassificationGroupSummaryCollection collection)
        {
            IEnumerable<ClassificationGroupSummary> query = collection;
            if (!string.IsNullOrEmpty(searchItemName))
            {
                // Uses the same invariant upper-case substring match as FilterDocumentGroupByName.
                // A null or empty search returns the collection unfiltered.
                query = from items in query where items.Name.ToUpperInvariant().Contains(searchItemName.ToUpperInvariant()) select items;
            }

            return query;
        }

        /// <summary>
        /// Return Certificate Settings for give web service
        /// </summary>
        /// <param name="identity">WebServiceIdentity</param>
        /// <returns>Return Certificate Settings</returns>
        public CertificateSettings GetCertificateSettingsForWebService(WebServiceIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);

            // Stays null when no row matches, the column is NULL, or the stored XML is blank.
            CertificateSettings certificateSettings = null;
            WebServiceSettingsEntity webServiceSettings = null;
            try
            {
                var query = "SELECT SETTINGS_XML FROM WEBSERVICE WHERE ";
                // A non-blank Id takes priority. Only an Id that is null, empty or whitespace
                // makes the lookup go by Name.
                if (!string.IsNullOrWhiteSpace(identity.Id))
                {
                    query += " WEBSERVICE_ID = @WebServiceId";
                }
                else
                {
                    query += " NAME = @Name";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);

                // Repeats the test used to build the SQL, so the bound parameter always matches
                // the clause that was chosen.
                if (!string.IsNullOrWhiteSpace(identity.Id))
                {
                    databaseAccessor.AddInParameter(command, "@WebServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@Name", DbType.String, identity.Name);
                }

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the first matching row is read.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        // The value is trimmed so that XML made only of whitespace counts as empty
                        // and is skipped.
                        string webserviceElementXML = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                        if (!string.IsNullOrEmpty(webserviceElementXML))
                        {
                            webServiceSettings = XmlConverter.ConvertFromXml<WebServiceSettingsEntity>(webserviceElementXML);
                            // Only ClientCertificate is returned; the rest of the deserialized
                            // settings is discarded.
                            certificateSettings = webServiceSettings.ClientCertificate;
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }

            return certificateSettings;
        }

        /// <summary>
        /// checks if the passed process identity is being used in any of the custom process security settings
        /// </summary>
        /// <param name="processIdentity">identity of the process</param>
        /// <returns>returns true if the process is used in custom secure process storage, otherwise false</returns>
        public bool IsMapUsedAsCustomStorageSecurityProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The server settings are read from the database on every call, not cached.
            ServerSettingsServerEntity serverSettings = InternalGetServerSettings();

            if (serverSettings.CustomSecureStorageProcesses != null)
            {
                // Checks four configured processes in turn: retrieve credentials, retrieve DB
                // connection, retrieve security key and save security key. Any that are unset are
                // skipped. Ids are compared ordinally without regard to case, and the first match
                // returns true.
                if (serverSettings.CustomSecureStorageProcesses.RetrieveCredentialsProcess != null
                    && serverSettings.CustomSecureStorageProcesses.RetrieveCredentialsProcess.Id.Equals(processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else if (serverSettings.CustomSecureStorageProcesses.RetrieveDBConnectionProcess != null
                    && serverSettings.CustomSecureStorageProcesses.RetrieveDBConnectionProcess.Id.Equals(processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else if (serverSettings.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess != null
                    && serverSettings.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess.Id.Equals(processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else if (serverSettings.CustomSecureStorageProcesses.SaveSecurityKeyProcess != null
                    && serverSettings.CustomSecureStorageProcesses.SaveSecurityKeyProcess.Id.Equals(processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // Reached when no custom secure storage processes are configured or none of them has
            // this id.
            return false;
        }

        /// <summary>
        /// Returns the number of outstanding OCR enabled WTs of type IndexDocument
        /// </summary>
        /// <returns>Number of OCR outstanding WT </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for loggng")]
        public int GetOutstandingOcrWorkerTasks()
        {
            int outstandingOcr;
            try
            {
                Logger.LogMessage("GetOutstandingOcrWorkerTasks() repository >> executing sql");
                // Counts IndexDocument worker tasks in Pending status. The WITH (NOLOCK) hint
                // reads without taking shared locks, so the count can include uncommitted changes.
                const string Sql = "SELECT COUNT(ID) FROM WORKER_TASK WITH (NOLOCK) WHERE TASK_TYPE=@TaskType AND STATUS=@Status";

                // create database accessor and get command. 
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(Sql);

                // add parameters
                dbAccessor.AddInParameter(dbCommand, "@TaskType", DbType.Int32, (int)WorkerTaskType.IndexDocument);
                dbAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (int)WorkerTaskStatus.Pending);

                // COUNT yields a single integer, so the scalar is unboxed straight to int.
                outstandingOcr = (int)dbAccessor.ExecuteScalar(dbCommand);
                Logger.LogMessage("GetOutstandingOcrWorkerTasks() repository >> finished executing sql");
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }

            return outstandingOcr;
        }

        /// <summary>
        /// Gets the profile type permission.
        /// </summary>
        /// <param name="profileId">The profile identity.</param>
        /// <param name="resourceId">The resource identity.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <returns>
        /// Returns the permission
        /// </returns>
        public short GetAccessPermissionForCaptureProfile(string profileId, string resourceId, short accessType)
        {
            // Returns the raw short code of the permission rather than a PermissionType value.
            // NotSet is the result when nothing matches.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
            short permissionTypeAllow = (short)PermissionType.NotSet;
            try
            {
                // Try getting the specific resource permission
                string query = @"SELECT PERMISSION_TYPE from ACCESS_TOKEN WHERE OWNER_ID = @Profile_Id 
							   and RESOURCE_ID = @ResourceId 
							   and ACCESS_TYPE = @AccessType";

                // Matches on owner, resource and access type only. Unlike GetAccessPermission,
                // there is no VERSION restriction.
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(command, "@Profile_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(profileId));
                databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(command))
                {
                    // If a direct row exists, its value is returned immediately and the group
                    // query is skipped.
                    if (dataReader.Read())
                    {
                        permissionTypeAllow = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        return permissionTypeAllow;
                    }

                    // No record found, try getting permission for the group
                    else
                    {
                        // The group fallback takes MAX(PERMISSION_TYPE) across the groups whose
                        // members include the resource, so the highest numeric permission wins.
                        query = @"	Select MAX(PERMISSION_TYPE) 
									   from ACCESS_TOKEN 
									   where ACCESS_TYPE = @AccessType 
										   and OWNER_ID = @Profile_Id 
										   AND RESOURCE_ID in( SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE 
															   MEMBER_RESOURCE_ID = @ResourceId)";
                        // A fresh command is created, and the three values are bound to it again.
                        command = databaseAccessor.GetSqlStringCommand(query);
                        databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, accessType);
                        databaseAccessor.AddInParameter(command, "@Profile_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(profileId));
                        databaseAccessor.AddInParameter(command, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                        using (DatabaseReader groupDataReader = databaseAccessor.ExecuteReader(command))
                        {
                            // MAX over no groups returns NULL, which leaves the value at NotSet.
                            if (groupDataReader.Read() && !groupDataReader.IsDBNull(0))
                            {
                                permissionTypeAllow = Convert.ToInt16(groupDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }

                return permissionTypeAllow;
            }
            catch (DbException exception)
            {
                // Only database errors are wrapped. The early return above sits inside the try
                // block, so a failure while reading is wrapped too.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataAccessProcessHelper, exception);
            }
        }

        /// <summary>
        /// Internal method that gets the server settings
        /// </summary>
        /// <returns>server settings</returns>
        public ServerSettingsServerEntity InternalGetServerSettings()
        {
            // Has no DbException handling of its own, so a database error reaches the caller
            // unwrapped.
            var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASDB);
            ServerSettingsServerEntity settings = null;

            // Only the first row of SERVER_DATA is read.
            string query = "SELECT SERVER_DATA.SERVER_SETTINGS FROM SERVER_DATA";
            var command = dbAccessor.GetSqlStringCommand(query);

            using (DatabaseReader dataReader = dbAccessor.ExecuteReader(command))
            {
                // Null is returned when the table is empty or the column is NULL.
                if (dataReader.Read() && !dataReader.IsDBNull(0))
                {
                    // The stored XML is parsed into a document. The root element named
                    // ServerSettingsServerEntity is selected, and its inner XML is passed to
                    // XmlConverter to build the entity.
                    settings = (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(
                        XmlHelper.GetXmlDocument(
                        Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture), null).SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml,
                        typeof(ServerSettingsServerEntity));
                }
            }

            return settings;
        }
    }
}
