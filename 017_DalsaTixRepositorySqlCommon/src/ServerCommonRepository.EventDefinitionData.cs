/*
 * Private helpers of the server repository that store event definitions and their process
 * mappings, alert criteria, localized text codes, machine heartbeats and audit log deletions. They
 * also compute alert period start dates and the SQL fragments used in alert function text. Each
 * database helper opens its own DatabaseAccessor on the main connection string, binds parameters
 * and runs its statements; most of them wrap a SqlException as a DatabaseSystemErrors system
 * exception. Several inserts generate a GUID id and write it back onto the passed object, and the
 * order of calls matters: AddEventProcessNode stores its new row id on the node mapping, and
 * AddEventProcessData then uses that id as MAPPED_EVENT_PROCESS_ID. The ORDER_BY value stored by
 * AddEventDefinitionData is read back by GetColumnNameForDataId to choose a DATA_VALUE_n column
 * for alert function text.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Server.TextCodes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Nodes;
    using DayOfWeek = System.DayOfWeek;

    /// <summary>
    /// This class represents the interface that will be
    /// provided for all ServerCommon Database operations
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// AddEventDefinitionData
        /// </summary>
        /// <param name="eventDefinition">eventDefinition</param>
        /// <param name="definitionData">definitionData</param>
        /// <param name="orderByCounter">orderByCounter</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private void AddEventDefinitionData(EventDefinition eventDefinition, EventDefinitionData definitionData, int orderByCounter)
        {
            // Inserts one EVENT_DEFINITION_DATA row that links a data item to its event
            // definition. The counter the caller passes becomes ORDER_BY, which
            // GetColumnNameForDataId later turns into a value column name, so a counter of 2 maps
            // this data item to DATA_VALUE_2. The argument checks run before any database work.
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("definitionData", definitionData);
            ArgumentValidator.ValidateForNotNull("orderByCounter", orderByCounter);

            string sqlString = string.Empty;
            try
            {
                sqlString = @"INSERT INTO EVENT_DEFINITION_DATA(ID, EVENT_ID,NAME,TYPE,ORDER_BY)
                                 VALUES(@Id, @EventDefnId,@Name,@Type,@OrderBy)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Create the command object and set its text
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);

                // A missing id is filled with a new GUID and written back onto definitionData, so
                // the caller can see the id of the inserted row. An id that is already set is
                // inserted as given.
                if (string.IsNullOrEmpty(definitionData.Id))
                {
                    definitionData.Id = BinaryConverter.GenerateGuid();
                }

                // Ids are held as strings and converted to bytes for the binary key columns; the
                // event definition id fills EVENT_ID.
                databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(definitionData.Id));
                databaseAccessor.AddInParameter(command, "@EventDefnId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                databaseAccessor.AddInParameter(command, "@Name", System.Data.DbType.String, definitionData.Name);
                // The data type enum is stored as its 16-bit numeric value.
                databaseAccessor.AddInParameter(command, "@Type", System.Data.DbType.Int16, (short)definitionData.ProcessDataType);
                // The int counter is bound as Int16, so it has to fit in a short.
                databaseAccessor.AddInParameter(command, "@OrderBy", System.Data.DbType.Int16, orderByCounter);

                databaseAccessor.ExecuteNonQuery(command);// execute command
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                // Only SqlException is translated into a DatabaseSystemErrors system exception;
                // other exceptions from conversion or parameter binding pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }

        /// <summary>
        /// AddEventProcessNode
        /// </summary>
        /// <param name="eventDefinition">eventDefinition</param>
        /// <param name="nodeMapping">nodeMapping</param>
        private void AddEventProcessNode(EventDefinition eventDefinition, EventProcessNodeMapping nodeMapping)
        {
            // Inserts an EVENT_PROCESS_NODE row that ties the event definition to a process node
            // and version, then stores the generated id on nodeMapping. That id must be set before
            // AddEventProcessData runs for the same mapping, because AddEventProcessData writes it
            // as MAPPED_EVENT_PROCESS_ID.
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("nodeMapping", nodeMapping);

            string sqlString = string.Empty;
            string mapNodeId = string.Empty;

            try
            {
                sqlString = @"INSERT INTO EVENT_PROCESS_NODE(ID, EVENT_ID,PROCESS_ID,NODE_ID,VERSION,STATE_IDENTIFIER_VAR_ID)
                                 VALUES(@Id, @EventDefnId,@ProcessId,@NodeId,@Version,@StateID)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Create the command object and set its text
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
                // A fresh GUID is generated on every call, so any id already on nodeMapping is
                // replaced rather than reused.
                mapNodeId = BinaryConverter.GenerateGuid();
                databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(mapNodeId));
                databaseAccessor.AddInParameter(command, "@EventDefnId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                databaseAccessor.AddInParameter(command, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(nodeMapping.ProcessId));
                // NodeId goes through Convert.ToInt16, so a value that is not a number or does not
                // fit in a short fails before the insert runs.
                databaseAccessor.AddInParameter(command, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeMapping.NodeId, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, nodeMapping.Version);
                // A null or empty state identifier variable is stored as DBNull rather than as an
                // empty string.
                if (string.IsNullOrEmpty(nodeMapping.StateEventIdVar))
                {
                    databaseAccessor.AddInParameter(command, "@StateID", System.Data.DbType.String, System.DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@StateID", System.Data.DbType.String, nodeMapping.StateEventIdVar);
                }

                databaseAccessor.ExecuteNonQuery(command);// execute command
                // The id is assigned only after the insert succeeds, so if the insert throws,
                // nodeMapping keeps its previous id.
                nodeMapping.Id = mapNodeId;
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }

        /// <summary>
        /// AddEventProcessData
        /// </summary>
        /// <param name="nodeMapping">nodeMapping</param>
        /// <param name="eventProcessDataMapping">eventProcessDataMapping</param>
        private void AddEventProcessData(EventProcessNodeMapping nodeMapping, EventProcessDataMapping eventProcessDataMapping)
        {
            // Inserts an EVENT_PROCESS_DATA row that maps one event data item onto a form field or
            // a variable under the node mapping. nodeMapping.Id must already hold the id that
            // AddEventProcessNode wrote.
            ArgumentValidator.ValidateForNotNull("nodeMapping", nodeMapping);
            ArgumentValidator.ValidateForNotNull("eventProcessDataMapping", eventProcessDataMapping);

            string sqlString = string.Empty;
            string eventProcessMapId = string.Empty;

            try
            {
                sqlString = @"INSERT INTO EVENT_PROCESS_DATA(ID, MAPPED_EVENT_PROCESS_ID,DATA_ID,FORM_FIELD_ID,VARIABLE_ID)
                                 VALUES(@Id, @MappedEventProcId,@DataId,@FormFldId,@VariableId)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Create the command object and set its text
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
                // A new GUID is generated on every call and written back onto
                // eventProcessDataMapping only after the insert succeeds.
                eventProcessMapId = BinaryConverter.GenerateGuid();

                databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessMapId));
                databaseAccessor.AddInParameter(command, "@MappedEventProcId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(nodeMapping.Id));
                databaseAccessor.AddInParameter(command, "@DataId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.EventDataId));
                // Form field id and variable id are each optional: each one that is null or empty
                // is stored as DBNull, and either, both or neither may be set.
                if (string.IsNullOrEmpty(eventProcessDataMapping.FormFieldId))
                {
                    databaseAccessor.AddInParameter(command, "@FormFldId", System.Data.DbType.Binary, System.DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@FormFldId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.FormFieldId));
                }

                if (string.IsNullOrEmpty(eventProcessDataMapping.VariableId))
                {
                    databaseAccessor.AddInParameter(command, "@VariableId", System.Data.DbType.Binary, System.DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(command, "@VariableId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessDataMapping.VariableId));
                }

                databaseAccessor.ExecuteNonQuery(command);// execute command
                eventProcessDataMapping.Id = eventProcessMapId;
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }

        /// <summary>
        /// UpdateBPNodeRuntimeSettings
        /// </summary>
        /// <param name="nodeId">nodeId</param>
        /// <param name="processId">processId</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
        private void UpdateBPNodeRuntimeSettings(short nodeId, string processId)
        {
            // Reads the runtime settings of the node in the latest version of the process. If the
            // Logging flag is missing, it ORs the flag in and writes the result back; if the flag
            // is already present, no update is run.
            ArgumentValidator.ValidateForNotNull("NodeId", nodeId);
            ArgumentValidator.ValidateForNotNull("ProcessId", processId);

            string sqlString = string.Empty;
            string loggingSettingString = string.Empty;

            try
            {
                // The subquery picks the highest BUSINESS_PROCESS version for the process, so only
                // the node row of that version is read.
                sqlString = @"SELECT RUNTIME_SETTINGS FROM BP_NODE WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(command, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                // nodeId is already a short, so this conversion leaves its value unchanged.
                databaseAccessor.AddInParameter(command, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                NodeRuntimeSettings runtimeSettings = NodeRuntimeSettings.None;

                // When no row matches, runtimeSettings stays None, so the check below adds Logging
                // and the update is issued with Logging as its only flag.
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // The column is 16-bit, so it is converted before the cast to the enum.
                        runtimeSettings = (NodeRuntimeSettings)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // The mask test holds only when every bit of Logging is set. For example, a stored
                // None gives None & Logging = None, which differs from Logging, so None | Logging
                // is written back.
                if ((runtimeSettings & NodeRuntimeSettings.Logging) != NodeRuntimeSettings.Logging)
                {
                    runtimeSettings = runtimeSettings | NodeRuntimeSettings.Logging;
                    loggingSettingString = @"UPDATE BP_NODE SET RUNTIME_SETTINGS = @RuntimeSettings WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId";
                    // A new command is built for the update, so the select's parameters are not
                    // carried over; process and node are bound again along with the new settings.
                    command = databaseAccessor.GetSqlStringCommand(loggingSettingString);
                    databaseAccessor.AddInParameter(command, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    databaseAccessor.AddInParameter(command, "@NodeId", System.Data.DbType.Int16, Convert.ToInt16(nodeId, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(command, "@RuntimeSettings", System.Data.DbType.Int16, (short)runtimeSettings);
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }

        /// <summary>
        /// GetAlertStartDate
        /// </summary>
        /// <param name="frequency">frequency</param>
        /// <returns>DateTime</returns>
        private DateTime GetAlertStartDate(Frequency frequency)
        {
            // Returns the start of the current period for an alert frequency, in local time. That
            // start is the top of the current hour, midnight today, the culture's first day of the
            // week, or the first day of the month, quarter or year. A frequency not listed in the
            // switch returns the current moment unchanged.
            ArgumentValidator.ValidateForNotNull("frequency", frequency);

            DateTime startDate = System.DateTime.Now;

            switch (frequency)
            {
                // Truncates minutes, seconds and milliseconds, so 14:37:12 becomes 14:00:00 on the
                // same day.
                case Frequency.Hourly: startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0, 0);
                    break;

                case Frequency.Daily: startDate = DateTime.Today;
                    break;

                case Frequency.Weekly:
                    CultureInfo currentCulture = CultureInfo.CurrentCulture;
                    // The week start depends on CultureInfo.CurrentCulture, so the same moment can
                    // give a Sunday under one culture and a Monday under another.
                    startDate = this.GetFirstDateOfWeek(DateTime.Now, currentCulture);
                    break;

                case Frequency.Monthly: startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    break;

                // FirstDayOfQuarter computes the quarter start, so any day in August gives the
                // first of July.
                case Frequency.Quarterly: startDate = this.FirstDayOfQuarter(DateTime.Now);
                    break;

                case Frequency.Annually: startDate = new DateTime(DateTime.Now.Year, 1, 1);
                    break;
            }

            return startDate;
        }

        /// <summary>
        /// GetFirstDateOfWeek
        /// </summary>
        /// <param name="dayInWeek">dayInWeek</param>
        /// <param name="cultureInfo">cultureInfo</param>
        /// <returns>DateTime</returns>
        private DateTime GetFirstDateOfWeek(DateTime dayInWeek, CultureInfo cultureInfo)
        {
            // Steps back one day at a time from the date part of dayInWeek until its weekday
            // equals the culture's FirstDayOfWeek. At most six steps are taken, and the result has
            // no time of day.
            ArgumentValidator.ValidateForNotNull("dayInWeek", dayInWeek);
            ArgumentValidator.ValidateForNotNull("cultureInfo", cultureInfo);

            DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
            DateTime firstDayInWeek = dayInWeek.Date;

            // With Sunday as the first day, a Wednesday steps back to Tuesday, Monday and then
            // Sunday, where the loop stops; a date that is already a Sunday is returned as it is.
            for (; firstDayInWeek.DayOfWeek != firstDay; firstDayInWeek = firstDayInWeek.AddDays(-1d))
            {
                /////looping till finding first day of week
            }

            return firstDayInWeek;
        }

        /// <summary>
        /// FirstDayOfQuarter
        /// </summary>
        /// <param name="dateIn">dateIn</param>
        /// <returns>DateTime</returns>
        private DateTime FirstDayOfQuarter(DateTime dateIn)
        {
            // Maps the month to its quarter and returns the first day of that quarter's first
            // month, with the time of day dropped.
            ArgumentValidator.ValidateForNotNull("DateIn", dateIn);

            // Integer division groups months 1-3, 4-6, 7-9 and 10-12. For month 8, (8 - 1) / 3 =
            // 2, and adding 1 gives quarter 3.
            int quarterNumber = ((dateIn.Month - 1) / 3) + 1;
            // The first month of quarter q is 3q - 2, so quarter 3 gives month 7 and quarter 4
            // gives month 10.
            return new DateTime(dateIn.Year, (3 * quarterNumber) - 2, 1);
        }

        /// <summary>
        /// Add or update textcode localization in  UI_LOCALISATION table
        /// </summary>
        /// <param name="textCode">textCode object</param>
        /// <param name="language">locale setting which is used to distinguish a language</param>
        /// <returns>Returns the old value of text</returns>
        private string AddOrUpdateTextCodeLocalization(TextCode textCode, string language)
        {
            // Stores the text code's localized text in the UI_LOCALISATION row for a fixed owner
            // id and the given language. If no row exists it inserts one; otherwise it merges the
            // text into the row's XML. It returns the text that was replaced, or an empty string
            // when there was none.
            ArgumentValidator.ValidateForNotNull("textCode", textCode);
            ArgumentValidator.ValidateForNotNull("textCode.UniqueID", textCode.UniqueID);

            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();
            string textCodeOldValue = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string sqlString = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
                // The same fixed owner id is used in the select, the insert and the update, so all
                // text codes written here for one language share a single row.
                databaseAccessor.AddInParameter(command, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("CA5133D56D1D47CCC68F358816398AA4"));
                databaseAccessor.AddInParameter(command, "@Language", System.Data.DbType.String, language);
                // Only the first returned row is read; its LOCALISED_STRINGS XML is parsed into
                // the collection that is later serialized again.
                bool isUIIdFound = false;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        isUIIdFound = true;
                        localisedStringCollection = ResXDataGenerator.GetLocalisedStringsFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

                // When no row exists for the language, a collection holding this text code is
                // built and inserted with version 0, and the returned old value stays empty.
                if (!isUIIdFound)
                {
                    LocalisedString localisedString = new LocalisedString();
                    localisedString.Id = textCode.UniqueID;
                    localisedString.Value = textCode.LocalisedText;
                    localisedStringCollection.Add(localisedString);

                    LocalisedString localisedObj = localisedStringCollection.FindLocalisedStringBasedOnId(textCode.UniqueID);
                    if (localisedObj == null)
                    {
                        LocalisedString localisedStringObject = new LocalisedString();
                        localisedStringObject.Id = textCode.UniqueID;
                        localisedStringObject.Value = textCode.LocalisedText;
                        localisedStringCollection.Add(localisedStringObject);
                    }
                    else
                    {
                        localisedObj.Value = textCode.LocalisedText;
                    }

                    // ResXDataGenerator serializes the collection back to XML, which is then bound
                    // as an Xml parameter.
                    string localisedResxString = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);
                    sqlString = @" INSERT INTO UI_LOCALISATION  
                                    (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                    VALUES (@Id, @LocalisedStrings, @Version, @Language)";
                    command = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("CA5133D56D1D47CCC68F358816398AA4"));
                    databaseAccessor.AddInParameter(command, "@LocalisedStrings", System.Data.DbType.Xml, localisedResxString);
                    databaseAccessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, 0);
                    databaseAccessor.AddInParameter(command, "@Language", System.Data.DbType.String, language);
                    databaseAccessor.ExecuteNonQuery(command);
                }
                else if (localisedStringCollection != null)
                {
                    // When the row exists, an entry with the same UniqueID has its value replaced
                    // and its previous value kept for the return; otherwise a new entry is
                    // appended. If parsing gave a null collection, the update is skipped and an
                    // empty string is returned.
                    LocalisedString localisedObj = localisedStringCollection.FindLocalisedStringBasedOnId(textCode.UniqueID);
                    if (localisedObj == null)
                    {
                        LocalisedString localisedObj1 = new LocalisedString();
                        localisedObj1.Id = textCode.UniqueID;
                        localisedObj1.Value = textCode.LocalisedText;
                        localisedStringCollection.Add(localisedObj1);
                    }
                    else
                    {
                        textCodeOldValue = localisedObj.Value;
                        localisedObj.Value = textCode.LocalisedText;
                    }

                    string localisedResxString = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                    // The update matches owner id, language and version 0, the same version the
                    // insert uses.
                    sqlString = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                                WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";

                    command = databaseAccessor.GetSqlStringCommand(sqlString);
                    databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("CA5133D56D1D47CCC68F358816398AA4"));
                    databaseAccessor.AddInParameter(command, "@LocalisedStrings", System.Data.DbType.Xml, localisedResxString);
                    databaseAccessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, 0);
                    databaseAccessor.AddInParameter(command, "@Language", System.Data.DbType.String, language);
                    databaseAccessor.ExecuteNonQuery(command);
                }
            }
            catch (Exception exception)
            {
                // Every exception raised inside the try, not only SqlException, is wrapped as a
                // DatabaseSystemErrors system exception; this covers reading, parsing, serializing
                // and writing.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
            return textCodeOldValue;
        }

        /// <summary>
        ///  Update the last modified date of machine which also represent service heartbeat
        /// </summary>
        /// <param name="currentDateTime">last modified date</param>
        /// <param name="serviceType">service type</param>
        private void UpdateLastModifiedDateOfMachine(DateTime currentDateTime, ServiceType serviceType)
        {
            // Stamps LAST_MODIFIED_DATE on this host's row for the given service type; this is the
            // heartbeat that UpdateMachineStatusBasedOnHeartBeat compares against. Rows whose
            // STATUS is 2 are left untouched, and a SqlException reaches the caller untranslated
            // because there is no catch here.
            string sqlString = @"UPDATE MACHINE_NAMES SET LAST_MODIFIED_DATE = @LastModifiedDate WHERE MACHINE_NAME = @MachineName AND SERVICE_TYPE = @ServiceType AND STATUS != 2";
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
            databaseAccessor.AddInParameter(command, "@LastModifiedDate", System.Data.DbType.DateTime, currentDateTime);
            // The row is matched on the DNS host name from ApplicationSettings, so if no row has
            // that name nothing is updated and no error is raised.
            databaseAccessor.AddInParameter(command, "@MachineName", System.Data.DbType.String, ApplicationSettings.MachineName.DnsHostName);
            databaseAccessor.AddInParameter(command, "@ServiceType", System.Data.DbType.Int16, (short)serviceType);
            databaseAccessor.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Update the Status column of Machine based on heartbeat
        /// </summary>
        /// <param name="currentDateTime">current date time</param>
        private void UpdateMachineStatusBasedOnHeartBeat(DateTime currentDateTime)
        {
            // Sets STATUS to 0 on every machine row whose last heartbeat is at least
            // HeartbeatInactiveInterval minutes older than currentDateTime, except rows whose
            // STATUS is 2. With an interval of 5, a row stamped at 10:00 changes when
            // currentDateTime is 10:05 or later, but not at 10:04.
            string sqlString = @"UPDATE MACHINE_NAMES SET STATUS = 0 WHERE @CurrentDateTime >= DATEADD(minute,@HeartbeatInactiveInterval,LAST_MODIFIED_DATE) AND STATUS != 2";
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
            databaseAccessor.AddInParameter(command, "@CurrentDateTime", System.Data.DbType.DateTime, currentDateTime);
            // The interval is bound as Int16, and DATEADD reads it as minutes.
            databaseAccessor.AddInParameter(command, "@HeartbeatInactiveInterval", System.Data.DbType.Int16, ServerSettings.ServerEntity.HeartbeatInactiveInterval);
            databaseAccessor.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Create Alert Definition Data Criteria in ALERT_DEFINITION_CRITERIA DB table
        /// </summary>
        /// <param name="alertDefintionId">alert Defintion Id</param>
        /// <param name="criteria">criteria</param>
        private void AddAlertDefinitionDataCriteria(string alertDefintionId, AlertDefinitionCriteria criteria)
        {
            // Inserts one ALERT_DEFINITION_CRITERIA row for the alert under a new GUID id. A
            // unique constraint violation becomes a DuplicateAlertName user exception, other
            // SqlExceptions become system errors, and a UserException caught here is rethrown as
            // DuplicateEventDefinitionName.
            ArgumentValidator.ValidateForNotNull("AlertDefintionId", alertDefintionId);
            ArgumentValidator.ValidateForNotNull("criteria", criteria);

            string sqlString = string.Empty;
            try
            {
                sqlString = @"INSERT INTO ALERT_DEFINITION_CRITERIA(ID, DATA_ID, ALERT_ID, FUNCTION_TYPE,
	                            OPERATOR, VALUE)
                                VALUES(@CriteriaId, @DataId,@AlertId,@Function,@Operator
                                        ,@Value)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Create the command object and set its text
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);

                databaseAccessor.AddInParameter(command, "@CriteriaId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                // Criteria without a data id default to the alert id itself, and that default is
                // written back onto the criteria object.
                if (string.IsNullOrEmpty(criteria.DataId))
                {
                    criteria.DataId = alertDefintionId;
                }

                databaseAccessor.AddInParameter(command, "@DataId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(criteria.DataId));
                databaseAccessor.AddInParameter(command, "@AlertId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefintionId));
                databaseAccessor.AddInParameter(command, "@Function", System.Data.DbType.Int16, criteria.Function);
                databaseAccessor.AddInParameter(command, "@Operator", System.Data.DbType.String, criteria.Operator);
                databaseAccessor.AddInParameter(command, "@Value", System.Data.DbType.Object, criteria.Value);

                databaseAccessor.ExecuteNonQuery(command);// execute command
            }
            catch (UserException exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateEventDefinitionName, exception);
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                // DatabaseAccessor.IsUniqueConstraintError decides whether the failure is a
                // duplicate, and only that case reaches the user as DuplicateAlertName.
                if (DatabaseAccessor.IsUniqueConstraintError(exception))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateAlertName, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }

        /// <summary>
        /// Get Value based on IsNumeric and value
        /// </summary>
        /// <param name="isNumeric">IsNumeric Yes or No</param>
        /// <param name="value">object value</param>
        /// <returns>string : Value text</returns>
        private string GetValueText(bool isNumeric, object value)
        {
            // Builds an SQL literal for a value. A numeric value becomes a CAST to Decimal(38,5)
            // formatted with the invariant culture, so 12.5 gives CAST(12.5 AS Decimal(38,5))
            // under any culture. Any other value is wrapped in single quotes with each embedded
            // quote doubled, so it's becomes 'it''s'.
            ArgumentValidator.ValidateForNotNull("isNumeric", isNumeric);
            ArgumentValidator.ValidateForNotNull("value", value);

            string returnValue = string.Empty;
            if (isNumeric)
            {
                returnValue = "CAST(" + Convert.ToString(value, CultureInfo.InvariantCulture) + " AS Decimal(38,5))";
            }
            else
            {
                // The text case uses value.ToString(), so for types that format by culture the
                // result follows the current culture.
                returnValue = "'" + value.ToString().Replace("'", "''") + "'";
            }

            return returnValue;
        }

        /// <summary>
        /// Check IsNumericEventData
        /// </summary>
        /// <param name="criteriaDataId">criteria Data Id</param>
        /// <param name="eventDefintion">EventDefintion</param>
        /// <returns>if yes it returns true and if not returns false</returns>
        private bool IsNumericEventData(string criteriaDataId, EventDefinition eventDefintion)
        {
            // Returns true only when a data item of the event definition has exactly this id, by
            // ordinal case-sensitive comparison, and is a NumericField. A null Data list or no
            // match gives false.
            ArgumentValidator.ValidateForNotNull("CriteriaDataId", criteriaDataId);
            ArgumentValidator.ValidateForNotNull("eventDefintion", eventDefintion);
            if (eventDefintion != null && eventDefintion.Data != null)
            {
                foreach (EventDefinitionData eventDefinitionData in eventDefintion.Data)
                {
                    if (criteriaDataId == eventDefinitionData.Id && eventDefinitionData.ProcessDataType == ProcessDataType.NumericField)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get FunctionString For AlertDefData
        /// </summary>
        /// <param name="alertDefinition">alert Definition</param>
        /// <returns>Function String For AlertDefinition Save</returns>
        private string GetFunctionStringForAlertDefData(AlertDefinition alertDefinition)
        {
            // Builds the condition text for an alert. The Count function compares the number of
            // EVENT_ID values; any other function value is treated as Sum over the field's value
            // column cast to decimal.
            ArgumentValidator.ValidateForNotNull("AlertDefinition", alertDefinition);

            string functionStr = string.Empty;
            if (alertDefinition.Function == (short)FunctionType.Count)
            {
                functionStr = FunctionType.Count.ToString() + "(EVENT_ID) > " + alertDefinition.AlertValue.ToString();
            }
            else
            {
                // The column name needs a database lookup of ORDER_BY for the alert's field id.
                string columnName = GetColumnNameForDataId(alertDefinition.FieldId);
                // For an alert value of 10 on a field with ORDER_BY 2, this gives
                // Sum(CAST(DATA_VALUE_2 AS Decimal(38,5))) > 10, while the Count branch gives
                // Count(EVENT_ID) > 10.
                functionStr = FunctionType.Sum.ToString() + "(" + this.GetColumnText(true, columnName) + ") > " + alertDefinition.AlertValue.ToString();
            }

            return functionStr;
        }

        /// <summary>
        /// Gets the column text based on IsNumeric and Column
        /// </summary>
        /// <param name="isNumeric">IsNumeric Yes or No</param>
        /// <param name="value">Column value</param>
        /// <returns>Column text</returns>
        private string GetColumnText(bool isNumeric, object value)
        {
            // Works like GetValueText but for column names: a numeric column is wrapped in
            // CAST(... AS Decimal(38,5)), and any other is returned as plain text with no quoting
            // or escaping.
            ArgumentValidator.ValidateForNotNull("isNumeric", isNumeric);
            ArgumentValidator.ValidateForNotNull("Value", value);

            string returnValue = string.Empty;
            if (isNumeric)
            {
                returnValue = "CAST(" + value.ToString() + " AS Decimal(38,5))";
            }
            else
            {
                returnValue = value.ToString();
            }

            return returnValue;
        }

        /// <summary>
        /// Get Column Name For DataId
        /// </summary>
        /// <param name="dataId">data Id</param>
        /// <returns>The Column Name as DataValue_1 or DataValue_2 or DataValue_3</returns>
        private string GetColumnNameForDataId(string dataId)
        {
            // Looks up ORDER_BY for the event definition data row with this id and appends it to
            // DATA_VALUE_, so ORDER_BY 3 gives DATA_VALUE_3. When no row matches, the bare prefix
            // DATA_VALUE_ is returned.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DataId", dataId);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            string colName = "DATA_VALUE_";
            string sqlString = string.Empty;

            try
            {
                sqlString = @"SELECT ORDER_BY FROM EVENT_DEFINITION_DATA WHERE ID=@DataId";

                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(command, "@DataId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(dataId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
                {
                    // Each row read appends its ORDER_BY, so the result holds one number per
                    // matching row.
                    while (reader.Read())
                    {
                        colName = colName + Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }

            return colName;
        }

        /// <summary>
        /// Get Key Field Storage VALUES
        /// </summary>
        /// <param name="sppEntityInstance">SPP Entity Instance</param>
        /// <param name="keyfield1">Key Field1</param>
        /// <param name="keyfield2">Key Field2</param>
        /// <param name="keyfield3">Key Field3</param>
        private void GetKeyFieldStorageValues(SPPEntityInstance sppEntityInstance, ref string keyfield1, ref string keyfield2, ref string keyfield3)
        {
            // Clears the three outputs, then scans the entity's data fields in order and fills
            // them from key fields only. The first unique key field fills keyfield1, non-unique
            // key fields fill keyfield2 and then keyfield3, and key fields beyond that are
            // ignored.
            keyfield1 = null;
            keyfield2 = null;
            keyfield3 = null;
            foreach (ProcessDataFieldEntity dataFieldEntity in sppEntityInstance.Entity.DataFieldsEntity.Fields)
            {
                if (dataFieldEntity.Field.Constraints.IsKeyField)
                {
                    // Unique key fields never fill keyfield2 or keyfield3. A slot filled from a
                    // null field value stays null and can be taken by the next matching field: two
                    // non-unique key fields with values null and 7 leave keyfield2 as 7 and
                    // keyfield3 null.
                    if (dataFieldEntity.Field.Constraints.IsUnique)
                    {
                        if (keyfield1 == null)
                        {
                            keyfield1 = dataFieldEntity.Field.Value != null ? dataFieldEntity.Field.Value.ToString() : null;
                        }
                    }
                    else if (keyfield2 == null)
                    {
                        keyfield2 = dataFieldEntity.Field.Value != null ? dataFieldEntity.Field.Value.ToString() : null;
                    }
                    else if (keyfield3 == null)
                    {
                        keyfield3 = dataFieldEntity.Field.Value != null ? dataFieldEntity.Field.Value.ToString() : null;
                    }
                }
            }
        }

        /// <summary>
        /// This function returns whether instance is added to log or not
        /// </summary>
        /// <param name="sppEntityInstance">SPPEntityInstance object</param>
        /// <param name="dataFormat">Specify format in which to serialize values</param>
        /// <returns>True or false</returns>
        private bool IsInstanceAddedToLog(SPPEntityInstance sppEntityInstance, DataFormat dataFormat)
        {
            // Looks up the entity definition by the instance's identity id and returns its
            // AuditLog flag; if no definition is found, the result is false.
            bool isInstanceAddedToLog = false;
            SPPEntityDefinitionIdentity ident = new SPPEntityDefinitionIdentity();
            ident.ID = sppEntityInstance.Identity.Id;
            SPPEntityDefinition entityDefinition = GetEntityDefinition(ident, dataFormat);
            if (entityDefinition != null)
            {
                isInstanceAddedToLog = entityDefinition.AuditLog;
            }

            return isInstanceAddedToLog;
        }

        /// <summary>
        /// Delete Audit Log Entity Instance
        /// </summary>
        /// <param name="instanceId">Instance Id</param>
        private void DeleteAuditLogEntityInstance(int instanceId)
        {
            // Deletes the audit log row with this integer ID; if no row has that ID, nothing is
            // deleted and no error is raised.
            string sqlString = string.Empty;
            try
            {
                sqlString = @"DELETE FROM ENTITY_INSTANCE_AUDIT_LOG WHERE ID = @Id";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // Create the command object and set its text
                DatabaseCommand command = databaseAccessor.GetSqlStringCommand(sqlString);

                // Set the parameters 
                databaseAccessor.AddInParameter(command, "@Id", System.Data.DbType.Int32, instanceId);

                // execute command
                databaseAccessor.ExecuteNonQuery(command);
            }
            catch (Microsoft.Data.SqlClient.SqlException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemErrors, exception);
            }
        }
    }
}
