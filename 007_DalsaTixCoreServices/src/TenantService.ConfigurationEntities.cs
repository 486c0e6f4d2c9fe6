/*
 * Builds the installer settings objects used for tenant database work, and runs the package
 * import, recovery session and telemetry steps that follow. Four builders each fill a
 * DatabaseEntityCollection for one purpose: deletion, first install (capture), or upgrade with SQL
 * or Windows credentials. For each logical database they set the server, the authentication mode,
 * the database name and the script file names. Each builder runs inside a try block whose failures
 * go through ExceptionHandler before being thrown. The capture builder also writes a freshly built
 * connection string back onto the Tenant it is given. ImportPackages loads a zip into memory and
 * sends its bytes to the package service, with the tenant code and environment name placed in
 * HttpContext.Current.Items around the remote calls.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tenants;
using Galtarix.Reporting.Integration;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Http;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// service to support management of tenant aware repositories
    /// </summary>
    public partial class TenantService : DefaultServiceBehavior, ITenantService
    {
        /// <summary>
        /// Gets the configuration entity to delete tenant for windows.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        /// <param name="environmentName">The devEnvironmentName.</param>
        /// <returns>Configuration entity.</returns>
        private ConfigurationEntity GetConfigurationEntityToDeleteTenantForWindows(Tenant tenant, TenantDBServer tenantDBServer, string environmentName)
        {
            // Builds only what is needed to locate the tenant's four per-environment databases for
            // deletion. No scripts are set. For environment "Prod" and tenant "ACME", the names
            // are TaldeRo_Main_Prod_ACME, TaldeRo_Reporting_Prod_ACME,
            // TaldeRo_Reporting_Staging_Prod_ACME and TaldeRo_Documents_Prod_ACME.
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                // Reading the tenant code and the server name first means a null Identity or
                // server record fails here, before any entry is filled, and goes to the catch
                // block below.
                string tenantCode = tenant.Identity.Code;
                string server = tenantDBServer.AzureDBServer;
                string databasePrefix = "TaldeRo_";
                string databaseSuffix = "_" + environmentName + "_" + tenantCode;
                DatabaseEntityCollection databases = new DatabaseEntityCollection();
                databases.Main.Server = server;
                // Only Main has its user name and password cleared to empty. The other three
                // entries set Windows authentication alone and keep whatever credentials the new
                // collection gave them.
                databases.Main.Security.WindowsAuthentication = true;
                databases.Main.Security.UserName = string.Empty;
                databases.Main.Security.Password = string.Empty;
                // The server type enum is stored as a short, and every entry in this builder takes
                // the same value from the one server record.
                databases.Main.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.Main.DatabaseName = databasePrefix + "Main" + databaseSuffix;

                // Entry names and database name parts differ here: ReportingAnalytics maps to
                // "Reporting", ReportingStaging to "Reporting_Staging" and DataLayer to
                // "Documents". A rename must change both this builder and the Windows upgrade
                // builder, which use the same parts.
                databases.ReportingAnalytics.Server = server;
                databases.ReportingAnalytics.Security.WindowsAuthentication = true;
                databases.ReportingAnalytics.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingAnalytics.DatabaseName = databasePrefix + "Reporting" + databaseSuffix;
                databases.ReportingStaging.Server = server;
                databases.ReportingStaging.Security.WindowsAuthentication = true;
                databases.ReportingStaging.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingStaging.DatabaseName = databasePrefix + "Reporting_Staging" + databaseSuffix;
                databases.DataLayer.Server = server;
                databases.DataLayer.Security.WindowsAuthentication = true;
                databases.DataLayer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.DataLayer.DatabaseName = databasePrefix + "Documents" + databaseSuffix;
                // Only DatabaseInformation is set on the result. Identity, license, storage
                // connection string and install directory are left at their defaults, and no
                // script names are given for any entry.
                configurationEntity.DatabaseInformation = databases;
            }
            catch (Exception ex)
            {
                // Any exception, including a null reference from the tenant or server record, is
                // passed to SafeProcessExceptionAsFault. Whatever that method returns is thrown in
                // place of the original exception.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return configurationEntity;
        }

        /// <summary>
        /// gets the configuration entity for capture database scripts.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="tenantDBServer">The tenant database server.</param>
        /// <returns>Configuration entity.</returns>
        private ConfigurationEntity GetConfigurationEntityForCaptureDatabaseScripts(Tenant tenant, TenantDBServer tenantDBServer)
        {
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                string tenantCode = tenant.Identity.Code;
                string server = tenantDBServer.AzureDBServer;
                // The creator name and password from the server record are copied onto each of the
                // four configured entries below. The creator name also decides which
                // authentication mode each entry uses.
                string dbCreator = tenantDBServer.DBCreator;
                string dbPassword = tenantDBServer.DBCreatorPassword;
                // Every database in this capture set gets the same name. It holds the tenant code
                // and a literal "{DevEnvironment}" token, which is left unresolved here. For
                // tenant code "ACME" the name is "TaldeRo_ACME_{DevEnvironment}".
                string dbName = "TaldeRo_" + tenantCode + "_" + "{DevEnvironment}";
                DatabaseEntityCollection databases = new DatabaseEntityCollection();

                // Common tenant setting for DORDALIX, DataLayer, ReportingAnalytics and ReportingStaging databases.
                databases.DataLayer.Server = server;
                // Credentials are copied even when Windows authentication ends up chosen, so an
                // empty or null creator leaves UserName and Password empty or null as they came
                // from the server record.
                databases.DataLayer.Security.UserName = dbCreator;
                databases.DataLayer.Security.Password = dbPassword;
                // A non-empty creator selects SQL authentication with these credentials, while
                // null or empty selects Windows authentication. The same test is repeated for the
                // DataLayer, front office and both reporting entries.
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.DataLayer.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.DataLayer.Security.WindowsAuthentication = true;
                }

                databases.DataLayer.DatabaseName = dbName;
                // The Azure table script is the default. A SQLMI server swaps in the DataLayer
                // create constant, and every other server type keeps the Azure script.
                databases.DataLayer.SqlScript.CreateScript = "RepositoryAzure_TablesCreate.SQL";
                if (tenantDBServer.DatabaseServerType == DatabaseServerType.SQLMI)
                {
                    databases.DataLayer.SqlScript.CreateScript = AgilityConstants.DataLayerScriptCreate;
                }

                databases.DataLayer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                // Only DataLayer, the DORDALIX front office and the two reporting entries are
                // filled in this builder. Main, Forms, Audit and FinishedJobs keep the defaults of
                // a new collection.
                databases.GaltarixFrontOfficeServer.Server = server;
                databases.GaltarixFrontOfficeServer.Security.UserName = dbCreator;
                databases.GaltarixFrontOfficeServer.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.GaltarixFrontOfficeServer.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.GaltarixFrontOfficeServer.Security.WindowsAuthentication = true;
                }

                databases.GaltarixFrontOfficeServer.DatabaseName = dbName;
                // The front office entry gets both a create and an initialise script, as do both
                // reporting entries, while DataLayer gets a create script only.
                databases.GaltarixFrontOfficeServer.SqlScript.CreateScript = "Create_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.SqlScript.InitializeScript = "Initialise_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingAnalytics.Server = server;
                databases.ReportingAnalytics.Security.UserName = dbCreator;
                databases.ReportingAnalytics.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.ReportingAnalytics.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.ReportingAnalytics.Security.WindowsAuthentication = true;
                }

                databases.ReportingAnalytics.DatabaseName = dbName;
                databases.ReportingAnalytics.SqlScript.CreateScript = "Galtarix.Reporting.Analytics.SQL_TablesCreate.sql";
                databases.ReportingAnalytics.SqlScript.InitializeScript = "Galtarix.Reporting.Analytics.SQL_Initialize.sql";
                databases.ReportingAnalytics.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingStaging.Server = server;
                databases.ReportingStaging.Security.UserName = dbCreator;
                databases.ReportingStaging.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.ReportingStaging.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.ReportingStaging.Security.WindowsAuthentication = true;
                }

                databases.ReportingStaging.DatabaseName = dbName;
                databases.ReportingStaging.SqlScript.CreateScript = "Galtarix.Reporting.Analytics.Staging.SQL_TablesCreate.sql";
                databases.ReportingStaging.SqlScript.InitializeScript = "Galtarix.Reporting.Analytics.Staging.SQL_Initialize.sql";
                databases.ReportingStaging.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                // Tenant settings take the login creator and its password from the server record.
                // The tenant database user is the bare tenant code, so tenant "ACME" gets user
                // "ACME".
                databases.TenantSettings.TenantCode = tenantCode;
                databases.TenantSettings.TenantLoginCreator = tenantDBServer.LoginCreator;
                databases.TenantSettings.TenantLoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
                // A new password is generated on each call as "k" followed by a GUID string from
                // BinaryConverter. The same variable feeds both TenantDBPassword and the
                // connection string below, so the two always match for one call.
                string tenantCreatedDbPassword = "k" + BinaryConverter.GenerateGuid();
                databases.TenantSettings.TenantDBUser = tenantCode;
                databases.TenantSettings.TenantDBPassword = tenantCreatedDbPassword;

                // Build Connection string to update tenant database.
                SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();

                // The connection string targets the same server and dbName as the entries, so it
                // also keeps the unresolved "{DevEnvironment}" token in its catalog name.
                connectionStringBuilder.DataSource = server;
                connectionStringBuilder.InitialCatalog = dbName;

                // Encryption is on by default and is turned off only for the SQLServer type, so
                // SQLMI and any other type keep Encrypt true.
                connectionStringBuilder.Encrypt = true;
                if (tenantDBServer.DatabaseServerType == DatabaseServerType.SQLServer)
                {
                    connectionStringBuilder.Encrypt = false;
                }

                // TrustServerCertificate stays false for every server type, so whenever encryption
                // is on, the server certificate is validated rather than accepted as given.
                connectionStringBuilder.TrustServerCertificate = false;
                // The login name also carries a placeholder. For tenant "ACME" it is
                // "ACME_{Schema}", unlike TenantDBUser above, which is the bare code.
                connectionStringBuilder.UserID = tenantCode + "_{Schema}";
                connectionStringBuilder.Password = tenantCreatedDbPassword;
                // The built string is written onto the Tenant passed in, so the caller's object
                // changes as a side effect. The same text is then copied to TenantConnectionString
                // on the result.
                tenant.ConnectionString = connectionStringBuilder.ConnectionString;
                configurationEntity.TenantConnectionString = tenant.ConnectionString;
                // "TenantManagement\Scripts\" is appended straight to BaseDirectory with no
                // separator added, and all script names set above are plain file names.
                databases.ScriptsLocation = AppDomain.CurrentDomain.BaseDirectory + @"TenantManagement\Scripts\";
                // InstallDatabases is true only in this capture builder; both upgrade builders set
                // it false. OverwriteIfExisting is false in all three.
                databases.InstallDatabases = true;
                databases.OverwriteIfExisting = false;
                configurationEntity.DatabaseInformation = databases;
                // The storage connection string is read here without the IsAzure check used by the
                // credential upgrade builder, so StorageAccount must be non-null on this path.
                configurationEntity.AzureStorageConnectionString = tenant.StorageAccount.ConnectionString;

                // Code to add Admin user
                IdentityEntity identity = new IdentityEntity();
                // The administrator id gets a "0x" prefix, so id "1A2B" becomes "0x1A2B". The user
                // name comes from AdministratorUserID, the password is left empty and the system
                // account is not used.
                identity.UserId = "0x" + tenant.Administrator.Id;
                identity.UserName = tenant.AdministratorUserID;
                identity.Password = string.Empty;
                identity.RunAsSystemAccount = false;
                configurationEntity.IdentityInformation = identity;
                LicenseEntity licenseEntity = new LicenseEntity();
                // The tenant's license string is passed through unchanged as the license key.
                licenseEntity.LicenseKey = tenant.License;
                configurationEntity.LicenseInformation = licenseEntity;
                configurationEntity.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
            catch (Exception ex)
            {
                // As in the other builders, the original exception is replaced by what
                // SafeProcessExceptionAsFault returns.
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return configurationEntity;
        }

        /// <summary>
        /// Builds the settings for upgrading an existing tenant in place. Every logical database
        /// (Main, Forms, Audit, FinishedJobs, DataLayer, reporting and DORDALIX) points at the one
        /// databaseName given. Each one carries its own conversion and post-upgrade scripts.
        /// </summary>
        private ConfigurationEntity GetConfigurationEntityForUpgrade(Tenant tenant, TenantDBServer tenantDBServer, string databaseName)
        {
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                string tenantCode = tenant.Identity.Code;
                string server = tenantDBServer.AzureDBServer;
                string dbCreator = tenantDBServer.DBCreator;
                string dbPassword = tenantDBServer.DBCreatorPassword;
                DatabaseEntityCollection databases = new DatabaseEntityCollection();

                // Common tenant setting for DORDALIX, DataLayer, ReportingAnalytics and ReportingStaging databases.
                databases.Main.Server = server;
                databases.Main.Security.UserName = dbCreator;
                databases.Main.Security.Password = dbPassword;
                // As in the capture builder, a non-empty DBCreator selects SQL authentication and
                // null or empty selects Windows authentication. The same test is repeated for each
                // of the eight entries in this builder.
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.Main.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.Main.Security.WindowsAuthentication = true;
                }

                // All eight entries get the same databaseName argument, so changing one entry's
                // name here would split it away from the others.
                databases.Main.DatabaseName = databaseName;
                // Upgrade entries use ConversionScript and PostUpgradeScript. No entry in this
                // builder gets an InitializeScript.
                databases.Main.SqlScript.ConversionScript = "Convert_Main.SQL";
                databases.Main.SqlScript.PostUpgradeScript = "PostUpgrade_Main.SQL";
                databases.Main.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.Forms.Server = server;
                databases.Forms.Security.UserName = dbCreator;
                databases.Forms.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.Forms.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.Forms.Security.WindowsAuthentication = true;
                }

                databases.Forms.DatabaseName = databaseName;
                databases.Forms.SqlScript.ConversionScript = "Convert_Forms.SQL";
                databases.Forms.SqlScript.PostUpgradeScript = "PostUpgrade_Forms.SQL";
                databases.Forms.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.Audit.Server = server;
                databases.Audit.Security.UserName = dbCreator;
                databases.Audit.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.Audit.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.Audit.Security.WindowsAuthentication = true;
                }

                databases.Audit.DatabaseName = databaseName;
                databases.Audit.SqlScript.ConversionScript = "Convert_Audit.SQL";
                databases.Audit.SqlScript.PostUpgradeScript = "PostUpgrade_Audit.SQL";
                databases.Audit.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.FinishedJobs.Server = server;
                databases.FinishedJobs.Security.UserName = dbCreator;
                databases.FinishedJobs.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.FinishedJobs.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.FinishedJobs.Security.WindowsAuthentication = true;
                }

                databases.FinishedJobs.DatabaseName = databaseName;
                // FinishedJobs uses the Archive conversion and post-upgrade scripts rather than
                // scripts named after the entry.
                databases.FinishedJobs.SqlScript.ConversionScript = "Convert_Archive.SQL";
                databases.FinishedJobs.SqlScript.PostUpgradeScript = "PostUpgrade_Archive.SQL";
                databases.FinishedJobs.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.DataLayer.Server = server;
                databases.DataLayer.Security.UserName = dbCreator;
                databases.DataLayer.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.DataLayer.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.DataLayer.Security.WindowsAuthentication = true;
                }

                databases.DataLayer.DatabaseName = databaseName;
                // The DataLayer, ReportingAnalytics and ReportingStaging conversion scripts come
                // from AgilityConstants, and the Windows upgrade builder uses the same constants.
                // The post-upgrade names here are mostly literals.
                databases.DataLayer.SqlScript.ConversionScript = AgilityConstants.DataLayerConversionScript;
                databases.DataLayer.SqlScript.PostUpgradeScript = "PostUpgrade_DataLayer.sql";
                databases.DataLayer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingAnalytics.Server = server;
                databases.ReportingAnalytics.Security.UserName = dbCreator;
                databases.ReportingAnalytics.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.ReportingAnalytics.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.ReportingAnalytics.Security.WindowsAuthentication = true;
                }

                databases.ReportingAnalytics.DatabaseName = databaseName;
                databases.ReportingAnalytics.SqlScript.ConversionScript = AgilityConstants.ReportingAnalyticsSqlConvert;
                databases.ReportingAnalytics.SqlScript.PostUpgradeScript = "PostUpgrade.Galtarix.Reporting.Analytics.sql";
                databases.ReportingAnalytics.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.GaltarixFrontOfficeServer.Server = server;
                databases.GaltarixFrontOfficeServer.Security.UserName = dbCreator;
                databases.GaltarixFrontOfficeServer.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.GaltarixFrontOfficeServer.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.GaltarixFrontOfficeServer.Security.WindowsAuthentication = true;
                }

                databases.GaltarixFrontOfficeServer.DatabaseName = databaseName;
                databases.GaltarixFrontOfficeServer.SqlScript.CreateScript = "Convert_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.SqlScript.PostUpgradeScript = "PostUpgrade_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingStaging.Server = server;
                databases.ReportingStaging.Security.UserName = dbCreator;
                databases.ReportingStaging.Security.Password = dbPassword;
                if (!string.IsNullOrEmpty(dbCreator))
                {
                    databases.ReportingStaging.Security.WindowsAuthentication = false;
                }
                else
                {
                    databases.ReportingStaging.Security.WindowsAuthentication = true;
                }

                databases.ReportingStaging.DatabaseName = databaseName;
                databases.ReportingStaging.SqlScript.ConversionScript = AgilityConstants.ReportingAnalyticsStagingSqlConvert;
                databases.ReportingStaging.SqlScript.PostUpgradeScript = AgilityConstants.PostUpgradeReportingAnalyticsStagingConversionScript;
                databases.ReportingStaging.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;

                databases.ScriptsLocation = AppDomain.CurrentDomain.BaseDirectory + @"TenantManagement\Scripts\";
                // InstallDatabases is false here, where the capture builder sets it true.
                // OverwriteIfExisting stays false.
                databases.InstallDatabases = false;
                databases.OverwriteIfExisting = false;
                // Tenant settings get the code and the login creator, but no TenantDBUser or
                // TenantDBPassword is set in this builder.
                databases.TenantSettings.TenantCode = tenantCode;
                databases.TenantSettings.TenantLoginCreator = tenantDBServer.LoginCreator;
                databases.TenantSettings.TenantLoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
                configurationEntity.DatabaseInformation = databases;
                // Storage is set only when ConfigSettings.IsAzure() returns true. Otherwise
                // StorageAccount is never read and AzureStorageConnectionString keeps its default.
                if (ConfigSettings.IsAzure())
                {
                    configurationEntity.AzureStorageConnectionString = tenant.StorageAccount.ConnectionString;
                }
                // Neither identity nor license information is set for an upgrade; only databases,
                // storage and the install directory are filled.
                configurationEntity.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return configurationEntity;
        }

        /// <summary>
        /// This is the Windows-authentication form of the upgrade settings. Main, Forms, Audit,
        /// FinishedJobs and DORDALIX share one "Main" database, while documents and the two reporting
        /// stores each get their own database. For deployment type "Dev" and tenant "ACME", Main
        /// resolves to "TaldeRo_Main_Dev_ACME".
        /// </summary>
        private ConfigurationEntity GetWindowsConfigurationEntityForUpgrade(Tenant tenant, TenantDBServer tenantDBServer, string deploymenttype)
        {
            ConfigurationEntity configurationEntity = new ConfigurationEntity();
            try
            {
                string tenantCode = tenant.Identity.Code;
                string server = tenantDBServer.AzureDBServer;
                string databasePrefix = "TaldeRo_";
                // deploymenttype fills the same suffix slot that environmentName fills in the
                // delete builder, with the same prefix and name parts. The same tenant and value
                // therefore produce matching database names in both builders.
                string databaseSuffix = "_" + deploymenttype + "_" + tenantCode;
                DatabaseEntityCollection databases = new DatabaseEntityCollection();

                // Common tenant setting for DORDALIX, DataLayer, ReportingAnalytics and ReportingStaging databases.
                databases.Main.Server = server;
                // Every entry here uses Windows authentication. DBCreator is not read, and no user
                // name or password is set on any entry.
                databases.Main.Security.WindowsAuthentication = true;
                databases.Main.DatabaseName = databasePrefix + "Main" + databaseSuffix;
                databases.Main.SqlScript.ConversionScript = "Convert_Main.SQL";
                databases.Main.SqlScript.PostUpgradeScript = "PostUpgrade_Main.SQL";
                databases.Main.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.Forms.Server = server;
                databases.Forms.Security.WindowsAuthentication = true;
                databases.Forms.DatabaseName = databasePrefix + "Main" + databaseSuffix;
                databases.Forms.SqlScript.ConversionScript = "Convert_Forms.SQL";
                databases.Forms.SqlScript.PostUpgradeScript = "PostUpgrade_Forms.SQL";
                databases.Forms.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.Audit.Server = server;
                databases.Audit.Security.WindowsAuthentication = true;
                databases.Audit.DatabaseName = databasePrefix + "Main" + databaseSuffix;
                databases.Audit.SqlScript.ConversionScript = "Convert_Audit.SQL";
                databases.Audit.SqlScript.PostUpgradeScript = "PostUpgrade_Audit.SQL";
                databases.Audit.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.FinishedJobs.Server = server;
                databases.FinishedJobs.Security.WindowsAuthentication = true;
                databases.FinishedJobs.DatabaseName = databasePrefix + "Main" + databaseSuffix;
                databases.FinishedJobs.SqlScript.ConversionScript = "Convert_Archive.SQL";
                databases.FinishedJobs.SqlScript.PostUpgradeScript = "PostUpgrade_Archive.SQL";
                databases.FinishedJobs.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.DataLayer.Server = server;
                databases.DataLayer.Security.WindowsAuthentication = true;
                // DataLayer maps to the Documents database, and the two reporting entries map to
                // their own databases. This is the same split the delete builder uses.
                databases.DataLayer.DatabaseName = databasePrefix + "Documents" + databaseSuffix;
                databases.DataLayer.SqlScript.ConversionScript = AgilityConstants.DataLayerConversionScript;
                databases.DataLayer.SqlScript.PostUpgradeScript = "PostUpgrade_DataLayer.sql";
                databases.DataLayer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingAnalytics.Server = server;
                databases.ReportingAnalytics.Security.WindowsAuthentication = true;
                databases.ReportingAnalytics.DatabaseName = databasePrefix + "Reporting" + databaseSuffix;
                databases.ReportingAnalytics.SqlScript.ConversionScript = AgilityConstants.ReportingAnalyticsSqlConvert;
                databases.ReportingAnalytics.SqlScript.PostUpgradeScript = "PostUpgrade.Galtarix.Reporting.Analytics.sql";
                databases.ReportingAnalytics.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.GaltarixFrontOfficeServer.Server = server;
                databases.GaltarixFrontOfficeServer.Security.WindowsAuthentication = true;
                databases.GaltarixFrontOfficeServer.DatabaseName = databasePrefix + "Main" + databaseSuffix;
                databases.GaltarixFrontOfficeServer.SqlScript.CreateScript = "Convert_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.SqlScript.PostUpgradeScript = "PostUpgrade_DORDALIX.SQL";
                databases.GaltarixFrontOfficeServer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                databases.ReportingStaging.Server = server;
                databases.ReportingStaging.Security.WindowsAuthentication = true;
                databases.ReportingStaging.DatabaseName = databasePrefix + "Reporting_Staging" + databaseSuffix;
                databases.ReportingStaging.SqlScript.ConversionScript = AgilityConstants.ReportingAnalyticsStagingSqlConvert;
                databases.ReportingStaging.SqlScript.PostUpgradeScript = AgilityConstants.PostUpgradeReportingAnalyticsStagingConversionScript;
                databases.ReportingStaging.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
                // Unlike the credential-based upgrade builder, this one never sets a storage
                // connection string, whatever ConfigSettings.IsAzure() would return.
                databases.ScriptsLocation = AppDomain.CurrentDomain.BaseDirectory + @"TenantManagement\Scripts\";
                databases.InstallDatabases = false;
                databases.OverwriteIfExisting = false;
                databases.TenantSettings.TenantCode = tenantCode;
                databases.TenantSettings.TenantLoginCreator = tenantDBServer.LoginCreator;
                databases.TenantSettings.TenantLoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
                configurationEntity.DatabaseInformation = databases;
                configurationEntity.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }

            return configurationEntity;
        }

        /// <summary>
        /// This method copies the specified stream into another stream and returns it to the caller.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The destination.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "needed")]
        private void CopyStream(Stream source, Stream target)
        {
            // The copy runs in 16 * 1024 = 16384 byte chunks until Read returns 0. Only bytesRead
            // bytes are written each time, so a short final read of, say, 5000 bytes is not
            // padded.
            const int bufSize = 16 * 1024;
            byte[] buf = new byte[bufSize];
            int bytesRead = 0;
            // The source is rewound first, so it must support seeking. The target is not rewound
            // and receives data at its current position; nothing is returned, and the target holds
            // the copy.
            source.Position = 0;
            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
            {
                target.Write(buf, 0, bytesRead);
            }
        }

        /// <summary>
        /// Imports the packages for the given tenant.
        /// </summary>
        /// <param name="tenantCode">The tenant code which packages are to be imported to.</param>
        /// <param name="environmentName">Environment name.</param>
        /// <param name="importLocalePackage">Pass this flag as true if we wanted to import locale package. Pass false if locale package is not to be imported. </param>
        /// <param name="packageName">Pass the name of the package to be imported or the default is universal.zip</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Needed")]
        private void ImportPackages(string tenantCode, string environmentName, bool importLocalePackage, string packageName)
        {
            // The tenant code sits in the request's Items for the whole import and is reset to
            // null at the end. HttpContext.Current must be non-null when this runs.
            HttpContext.Current.Items["Tenant Code"] = tenantCode;
            string systemLocation = AppDomain.CurrentDomain.BaseDirectory + @"Packages" + packageName;
            if (importLocalePackage)
            {
                // With the locale flag set, the caller's packageName is replaced. For culture
                // "fr-CA" the path becomes Packages\Localization\fr-CA\Artifacts_fr-CA.zip under
                // BaseDirectory.
                packageName = @"\Artifacts.zip".Replace(".zip", "_" + CultureInfo.CurrentCulture.Name + ".zip");
                systemLocation = AppDomain.CurrentDomain.BaseDirectory + @"Packages\Localization\" + CultureInfo.CurrentCulture.Name + packageName;
                if (!File.Exists(systemLocation))
                {
                    // If the full culture file is missing, the language part before the first
                    // hyphen is tried instead, so "fr-CA" falls back to
                    // Packages\Localization\fr\Artifacts_fr.zip. This second path is checked only
                    // by the test below.
                    string[] nameParts = CultureInfo.CurrentCulture.Name.Split('-');
                    packageName = @"\Artifacts.zip".Replace(".zip", "_" + nameParts[0] + ".zip");
                    systemLocation = AppDomain.CurrentDomain.BaseDirectory + @"Packages\Localization\" + nameParts[0] + packageName;
                }
            }

            // When no file exists at the final path, nothing is imported and no error is raised;
            // only the context items are reset.
            if (File.Exists(systemLocation))
            {
                FileInfo file = new FileInfo(systemLocation);
                // The whole package is buffered in memory, and the file stream is closed before
                // any service call is made.
                Stream importPackageStream = new MemoryStream();
                using (FileStream sourceStream = file.OpenRead())
                {
                    this.CopyStream(sourceStream, importPackageStream);
                }
                // A package service channel is opened through CoreServicesCommunicator for this
                // single import, and the factory is disposed when the using block ends.
                using (CoreServiceChannelFactory<IPackageService> factory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService packageService = factory.CreateChannel();
                    // Environment Name is set only around the import call and reset right after
                    // it, then reset again below together with the tenant code.
                    HttpContext.Current.Items["Environment Name"] = environmentName;
                    // ToArray returns the whole buffer whatever the stream's position after
                    // copying. The call runs under GlobalSettings.SystemSessionId with the options
                    // built by GetImportPackageOptions.
                    packageService.ImportPackageFromBytes(GlobalSettings.SystemSessionId, ((MemoryStream)importPackageStream).ToArray(), this.GetImportPackageOptions());
                    HttpContext.Current.Items["Environment Name"] = null;
                }
            }

            HttpContext.Current.Items["Environment Name"] = null;
            HttpContext.Current.Items["Tenant Code"] = null;
        }

        /// <summary>
        /// Gets the import package options.
        /// </summary>
        /// <returns>SpaPackageImportOptions3.</returns>
        private SpaPackageImportOptions3 GetImportPackageOptions()
        {
            // Builds a configuration-only import. Form role members, security roles, security
            // tokens and web services are not imported, global and server variables are not
            // overwritten, and only non-versioned items are overwritten.
            SpaPackageImportOptions3 importPackageOptions = new SpaPackageImportOptions3();
            importPackageOptions.ImportFormRoleMembers = false;
            importPackageOptions.ImportFormSecurityRoles = false;
            importPackageOptions.ImportFormSecurityTokens = false;
            importPackageOptions.ImportFormWebServices = false;
            importPackageOptions.OverwriteFormGlobalVariables = false;

            // Setting this as True as overwriting non-versionedItems is required if exact version of package needs case status definitions to be overwritten
            importPackageOptions.OverwriteNonVersionedItems = true;
            importPackageOptions.OverwriteServerVariables = false;
            importPackageOptions.SpaPackageImportType = SpaPackageImportType.Configuration;
            return importPackageOptions;
        }

        /// <summary>
        /// Asks the server service, under the system session, to generate a recovery mode session
        /// id. The tenant code and environment name are placed in the request's Items first, and
        /// Environment Name is reset to null after the call.
        /// </summary>
        private void GenerateRecoveryModeSessionId(string tenantCode, string environmentName)
        {
            HttpContext.Current.Items["Tenant Code"] = tenantCode;
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = factory.CreateChannel();
                HttpContext.Current.Items["Environment Name"] = environmentName;
                serverService.GenerateRecoveryModeSessionId(GlobalSettings.SystemSessionId);
                HttpContext.Current.Items["Environment Name"] = null;
            }
        }

        /// <summary>
        /// Generates the new telemetry API key.
        /// </summary>
        /// <param name="tenant">The tenant.</param>
        /// <param name="deploymentType">The deployment type.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "OK")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "tenant will not be null")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "API", Justification = "OK")]
        private void GenerateNewTelemetryAPIKey(Tenant tenant, string deploymentType, string environmentName)
        {
            // License settings are fetched first and then passed, with the tenant code and
            // environment name, to key generation. deploymentType is used only by the settings
            // lookup.
            ProductLicenseSettings licenseSetting = GetLicenseSettingsForTelemetryKey(tenant, deploymentType, environmentName);
            this.GenerateTelemetryKey(tenant.Identity.Code, licenseSetting, environmentName);
        }
    }
}
