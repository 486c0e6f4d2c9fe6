/*
 * Builds and rewrites tenant database settings for the tenant service. Two methods read the
 * capture-settings XML stored in a tenant database through a TenantReader, edit nodes under
 * CEBPM_Settings/Common_Settings, and save the whole document back through a TenantWriter. The
 * reporting edit also sets the reporting worker task active or inactive. Two small helpers append
 * retention elements and turn a zero day count into 30. Two builders fill a ConfigurationEntity
 * for installing a new tenant's databases: one uses the server's creator credentials and one
 * shared catalog name, the other uses integrated security and a separate catalog per purpose.
 * Several methods assign tenant.ConnectionString, so the caller's tenant object changes as a side
 * effect.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Tenants;
using DalsaTix.Integration.Common.Xml;
using Galtarix.TaldeRo.Install;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Xml;
using Galtarix.CEBPM.DataLayer;
using DalsaTix.Core.Audit;

namespace DalsaTix.Core.Services;
using Exception = System.Exception;

public partial class TenantService: DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantService
{
    /// <summary>
    /// Copies the tenant's reporting settings into the ReportingSettings node of the
    /// capture-settings XML, saves the XML, and sets the reporting worker task status from the
    /// Disabled flag. If the ReportingSettings node already has content, each element is either
    /// updated in place or appended when missing. If the node is empty, every element is created
    /// from scratch. For a named environment other than "live", that environment's settings are
    /// used instead of the tenant's, when the environment can be found.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
    private void UpdateTenantCaptureSettings(Tenant tenant, string environmentName)
    {
        string captureSettings = string.Empty;
        // A new reader and writer are created on each call, so no state is carried between calls.
        var tenantReader = new TenantReader();  
        var tenantWriter = new TenantWriter();

        Logger.LogMessage("Before tenantReader.GetCaptureSettings");

        // Reads the capture-settings XML text from the tenant's own database, using the connection
        // string currently on the tenant. If the reader returns null, nothing below runs: no XML
        // is written and the worker task status is left unchanged.
        captureSettings = tenantReader.GetCaptureSettings(tenant.ConnectionString);

        Logger.LogMessage("After GetCaptureSettings ConnectionString: ");

        if (captureSettings != null)
        {
            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(captureSettings, null);

            // With SQL authentication, the repository connection string stored in the XML is
            // replaced by the tenant's connection string, so both point at the same database. With
            // Windows authentication, the stored value is left as it is.
            if (!ApplicationSettings.IsDatabaseWindowsAuthentication)
            {
                // The leading "//" lets the XPath match the path at any depth in the document.
                // Only the first match is edited.
                var dataLayerConfigurationXmlNode = xmlDoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/DataLayerConfiguration");
                dataLayerConfigurationXmlNode.Attributes["RepositoryDBConnectionString"].InnerText = tenant.ConnectionString;
            }
            // Starts from the tenant-level settings. The branch below may replace them, and every
            // value written to the XML comes from whichever object is chosen here.
            TenantReportingSettings tenantReportingSettings = tenant.TenantReportingSettings;
            // A null, empty or "live" environment name keeps the tenant-level settings. Any other
            // name is matched against the tenant's additional environments by exact name, and the
            // first match wins. If no environment matches, the tenant-level settings stay in use.
            if (!string.IsNullOrEmpty(environmentName) && environmentName != "live")
            {
                var environment = tenant.TenantData.AdditionalEnvironments.FirstOrDefault(i => i.EnvironmentIdentity.Name == environmentName);
                if (environment is not null)
                {
                    tenantReportingSettings = environment.TenantReportingSettings;
                }
            }
            // All reporting elements below are children of this node. The test on its InnerXml
            // decides between updating existing children and building all of them.
            XmlNode reportingNode = xmlDoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/ReportingSettings");
            if (!string.IsNullOrEmpty(reportingNode.InnerXml))
            {

                if (tenantReportingSettings.RunDailyFrom != null)
                {
                    // The time is written as two-digit hour, minute and second joined by colons,
                    // using the invariant culture. For example, hour 7, minute 5 and second 0 give
                    // "07:05:00".
                    reportingNode.SelectSingleNode("RunDailyFrom").InnerXml = tenantReportingSettings.RunDailyFrom.Hour.ToString("00", CultureInfo.InvariantCulture)
                           + ":" + tenantReportingSettings.RunDailyFrom.Minute.ToString("00", CultureInfo.InvariantCulture)
                           + ":" + tenantReportingSettings.RunDailyFrom.Second.ToString("00", CultureInfo.InvariantCulture);
                }
                if (tenantReportingSettings.RunDailyTo != null)
                {
                    // Uses the same two-digit format as RunDailyFrom. For example, hour 23, minute
                    // 30 and second 0 give "23:30:00".
                    reportingNode.SelectSingleNode("RunDailyTo").InnerXml = tenantReportingSettings.RunDailyTo.Hour.ToString("00", CultureInfo.InvariantCulture)
                           + ":" + tenantReportingSettings.RunDailyTo.Minute.ToString("00", CultureInfo.InvariantCulture)
                           + ":" + tenantReportingSettings.RunDailyTo.Second.ToString("00", CultureInfo.InvariantCulture);

                }
                if (tenantReportingSettings.PurgeInterval != null)
                {
                    // Only the Hours value of the interval is written, without padding. For
                    // example, 6 hours gives "6".
                    reportingNode.SelectSingleNode("PurgeInterval").InnerXml = tenantReportingSettings.PurgeInterval.Hours.ToString(CultureInfo.InvariantCulture);
                }
                if (tenantReportingSettings.DocumentRetentionTime != null)
                {
                    // Unlike the elements above, a missing DocumentRetentionTime element is
                    // handled here: it is created by the helper instead of being written into an
                    // existing node.
                    XmlNode retentionNode = reportingNode.SelectSingleNode("DocumentRetentionTime");
                    if (retentionNode != null)
                    {
                        // A zero day count is replaced by 30 on the settings object itself before
                        // it is written. The chosen tenant or environment settings therefore read
                        // 30 afterwards, and the XML gets "30".
                        if (tenantReportingSettings.DocumentRetentionTime.Days == 0)
                        {
                            tenantReportingSettings.DocumentRetentionTime.Days = 30;
                        }
                        retentionNode.InnerXml = Convert.ToString(tenantReportingSettings.DocumentRetentionTime.Days, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Logger.LogMessage("Before CreateDocumentRetentionTime ");
                        CreateDocumentRetentionTime(tenantReportingSettings, xmlDoc, reportingNode);
                        Logger.LogMessage("After CreateDocumentRetentionTime ");
                    }
                }
                // Each element from here to ETLBatchSize follows the same pattern: if the element
                // exists, its text is replaced; if not, a new element is appended at the end of
                // ReportingSettings. Appended elements can therefore sit in a different order from
                // elements that were already there.
                XmlNode disbledNode = reportingNode.SelectSingleNode("Disabled");
                if (disbledNode != null)
                {
                    // A bool formatted with the invariant culture gives "True" or "False".
                    disbledNode.InnerText = tenantReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture); ;
                }
                else
                {
                    XmlElement disabled = xmlDoc.CreateElement("Disabled");
                    disabled.InnerXml = tenantReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(disabled);
                }
                XmlNode databaseCmdTimeoutSecNode = reportingNode.SelectSingleNode("DatabaseCmdTimeoutSec");
                if (databaseCmdTimeoutSecNode != null)
                {
                    // Convert.ToString with the invariant culture gives the same text as the
                    // ToString call used in the else branch.
                    databaseCmdTimeoutSecNode.InnerText = Convert.ToString(tenantReportingSettings.DatabaseCmdTimeoutSec, CultureInfo.InvariantCulture);
                }
                else
                {
                    XmlElement cmdTimeout = xmlDoc.CreateElement("DatabaseCmdTimeoutSec");
                    cmdTimeout.InnerXml = tenantReportingSettings.DatabaseCmdTimeoutSec.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(cmdTimeout);
                }
                XmlNode wSABatchSizeNode = reportingNode.SelectSingleNode("WSABatchSize");
                if (wSABatchSizeNode != null)
                {
                    wSABatchSizeNode.InnerText = Convert.ToString(tenantReportingSettings.WSABatchSize, CultureInfo.InvariantCulture);
                }
                else
                {
                    XmlElement wSABatchSize = xmlDoc.CreateElement("WSABatchSize");
                    wSABatchSize.InnerXml = tenantReportingSettings.WSABatchSize.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(wSABatchSize);
                }
                XmlNode maxMQ2StagingIterationsNumNode = reportingNode.SelectSingleNode("MaxMQ2StagingIterationsNum");
                if (maxMQ2StagingIterationsNumNode != null)
                {
                    maxMQ2StagingIterationsNumNode.InnerText = Convert.ToString(tenantReportingSettings.MaxMQ2StagingIterationsNum, CultureInfo.InvariantCulture);
                }
                else
                {
                    var maxMQ2StagingIterationsNum = xmlDoc.CreateElement("MaxMQ2StagingIterationsNum");
                    maxMQ2StagingIterationsNum.InnerXml = tenantReportingSettings.MaxMQ2StagingIterationsNum.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(maxMQ2StagingIterationsNum);
                }
                XmlNode dropIndexesOnMQ2StagingNode = reportingNode.SelectSingleNode("DropIndexesOnMq2Staging");
                if (dropIndexesOnMQ2StagingNode != null)
                {
                    dropIndexesOnMQ2StagingNode.InnerText = tenantReportingSettings.DropIndexesOnMq2Staging.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    var dropIndexesOnMQ2Staging = xmlDoc.CreateElement("DropIndexesOnMq2Staging");
                    dropIndexesOnMQ2Staging.InnerXml = tenantReportingSettings.DropIndexesOnMq2Staging.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(dropIndexesOnMQ2Staging);
                }
                XmlNode eTLBatchSizeNode = reportingNode.SelectSingleNode("ETLBatchSize");
                if (eTLBatchSizeNode != null)
                {
                    eTLBatchSizeNode.InnerText = Convert.ToString(tenantReportingSettings.ETLBatchSize, CultureInfo.InvariantCulture);
                }
                else
                {
                    XmlElement eTLBatchSize = xmlDoc.CreateElement("ETLBatchSize");
                    eTLBatchSize.InnerXml = tenantReportingSettings.ETLBatchSize.ToString(CultureInfo.InvariantCulture);
                    reportingNode.AppendChild(eTLBatchSize);
                }

                // Handled like DocumentRetentionTime: a zero day count becomes 30 on the settings
                // object, and a missing element is created by the helper.
                if (tenantReportingSettings.MessageRetentionTime != null)
                {
                    XmlNode retentionNode = reportingNode.SelectSingleNode("MessageRetentionTime");

                    if (retentionNode != null)
                    {
                        if (tenantReportingSettings.MessageRetentionTime.Days == 0)
                        {
                            tenantReportingSettings.MessageRetentionTime.Days = 30;
                        }
                        retentionNode.InnerXml = Convert.ToString(tenantReportingSettings.MessageRetentionTime.Days, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        Logger.LogMessage("Before CreateMessageRetentionTime ");

                        CreateMessageRetentionTime(tenantReportingSettings, xmlDoc, reportingNode);

                        Logger.LogMessage("After CreateMessageRetentionTime ");
                    }
                }
            }
            else
            {

                // The reporting node has no content, so every element is created and appended in a
                // fixed order: RunDailyFrom, RunDailyTo, PurgeInterval, the two retention times,
                // Disabled, DatabaseCmdTimeoutSec, WSABatchSize, MaxMQ2StagingIterationsNum,
                // DropIndexesOnMq2Staging and ETLBatchSize. The time and interval formats are the
                // same as in the update branch above.
                XmlElement runDailyFrom = xmlDoc.CreateElement("RunDailyFrom");
                runDailyFrom.InnerText = tenantReportingSettings.RunDailyFrom.Hour.ToString("00", CultureInfo.InvariantCulture)
                       + ":" + tenantReportingSettings.RunDailyFrom.Minute.ToString("00", CultureInfo.InvariantCulture)
                       + ":" + tenantReportingSettings.RunDailyFrom.Second.ToString("00", CultureInfo.InvariantCulture);
                reportingNode.AppendChild(runDailyFrom);

                XmlElement runDailyTo = xmlDoc.CreateElement("RunDailyTo");
                runDailyTo.InnerText = tenantReportingSettings.RunDailyTo.Hour.ToString("00", CultureInfo.InvariantCulture)
                       + ":" + tenantReportingSettings.RunDailyTo.Minute.ToString("00", CultureInfo.InvariantCulture)
                       + ":" + tenantReportingSettings.RunDailyTo.Second.ToString("00", CultureInfo.InvariantCulture);
                reportingNode.AppendChild(runDailyTo);

                XmlElement purgeInterval = xmlDoc.CreateElement("PurgeInterval");
                purgeInterval.InnerText = tenantReportingSettings.PurgeInterval.Hours.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(purgeInterval);

                // The helpers also apply the zero-to-30 default, so a new document never gets a
                // zero retention value.
                CreateDocumentRetentionTime(tenantReportingSettings, xmlDoc, reportingNode);

                CreateMessageRetentionTime(tenantReportingSettings, xmlDoc, reportingNode);

                XmlElement disabled = xmlDoc.CreateElement("Disabled");
                disabled.InnerXml = tenantReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(disabled);

                XmlElement DatabaseCmdTimeoutSec = xmlDoc.CreateElement("DatabaseCmdTimeoutSec");
                DatabaseCmdTimeoutSec.InnerXml = tenantReportingSettings.DatabaseCmdTimeoutSec.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(DatabaseCmdTimeoutSec);

                XmlElement WSABatchSize = xmlDoc.CreateElement("WSABatchSize");
                WSABatchSize.InnerXml = tenantReportingSettings.WSABatchSize.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(WSABatchSize);

                XmlElement MaxMQ2StagingIterationsNum = xmlDoc.CreateElement("MaxMQ2StagingIterationsNum");
                MaxMQ2StagingIterationsNum.InnerXml = tenantReportingSettings.MaxMQ2StagingIterationsNum.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(MaxMQ2StagingIterationsNum);

                XmlElement DropIndexesOnMq2Staging = xmlDoc.CreateElement("DropIndexesOnMq2Staging");
                DropIndexesOnMq2Staging.InnerXml = tenantReportingSettings.DropIndexesOnMq2Staging.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(DropIndexesOnMq2Staging);

                XmlElement ETLBatchSize = xmlDoc.CreateElement("ETLBatchSize");
                ETLBatchSize.InnerXml = tenantReportingSettings.ETLBatchSize.ToString(CultureInfo.InvariantCulture);
                reportingNode.AppendChild(ETLBatchSize);
            }
            // The whole edited document is serialized and written back in one call, replacing the
            // stored capture settings. This covers any connection string change made above and
            // every reporting element.
            tenantWriter.UpdateCaptureSettings(tenant, xmlDoc.OuterXml);
            // Stores the environment name in the per-request item collection before the status
            // update, so code running later in the same request can read it under the key
            // "Environment Name".
            HttpContext.Current.Items["Environment Name"] = environmentName;
            // The worker task is marked Inactive when the chosen reporting settings are disabled,
            // and Active otherwise.
            WorkerTaskActiveStatus status = tenantReportingSettings.Disabled ? WorkerTaskActiveStatus.Inactive : WorkerTaskActiveStatus.Active;
            tenantWriter.UpdateWorkerTaskActiveStatus(tenant, WorkerTaskType.ReportingSystemTask, status);
        }
    }

    /// <summary>
    /// Points the repository connection string inside one environment's capture settings at that
    /// environment's own catalog, then saves the XML back. Reporting settings and worker task
    /// status are not touched.
    /// </summary>
    private void UpdateTenantEnvironmentCaptureSettings(Tenant tenant, TenantEnvironment environment)
    {
        string captureSettings = string.Empty;
        var tenantReader = new TenantReader();
        var tenantWriter = new TenantWriter();

        Logger.LogMessage("Before tenantReader.GetCaptureSettings");
        // The tenant's connection string is first reloaded by identity, which discards whatever
        // value the tenant held. It is then changed to the environment's schema-based form. Both
        // assignments stay on the caller's tenant object.
        tenant.ConnectionString = tenantReader.GetTenantConnectionString(tenant.Identity);
        tenant.ConnectionString = GetSchemaBasedTenantConnectionString(tenant.ConnectionString, environment);
        // The capture settings are read from the environment's connection, not from the live
        // tenant connection.
        captureSettings = tenantReader.GetCaptureSettings(tenant.ConnectionString);

        Logger.LogMessage("After GetCaptureSettings ConnectionString: ");

        if (captureSettings != null)
        {
            // If the reader returns null, the method only logs and saves nothing.
            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(captureSettings, null);
            XmlNode node = xmlDoc.SelectSingleNode("//CEBPM_Settings/Common_Settings/DataLayerConfiguration");
            // Parsing the stored value with SqlConnectionStringBuilder keeps the server,
            // credentials and other keys unchanged. Only the catalog name below is replaced.
            var builder = new SqlConnectionStringBuilder(node.Attributes["RepositoryDBConnectionString"].InnerText);
            // For example, tenant code "ACME" and environment "test" give
            // "TaldeRo_ACME_test".
            builder.InitialCatalog = "TaldeRo_" +
                                    tenant.Identity.Code + "_" +
                                    environment.EnvironmentIdentity.Name;

            node.Attributes["RepositoryDBConnectionString"].InnerText = builder.ConnectionString;

            // The writer receives the tenant whose connection string was set to the environment's
            // value above.
            tenantWriter.UpdateCaptureSettings(tenant, xmlDoc.OuterXml);

            Logger.LogMessage("After tenantWriter.UpdateCaptureSettings");
        }
    }

    /// <summary>
    /// Appends a new DocumentRetentionTime element to the reporting node. A zero day count is first
    /// changed to 30 on the settings object, so both the XML and the settings end up with the same
    /// value. The caller decides whether the element is missing.
    /// </summary>
    private void CreateDocumentRetentionTime(TenantReportingSettings tenantReportingSettings, XmlDocument xmlDoc, XmlNode reportingNode)
    {
        XmlElement documentRetentionTime = xmlDoc.CreateElement("DocumentRetentionTime");
        if (tenantReportingSettings.DocumentRetentionTime.Days == 0)
        {
            tenantReportingSettings.DocumentRetentionTime.Days = 30;
        }
        documentRetentionTime.InnerText = tenantReportingSettings.DocumentRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
        reportingNode.AppendChild(documentRetentionTime);
    }

    /// <summary>
    /// Appends a MessageRetentionTime element, with the same zero-to-30 default applied to the
    /// settings object. For example, 0 days becomes "30", and 90 days is written as "90".
    /// </summary>
    private void CreateMessageRetentionTime(TenantReportingSettings tenantReportingSettings, XmlDocument xmlDoc, XmlNode reportingNode)
    {

        XmlElement messageRetentionTime = xmlDoc.CreateElement("MessageRetentionTime");
        if (tenantReportingSettings.MessageRetentionTime.Days == 0)
        {
            tenantReportingSettings.MessageRetentionTime.Days = 30;
        }
        messageRetentionTime.InnerText = tenantReportingSettings.MessageRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
        reportingNode.AppendChild(messageRetentionTime);
    }

    /// <summary>
    /// Gets the Configuration Entity object for the new tenant being created. This data structure is used by
    /// the install services to create a new tenant on the SAAS platform along with the necessary tenant databases etc.
    /// </summary>
    /// <param name="tenant">Tenant object to get the details from</param>
    /// <return>Configuration Entity object</return>
    private ConfigurationEntity GetConfigurationEntity(Tenant tenant, TenantDBServer tenantDBServer)
    {
        // The entity is created before the try block, and all its parts are filled inside it. Any
        // failure while filling it is turned into a fault and thrown, so a partly filled entity is
        // never returned.
        ConfigurationEntity configurationEntity = new ConfigurationEntity();

        try
        {

            // A null tenant Identity, StorageAccount or Administrator makes the matching lookup
            // throw. That exception is handled by the catch block below.
            string TenantCode = tenant.Identity.Code;

            // One server and one creator login are shared by all four databases below.
            string TenantDBServer = tenantDBServer.AzureDBServer;

            string DBCreator = tenantDBServer.DBCreator;

            string DBCreatorPassword = tenantDBServer.DBCreatorPassword;

            // "{DevEnvironment}" is kept as literal text in the catalog name and is not replaced
            // in this method. For tenant code "ACME", the catalog is TenantConstants.DBPrefix
            // followed by "ACME_{DevEnvironment}".
            string databaseSuffix = "{DevEnvironment}";
            string databasePrefix = string.Concat(new string[] { TenantConstants.DBPrefix, TenantCode, "_" });

            string Catalog = databasePrefix + databaseSuffix;

            DatabaseEntityCollection databaseInformation = new DatabaseEntityCollection();
            // Main, Forms, Audit and FinishedJobs all receive the same server, credentials, server
            // type and catalog name. They differ only in their create, drop and initialize
            // scripts.
            databaseInformation.Main.Server = TenantDBServer;
            databaseInformation.Main.Security.UserName = DBCreator;
            databaseInformation.Main.Security.Password = DBCreatorPassword;
            // Windows authentication is chosen only when the creator name is null or empty. Any
            // non-empty creator name selects SQL authentication with the creator password. The
            // same test is repeated for each database.
            if (!string.IsNullOrEmpty(DBCreator))
            {
                databaseInformation.Main.Security.WindowsAuthentication = false;
            }
            else
            {
                databaseInformation.Main.Security.WindowsAuthentication = true;
            }
            databaseInformation.Main.DatabaseName = Catalog;
            databaseInformation.Main.SqlScript.CreateScript = TenantConstants.CreateMainSqlFile;
            databaseInformation.Main.SqlScript.DropScript = TenantConstants.DropMainSqlFile;
            databaseInformation.Main.SqlScript.InitializeScript = TenantConstants.InitializeMainSqlFile;
            databaseInformation.Main.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.Forms.Server = TenantDBServer;
            databaseInformation.Forms.Security.UserName = DBCreator;
            databaseInformation.Forms.Security.Password = DBCreatorPassword;
            if (!string.IsNullOrEmpty(DBCreator))
            {
                databaseInformation.Forms.Security.WindowsAuthentication = false;
            }
            else
            {
                databaseInformation.Forms.Security.WindowsAuthentication = true;
            }
            databaseInformation.Forms.DatabaseName = Catalog;
            databaseInformation.Forms.SqlScript.CreateScript = TenantConstants.CreateFormsSqlFile;
            databaseInformation.Forms.SqlScript.DropScript = TenantConstants.DropFormsSqlFile;
            databaseInformation.Forms.SqlScript.InitializeScript = TenantConstants.InitializeFormsSqlFile;
            databaseInformation.Forms.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.Audit.Server = TenantDBServer;
            databaseInformation.Audit.Security.UserName = DBCreator;
            databaseInformation.Audit.Security.Password = DBCreatorPassword;
            if (!string.IsNullOrEmpty(DBCreator))
            {
                databaseInformation.Audit.Security.WindowsAuthentication = false;
            }
            else
            {
                databaseInformation.Audit.Security.WindowsAuthentication = true;
            }
            databaseInformation.Audit.DatabaseName = Catalog;
            databaseInformation.Audit.SqlScript.CreateScript = TenantConstants.CreateAuditSqlFile;
            databaseInformation.Audit.SqlScript.DropScript = TenantConstants.DropAuditSqlFile;
            databaseInformation.Audit.SqlScript.InitializeScript = TenantConstants.InitializeAuditSqlFile;
            databaseInformation.Audit.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            // FinishedJobs is given create and drop scripts but no initialize script.
            databaseInformation.FinishedJobs.Server = TenantDBServer;
            databaseInformation.FinishedJobs.Security.UserName = DBCreator;
            databaseInformation.FinishedJobs.Security.Password = DBCreatorPassword;
            if (!string.IsNullOrEmpty(DBCreator))
            {
                databaseInformation.FinishedJobs.Security.WindowsAuthentication = false;
            }
            else
            {
                databaseInformation.FinishedJobs.Security.WindowsAuthentication = true;
            }
            databaseInformation.FinishedJobs.DatabaseName = Catalog;
            databaseInformation.FinishedJobs.SqlScript.CreateScript = TenantConstants.CreateFinishedJobsSqlFile;
            databaseInformation.FinishedJobs.SqlScript.DropScript = TenantConstants.DropFinishedJobsSqlFile;
            databaseInformation.FinishedJobs.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;

            // The tenant's database user is named after the tenant code. The login-creator
            // credentials are passed on from the database server record.
            databaseInformation.TenantSettings.TenantCode = TenantCode;
            databaseInformation.TenantSettings.TenantLoginCreator = tenantDBServer.LoginCreator;
            databaseInformation.TenantSettings.TenantLoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
            string TenantDBUser = TenantCode;
            // A fresh password is generated on every call, so two calls for the same tenant give
            // different passwords and different connection strings.
            string TenantDbPassword = "k" + BinaryConverter.GenerateGuid();
            databaseInformation.TenantSettings.TenantDBUser = TenantDBUser;
            databaseInformation.TenantSettings.TenantDBPassword = TenantDbPassword;

            // The tenant connection string points at the same server and shared catalog as the
            // databases above, uses an encrypted connection, and logs in as the tenant's own user
            // rather than the creator.
            SqlConnectionStringBuilder tenantCS = new SqlConnectionStringBuilder();
            tenantCS.DataSource = TenantDBServer;
            tenantCS.InitialCatalog = Catalog;
            tenantCS.Encrypt = true;
            // The server certificate is never trusted without validation.
            tenantCS.TrustServerCertificate = false;
            // The doubled braces are escapes in the interpolated string, so code "ACME" gives the
            // user "ACME_{Schema}", with "{Schema}" kept as literal text.
            tenantCS.UserID = $"{TenantCode}_{{Schema}}";
            tenantCS.Password = TenantDbPassword;
            // The result is assigned to the caller's tenant as well as copied into the entity.
            tenant.ConnectionString = tenantCS.ConnectionString;

            configurationEntity.TenantConnectionString = tenant.ConnectionString;

            // BaseDirectory, "TenantManagement\" and the scripts location constant are joined
            // directly, with no separator added between them.
            databaseInformation.ScriptsLocation = string.Concat(new object[] { AppDomain.CurrentDomain.BaseDirectory, @"TenantManagement\", TenantConstants.TenantScriptsLocation });
            // Databases are installed, but existing databases are not overwritten.
            databaseInformation.InstallDatabases = true;
            databaseInformation.OverwriteIfExisting = false;
            configurationEntity.DatabaseInformation = databaseInformation;

            // The storage connection string is copied from the tenant's storage account.
            configurationEntity.AzureStorageConnectionString = tenant.StorageAccount.ConnectionString;

            IdentityEntity identityInformation = new IdentityEntity();
            // The administrator's user id is the binary id prefix followed by the administrator's
            // Id. The password is empty, and the install does not run as the system account.
            identityInformation.UserId = string.Concat(new string[] { TenantConstants.BinaryIdPrefix, tenant.Administrator.Id });
            identityInformation.UserName = tenant.AdministratorUserID;
            identityInformation.Password = string.Empty;
            identityInformation.RunAsSystemAccount = false;
            configurationEntity.IdentityInformation = identityInformation;

            LicenseEntity licenseInformation = new LicenseEntity();
            licenseInformation.LicenseKey = tenant.License;
            configurationEntity.LicenseInformation = licenseInformation;

            configurationEntity.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }
        catch (Exception exception)
        {
            // Any exception from filling the entity is passed to the exception handler, and the
            // result is thrown in its place.
            throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
        }

        return configurationEntity;
    }

    /// <summary>
    /// Gets the Configuration Entity object for the new tenant being created. This data structure is used by
    /// the install services to create a new tenant on the SAAS platform along with the necessary tenant databases etc.
    /// </summary>
    /// <param name="tenant">Tenant object to get the details from</param>
    /// <return>Configuration Entity object</return>
    private ConfigurationEntity GetConfigurationEntityForWindows(Tenant tenant, TenantDBServer tenantDBServer, string deploymenttype)
    {
        // Windows variant of GetConfigurationEntity. Every database uses integrated security with
        // an empty user name and password. The catalog names are built from a fixed prefix, a
        // purpose word and the deployment type plus tenant code. It also records the deployment
        // type and a capture file storage root path, and it sets no storage connection string.
        ConfigurationEntity configurationEntity = new ConfigurationEntity();

        try
        {

            string TenantCode = tenant.Identity.Code;

            string TenantDBServer = tenantDBServer.AzureDBServer;

            string databasePrefix = "TaldeRo_";
            // For example, deployment type "Dev" and code "ACME" give the suffix "_Dev_ACME", so
            // the main database is "TaldeRo_Main_Dev_ACME".
            string databaseSufix = "_" + deploymenttype + "_" + TenantCode;

            // The deployment type is stored on the entity in addition to being used in the catalog
            // names.
            configurationEntity.DeploymentType = deploymenttype;

            DatabaseEntityCollection databaseInformation = new DatabaseEntityCollection();
            // Unlike the other builder, Windows authentication is set unconditionally here,
            // whatever the server's creator settings are.
            databaseInformation.Main.Server = TenantDBServer;
            databaseInformation.Main.Security.WindowsAuthentication = true;
            databaseInformation.Main.Security.UserName = string.Empty;
            databaseInformation.Main.Security.Password = string.Empty;
            databaseInformation.Main.SqlScript.CreateScript = TenantConstants.CreateMainSqlFile;
            databaseInformation.Main.SqlScript.DropScript = TenantConstants.DropMainSqlFile;
            databaseInformation.Main.SqlScript.InitializeScript = TenantConstants.InitializeMainSqlFile;
            databaseInformation.Main.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.Main.DatabaseName = databasePrefix + "Main" + databaseSufix;

            // Forms, Audit, FinishedJobs and the front-office server entry all end up with the
            // same catalog name as Main, for example databasePrefix + "Main_Dev_ACME".
            databaseInformation.Forms.Server = TenantDBServer;
            databaseInformation.Forms.Security.WindowsAuthentication = true;
            databaseInformation.Forms.Security.UserName = string.Empty;
            databaseInformation.Forms.Security.Password = string.Empty;
            databaseInformation.Forms.DatabaseName = databasePrefix;
            databaseInformation.Forms.SqlScript.CreateScript = TenantConstants.CreateFormsSqlFile;
            databaseInformation.Forms.SqlScript.DropScript = TenantConstants.DropFormsSqlFile;
            databaseInformation.Forms.SqlScript.InitializeScript = TenantConstants.InitializeFormsSqlFile;
            databaseInformation.Forms.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.Forms.DatabaseName = databasePrefix + "Main" + databaseSufix;

            databaseInformation.Audit.Server = TenantDBServer;
            databaseInformation.Audit.Security.WindowsAuthentication = true;
            databaseInformation.Audit.Security.UserName = string.Empty;
            databaseInformation.Audit.Security.Password = string.Empty;
            databaseInformation.Audit.SqlScript.CreateScript = TenantConstants.CreateAuditSqlFile;
            databaseInformation.Audit.SqlScript.DropScript = TenantConstants.DropAuditSqlFile;
            databaseInformation.Audit.SqlScript.InitializeScript = TenantConstants.InitializeAuditSqlFile;
            databaseInformation.Audit.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.Audit.DatabaseName = databasePrefix + "Main" + databaseSufix;

            databaseInformation.FinishedJobs.Server = TenantDBServer;
            databaseInformation.FinishedJobs.Security.WindowsAuthentication = true;
            databaseInformation.FinishedJobs.Security.UserName = string.Empty;
            databaseInformation.FinishedJobs.Security.Password = string.Empty;
            databaseInformation.FinishedJobs.DatabaseName = databasePrefix;
            databaseInformation.FinishedJobs.SqlScript.CreateScript = TenantConstants.CreateFinishedJobsSqlFile;
            databaseInformation.FinishedJobs.SqlScript.DropScript = TenantConstants.DropFinishedJobsSqlFile;
            databaseInformation.FinishedJobs.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.FinishedJobs.DatabaseName = databasePrefix + "Main" + databaseSufix;

            // Reporting gets its own catalog, for example "TaldeRo_Reporting_Dev_ACME". It
            // has create and initialize scripts but no drop script.
            databaseInformation.ReportingAnalytics.Server = TenantDBServer;
            databaseInformation.ReportingAnalytics.Security.WindowsAuthentication = true;
            databaseInformation.ReportingAnalytics.SqlScript.CreateScript = TenantConstants.CreateReportingSqlFile;
            databaseInformation.ReportingAnalytics.SqlScript.InitializeScript = TenantConstants.InitializeReportingSqlFile;
            databaseInformation.ReportingAnalytics.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.ReportingAnalytics.DatabaseName = databasePrefix + "Reporting" + databaseSufix;

            databaseInformation.ReportingStaging.Server = TenantDBServer;
            databaseInformation.ReportingStaging.Security.WindowsAuthentication = true;
            databaseInformation.ReportingStaging.SqlScript.CreateScript = TenantConstants.CreateReportingStagingSqlFile;
            databaseInformation.ReportingStaging.SqlScript.InitializeScript = TenantConstants.InitializeReportingStagingSqlFile;
            databaseInformation.ReportingStaging.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            // For example, this gives "TaldeRo_Reporting_Staging_Dev_ACME".
            databaseInformation.ReportingStaging.DatabaseName = databasePrefix + "Reporting_Staging" + databaseSufix;

            databaseInformation.DataLayer.Server = TenantDBServer;
            databaseInformation.DataLayer.Security.WindowsAuthentication = true;
            databaseInformation.DataLayer.SqlScript.CreateScript = TenantConstants.CreateDataSqlFile;
            databaseInformation.DataLayer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            // The data layer database, for example "TaldeRo_Documents_Dev_ACME", has only a
            // create script.
            databaseInformation.DataLayer.DatabaseName = databasePrefix + "Documents" + databaseSufix;


            // The front-office server entry shares the Main catalog and has create and initialize
            // scripts.
            databaseInformation.GaltarixFrontOfficeServer.Server = TenantDBServer;
            databaseInformation.GaltarixFrontOfficeServer.Security.WindowsAuthentication = true;
            databaseInformation.GaltarixFrontOfficeServer.SqlScript.CreateScript = TenantConstants.CreateGaltarixFrontOfficeServerSqlFile;
            databaseInformation.GaltarixFrontOfficeServer.SqlScript.InitializeScript = TenantConstants.InitializeGaltarixFrontOfficeServerSqlFile;
            databaseInformation.GaltarixFrontOfficeServer.DatabaseServerType = (short)tenantDBServer.DatabaseServerType;
            databaseInformation.GaltarixFrontOfficeServer.DatabaseName = databasePrefix + "Main" + databaseSufix;

            // The tenant user and a fresh "k"-prefixed password are generated as in the other
            // builder. Because the connection string below uses integrated security, the password
            // goes only into TenantSettings.
            databaseInformation.TenantSettings.TenantCode = TenantCode;
            databaseInformation.TenantSettings.TenantLoginCreator = tenantDBServer.LoginCreator;
            databaseInformation.TenantSettings.TenantLoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
            string TenantDBUser = TenantCode;
            string TenantDbPassword = "k" + BinaryConverter.GenerateGuid();
            databaseInformation.TenantSettings.TenantDBUser = TenantDBUser;
            databaseInformation.TenantSettings.TenantDBPassword = TenantDbPassword;
            // Unlike the database names above, the catalog here uses the literal
            // "{DevEnvironment}" text where the deployment type would go, and integrated security
            // replaces a user id and password.
            SqlConnectionStringBuilder tenantCS = new SqlConnectionStringBuilder();
            tenantCS.DataSource = TenantDBServer;
            tenantCS.Encrypt = true;
            tenantCS.TrustServerCertificate = false;
            // The catalog uses the literal "{DevEnvironment}" text instead of the deployment type.
            // For code "ACME" it is "TaldeRo_Main_{DevEnvironment}_ACME".
            tenantCS.InitialCatalog = databasePrefix + "Main" + "_{DevEnvironment}_" + TenantCode;
            tenantCS.IntegratedSecurity = true;
            tenant.ConnectionString = tenantCS.ConnectionString;

            // The same connection string is assigned to the caller's tenant and copied into the
            // entity.
            configurationEntity.TenantConnectionString = tenant.ConnectionString;

            // The scripts location is built the same way as in the other builder, from the
            // application base directory.
            databaseInformation.ScriptsLocation = string.Concat(
                new object[] { AppDomain.CurrentDomain.BaseDirectory, @"TenantManagement\", TenantConstants.TenantScriptsLocation });
            databaseInformation.InstallDatabases = true;
            databaseInformation.OverwriteIfExisting = false;
            configurationEntity.DatabaseInformation = databaseInformation;

            // The identity is filled as in the other builder: prefixed administrator id, empty
            // password, and not the system account.
            IdentityEntity identityInformation = new IdentityEntity();
            identityInformation.UserId = string.Concat(new string[] { TenantConstants.BinaryIdPrefix, tenant.Administrator.Id });
            identityInformation.UserName = tenant.AdministratorUserID;
            identityInformation.Password = string.Empty;
            identityInformation.RunAsSystemAccount = false;
            configurationEntity.IdentityInformation = identityInformation;

            LicenseEntity licenseInformation = new LicenseEntity();
            licenseInformation.LicenseKey = tenant.License;
            configurationEntity.LicenseInformation = licenseInformation;

            configurationEntity.InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // Only this builder sets the capture file storage root path. Its value comes from
            // GetOPMTCaptureFileStorageRootPath.
            configurationEntity.CaptureConfiguration.TenantFileStorageRootPath = GetOPMTCaptureFileStorageRootPath();
        }
        catch (Exception exception)
        {
            // Failures are converted and thrown the same way as in GetConfigurationEntity.
            throw ExceptionHandler.SafeProcessExceptionAsFault(exception);
        }

        return configurationEntity;
    }
}
