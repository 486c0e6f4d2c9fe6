/*
 * Keeps tenant and datacenter configuration in SQL Server, using one fresh DatabaseAccessor per
 * call on TenantDBConnectionString. Logon notification, auto-upgrade and trace logging output
 * settings all live in one XML document in SERVER_DATA.SETTINGS_XML. Each writer loads that
 * document through GetDatacenterServerSettings, edits or adds one child section of the root, and
 * writes the whole document back. Other methods query or change the TENANT, TENANT_ACTION,
 * TENANT_LOGGING, TENANT_ACTIVITY_HISTORY and WORKER_TASK_HISTORY tables. Every method turns a
 * DbException into a GeneralRepositoryError system exception, and other exceptions, such as XML
 * parse errors, pass through unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Logging;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Tenants;

    public partial class TenantCommonRepository : BaseRepository, ITenantRepository
    {
        #region Notifications

        /// <summary>
        /// Writes the logon notification title, description and all-tenants flag into the shared
        /// settings XML, updating the elements that exist or adding a full LogonNotification
        /// section when none exists.
        /// </summary>
        public void UpdateNotificationSettings(LogonNotification logonNotification)
        {
            try
            {
                // Settings are read fresh and the whole document is rewritten, so edits to other
                // sections made between this read and the write below would be overwritten. An
                // empty string from the reader makes LoadXml throw an XmlException, which the
                // DbException handler does not catch.
                string defaultUserNotificationSettings = this.GetDatacenterServerSettings();
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(defaultUserNotificationSettings);
                System.Xml.XmlElement root = xmlDocument.DocumentElement;
                // GetElementsByTagName searches every level under the root, but a new section is
                // always added directly under the root.
                if (root.GetElementsByTagName("LogonNotification").Count > 0)
                {
                    // The paths look only beneath LogonNotification, where GetNotificationSettings
                    // reads these values.
                    System.Xml.XmlNode logonNotificationTitleNode = root.SelectSingleNode("//LogonNotification//Title");
                    // A child element missing from an existing section is not created, so that
                    // value is silently left out of the saved XML.
                    if (logonNotificationTitleNode != null)
                    {
                        logonNotificationTitleNode.InnerText = Convert.ToString(logonNotification.Title, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode logonNotificationDescriptionNode = root.SelectSingleNode("//LogonNotification//Description");
                    if (logonNotificationDescriptionNode != null)
                    {
                        logonNotificationDescriptionNode.InnerText = Convert.ToString(logonNotification.Description, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode displayForAllTenantsNode = root.SelectSingleNode("//LogonNotification//DisplayForAllTenants");
                    if (displayForAllTenantsNode != null)
                    {
                        // A bool becomes "True" or "False" in the invariant culture; for example,
                        // DisplayForAllTenants = true is stored as the text True.
                        displayForAllTenantsNode.InnerText = Convert.ToString(logonNotification.DisplayForAllTenants, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Add logon notification node
                    System.Xml.XmlElement logonNotificationElement = xmlDocument.CreateElement("LogonNotification");
                    // The section is attached to the root before its children are filled in, which
                    // makes no difference because nothing is saved until the whole document is
                    // written back below.
                    root.AppendChild(logonNotificationElement);

                    System.Xml.XmlElement logonNotificationTitleNode = xmlDocument.CreateElement("Title");
                    logonNotificationTitleNode.InnerText = Convert.ToString(logonNotification.Title, CultureInfo.InvariantCulture);
                    logonNotificationElement.AppendChild(logonNotificationTitleNode);

                    System.Xml.XmlElement logonNotificationDescriptionNode = xmlDocument.CreateElement("Description");
                    logonNotificationDescriptionNode.InnerText = Convert.ToString(logonNotification.Description, CultureInfo.InvariantCulture);
                    logonNotificationElement.AppendChild(logonNotificationDescriptionNode);

                    System.Xml.XmlElement displayForAllTenantsNode = xmlDocument.CreateElement("DisplayForAllTenants");
                    displayForAllTenantsNode.InnerText = Convert.ToString(logonNotification.DisplayForAllTenants, CultureInfo.InvariantCulture);
                    logonNotificationElement.AppendChild(displayForAllTenantsNode);
                }

                // The whole edited document, not only the changed section, is passed back for
                // storage.
                this.UpdateDatacenterServerSettings(xmlDocument.OuterXml);
            }
            catch (DbException exception)
            {
                // Only database errors are wrapped; XML and argument errors reach the caller as
                // they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }
        #endregion
        #region Auto Upgrade Configuration

        /// <summary>
        /// Stores the auto-upgrade user name, password, setup path and the two flags in the shared
        /// settings XML, using the same update-or-add pattern as the logon notification section.
        /// </summary>
        public void SaveAutoUpgradeConfiguration(AutoUpgradeConfiguration autoUpgradeConfiguration)
        {
            try
            {
                // Reads the current settings so that the sections other than
                // AutoUpgradeConfiguration survive the full rewrite done by the UPDATE below.
                string defaultUserNotificationSettings = this.GetDatacenterServerSettings();
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(defaultUserNotificationSettings);
                System.Xml.XmlElement root = xmlDocument.DocumentElement;
                // When the section exists, only its present child elements are changed; a missing
                // child stays missing.
                if (root.GetElementsByTagName("AutoUpgradeConfiguration").Count > 0)
                {
                    // The paths look only beneath AutoUpgradeConfiguration, where
                    // GetAutoUpgradeConfiguration reads these values.
                    System.Xml.XmlNode noteTitle = root.SelectSingleNode("//AutoUpgradeConfiguration//UserName");
                    if (noteTitle != null)
                    {
                        noteTitle.InnerText = Convert.ToString(autoUpgradeConfiguration.UserName, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode noteParagraph1 = root.SelectSingleNode("//AutoUpgradeConfiguration//Password");
                    if (noteParagraph1 != null)
                    {
                        noteParagraph1.InnerText = Convert.ToString(autoUpgradeConfiguration.Password, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode noteParagraph2 = root.SelectSingleNode("//AutoUpgradeConfiguration//SetupPath");
                    if (noteParagraph2 != null)
                    {
                        noteParagraph2.InnerText = Convert.ToString(autoUpgradeConfiguration.SetupPath, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode noteParagraph3 = root.SelectSingleNode("//AutoUpgradeConfiguration//IsSecuredConnection");
                    if (noteParagraph3 != null)
                    {
                        // The flags are written in the invariant culture as "True" or "False",
                        // matching the way the other bool settings in this document are written.
                        noteParagraph3.InnerText = Convert.ToString(autoUpgradeConfiguration.IsSecuredConnection, CultureInfo.InvariantCulture);
                    }

                    System.Xml.XmlNode noteParagraph4 = root.SelectSingleNode("//AutoUpgradeConfiguration//IsSilentUpgrade");
                    if (noteParagraph4 != null)
                    {
                        noteParagraph4.InnerText = Convert.ToString(autoUpgradeConfiguration.IsSilentUpgrade, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    #region Add auto upgrade configuration node

                    // No section was found, so a complete one is built with all five children in a
                    // fixed order.
                    System.Xml.XmlElement noteElement = xmlDocument.CreateElement("AutoUpgradeConfiguration");
                    root.AppendChild(noteElement);

                    System.Xml.XmlElement noteTitle = xmlDocument.CreateElement("UserName");
                    noteTitle.InnerText = Convert.ToString(autoUpgradeConfiguration.UserName, CultureInfo.InvariantCulture);
                    noteElement.AppendChild(noteTitle);

                    System.Xml.XmlElement noteParagraph1 = xmlDocument.CreateElement("Password");
                    noteParagraph1.InnerText = Convert.ToString(autoUpgradeConfiguration.Password, CultureInfo.InvariantCulture);
                    noteElement.AppendChild(noteParagraph1);

                    System.Xml.XmlElement noteParagraph2 = xmlDocument.CreateElement("SetupPath");
                    noteParagraph2.InnerText = Convert.ToString(autoUpgradeConfiguration.SetupPath, CultureInfo.InvariantCulture);
                    noteElement.AppendChild(noteParagraph2);

                    System.Xml.XmlElement noteParagraph3 = xmlDocument.CreateElement("IsSecuredConnection");
                    noteParagraph3.InnerText = Convert.ToString(autoUpgradeConfiguration.IsSecuredConnection, CultureInfo.InvariantCulture);
                    noteElement.AppendChild(noteParagraph3);

                    System.Xml.XmlElement noteParagraph4 = xmlDocument.CreateElement("IsSilentUpgrade");
                    noteParagraph4.InnerText = Convert.ToString(autoUpgradeConfiguration.IsSilentUpgrade, CultureInfo.InvariantCulture);
                    noteElement.AppendChild(noteParagraph4);
                    #endregion
                }

                // The statement has no WHERE clause, so it sets SETTINGS_XML on every row of
                // SERVER_DATA, while GetDatacenterServerSettings reads only the first row
                // returned.
                string commandText = "UPDATE SERVER_DATA SET SETTINGS_XML = @settingsXml";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                // The serialized XML goes in as a parameter rather than inline text, so quotes
                // inside setting values cannot change the SQL.
                databaseAccessor.AddInParameter(command, "@settingsXml", System.Data.DbType.String, xmlDocument.OuterXml);

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }
        #endregion
        /// <summary>
        /// Reports whether a TENANT row with the given code exists; both the identity and its Code
        /// must be present or validation throws before any query runs.
        /// </summary>
        public bool DoesTenantExists(TenantIdentity tenantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Code", tenantIdentity.Code);

            bool doesTenantExists = false;
            // Only the presence of a row matters, so the selected column is never read.
            string commandText = "SELECT CODE FROM TENANT WHERE CODE = @TenantCode";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(command, "@TenantCode", System.Data.DbType.String, tenantIdentity.Code);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // A single Read is enough: the first matching row sets the result to true, and
                    // with no match the initial false is returned.
                    if (reader.Read())
                    {
                        doesTenantExists = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            return doesTenantExists;
        }
        /// <summary>
        /// Removes every TENANT_ACTION row for one tenant and environment; the string Id is
        /// converted to bytes because TENANT_ID is matched as binary.
        /// </summary>
        public void DeleteTenantEnvironmentSpecificTenantAction(TenantIdentity tenantIdentity, string environmentName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity.Id);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                string commandText = "DELETE FROM TENANT_ACTION WHERE TENANT_ID = @TENANT_ID AND ENVIRONMENT_NAME = @environmentName";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                // Both conditions must match, so actions for the same tenant in other environments
                // are kept.
                databaseAccessor.AddInParameter(command, "@TENANT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantIdentity.Id));
                databaseAccessor.AddInParameter(command, "@environmentName", System.Data.DbType.String, environmentName);

                // Deleting zero rows is not an error, so a tenant with no actions in that
                // environment completes silently.
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }

        /// <summary>
        /// Return all the machine names which has activity enabled.
        /// </summary>
        public StringCollection GetMachineNamesForActivities()
        {
            StringCollection machineNames = new StringCollection();
            // DISTINCT returns each machine name once however many history rows it has, and NOLOCK
            // lets the read go ahead without waiting on locks held by concurrent writers, at the
            // cost of possibly seeing uncommitted rows.
            string commandText = "SELECT DISTINCT(MACHINE_NAME) FROM TENANT_ACTIVITY_HISTORY WITH (NOLOCK)";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Convert.ToString turns a DBNull machine name into an empty string rather
                        // than throwing.
                        machineNames.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            // An empty collection comes back when the history table has no rows.
            return machineNames;
        }

        #region System Tasks
        /// <summary>
        /// Returns the tanent system tasks overview
        /// </summary>
        /// <param name="filter">filter with deployment_name, tenant_code, machine_name, environment</param>
        /// <returns>List of TenantSystemTaskOverview</returns>
        public TenantSystemTaskOverviewCollection GetTenantSystemTaskOverview(TenantSystemTaskOverviewFilter filter)
        {
            try
            {
                // Only DeploymentName is required; TenantCode, EnvironmentName and MachineName are
                // optional filters added further down.
                ArgumentValidator.ValidateForNotNull("filter", filter);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("DeploymentName", filter.DeploymentName);

                TenantSystemTaskOverviewCollection taskOverviewList = new TenantSystemTaskOverviewCollection();
                // Selects tasks that were neither taken nor failed and whose due time is more than
                // 5 minutes before now; for example, a task due at 10:00 appears at 10:06
                // (DATEDIFF gives 6) but not at 10:05 (DATEDIFF gives 5, which is not greater than
                // 5).
                string commandText = string.Format(CultureInfo.InvariantCulture, "SELECT TASK_TYPE, DUE_DATE_TIME, TENANT_CODE, DEPLOYMENT_NAME, ENVIRONMENT_NAME, MACHINE_NAME FROM WORKER_TASK_HISTORY WHERE TAKEN_DATE_TIME is NULL and FAILED_DATE_TIME is NULL" +
                    " AND DATEDIFF(MINUTE, DUE_DATE_TIME, @DateTime) > {0}", 5);

                // Only the task types returned by GetSystemTasks are considered, so ordinary tasks
                // in the same table are excluded.
                CoreWorkerTaskTypeCollection systemTasks = new CoreWorkerTaskTypeCollection().GetSystemTasks();

                StringBuilder builder = new StringBuilder();

                // Builds a comma-separated list of the numeric task types; for example, types 3, 7
                // and 12 give "3,7,12". The comma is skipped after the last item so no trailing
                // comma reaches the SQL.
                for (int i = 0; i < systemTasks.Count; i++)
                {
                    builder.Append(((short)(int)systemTasks[i].TaskType).ToString(CultureInfo.InvariantCulture));
                    if (i < systemTasks.Count - 1)
                    {
                        builder.Append(",");
                    }
                }

                // The type list is written straight into the SQL because it comes from enum
                // values, not user input. It must hold at least one type, because an empty IN ()
                // list is a SQL syntax error.
                commandText += string.Format(CultureInfo.InvariantCulture, " AND TASK_TYPE IN ({0}) AND DEPLOYMENT_NAME = @Deployment_Name", builder);

                // Each optional clause is appended only for a non-empty value. The parameter
                // blocks below repeat the same three tests, and the two must stay in step or the
                // command will hold a parameter it does not declare, or use one that was never
                // supplied.
                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    commandText += " AND TENANT_CODE = @TenantCode";
                }

                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    commandText += " AND ENVIRONMENT_NAME = @Environment_name";
                }

                if (!string.IsNullOrEmpty(filter.MachineName))
                {
                    commandText += " AND MACHINE_NAME = @Machine_name";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(command, "@Deployment_Name", System.Data.DbType.String, filter.DeploymentName);
                // The cutoff is the application server's local time, DateTime.Now, and not the
                // database clock, so DUE_DATE_TIME is assumed to be stored in the same local time.
                databaseAccessor.AddInParameter(command, "@DateTime", System.Data.DbType.DateTime, DateTime.Now);

                if (!string.IsNullOrEmpty(filter.TenantCode))
                {
                    databaseAccessor.AddInParameter(command, "@TenantCode", System.Data.DbType.String, filter.TenantCode);
                }

                if (!string.IsNullOrEmpty(filter.EnvironmentName))
                {
                    databaseAccessor.AddInParameter(command, "@Environment_name", System.Data.DbType.String, filter.EnvironmentName);
                }

                if (!string.IsNullOrEmpty(filter.MachineName))
                {
                    databaseAccessor.AddInParameter(command, "@Machine_name", System.Data.DbType.String, filter.MachineName);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        TenantSystemTaskOverview overview = new TenantSystemTaskOverview();
                        // The stored number is cast back to WorkerTaskType and turned into a
                        // display name through the enum's description, so the overview holds a
                        // readable name instead of the code.
                        WorkerTaskType taskType = (WorkerTaskType)Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        overview.TaskName = EnumDescriptor.GetDescription(taskType);
                        // The column order read here (type, due date, tenant, deployment,
                        // environment, machine) must match the SELECT list above.
                        overview.DueDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        overview.TenantCode = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        overview.DeploymentName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        overview.EnvironmentName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        overview.MachineName = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        taskOverviewList.Add(overview);
                    }
                }

                // Returns an empty collection when no system task is overdue for the filter.
                return taskOverviewList;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }
        #endregion

        #region System Tasks - Common
        /// <summary>
        /// Return all the machine names which have system tasks.
        /// </summary>
        public StringCollection GetMachineNamesForSystemTasks()
        {
            StringCollection machineNames = new StringCollection();
            // Same pattern as the activity machine list, but over worker task history, so each
            // machine that ever ran a task is listed once.
            string commandText = "SELECT DISTINCT(MACHINE_NAME) FROM WORKER_TASK_HISTORY WITH (NOLOCK)";
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        machineNames.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            return machineNames;
        }
        #endregion

        #region Trace Logging
        /// <summary>
        /// Gets the trace logging output
        /// </summary>
        /// <returns>Returns the trace logging output</returns>
        public TraceLoggingOutput GetTraceLoggingOutput()
        {
            // The default output object is returned unchanged when the settings XML has no
            // TraceLoggingOutput section.
            TraceLoggingOutput output = new TraceLoggingOutput();

            try
            {
                string serverSettings = GetDatacenterServerSettings();
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(serverSettings);

                // The presence test looks at every depth, but the select below finds only a direct
                // child of the root, which is where UpdateTraceLoggingOutput adds the section.
                if (xmlDocument.DocumentElement.GetElementsByTagName("TraceLoggingOutput").Count > 0)
                {
                    // The section's text is itself serialized XML written by
                    // UpdateTraceLoggingOutput, so reading InnerText undoes that escaping and
                    // yields the XML to deserialize.
                    output = (TraceLoggingOutput)XmlConverter.ConvertFromXml(xmlDocument.DocumentElement.SelectSingleNode("TraceLoggingOutput").InnerText, typeof(TraceLoggingOutput));
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            return output;
        }

        /// <summary>
        /// Updates the trace logging output
        /// </summary>
        /// <param name="loggingOutput">logging output object</param>
        public void UpdateTraceLoggingOutput(TraceLoggingOutput loggingOutput)
        {
            // Stores the trace logging output object as serialized XML text inside the
            // TraceLoggingOutput element of the shared settings, replacing any earlier value.
            try
            {
                string serverSettings = this.GetDatacenterServerSettings();
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(serverSettings);
                System.Xml.XmlElement root = xmlDocument.DocumentElement;

                // Serialized before the branch so both the replace and the add paths store the
                // same text.
                string loggingOutputXml = XmlConverter.ConvertToXml(loggingOutput);

                if (root.GetElementsByTagName("TraceLoggingOutput").Count > 0)
                {
                    System.Xml.XmlNode loggingOutputNode = xmlDocument.DocumentElement.SelectSingleNode("TraceLoggingOutput");
                    // Assigning InnerText escapes the serialized XML into plain text, so it is
                    // kept as one text value and not as child elements. GetTraceLoggingOutput
                    // depends on this when it reads InnerText back.
                    loggingOutputNode.InnerText = Convert.ToString(loggingOutputXml, CultureInfo.InvariantCulture);
                }
                else
                {
                    System.Xml.XmlElement loggingOutputNode = xmlDocument.CreateElement("TraceLoggingOutput");
                    loggingOutputNode.InnerText = Convert.ToString(loggingOutputXml, CultureInfo.InvariantCulture);
                    root.AppendChild(loggingOutputNode);
                }

                // The full document is written back, so the other sections read at the start are
                // stored again as they were read.
                this.UpdateDatacenterServerSettings(xmlDocument.OuterXml);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }

        /// <summary>
        /// Gets tenant logging settings for all tenants
        /// </summary>
        /// <returns>collection of tenant tracelogging</returns>
        public TenantTraceLoggingCollection GetTenantTraceLoggingSettings()
        {
            // Returns one entry per TENANT_LOGGING row, each with the tenant's Id and Code, the
            // environment name, and the list of logging sources.
            TenantTraceLoggingCollection loggingSettings = new TenantTraceLoggingCollection();
            try
            {
                // The inner join drops logging rows whose TENANT_ID has no matching tenant, so
                // only rows for existing tenants are returned.
                string commandText = @"SELECT TENANT_ID, T.CODE, ENVIRONMENT_NAME, SETTINGS_XML  FROM TENANT_LOGGING TL
               INNER JOIN TENANT T ON TL.TENANT_ID = T.ID";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        TenantTraceLogging settings = new TenantTraceLogging();
                        settings.TenantIdentity = new TenantIdentity();
                        // TENANT_ID is read as a byte array and turned into the string form used
                        // across the model; a non-binary value would make this cast throw an
                        // InvalidCastException, which is not wrapped.
                        settings.TenantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        settings.TenantIdentity.Code = reader.GetColumnValue(1).ToString();
                        settings.EnvironmentIdentity = new EnvironmentIdentity();
                        settings.EnvironmentIdentity.Name = reader.GetColumnValue(2).ToString();
                        string sources = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // SETTINGS_XML holds the serialized source list written by Add or Update
                        // below, so it is deserialized straight back into a StringCollection.
                        settings.Sources = (StringCollection)XmlConverter.ConvertFromXml(sources, typeof(StringCollection));

                        loggingSettings.Add(settings);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            return loggingSettings;
        }

        /// <summary>
        /// Adds tenant logging settings
        /// </summary>
        /// <param name="loggingSettings">tenant tracelogging object to add</param>
        public void AddTenantTraceLoggingSettings(TenantTraceLogging loggingSettings)
        {
            // The argument is checked before the try, so a validation failure is never handled as
            // a database error.
            ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);
            try
            {
                string commandText = @"INSERT INTO TENANT_LOGGING 
                                           (TENANT_ID,
                                            ENVIRONMENT_NAME,
                                            SETTINGS_XML)
                                           VALUES
                                           (@TenantId, @Environment_name, @SettingsXml)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                // TenantIdentity and EnvironmentIdentity must both be set; only the outer object
                // is validated above.
                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(loggingSettings.TenantIdentity.Id));
                databaseAccessor.AddInParameter(command, "@Environment_name", DbType.String, loggingSettings.EnvironmentIdentity.Name);
                // The sources are stored as serialized XML, the form that
                // GetTenantTraceLoggingSettings deserializes.
                databaseAccessor.AddInParameter(command, "@SettingsXml", System.Data.DbType.String, XmlConverter.ConvertToXml(loggingSettings.Sources));

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                // A duplicate key on insert means settings already exist for this tenant and
                // environment, so it becomes a user error naming both, instead of a general
                // repository error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.TenantLoggingAlreadyExistsForTenant, null, loggingSettings.TenantIdentity.Id, loggingSettings.EnvironmentIdentity.Name);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }

        /// <summary>
        /// Updates tenant logging settings
        /// </summary>
        /// <param name="loggingSettings">tenant tracelogging object to update</param>
        public void UpdateTenantTraceLoggingSettings(TenantTraceLogging loggingSettings)
        {
            // Replaces the sources for one tenant and environment; if no row matches, nothing is
            // changed and no error is raised, so this does not insert a missing row.
            try
            {
                ArgumentValidator.ValidateForNotNull("loggingSettings", loggingSettings);
                string commandText = @"UPDATE TENANT_LOGGING SET SETTINGS_XML = @SettingsXml
                                           WHERE TENANT_ID = @TenantId AND ENVIRONMENT_NAME = @Environment_name";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(loggingSettings.TenantIdentity.Id));
                databaseAccessor.AddInParameter(command, "@Environment_name", DbType.String, loggingSettings.EnvironmentIdentity.Name);
                databaseAccessor.AddInParameter(command, "@SettingsXml", System.Data.DbType.String, XmlConverter.ConvertToXml(loggingSettings.Sources));

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }

        /// <summary>
        /// Deletes tenant logging settings
        /// </summary>
        /// <param name="tenantEnvironmentIdentityCollection">collection of tenant tracelogging settings to delete</param>
        public void DeleteTenantTraceLoggingSettings(TenantEnvironmentIdentityCollection tenantEnvironmentIdentityCollection)
        {
            // Deletes the logging row for each tenant and environment pair in the collection; an
            // empty collection runs no command.
            try
            {
                ArgumentValidator.ValidateForNotNull("tenantEnvironmentIdentityCollection", tenantEnvironmentIdentityCollection);
                // Each pair runs as its own command with no enclosing transaction, so a failure
                // part way leaves the earlier deletes in place.
                foreach (TenantEnvironmentIdentity tenantEnvironmentIdentity in tenantEnvironmentIdentityCollection)
                {
                    string commandText = "DELETE FROM TENANT_LOGGING WHERE TENANT_ID = @TenantId AND ENVIRONMENT_NAME = @Environment_name";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                    DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                    databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary, BinaryConverter.ConvertStringToByte(tenantEnvironmentIdentity.TenantIdentity.Id));
                    databaseAccessor.AddInParameter(command, "@Environment_name", DbType.String, tenantEnvironmentIdentity.EnvironmentIdentity.Name);

                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }

        /// <summary>
        /// Gets tenant logging settings for specified tenants
        /// </summary>
        /// <param name="tenantIdentity">tenant id</param>
        /// <returns>Tenant Trace Logging Settings</returns>
        public TenantEnvironmentIdentityCollection GetTenantTraceLoggingSettingsForTenant(TenantIdentity tenantIdentity)
        {
            // Lists the environments that have logging settings for one tenant, as tenant and
            // environment identity pairs; no match gives an empty collection.
            TenantEnvironmentIdentityCollection tenantLoggingSettings = new TenantEnvironmentIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("tenantIdentity", tenantIdentity);
                // SETTINGS_XML is not selected, so the returned entries carry identities only,
                // with no source lists.
                string commandText = "SELECT TENANT_ID, ENVIRONMENT_NAME  FROM TENANT_LOGGING WHERE TENANT_ID = @TenantId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);
                // A null Id is passed as a null parameter rather than converted; with SQL Server's
                // default ANSI_NULLS setting, TENANT_ID = NULL matches no rows, so the result is
                // empty.
                databaseAccessor.AddInParameter(command, "@TenantId", DbType.Binary, tenantIdentity.Id == null ? null : BinaryConverter.ConvertStringToByte(tenantIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        TenantEnvironmentIdentity tenant = new TenantEnvironmentIdentity();
                        tenant.TenantIdentity = new TenantIdentity();
                        tenant.TenantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        tenant.EnvironmentIdentity = new EnvironmentIdentity();
                        tenant.EnvironmentIdentity.Name = reader.GetColumnValue(1).ToString();
                        tenantLoggingSettings.Add(tenant);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }

            return tenantLoggingSettings;
        }
        #endregion

        /// <summary>
        /// Reads the shared settings XML that every section reader and writer in this class works
        /// on, returning it as a string.
        /// </summary>
        private string GetDatacenterServerSettings()
        {
            // Stays empty when SERVER_DATA has no rows or the first row's SETTINGS_XML is NULL,
            // and callers then pass that empty string to LoadXml.
            string serverSettings = string.Empty;

            try
            {
                // With no WHERE or ORDER BY, the row read is whichever SQL Server returns first,
                // and only that one is used.
                string commandText = "SELECT SETTINGS_XML FROM SERVER_DATA";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.TenantDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // A NULL is checked explicitly so the empty default is kept instead of
                        // converting DBNull.
                        if (!reader.IsDBNull(0))
                        {
                            serverSettings = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                return serverSettings;
            }
            catch (DbException exception)
            {
                // Wraps database errors the same way as the public methods, so callers that also
                // catch DbException never see this wrapped exception as a raw DbException again.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralRepositoryError, exception);
            }
        }
    }
}
