/*
 * Reads and writes server data through DatabaseAccessor, with each method building its own
 * parameterised SQL command and most of them turning database errors into a system exception with
 * ErrorCode.RequestFailed. The methods reset a worker task for its next run and record its
 * history, merge reporting settings into the capture settings XML, and store localised SLA status
 * names. They also force password changes when the password format changes, build rule logging
 * commands, and check for an existing recent item. The rest re-serialise document conversion
 * settings and copy reader rows into lookup, regular expression and note type objects. Methods
 * that take a DatabaseAccessor run on the caller's accessor, while the others open their own from
 * MainDBConnectionString.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.RecentItems;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Integration.Model;

    public partial class ServerCommonRepository : DalsaTix.Core.Model.Interfaces.Repository.BaseRepository, DalsaTix.Core.Model.Interfaces.Repository.IServerRepository
    {
        #region Worker Task

        /// <summary>
        /// Updates the status of a worktask to active when the worker is done with its execution 
        /// and it is time to run it again.
        /// </summary>
        /// <param name="workerTaskId">ID of the worker task</param>
        /// <param name="workerTask">Worker task</param>
        /// <returns>The updated work task.</returns>
        /// <exception cref="ArgumentValidationException">If the specified argument fails validation.</exception>
        /// <exception cref="SystemException">If the operation fails.</exception>
        private WorkerTask UpdateWorkerTaskToActive(string workerTaskId, WorkerTask workerTask)
        {
            // Only DbException is translated below, so an ArgumentValidationException from the
            // validation step reaches the caller unchanged.
            try
            {
                // Validate required arguments.
                ArgumentValidator.ValidateForNotNull("workerTask", workerTask);

                // The row to update is chosen by the workerTaskId parameter, not by this value.
                // The newly generated id is written only to the in-memory object and is never sent
                // to the statement.
                workerTask.Identity.Id = BinaryConverter.GenerateGuid();

                // The UPDATE readies the task for its next run. Due date, status, taken timeout
                // period and data come from workerTask, and MACHINE_NAME is set to this machine.
                // Both taken timestamps are cleared so the task is no longer marked as taken.
                // OUTPUT DELETED returns the row's values as they were before the update.
                var sqlString = "UPDATE WORKER_TASK SET DUE_DATE_TIME = @DueDateTime, STATUS=@Status, TAKEN_TIMEOUT_PERIOD_IN_SECS=@TakenTimeoutPeriodInSeconds, DATA_XML=@DataXml,\r\n" +
                                "                               MACHINE_NAME = @Machinename, TAKEN_DATE_TIME = NULL, TAKEN_TIMEOUT_DATE_TIME = NULL\r\n" +
                                "                               OUTPUT DELETED.ID, DELETED.TASK_TYPE, DELETED.DATA_XML, \r\n" +
                                "                               DELETED.CREATED_DATE_TIME, DELETED.DUE_DATE_TIME, DELETED.SYSTEM_LEVEL, DELETED.INTERVAL_PERIOD_IN_SECS,\r\n" +
                                "                               DELETED.OP_START_TIME_HOURS, DELETED.OP_START_TIME_MINS, DELETED.OP_END_TIME_HOURS, DELETED.OP_END_TIME_MINS,\r\n" +
                                "                               DELETED.RETRY_COUNT, DELETED.TAKEN_TIMEOUT_PERIOD_IN_SECS, DELETED.TAKEN_DATE_TIME, DELETED.STATUS";

                // The WHERE clause is appended after the OUTPUT list because SQL Server expects
                // OUTPUT to come before WHERE in an UPDATE statement.
                sqlString += @" WHERE ID = @WorkerTaskId";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(updateCommand, "@DueDateTime", DbType.DateTime, workerTask.DueDateTime);
                databaseAccessor.AddInParameter(updateCommand, "@Status", DbType.Int16, workerTask.Status);
                databaseAccessor.AddInParameter(updateCommand, "@TakenTimeoutPeriodInSeconds", DbType.Int32, workerTask.TakenTimeoutPeriodInSeconds);
                // A null or empty DataXML is stored as NULL, so both cases look the same in the
                // database.
                databaseAccessor.AddInParameter(updateCommand, "@DataXml", DbType.Xml, !string.IsNullOrEmpty(workerTask.DataXML) ? (object)workerTask.DataXML : System.DBNull.Value);
                // The string id is converted to bytes to match the binary ID column. The parameter
                // name must match @WorkerTaskId in the WHERE clause.
                databaseAccessor.AddInParameter(updateCommand, "@WorkerTaskId", DbType.Binary, BinaryConverter.ConvertStringToByte(workerTaskId));
                databaseAccessor.AddInParameter(updateCommand, "@Machinename", DbType.String, GlobalSettings.MachineName);

                // The data set holds the OUTPUT rows, which are the pre-update values of every row
                // that matched. If no row has this ID, it holds no rows.
                DataSet resultDataSet = databaseAccessor.ExecuteDataSet(updateCommand);
                WorkerTaskCollection workerTaskHistories = AddTenantWorkerTaskHistoryWhenWorkerTaskStatusChanged(resultDataSet);

                // A null or empty collection from the history helper makes the method return null.
                if (workerTaskHistories != null && ((List<WorkerTask>)workerTaskHistories).Count > 0)
                {
                    // The loop exits on its first pass, so only the first task in the collection
                    // is returned.
                    foreach (WorkerTask task in (List<WorkerTask>)workerTaskHistories)
                    {
                        return task;
                    }
                }

                return null;
            }
            catch (DbException dbException)
            {
                // Database errors are rethrown as a system exception with ErrorCode.RequestFailed
                // and the original exception attached.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RequestFailed, dbException);
            }
        }

        #endregion

        /// <summary>
        /// Merges serverSettings.ReportingSettings into the ReportingSettings element of the
        /// CaptureSettings XML string and writes the document back to CaptureSettings. Nothing
        /// happens when CaptureSettings is null or empty. Times are written as two-digit hours,
        /// minutes and seconds joined by colons, and intervals as their Days value. For example, a
        /// RunDailyFrom of 7:05:00 becomes "07:05:00" and a PurgeInterval with Days of 30 becomes
        /// "30".
        /// </summary>
        private void PopulateCaptureSettingsFromReportingSettings(ServerSettings serverSettings)
        {
            if (!string.IsNullOrEmpty(serverSettings.CaptureSettings))
            {
                XmlDocument captureSettingsDocument = XmlHelper.GetXmlDocument(serverSettings.CaptureSettings, null);
                // Both paths start with //, so they match these elements at any depth. The
                // escalation lookup gives null when that element is absent, and the code checks
                // for this before using it.
                XmlNode reportingSettingsNode = captureSettingsDocument.SelectSingleNode(@"//CEBPM_Settings/Common_Settings/ReportingSettings");
                XmlNode reportingEscalationNode = captureSettingsDocument.SelectSingleNode(@"//CEBPM_Settings/Common_Settings/ReportingSettings/ReportingEscalationSettings");

                // An element that already has content is updated in place, adding only the
                // children it lacks. An empty element goes to the else branch, which appends a
                // full set of children.
                if (!string.IsNullOrEmpty(reportingSettingsNode.InnerXml))
                {
                    if (serverSettings.ReportingSettings.RunDailyFrom != null)
                    {
                        // The "00" format pads each part to two digits under the invariant
                        // culture, so 9 hours, 5 minutes and 0 seconds gives "09:05:00" whatever
                        // the server's locale.
                        reportingSettingsNode.SelectSingleNode(@"RunDailyFrom").InnerXml =
                        serverSettings.ReportingSettings.RunDailyFrom.Hour.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyFrom.Minute.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyFrom.Second.ToString("00", CultureInfo.InvariantCulture);
                    }

                    if (serverSettings.ReportingSettings.RunDailyTo != null)
                    {
                        reportingSettingsNode.SelectSingleNode(@"RunDailyTo").InnerXml =
                        serverSettings.ReportingSettings.RunDailyTo.Hour.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyTo.Minute.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyTo.Second.ToString("00", CultureInfo.InvariantCulture);
                    }

                    if (serverSettings.ReportingSettings.PurgeInterval != null)
                    {
                        // Only the Days value is written, so any part of the interval smaller than
                        // a day is dropped.
                        reportingSettingsNode.SelectSingleNode(@"PurgeInterval").InnerXml =
                        serverSettings.ReportingSettings.PurgeInterval.Days.ToString(CultureInfo.InvariantCulture);
                    }

                    if (serverSettings.ReportingSettings.DocumentRetentionTime != null)
                    {
                        // The stored XML may not contain the retention elements, so each one is
                        // overwritten if found or created and appended to ReportingSettings if
                        // not.
                        XmlNode documentRetentionTimeNode = reportingSettingsNode.SelectSingleNode(@"DocumentRetentionTime");
                        if (documentRetentionTimeNode != null)
                        {
                            documentRetentionTimeNode.InnerXml =
                                serverSettings.ReportingSettings.DocumentRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            XmlElement documentRetentionTime = captureSettingsDocument.CreateElement("DocumentRetentionTime");
                            documentRetentionTime.InnerText = serverSettings.ReportingSettings.DocumentRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                            reportingSettingsNode.AppendChild(documentRetentionTime);
                        }
                    }

                    if (serverSettings.ReportingSettings.MessageRetentionTime != null)
                    {
                        XmlNode messageRetentionTimeNode = reportingSettingsNode.SelectSingleNode(@"MessageRetentionTime");
                        if (messageRetentionTimeNode != null)
                        {
                            messageRetentionTimeNode.InnerXml =
                                serverSettings.ReportingSettings.MessageRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            XmlElement messageRetentionTime = captureSettingsDocument.CreateElement("MessageRetentionTime");
                            messageRetentionTime.InnerText = serverSettings.ReportingSettings.MessageRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                            reportingSettingsNode.AppendChild(messageRetentionTime);
                        }
                    }

                    // When the escalation element exists and has text, its three children are
                    // overwritten where present. When it is missing or empty, the else branch
                    // builds a new escalation element and appends it to ReportingSettings.
                    if (reportingEscalationNode != null && !string.IsNullOrEmpty(reportingEscalationNode.InnerText))
                    {
                        if (serverSettings.ReportingSettings.ReportingEscalationSettings != null)
                        {
                            XmlNode maxSingleIncrease = reportingEscalationNode.SelectSingleNode(@"MaxSingleIncrease");
                            // Each escalation child is updated only if it already exists; missing
                            // children are not added in this branch.
                            if (maxSingleIncrease != null)
                            {
                                maxSingleIncrease.InnerXml =
                                    serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease.ToString(CultureInfo.InvariantCulture);
                            }

                            XmlNode consecutiveIncreases = reportingEscalationNode.SelectSingleNode(@"ConsecutiveIncreases");
                            if (consecutiveIncreases != null)
                            {
                                consecutiveIncreases.InnerXml =
                                    serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases.ToString(CultureInfo.InvariantCulture);
                            }

                            XmlNode escalationProcess = reportingEscalationNode.SelectSingleNode(@"EscalationProcess");
                            if (escalationProcess != null)
                            {
                                // The escalation process is stored by its Id, not by name.
                                escalationProcess.InnerXml =
                                    serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        else if (serverSettings.ReportingSettings.ReportingEscalationSettings != null)
                        {
                            XmlElement reportingEscalationSettings = captureSettingsDocument.CreateElement("ReportingEscalationSettings");

                            XmlElement maxSingleIncrease = captureSettingsDocument.CreateElement("MaxSingleIncrease");
                            maxSingleIncrease.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease.ToString(CultureInfo.InvariantCulture);
                            reportingEscalationSettings.AppendChild(maxSingleIncrease);

                            XmlElement consecutiveIncreases = captureSettingsDocument.CreateElement("ConsecutiveIncreases");
                            consecutiveIncreases.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases.ToString(CultureInfo.InvariantCulture);
                            reportingEscalationSettings.AppendChild(consecutiveIncreases);

                            XmlElement escalationProcess = captureSettingsDocument.CreateElement("EscalationProcess");
                            escalationProcess.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id.ToString(CultureInfo.InvariantCulture);
                            reportingEscalationSettings.AppendChild(escalationProcess);

                            reportingSettingsNode.AppendChild(reportingEscalationSettings);
                        }
                    }
                    else
                    {
                        // The new escalation block is written in a fixed order: MaxSingleIncrease,
                        // then ConsecutiveIncreases, then EscalationProcess by Id.
                        XmlElement reportingEscalationSettings = captureSettingsDocument.CreateElement("ReportingEscalationSettings");

                        XmlElement maxSingleIncrease = captureSettingsDocument.CreateElement("MaxSingleIncrease");
                        maxSingleIncrease.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease.ToString(CultureInfo.InvariantCulture);
                        reportingEscalationSettings.AppendChild(maxSingleIncrease);

                        XmlElement consecutiveIncreases = captureSettingsDocument.CreateElement("ConsecutiveIncreases");
                        consecutiveIncreases.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases.ToString(CultureInfo.InvariantCulture);
                        reportingEscalationSettings.AppendChild(consecutiveIncreases);

                        XmlElement escalationProcess = captureSettingsDocument.CreateElement("EscalationProcess");
                        escalationProcess.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id.ToString(CultureInfo.InvariantCulture);
                        reportingEscalationSettings.AppendChild(escalationProcess);

                        reportingSettingsNode.AppendChild(reportingEscalationSettings);
                    }

                    // Disabled is updated in place when present and appended otherwise, whichever
                    // escalation branch ran above.
                    XmlNode disabled = reportingSettingsNode.SelectSingleNode(@"Disabled");
                    if (disabled != null)
                    {
                        disabled.InnerXml = serverSettings.ReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Despite the variable name documentRetentionTime, the element created
                        // here is Disabled.
                        XmlElement documentRetentionTime = captureSettingsDocument.CreateElement("Disabled");
                        documentRetentionTime.InnerText = serverSettings.ReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
                        reportingSettingsNode.AppendChild(documentRetentionTime);
                    }

                    // Any SendDataToTargetServer child is removed, so it is absent from the saved
                    // capture settings.
                    XmlNode sendDataToTargetServer = reportingSettingsNode.SelectSingleNode("SendDataToTargetServer");
                    if (sendDataToTargetServer != null)
                    {
                        reportingSettingsNode.RemoveChild(sendDataToTargetServer);
                    }
                }
                else
                {
                    // For an empty ReportingSettings element, every child is built from the
                    // settings object. They are appended in this order: RunDailyFrom, RunDailyTo,
                    // PurgeInterval, DocumentRetentionTime, MessageRetentionTime, Disabled, then
                    // the escalation block.
                    XmlElement reportingNode = captureSettingsDocument.CreateElement("RunDailyFrom");
                    reportingNode.InnerText = serverSettings.ReportingSettings.RunDailyFrom.Hour.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyFrom.Minute.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyFrom.Second.ToString("00", CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(reportingNode);

                    XmlElement reportingNode2 = captureSettingsDocument.CreateElement("RunDailyTo");
                    reportingNode2.InnerText = serverSettings.ReportingSettings.RunDailyTo.Hour.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyTo.Minute.ToString("00", CultureInfo.InvariantCulture) + ':' +
                        serverSettings.ReportingSettings.RunDailyTo.Second.ToString("00", CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(reportingNode2);

                    XmlElement reportingNode3 = captureSettingsDocument.CreateElement("PurgeInterval");
                    reportingNode3.InnerText = serverSettings.ReportingSettings.PurgeInterval.Days.ToString(CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(reportingNode3);

                    XmlElement reportingNode4 = captureSettingsDocument.CreateElement("DocumentRetentionTime");
                    reportingNode4.InnerText = serverSettings.ReportingSettings.DocumentRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(reportingNode4);

                    XmlElement reportingNode5 = captureSettingsDocument.CreateElement("MessageRetentionTime");
                    reportingNode5.InnerText = serverSettings.ReportingSettings.MessageRetentionTime.Days.ToString(CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(reportingNode5);

                    XmlElement documentRetentionTime = captureSettingsDocument.CreateElement("Disabled");
                    documentRetentionTime.InnerText = serverSettings.ReportingSettings.Disabled.ToString(CultureInfo.InvariantCulture);
                    reportingSettingsNode.AppendChild(documentRetentionTime);

                    XmlElement reportingEscalationSettings = captureSettingsDocument.CreateElement("ReportingEscalationSettings");

                    XmlElement maxSingleIncrease = captureSettingsDocument.CreateElement("MaxSingleIncrease");
                    maxSingleIncrease.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.MaxSingleIncrease.ToString(CultureInfo.InvariantCulture);
                    reportingEscalationSettings.AppendChild(maxSingleIncrease);

                    XmlElement consecutiveIncreases = captureSettingsDocument.CreateElement("ConsecutiveIncreases");
                    consecutiveIncreases.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.ConsecutiveIncreases.ToString(CultureInfo.InvariantCulture);
                    reportingEscalationSettings.AppendChild(consecutiveIncreases);

                    XmlElement escalationProcess = captureSettingsDocument.CreateElement("EscalationProcess");
                    escalationProcess.InnerXml = serverSettings.ReportingSettings.ReportingEscalationSettings.EscalationProcess.Id.ToString(CultureInfo.InvariantCulture);
                    reportingEscalationSettings.AppendChild(escalationProcess);

                    reportingSettingsNode.AppendChild(reportingEscalationSettings);
                }

                // Until this line the edits exist only in the XmlDocument. OuterXml serialises the
                // whole modified document, including the root, back into the settings string.
                serverSettings.CaptureSettings = captureSettingsDocument.OuterXml;
            }
        }

        #region SLAStatus

        /// <summary>
        /// Stores one localised string per SLA status in the UI_LOCALISATION row identified by a
        /// fixed owner id, language "base" and version 0. A SELECT first checks whether that row
        /// exists, which decides between INSERT and UPDATE. The whole LOCALISED_STRINGS value is
        /// replaced with strings built from the given statuses.
        /// </summary>
        private void AddSlaLocalization(SLAStatusCollection slaStatus)
        {
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                string sql = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                // The same fixed owner id is used in both the existence check and the write, so
                // both statements address the same row.
                databaseAccessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte("7EEB1BCB082E4BBE87447679A4106897"));
                databaseAccessor.AddInParameter(command, "@Language", DbType.String, "base");

                bool hasEntry = false;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Only the existence of a row is checked. Its current LOCALISED_STRINGS value
                    // is never read, so existing strings are not merged but overwritten.
                    if (reader.Read())
                    {
                        hasEntry = true;
                    }
                }

                foreach (SLAStatus slaStatusValue in (List<SLAStatus>)slaStatus)
                {
                    LocalisedString localisedString = new LocalisedString();
                    // Each id is a fixed prefix, an underscore and the status level, so a status
                    // at level 2 gets the prefix followed by "_2". The value is the status name.
                    localisedString.Id = "D85F44D44CFC4B5F9C71634D89D8AE29_" + slaStatusValue.Level.ToString();
                    localisedString.Value = slaStatusValue.Name;
                    ((List<LocalisedString>)localisedStrings).Add(localisedString);
                }

                // All the collected strings are turned into a single ResX payload and stored in
                // the XML column.
                string localisedResXData = ResXDataGenerator.GenerateFormResXData(localisedStrings);

                if (!hasEntry)
                {
                    sql = @" INSERT INTO UI_LOCALISATION  
                                    (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                    VALUES (@Id, @LocalisedStrings, @Version, @Language)";
                }
                else
                {
                    // The UPDATE also filters on VERSION equal to the @Version parameter (0), so
                    // an existing row with another version is left unchanged.
                    sql = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                                WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";
                }

                command = databaseAccessor.GetSqlStringCommand(sql);
                // The parameter names here must match the placeholders in whichever statement was
                // chosen above. @Id, @Version and @Language are used by both statements.
                databaseAccessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte("7EEB1BCB082E4BBE87447679A4106897"));
                databaseAccessor.AddInParameter(command, "@LocalisedStrings", DbType.Xml, localisedResXData);
                databaseAccessor.AddInParameter(command, "@Version", DbType.Decimal, 0);
                databaseAccessor.AddInParameter(command, "@Language", DbType.String, "base");

                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (Exception exception)
            {
                // Any exception is wrapped here, not only database errors, including failures from
                // ResX generation.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RequestFailed, exception);
            }
        }

        #endregion

        #region password format

        /// <summary>
        /// Reads the SERVER_SETTINGS XML from SERVER_DATA and returns the configured password
        /// regular expression, or an empty string when none is set. Failures are not wrapped, so
        /// database and XML exceptions reach the caller as thrown.
        /// </summary>
        private string GetPasswordFormat()
        {
            // Prepare select statement
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
            string sqlString = "SELECT SERVER_SETTINGS FROM SERVER_DATA";
            DatabaseCommand selectCommand = databaseAccessor.GetSqlStringCommand(sqlString);

            // ExecuteScalar returns the first column of the first row. Convert.ToString turns a
            // null result into an empty string.
            string serverSettingsString = Convert.ToString(databaseAccessor.ExecuteScalar(selectCommand), CultureInfo.InvariantCulture);

            // Deserialize
            XmlDocument serverSettingsDocument = XmlHelper.GetXmlDocument(serverSettingsString, null);
            // The path is relative to the document node, so it matches only a root element with
            // this name. Its inner XML, not the element itself, is passed to the deserialiser.
            ServerSettingsServerEntity serverSettings = (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(serverSettingsDocument.SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml, typeof(ServerSettingsServerEntity));

            // Return
            return serverSettings.PasswordRegularExpression != null ? serverSettings.PasswordRegularExpression.Expression : string.Empty;
        }

        /// <summary>
        /// Flags every resource to change its password on next logon, but only when a new format is
        /// given and its expression differs from the old one. The comparison is ordinal, so a
        /// difference in case alone counts as a change. A null old format also counts as a change.
        /// GetPasswordFormat returns an empty string when no format is set, so moving from no
        /// format to any non-empty expression triggers the update.
        /// </summary>
        private void UpdateChangePasswordOnNextLogonForAllResources(string oldPasswordFormat, RegularExpression newPasswordFormatExpression, DatabaseAccessor databaseAccessor)
        {
            // Validate required arguments.
            ArgumentValidator.ValidateForNotNull("databaseAccessor", databaseAccessor);

            if (newPasswordFormatExpression != null)
            {
                if (oldPasswordFormat == null || !oldPasswordFormat.Equals(newPasswordFormatExpression.Expression, StringComparison.Ordinal))
                {
                    this.UpdateChangePasswordOnNextLogonForAllResourcesInternal(databaseAccessor);
                }
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so it sets the flag on every AW_RESOURCE row. It runs on
        /// the caller's accessor, so any connection or transaction the caller set up applies.
        /// </summary>
        private void UpdateChangePasswordOnNextLogonForAllResourcesInternal(DatabaseAccessor databaseAccessor)
        {
            // Prepare update statement
            string sqlString = "UPDATE AW_RESOURCE SET CHANGE_PASSWORD_ON_NEXT_LOGON = 1";
            DatabaseCommand updateCommand = databaseAccessor.GetSqlStringCommand(sqlString);

            // Execute update
            databaseAccessor.ExecuteNonQuery(updateCommand);
        }

        #endregion

        #region Rule Logging

        /// <summary>
        /// Build the SQL command object for rule logging
        /// </summary>
        /// <param name="logging">Rule logging config object</param>
        /// <param name="databaseAccessor">database accessor</param>
        /// <param name="sql">SQL string</param>
        /// <returns>Database command object</returns>
        private DatabaseCommand BuildBusinessRuleLoggingSQL(RuleLoggingConfig logging, DatabaseAccessor databaseAccessor, string sql)
        {
            // The caller's SQL must use the placeholders @RuleId, @LastModifiedDate,
            // @LoggingStatus and @LastmodifiedUser with exactly these spellings.
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
            databaseAccessor.AddInParameter(databaseCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(logging.Id));
            // The timestamp is the local time when the command is built, not when it is executed.
            databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
            databaseAccessor.AddInParameter(databaseCommand, "@LoggingStatus", DbType.Int16, logging.Status);
            databaseAccessor.AddInParameter(databaseCommand, "@LastmodifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(logging.LastModifiedResourceId));

            return databaseCommand;
        }

        #endregion

        #region recentitem

        /// <summary>
        /// Checks if current recent item is already in the list for the current resource.
        /// </summary>
        /// <param name="resourceIdentity">resource identity object</param>
        /// <param name="recentItemIdentity">recent item identity object</param>
        /// <returns>true or false</returns>
        private bool CheckIfCurrentRecentItemAlreadyExits(ResourceIdentity resourceIdentity, RecentItemIdentity recentItemIdentity)
        {
            // Returns true when at least one RECENT_ITEM row matches both the item id and the
            // resource id. Only database errors are wrapped.
            bool isExitingRecentItem = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                string sql = @"SELECT ITEM_ID 
								FROM RECENT_ITEM   
								WHERE ITEM_ID = @itemId AND RESOURCE_ID = @resouceId";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(command, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(recentItemIdentity.Id));
                databaseAccessor.AddInParameter(command, "@resouceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // One matching row is enough; the reader is not scanned further.
                    if (reader.Read())
                    {
                        isExitingRecentItem = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RequestFailed, dbException);
            }

            return isExitingRecentItem;
        }

        #endregion

        #region Doucment Conversion

        /// <summary>
        /// Round-trips the stored settings through DORVOLINConverterSettings so the string is
        /// re-serialized in that class's layout. The output is indented and has no XML declaration.
        /// The settings are left unchanged when deserialization gives null.
        /// </summary>
        private void ConvertDORVOLINConverterSettingsToSchemaXML(DocumentConversionProfile docConversionProfile)
        {
            DORVOLINConverterSettings objDORVOLINConverterSettings = (DORVOLINConverterSettings)XmlConverter.ConvertFromXml(docConversionProfile.DORVOLINConverterSettings, typeof(DORVOLINConverterSettings));

            if (objDORVOLINConverterSettings != null)
            {
                StringBuilder strXMLWriter = new StringBuilder();
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

                // To eliminate the namespaces "xmlns:xsd" and "xmlns:xsi". Need to specify a namespace with empty prefix and namespace,
                // takes higher precedence, and goes on top.
                ns.Add(string.Empty, string.Empty);
                XmlWriterSettings oXmlWriterSettings = new XmlWriterSettings();
                oXmlWriterSettings.Indent = true;
                oXmlWriterSettings.OmitXmlDeclaration = true;

                // The serializer is built from the object's runtime type, so a derived type
                // returned by ConvertFromXml is written with its own layout.
                XmlSerializer serializer = new XmlSerializer(objDORVOLINConverterSettings.GetType());

                using (XmlWriter oXmlWriter = XmlWriter.Create(strXMLWriter, oXmlWriterSettings))
                {
                    serializer.Serialize(oXmlWriter, objDORVOLINConverterSettings, ns);
                    // The string is read after serialisation has finished but before the writer is
                    // disposed.
                    docConversionProfile.DORVOLINConverterSettings = strXMLWriter.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies each reader row into currentLookup and returns the number of rows read. Each row
        /// overwrites the previous one, so after several rows the lookup holds the last row's
        /// values. With no rows it returns 0 and leaves currentLookup unchanged. The command must
        /// return these columns in order: category id bytes, name, items XML, last modified date,
        /// last modified user bytes.
        /// </summary>
        private int ExecuteLookupDataReaderForUpdate(Lookup currentLookup, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int iTotalLookup = 0;

            using (DatabaseReader objDbDataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {

                while (objDbDataReader.Read())
                {
                    currentLookup.CategoryIdentity = new CategoryIdentity();
                    // The binary columns are cast directly to byte arrays, so the column order in
                    // the caller's query must not change.
                    currentLookup.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])objDbDataReader.GetColumnValue(0));
                    currentLookup.Identity.Name = Convert.ToString(objDbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                    string lookupItemsData = Convert.ToString(objDbDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // The items XML is parsed into a temporary Lookup, which is then passed with
                    // currentLookup by reference to GetStaticDataListItems.
                    Lookup tempLookup = new Lookup();
                    tempLookup.GetLookupItemsAndLanguagesFromXml(lookupItemsData);
                    this.GetStaticDataListItems(tempLookup, ref currentLookup, null);

                    currentLookup.LastModifiedDate = Convert.ToDateTime(objDbDataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    currentLookup.LastModifiedUser = new ResourceIdentity();
                    currentLookup.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])objDbDataReader.GetColumnValue(4));
                    iTotalLookup++;
                }
            }

            return iTotalLookup;
        }

        /// <summary>
        /// Sets the name and expression from columns 0 and 1 of each row, so the last row wins.
        /// With no rows the object is left unchanged, and the method gives no sign of which case
        /// happened.
        /// </summary>
        private void ExecuteRegularExpressionDataReaderForUpdate(RegularExpression expressionToReturn, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            using (DatabaseReader objDbDataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (objDbDataReader.Read())
                {
                    expressionToReturn.Identity.Name = Convert.ToString(objDbDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    expressionToReturn.Expression = Convert.ToString(objDbDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Returns null when the reader has no rows; otherwise it builds a new note type per row
        /// and returns the one from the last row. The command must return the description first and
        /// the last modified resource id bytes second.
        /// </summary>
        private NoteType ExecuteNoteTypeDataReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            NoteType noteType = null;

            using (DatabaseReader objDbDataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (objDbDataReader.Read())
                {
                    noteType = new NoteType();
                    noteType.Description = Convert.ToString(objDbDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    noteType.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])objDbDataReader.GetColumnValue(1));
                    // LastModifiedDate is set to the current local time rather than read from the
                    // row.
                    noteType.LastModifiedDate = DateTime.Now;
                }
            }

            return noteType;
        }
    }
}
