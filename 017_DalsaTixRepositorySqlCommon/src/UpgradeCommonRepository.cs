/*
 * Reads configuration straight from the main database and returns it as model objects for an
 * upgrade: export connector mappings, linked servers, web services, import connections with their
 * sources, the newest SPA packages, job schedule unique ids, calculation nodes and legacy sites.
 * Most methods follow one pattern: build a DatabaseAccessor on MainDBConnectionString, run a fixed
 * SQL text, read each row by column ordinal, turn binary ids into strings with BinaryConverter and
 * XML columns into objects with XmlConverter, then collect the results. A DbException is rethrown
 * as a system exception with ErrorCode.SqlOperationFailed. Variables, database servers and storage
 * accounts are fetched through repositories from RepositoryFactory, and import sources through
 * ServerCommonRepository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Repository.SqlCommon
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "its ok")]
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        #region RetrieveConnectorMappingInfo
        /// <summary>
        /// Get Connector Mappings
        /// </summary>
        public ExportConnectorMappingForUpgradeCollection GetExportConnectorMappingsForUpgrade()
        {
            // An empty collection is returned when the table has no rows; it is never null.
            ExportConnectorMappingForUpgradeCollection exportConnectorMappingCollection = new ExportConnectorMappingForUpgradeCollection();

            // The reader below reads these columns by position (0 to 4), so any change to this
            // column list must be made in the reads as well.
            const string sSQL = @"SELECT PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML FROM EXPORT_CONNECTOR_MAPPING";

            // Only DbException is caught and wrapped. A failed cast or conversion of a column
            // value passes through as it is.
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);

                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        ExportConnectorMappingForUpgrade newItem = new ExportConnectorMappingForUpgrade();
                        // PROCESS_ID, DOCUMENT_TYPE_ID and CONNECTOR_ID are stored as binary. Each
                        // is cast to byte[] and turned into its string id form by BinaryConverter.
                        newItem.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        newItem.DocumentTypeId = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(1));
                        newItem.ConnectorId = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(2));
                        // CONNECTOR_ORDER is narrowed to Int16. A stored value outside the Int16
                        // range makes Convert throw an OverflowException, which is not wrapped.
                        newItem.Order = Convert.ToInt16(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The mapping XML is kept as a raw string and is not deserialized here. A
                        // DBNull column becomes an empty string through Convert.ToString.
                        newItem.Settings = Convert.ToString(dbDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        exportConnectorMappingCollection.Add(newItem);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // The original DbException is passed along so the wrapped system exception keeps
                // the database cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return exportConnectorMappingCollection;
        }

        #endregion RetrieveConnectorMappingInfo


        #region GetServerVariablesInfoAndValue
        /// <summary>
        /// Querying variables names and values
        /// </summary>
        /// <param name="serverVariablesFilter">ServerVariablesFilter object parameter</param>
        /// <returns>VariableCollection object</returns>
        public VariableCollection GetServerVariablesInfoAndValue(ServerVariablesFilter serverVariablesFilter)
        {
            // Hands the whole query to the variable repository from RepositoryFactory and returns
            // its result as is. The filter goes through unchanged.
            return RepositoryFactory.CreateVariableRepository().GetServerVariablesDetails(serverVariablesFilter);
        }
        #endregion GetServerVariablesInfoAndValue

        #region GetDBServersForUpgrade
        /// <summary>
        /// Gets the database servers for upgrade.
        /// </summary>
        /// <returns>TenantDBServerCollection object</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        public TenantDBServerCollection GetDBServersForUpgrade()
        {
            // Returns the database servers with their passwords from the tenant configuration
            // repository, so the upgrade can process those credentials.
            return RepositoryFactory.CreateTenantConfigurationRepository().GetDBServersPasswords();
        }
        #endregion

        #region GetStorageAccountsForUpgrade
        /// <summary>
        /// GetStorageAccountsForUpgrade
        /// </summary>
        /// <returns>StorageAccountCollection object</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = " This is Ok")]
        public StorageAccountCollection GetStorageAccountsForUpgrade()
        {
            // The storage accounts come back with their connection strings from the tenant
            // configuration repository.
            return RepositoryFactory.CreateTenantConfigurationRepository().GetStorageAccountsWithConnectionStrings();
        }
        #endregion GetStorageAccountsForUpgrade

        #region GetLinkedServersForUpgrade
        /// <summary>
        /// Queries LinkedServers detail
        /// </summary>
        /// <returns>LinkedServerCollection Object</returns>
        public LinkedServerCollection GetLinkedServersForUpgrade()
        {
            LinkedServerCollection linkedServerCollection = new LinkedServerCollection();

            // Columns are read by position: id, name, settings XML, location URL and reporting
            // flag.
            const string sSQL = @"SELECT SERVER_ID, SERVER_NAME, SETTINGS_XML, SERVER_LOCATION, SEND_REPORTING_DATA FROM KNOWN_SERVERS";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);

                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        LinkedServer linkedServer = new LinkedServer();
                        linkedServer.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        // The name is trimmed. A DBNull name becomes an empty string through
                        // Convert.ToString, so Trim does not meet a null.
                        linkedServer.Identity.Name = Convert.ToString(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // SETTINGS_XML can be NULL. In that case Settings keeps whatever default
                        // LinkedServer gives it, and no deserialization is tried.
                        if (!dbDataReader.IsDBNull(2))
                        {
                            linkedServer.Settings = (LinkedServerSettings)XmlConverter.ConvertFromXml(Convert.ToString(dbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture), typeof(LinkedServerSettings));
                        }

                        linkedServer.TargetUrl = Convert.ToString(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // SEND_REPORTING_DATA is turned into a bool. A numeric 1 or 0 gives true
                        // or false.
                        linkedServer.SendReportingData = Convert.ToBoolean(dbDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        linkedServerCollection.Add(linkedServer);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return linkedServerCollection;
        }
        #endregion

        #region GetWebServicesForUpgrade

        /// <summary>
        /// Get the Web services details for upgrade.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public WebServiceCollection GetWebServicesForUpgrade()
        {
            WebServiceCollection webServiceCollection = new WebServiceCollection();

            // Reads id, name and the raw settings XML of every web service. There is no filter, so
            // every row is returned.
            const string sSQL = @"SELECT WEBSERVICE_ID, NAME, SETTINGS_XML  FROM WEBSERVICE ";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);

                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        WebService webService = new WebService();
                        webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        webService.WebServiceIdentity.Name = Convert.ToString(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // When SETTINGS_XML is NULL, both the raw string and the entity are left
                        // at their defaults.
                        if (!dbDataReader.IsDBNull(2))
                        {
                            // The trimmed XML text is kept on the object and then parsed into
                            // WebServiceSettingsEntity. The caller gets both the stored text and
                            // its object form.
                            webService.WebServiceSettings = Convert.ToString(dbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            webService.WebServiceSettingsEntity = (WebServiceSettingsEntity)XmlConverter.ConvertFromXml(webService.WebServiceSettings, typeof(WebServiceSettingsEntity));
                        }

                        webServiceCollection.Add(webService);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return webServiceCollection;

        }



        #endregion

        #region GetImportConnectionsForUpgrade
        /// <summary>
        ///  Gets ImportConnection list for upgrade
        /// </summary>
        /// <returns>Collection of ImportConnection which is used for encoding secure field</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionCollection GetImportConnectionsForUpgrade()
        {
            // CONNECTION_SETTINGS is deserialized for every row without a NULL check.
            // LAST_MODIFIED_RESOURCE_ID is cast to byte[] in the same way.
            const string sSQL = @"SELECT ID, NAME, ACTIVE, CONNECTION_SETTINGS, LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID FROM IMPORT_CONNECTION";
            ImportConnectionCollection importConnectionCollection = new ImportConnectionCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);
                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        ImportConnection importConnection = new ImportConnection();
                        importConnection.Identity = new ImportConnectionIdentity();
                        importConnection.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        importConnection.Identity.Name = Convert.ToString(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        importConnection.Active = Convert.ToBoolean(dbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string settings = Convert.ToString(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The connection settings XML becomes an ImportConnectionSettings object
                        // through XmlConverter.
                        importConnection.Settings = (ImportConnectionSettings)XmlConverter.ConvertFromXml(settings, typeof(ImportConnectionSettings));
                        importConnection.LastModifiedDate = Convert.ToDateTime(dbDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        importConnection.LastModifiedResource = new ResourceIdentity();
                        importConnection.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(5));
                        importConnectionCollection.Add(importConnection);

                    }
                }

                // The sources are loaded in a second pass after the reader's using block has
                // ended. Each per-connection query therefore runs only once the listing reader is
                // disposed, never while it is still open.
                foreach (ImportConnection importConnection in importConnectionCollection)
                {
                    if (importConnection.Identity != null)
                    {
                        // One extra query runs per import connection. For example, five
                        // connections mean one listing query plus five source queries.
                        importConnection.ImportSources = GetImportSourcesForUpgrade(importConnection.Identity.Id);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return importConnectionCollection;
        }

        /// <summary>
        /// Gets the import sources of an import connection as stored, with their passwords still
        /// encrypted, so that the upgrade can write them back unchanged.
        /// </summary>
        private ImportSourceCollection GetImportSourcesForUpgrade(string importConnectionId)
        {
            // A new ServerCommonRepository is created on each call, so each import connection uses
            // its own instance.
            return new ServerCommonRepository().GetImportSources(importConnectionId, null, false);
        }
        #endregion

        #region GetPackageCollection
        /// <summary>
        /// Get the SPA Packages Info.
        /// </summary>
        /// <returns>SpaPackageCollection</returns>
        public SpaPackageCollection GetPackageCollection()
        {
            SpaPackageCollection spaPackageCollection = new SpaPackageCollection();

            // The correlated subquery keeps only the row with the highest VERSION for each
            // PACKAGE_ID. If package A has versions 1.0 and 2.0, only the 2.0 row is returned. Two
            // rows that tie on the highest version are both returned.
            const string sSQL = @"SELECT PACKAGE_ID,VERSION, NAME, PACKAGE_DATA  FROM SPA_PACKAGE WHERE VERSION = (SELECT MAX(VERSION)
                               FROM SPA_PACKAGE SP WHERE SP.PACKAGE_ID = SPA_PACKAGE.PACKAGE_ID)";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);

                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        SpaPackage spaPackage = new SpaPackage();
                        SpaPackageIdentity spaPackageIdentity = new SpaPackageIdentity();
                        spaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        // VERSION is read as a double, which matches the MAX comparison the SQL
                        // does on that column.
                        spaPackageIdentity.Version = Convert.ToDouble(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        spaPackageIdentity.Name = Convert.ToString(dbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        spaPackage.SpaPackageIdentity = spaPackageIdentity;
                        // PACKAGE_DATA holds XML that is deserialized into SpaPackageData.
                        spaPackage.Data = (SpaPackageData)XmlConverter.ConvertFromXml(Convert.ToString(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(SpaPackageData));
                        spaPackageCollection.Add(spaPackage);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return spaPackageCollection;
        }
        #endregion

        #region GetJobScheduleIdentity
        /// <summary>
        /// Get the Job Schedule Identity
        /// </summary>
        /// <param name="jobScheduleIdentity">JobScheduleIdentity</param>
        /// <returns>JobScheduleIdentity</returns>
        public JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity)
        {
            // The passed identity must not be null. The same instance is changed and returned, so
            // the caller's object gets the new ScheduleId.
            ArgumentValidator.ValidateForNotNull("JobScheduleIdentity", jobScheduleIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                string sSql = "SELECT UNIQUE_ID FROM JOB_CREATION_SCHEDULE WHERE SCHEDULE_ID = @ScheduleId";

                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSql);
                // The schedule number is bound as Int16 and matched against SCHEDULE_ID to look up
                // the stored UNIQUE_ID.
                databaseAccessor.AddInParameter(dbCmd, "@ScheduleId", DbType.Int16, jobScheduleIdentity.Id);

                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches.
                object obj = databaseAccessor.ExecuteScalar(dbCmd);

                // A missing row gives null. A NULL UNIQUE_ID comes back as DBNull, which
                // Convert.ToString turns into an empty string. Both cases take the else branch.
                if (obj != null && !string.IsNullOrEmpty(Convert.ToString(obj, CultureInfo.InvariantCulture)))
                {
                    jobScheduleIdentity.ScheduleId = BinaryConverter.ConvertByteToString((byte[])obj);
                }
                else
                {
                    // When no unique id is stored, a fresh one is made with
                    // BinaryConverter.GenerateGuid. The same schedule can therefore get a
                    // different id on each call until one is saved.
                    jobScheduleIdentity.ScheduleId = BinaryConverter.GenerateGuid();
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            // The returned object is the same instance as the argument.
            return jobScheduleIdentity;
        }
        #endregion

        #region GetExpressionNodes

        /// <summary>
        ///  Gets the list of .Net Activity calculation nodes.
        /// </summary>
        /// <returns>A collection of Calculation Nodes</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        public DotNetActivityCollection GetExpressionNodes()
        {
            DotNetActivityCollection dotNetActivityNodes = new DotNetActivityCollection();

            // The method is hardcoded Assembly name and Class name as argument.
            // This is because since the ObjectDefinitionId is assigned to different values at different installations,
            // we can’t use the ObjectDefinitionId to query this.
            const string sSQL = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML 
                                FROM DOTNET_ACTIVITY_DETAIL 
                                WHERE ASSEMBLY_ID = 'TaldeRo.Sdk.dll' 
                                AND ASSEMBLY_NAME = 'TaldeRo.Sdk.dll' AND CLASS_NAME = 'TaldeRo.Sdk.ServerService' 
                                AND METHOD_NAME = 'ExecuteCalculationNode'";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);

                using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                {
                    while (dbDataReader.Read())
                    {
                        DotNetActivity dotNetActivityCalc = new DotNetActivity();

                        dotNetActivityCalc.Process = new ProcessSummary();
                        dotNetActivityCalc.Process.Identity = new ProcessIdentity();
                        dotNetActivityCalc.Process.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                        dotNetActivityCalc.Process.Identity.Version = Convert.ToDouble(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dotNetActivityCalc.Identity = new NodeIdentity();
                        // NODE_ID is narrowed to Int16 for the node identity. The process id and
                        // version together name the process the node belongs to.
                        dotNetActivityCalc.Identity.Id = Convert.ToInt16(dbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // A NULL PARAMS_MAPPING_XML becomes an empty string through
                        // Convert.ToString before Trim, so the value is never null here.
                        dotNetActivityCalc.ParamsMappingXML = Convert.ToString(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        dotNetActivityNodes.Add(dotNetActivityCalc);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            return dotNetActivityNodes;
        }

        #endregion

        #region GetAllLegacySites
        /// <summary>
        /// Gets all sites in the database.
        /// </summary>
        /// <returns>Returns collection of sites.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
        public List<Site> GetAllLegacySites()
        {
            // Sites are added in the order GetAllSiteIdentities returns them, one entry per
            // identity.
            List<Site> legacySites = new List<Site>();

            // This call sits outside the try block, so this method's DbException wrapping does not
            // cover it.
            SiteIdentityCollection siteIdentities = GetAllSiteIdentities();

            try
            {
                // One accessor is shared by all the per-site queries in the loop.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                // One query runs per site, not one join over all of them. For example, ten site
                // identities mean ten round trips.
                foreach (SiteIdentity siteIdentity in siteIdentities)
                {
                    // The LEFT JOINs keep the site row even when a form, category, navigation or
                    // theme is missing. In that case the joined NAME column is NULL.
                    const string sSQL = @"SELECT SITE.ID
                                      ,SITE.NAME
                                      ,SITE.CATEGORY_ID
                                      ,CATEGORY.NAME
                                      ,SITE.LAST_MODIFIED_BY_USER
                                      ,SITE.LAST_MODIFIED_DATE_TIME
                                      ,SITE.SETTINGS
                                      ,SITE.THEME_ID
                                      ,THEME.NAME
                                      ,SITE.DEFAULT_FORM_ID
                                      ,DEFAULTFORM.NAME
                                      ,SITE.HEADER_FORM_ID
                                      ,HEADERFORM.NAME
                                      ,SITE.LOCKED_BY
                                      ,SITE.HORIZONTAL_NAVIGATION_ID
                                      ,HORIZONTAL_NAVIGATION.NAME
                                      ,SITE.VERTICAL_NAVIGATION_ID
                                      ,VERTICAL_NAVIGATION.NAME                                      
                                  FROM SITE 
									 LEFT JOIN FORM DEFAULTFORM 
                                          ON SITE.DEFAULT_FORM_ID = DEFAULTFORM.ID 
                                     LEFT JOIN FORM HEADERFORM 
                                          ON SITE.HEADER_FORM_ID = HEADERFORM.ID 
                                     LEFT JOIN CATEGORY CATEGORY 
                                          ON SITE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                     LEFT JOIN NAVIGATION HORIZONTAL_NAVIGATION 
                                          ON SITE.HORIZONTAL_NAVIGATION_ID = HORIZONTAL_NAVIGATION.NAV_ID
                                     LEFT JOIN NAVIGATION VERTICAL_NAVIGATION 
                                          ON SITE.VERTICAL_NAVIGATION_ID = VERTICAL_NAVIGATION.NAV_ID
                                     LEFT JOIN THEME
                                          ON THEME.ID = SITE.THEME_ID
                                  WHERE SITE.ID = @SiteId";

                    DatabaseCommand dbCmd = databaseAccessor.GetSqlStringCommand(sSQL);
                    // The string site id is turned back into binary so it can match the binary
                    // SITE.ID column.
                    databaseAccessor.AddInParameter(dbCmd, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));

                    using (DatabaseReader dbDataReader = databaseAccessor.ExecuteReader(dbCmd))
                    {
                        // Only the first row is read. SITE.ID is used as the key, so one row is
                        // expected.
                        if (dbDataReader.Read())
                        {
                            Site legacySite = new Site();
                            legacySite.Settings = new SiteSettings();
                            legacySite.SiteIdentity = new SiteIdentity();
                            legacySite.SiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(0));
                            legacySite.SiteIdentity.Name = Convert.ToString(dbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            legacySite.CategoryIdentity = new CategoryIdentity();
                            legacySite.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(2));
                            legacySite.CategoryIdentity.Name = Convert.ToString(dbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            legacySite.LastModifiedUser = new ResourceIdentity();
                            legacySite.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(4));
                            legacySite.LastModifiedTime = Convert.ToDateTime(dbDataReader.GetColumnValue(5), CultureInfo.InvariantCulture);

                            // When SETTINGS is NULL, the empty SiteSettings created above is kept.
                            // Otherwise it is replaced by the deserialized settings.
                            if (!dbDataReader.IsDBNull(6))
                            {
                                string siteSettingsXmlString = Convert.ToString(dbDataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                                legacySite.Settings = (SiteSettings)XmlConverter.ConvertFromXml(siteSettingsXmlString, typeof(SiteSettings));
                            }

                            // Each optional reference is guarded by a NULL check on its id column
                            // (7, 9, 11, 13, 14, 16). The joined name in the next column is read
                            // only when the id is present.
                            if (!dbDataReader.IsDBNull(7))
                            {
                                legacySite.Settings.DesktopSite.ThemeIdentity = new ThemeIdentity();
                                legacySite.Settings.DesktopSite.ThemeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(7));
                                // The theme name comes from the joined THEME table and is not
                                // stored on the site row.
                                legacySite.Settings.DesktopSite.ThemeIdentity.Name = Convert.ToString(dbDataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            }

                            if (!dbDataReader.IsDBNull(9))
                            {
                                legacySite.Settings.DesktopSite.DefaultForm = new FormIdentity();
                                legacySite.Settings.DesktopSite.DefaultForm.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(9));
                                legacySite.Settings.DesktopSite.DefaultForm.Name = Convert.ToString(dbDataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                            }

                            if (!dbDataReader.IsDBNull(11))
                            {
                                legacySite.Settings.DesktopSite.HeaderForm = new FormIdentity();
                                legacySite.Settings.DesktopSite.HeaderForm.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(11));
                                legacySite.Settings.DesktopSite.HeaderForm.Name = Convert.ToString(dbDataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                            }

                            if (!dbDataReader.IsDBNull(13))
                            {
                                // LockedBy is left unset when LOCKED_BY is NULL.
                                legacySite.LockedBy = new ResourceIdentity();
                                legacySite.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(13));
                            }

                            if (!dbDataReader.IsDBNull(14))
                            {
                                legacySite.Settings.DesktopSite.HorizontalNavigationMenu = new NavigationMenuIdentity();
                                legacySite.Settings.DesktopSite.HorizontalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(14));
                                legacySite.Settings.DesktopSite.HorizontalNavigationMenu.Name = Convert.ToString(dbDataReader.GetColumnValue(15), CultureInfo.InvariantCulture);
                            }

                            if (!dbDataReader.IsDBNull(16))
                            {
                                legacySite.Settings.DesktopSite.VerticalNavigationMenu = new NavigationMenuIdentity();
                                legacySite.Settings.DesktopSite.VerticalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])dbDataReader.GetColumnValue(16));
                                legacySite.Settings.DesktopSite.VerticalNavigationMenu.Name = Convert.ToString(dbDataReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                            }

                            // The desktop settings, now holding theme, forms and navigation, are
                            // assigned to the tablet and mobile slots as well. All three layouts
                            // get the same values from the one legacy site row.
                            legacySite.Settings.TabletSite = legacySite.Settings.MobileSite = legacySite.Settings.DesktopSite;

                            legacySites.Add(legacySite);
                        }
                        else
                        {
                            // A site identity with no matching SITE row stops the whole call with
                            // a user exception. No partial list is returned.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ProcessTenantDoesNotExist, null);
                        }
                    }

                }
            }
            catch (DbException dbEx)
            {
                // A DbException from any per-site query is wrapped the same way. Sites already
                // read are dropped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlOperationFailed, dbEx);
            }

            // The list holds one Site for each identity, in the same order.
            return legacySites;

        }
        #endregion
    }
}
