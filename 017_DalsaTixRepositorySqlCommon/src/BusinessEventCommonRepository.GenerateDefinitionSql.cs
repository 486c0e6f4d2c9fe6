/*
 * Builds and runs the SQL that totals or counts active RUNTIME_EVENT rows for business-event
 * targets and alerts, works out the period boundaries those queries use, and updates an event
 * definition with its data and node mappings. Target and alert SQL share one shape: each filter
 * criterion's data id is turned into a DATA_VALUE_ column through EVENT_DEFINITION_DATA.ORDER_BY,
 * cast to decimal when the event data is numeric, and joined to a checked operator and a quoted
 * value. Every generated query ends with a @ParamDateTimeRaised filter, and AlertSQLExecutor fills
 * it with the start of the alert's frequency period. UpdateEventDefinition rewrites the definition
 * row, replaces its data and mappings, and can capture the previous state for rollback.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using DalsaTix.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using Microsoft.Data.SqlClient;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using System.Net.Mail;
using Agility.Common;
using DalsaTix.Core.Model.BusinessEvents;
using System.Text;
using DayOfWeek = System.DayOfWeek;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class BusinessEventCommonRepository : BaseRepository 
    , IBusinessEventRepository
    {
        #region [Private methods]

		#region GenerateSQLForTargetDefinition

        /// <summary>
        /// This method generates the sql string for the given target definition.
        /// </summary>
        /// <param name="targetDefinition"></param>
        /// <returns>returns the sql string</returns>
        private string GenerateSQLForTargetDefinition(TargetDefinition targetDefinition)
        {
            ArgumentValidator.ValidateForNotNull(nameof(targetDefinition), targetDefinition);
            StringBuilder sql = new StringBuilder();
            EventDefinitionIdentity identity = new EventDefinitionIdentity() { Id = targetDefinition.EventId };
            // The definition is loaded once so that IsNumericEventData can look up each
            // criterion's data id in its Data list without another query.
            EventDefinition eventDefinition = GetEventDefinition(identity);
            // The head reads, for example, "SELECT COUNT(EVENT_ID) FROM RUNTIME_EVENT WITH
            // (NOLOCK) WHERE ", and the criteria and fixed conditions follow.
            sql.Append(@"SELECT " + GetFunctionString(targetDefinition) + @" FROM RUNTIME_EVENT WITH (NOLOCK) WHERE ");
            // count tells how many criteria have been written, so " AND " goes between criteria
            // and never before the first.
            int count = 0;
            StringBuilder additionalWhere = new StringBuilder();
            if (targetDefinition.Criteria != null)
                foreach (TargetDefinitionCriteria t in targetDefinition.Criteria)
                {
                    // A criterion is skipped unless its DataId, the invariant string of its Value
                    // and its Operator are all non-empty; a Value of 0 still counts because its
                    // string "0" is non-empty.
                    if (!string.IsNullOrEmpty(t.DataId) && !string.IsNullOrEmpty(Convert.ToString(t.Value, System.Globalization.CultureInfo.InvariantCulture)) && !string.IsNullOrEmpty(t.Operator))
                    {
                        if (count > 0)
                            additionalWhere.Append(" AND ");
                        // The numeric flag makes both the column and the value CAST to
                        // Decimal(38,5), so for example 10 compares above 9 instead of below it as
                        // text would.
                        bool isNumeric = IsNumericEventData(t.DataId, eventDefinition);
                        // Example: a numeric data id whose ORDER_BY is 3, operator ">=" and value
                        // 5 give "CAST(DATA_VALUE_3 AS Decimal(38,5)) >= CAST('5' AS
                        // Decimal(38,5))"; GetComparisonOperator throws on any other operator
                        // text.
                        additionalWhere.Append(GetColumnText(isNumeric, GetColumnNameForDataId(t.DataId)) + " " + GetComparisonOperator(t.Operator) + " "
                            + GetValueText(isNumeric, t.Value));
                        count++;
                    }
                }
            // The trailing " AND " is written only when at least one criterion was added, so the
            // fixed conditions join the criteria cleanly or stand alone.
            if (additionalWhere.Length > 0)
            {
                sql.Append(additionalWhere);
                sql.Append(@" AND ");
            }

            // The text of EventId is written straight after 0x, so it has to be hex digits for SQL
            // Server to read it as a binary literal. @ParamDateTimeRaised must be supplied by
            // whoever runs the query. With GROUP BY EVENT_ID the query returns one row when events
            // match and no row otherwise.
            sql.Append(@"DATETIME_RAISED >= @ParamDateTimeRaised AND EVENT_ID = 0x" + targetDefinition.EventId + @" AND ACTIVE = 1 GROUP BY EVENT_ID");
            return sql.ToString();
        }

        /// <summary>
        /// Gets the function string.
        /// </summary>
        /// <param name="targetDefinition">The target definition.</param>
        /// <returns></returns>
        private string GetFunctionString(TargetDefinition targetDefinition)
        {
            // Any Function value other than FunctionType.Count falls to SUM, which totals the
            // FieldId's column cast to decimal, giving e.g. "SUM(CAST(DATA_VALUE_2 AS
            // Decimal(38,5)))".
            if (targetDefinition.Function == (int)FunctionType.Count)
                return FunctionType.Count.ToString().ToUpper(CultureInfo.InvariantCulture) + "(EVENT_ID)";
            else
                return FunctionType.Sum.ToString().ToUpper(CultureInfo.InvariantCulture) + "(" + GetColumnText(true, GetColumnNameForDataId(targetDefinition.FieldId)) + ")";
        }
        /// <summary>
        /// The value is written with ToString, so callers pass a column name from
        /// GetColumnNameForDataId; numeric columns are wrapped in a CAST to Decimal(38,5).
        /// </summary>
        private string GetColumnText(bool isNumeric, object value)
        {
            ArgumentValidator.ValidateForNotNull(nameof(isNumeric), isNumeric);
            ArgumentValidator.ValidateForNotNull("Value", value);
            if (isNumeric)
                return "CAST(" + value.ToString() + @" AS Decimal(38,5))";
            else
                return value.ToString();
        }
        /// <summary>
        /// This method returns the column name based on dataId
        /// </summary>
        /// <param name="dataId"></param>
        /// <returns>returns string - column name</returns>
        private string GetColumnNameForDataId(string dataId)
        {
            // The column name is the DATA_VALUE_ prefix plus the data entry's ORDER_BY, e.g.
            // ORDER_BY 2 gives DATA_VALUE_2. If no row matches, the bare prefix is returned. Each
            // call opens its own query, so N criteria cost N lookups.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DataId", dataId);
            string column = "DATA_VALUE_";
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
            string sql = string.Empty;
            try
            {
                sql = @"SELECT ORDER_BY FROM EVENT_DEFINITION_DATA WHERE ID=@DataId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // The hex id string is converted to bytes because the ID column is binary.
                databaseAccessor.AddInParameter(databaseCommand, "@DataId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                        column = column + Convert.ToString(reader.GetColumnValue(0), System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            catch (SqlException dbEx)
            {
                // A SqlException is rewrapped with the generic database error code; other
                // exceptions pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDatabaseGenericError, dbEx);
            }
            return column;
        }
        /// <summary>
        /// Determines whether [is numeric event data] [the specified criteria data id].
        /// </summary>
        /// <param name="criteriaDataId">The criteria data id.</param>
        /// <param name="eventDefintion">The event definition.</param>
        /// <returns></returns>
        private bool IsNumericEventData(string criteriaDataId, EventDefinition eventDefintion)
        {
            // The result is true only when an entry in the definition's Data has exactly the same
            // Id string and a Numeric ProcessDataType. An unknown id or null Data gives false, so
            // that criterion is compared as text.
            ArgumentValidator.ValidateForNotNull("CriteriaDataId", criteriaDataId);
            ArgumentValidator.ValidateForNotNull(nameof(eventDefintion), eventDefintion);
            if (eventDefintion != null && eventDefintion.Data != null)
                foreach (EventDefinitionData dt in eventDefintion.Data)
                {
                    if (criteriaDataId == dt.Id && dt.ProcessDataType == ProcessDataType.Numeric)
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Gets the value text.
        /// </summary>
        /// <param name="isNumeric">The is numeric.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private string GetValueText(bool isNumeric, object value)
        {
            ArgumentValidator.ValidateForNotNull(nameof(isNumeric), isNumeric);
            ArgumentValidator.ValidateForNotNull(nameof(value), value);
            // Single quotes are doubled so the value stays one SQL string literal, e.g. it's
            // becomes 'it''s'. A numeric value becomes CAST('12.5' AS Decimal(38,5)).
            string text = value.ToString().Replace("'", "''");
            if (isNumeric)
                return @"CAST('" + text + @"' AS Decimal(38,5))";
            else
                return @"'" + text + @"'";
        }

        /// <summary>
        /// Returns a criterion's operator for the generated SQL, refusing any text that is not a
        /// plain comparison operator; ServerCommonRepository's alert and target SQL use it too.
        /// </summary>
        internal static string GetComparisonOperator(string value)
        {
            // The operator is trimmed first, so " >= " is accepted and returned as ">=". Only the
            // seven listed operators pass, and anything else, e.g. "LIKE", throws
            // ArgumentException. The callers check the operator for null or empty before calling.
            string op = value.Trim();
            switch (op)
            {
                case "=":
                case "<>":
                case "!=":
                case "<":
                case ">":
                case "<=":
                case ">=":
                    return op;
                default:
                    throw new ArgumentException("Unsupported comparison operator.", nameof(value));
            }
        }

        #endregion

		#region GetStartDateBasedOnFrequency

        /// <summary>
        /// This method returns the start date based on frequency in Alert Definition
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns>returns DateTime</returns>
        private DateTime GetStartDateBasedOnFrequency(Frequency frequency)
        {
            // Returns the start of the current period in local time: midnight today, the latest
            // Sunday (today when it is Sunday), the first of the month, of the quarter or of the
            // year, or the top of the hour. Any other frequency returns the current time
            // unchanged.
            DateTime result = DateTime.Now;
            switch (frequency)
            {
                case Frequency.Daily:
                    return new DateTime(result.Year, result.Month, result.Day, 0, 0, 0);
                case Frequency.Weekly:
                    // The copy drops the milliseconds, and the loop steps back one day at a time,
                    // at most six times, to reach Sunday.
                    DateTime modifedDateTime = new DateTime(result.Year, result.Month, result.Day, result.Hour, result.Minute, result.Second);
                    while (modifedDateTime.DayOfWeek != DayOfWeek.Sunday)
                    {
                        modifedDateTime = modifedDateTime - new TimeSpan(1, 0, 0, 0);
                    }
                    return new DateTime(modifedDateTime.Year, modifedDateTime.Month, modifedDateTime.Day, 0, 0, 0);
                case Frequency.Monthly:
                    return new DateTime(result.Year, result.Month, 1, 0, 0, 0);
                case Frequency.Quarterly:
                    // Example: August gives (8 - 1) / 3 + 1 = 3, and 3 * 3 - 2 = 7, so the period
                    // starts on July 1.
                    int quarter = (result.Month - 1) / 3 + 1;
                    return new DateTime(result.Year, (3 * quarter - 2), 1, 0, 0, 0);
                case Frequency.Annually:
                    return new DateTime(result.Year, 1, 1, 0, 0, 0);
                case Frequency.Hourly:
                    return new DateTime(result.Year, result.Month, result.Day, result.Hour, 0, 0);
                default:
                    return result;
            }
        }

        #endregion

		#region GetNextDateBasedOnFrequency

        /// <summary>
        /// This method returns the end date based on frequency in Alert Definition
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns>returns DateTime</returns>
        private DateTime GetNextDateBasedOnFrequency(Frequency frequency)
        {
            // Returns the start of the next period, which is the end of the period begun by
            // GetStartDateBasedOnFrequency; unknown frequencies return the current time.
            DateTime result = DateTime.Now;
            // quarter here is the number of the next quarter: May gives 4 / 3 + 2 = 3, so month 7,
            // and November gives 10 / 3 + 2 = 5, which rolls to January 1 of the next year.
            int quarter = (result.Month - 1) / 3 + 2;
            switch (frequency)
            {
                case Frequency.Daily:
                    // The day is added before truncating, so month and year ends roll over
                    // correctly, e.g. December 31 gives January 1.
                    result = result + new TimeSpan(1, 0, 0, 0);
                    return new DateTime(result.Year, result.Month, result.Day, 0, 0, 0);
                case Frequency.Weekly:
                    DateTime modifedDateTime = new DateTime(result.Year, result.Month, result.Day, result.Hour, result.Minute, result.Second);
                    while (modifedDateTime.DayOfWeek != DayOfWeek.Sunday)
                    {
                        modifedDateTime = modifedDateTime - new TimeSpan(1, 0, 0, 0);
                    }
                    // Adding seven days to this week's Sunday gives next Sunday; on a Sunday the
                    // result is the following Sunday, not today.
                    modifedDateTime = modifedDateTime + new TimeSpan(7, 0, 0, 0);
                    return new DateTime(modifedDateTime.Year, modifedDateTime.Month, modifedDateTime.Day, 0, 0, 0);
                case Frequency.Monthly:
                    // December is handled apart because month 13 would throw in the DateTime
                    // constructor.
                    if (result.Month == 12)
                        return new DateTime(result.Year + 1, 1, 1, 0, 0, 0);
                    else
                        return new DateTime(result.Year, result.Month + 1, 1, 0, 0, 0);
                case Frequency.Quarterly:
                    if (quarter == 5)
                        return new DateTime(result.Year + 1, 1, 1, 0, 0, 0);
                    else
                        return new DateTime(result.Year, (3 * quarter - 2), 1, 0, 0, 0);
                case Frequency.Annually:
                    return new DateTime(result.Year + 1, 1, 1, 0, 0, 0);
                case Frequency.Hourly:
                    // The hour is added after truncating so the TimeSpan carries across midnight,
                    // e.g. 23:40 gives 00:00 of the next day.
                    return new DateTime(result.Year, result.Month, result.Day, result.Hour, 0, 0) + new TimeSpan(0, 1, 0, 0);
                default:
                    return result;
            }
        }

        #endregion

		#region AlertSQLExecutor

        /// <summary>
        /// This method executes all the alert sql's.
        /// </summary>
        /// <param name="alertCollection"></param>
        /// <returns>returns AlertDefinitionCollection</returns>
        private AlertDefinitionCollection AlertSQLExecutor(AlertDefinitionCollection alertCollection, DatabaseAccessor databaseAccessor)
        {
            // Returns only the alerts whose query returned 1; a null or empty collection gives an
            // empty result. Each GeneratedSql has to use @ParamDateTimeRaised, as the text from
            // GenerateSQLForAlertDefinition does.
            AlertDefinitionCollection results = new AlertDefinitionCollection();
            if (alertCollection != null && alertCollection.Count > 0)
            {
                DatabaseCommand databaseCommand = null;
                foreach (AlertDefinition alert in alertCollection)
                {
                    databaseCommand = databaseAccessor.GetSqlStringCommand(alert.GeneratedSql);
                    // The stored frequency is cast to Frequency, and the window opens at the start
                    // of its current period, e.g. Monthly on the 20th starts at midnight on the
                    // 1st.
                    DateTime frequencyTime = GetStartDateBasedOnFrequency((Frequency)alert.Frequency);

                    databaseCommand = databaseAccessor.GetSqlStringCommand(alert.GeneratedSql);
                    // The period start binds to the DATETIME_RAISED >= filter, so only events
                    // raised in the current period are aggregated.
                    databaseAccessor.AddInParameter(databaseCommand, "@ParamDateTimeRaised", DbType.DateTime, frequencyTime);
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        while (reader.Read())
                        {
                            // The query gives one row holding the CASE result when events match
                            // and no row otherwise, so an alert is added only when that value is
                            // 1.
                            if (Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) == 1)
                                results.Add(alert);
                        }
                    }
                }
            }
            return results;
        }

        #endregion

		#region GenerateSQLForAlertDefinition

        /// <summary>
        /// This method generates the sql string for the given AlertDefinition.
        /// </summary>
        /// <param name="alertDefinition"></param>
        /// <returns>returns the sql string</returns>
        private string GenerateSQLForAlertDefinition(AlertDefinition alertDefinition)
        {
            // The query has the same shape as the target SQL, but the aggregate is wrapped in a
            // CASE so it returns 1 when the threshold is passed and 0 otherwise.
            StringBuilder sql = new StringBuilder();
            EventDefinitionIdentity identity = new EventDefinitionIdentity() { Id = alertDefinition.EventId };
            EventDefinition eventDefinition = GetEventDefinition(identity);
            // Example head: "SELECT CASE WHEN COUNT(EVENT_ID) > 5 THEN 1 ELSE 0 END FROM
            // RUNTIME_EVENT WITH (NOLOCK) WHERE ".
            sql.Append(@"SELECT CASE WHEN " + GetFunctionStringForAlertDefinition(alertDefinition) + @" THEN 1 ELSE 0 END FROM RUNTIME_EVENT WITH (NOLOCK) WHERE ");
            int count = 0;
            StringBuilder additionalWhere = new StringBuilder();
            if (alertDefinition.AdditionalFilterCriteria != null)
                foreach (AlertDefinitionCriteria t in alertDefinition.AdditionalFilterCriteria)
                {
                    // The same skip rule as the target SQL applies: a criterion needs a data id, a
                    // non-empty value and an operator.
                    if (t.DataId != null && !string.IsNullOrEmpty(t.DataId) && t.Value != null && t.Operator != null && !string.IsNullOrEmpty(Convert.ToString(t.Value, System.Globalization.CultureInfo.InvariantCulture)) && !string.IsNullOrEmpty(t.Operator))
                    {
                        if (count > 0)
                            additionalWhere.Append(" AND ");
                        bool isNumeric = IsNumericEventData(t.DataId, eventDefinition);
                        additionalWhere.Append(GetColumnText(isNumeric, GetColumnNameForDataId(t.DataId)) + " " + GetComparisonOperator(t.Operator) + " "
                            + GetValueText(isNumeric, t.Value));
                        count++;
                    }
                }
            if (additionalWhere.Length > 0)
            {
                sql.Append(additionalWhere);
                sql.Append(@" AND ");
            }

            // The fixed tail matches the target SQL, so AlertSQLExecutor can bind
            // @ParamDateTimeRaised to either kind of query.
            sql.Append(@"DATETIME_RAISED >= @ParamDateTimeRaised AND EVENT_ID = 0x" + alertDefinition.EventId + @" AND ACTIVE = 1 GROUP BY EVENT_ID");
            return sql.ToString();
        }
        /// <summary>
        /// Gets the function string.
        /// </summary>
        /// <param name="alertDefintion"></param>
        /// <returns></returns>
        private string GetFunctionStringForAlertDefinition(AlertDefinition alertDefintion)
        {
            // The test is strictly greater than AlertValue: with AlertValue 5, five events give 0
            // and six give 1.
            if (alertDefintion.Function == (int)FunctionType.Count)
                return FunctionType.Count.ToString().ToUpper(CultureInfo.InvariantCulture) + "(EVENT_ID) > " + alertDefintion.AlertValue;
            else
                return FunctionType.Sum.ToString().ToUpper(CultureInfo.InvariantCulture) + "(" + GetColumnText(true, GetColumnNameForDataId(alertDefintion.FieldId)) + ") > " + alertDefintion.AlertValue;
        }
        #endregion

		#endregion

		#region [ Public/Protected methods ] 
		#region IBusinessEventRepository Members

        #region IBusinessEventRepository Members

		#region UpdateEventDefinition

        /// <summary>
        /// Updates the definition row, then replaces its data list and, when new node mappings are
        /// given, its node and data mappings. It returns the prior state captured for rollback, or
        /// null when nothing was captured.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		public EventDefinition UpdateEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull(nameof(resource), resource);
            ArgumentValidator.ValidateForNotNull(nameof(eventDefinition), eventDefinition);
            EventDefinition prevEventDefinition = null;
            // Prior state is captured only when the server allows solution rollback and the call
            // is both an overwriting one and an import.
            bool captureModification = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && overwrite & isImport;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                string sql = @"UPDATE EVENT_DEFINITION SET CATEGORY_ID=@CategoryId,NAME=@Name,
                               DESCRIPTION=@Description,LAST_MODIFIED_DATE=@Date, LAST_MODIFIED_RESOURCE_ID=@ResourceId";

                if (captureModification)
                {
                    // OUTPUT DELETED returns the pre-update column values as a result set. It has
                    // to sit after SET and before WHERE, which is why it is appended before the
                    // WHERE clause.
                    sql += $@" OUTPUT
                                  DELETED.CATEGORY_ID, DELETED.NAME, DELETED.DESCRIPTION,
                                  DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_RESOURCE_ID";
                }
                sql += " WHERE ID=@Id";
                // Without overwrite the row matches only if its stored LAST_MODIFIED_DATE, with
                // milliseconds stripped, equals the caller's date stripped the same way, e.g.
                // 10:15:30.457 compares as 10:15:30.000.
                if (!overwrite)
                    sql = sql + " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                // The normalized category id is written back onto the passed definition before it
                // is converted to bytes.
                eventDefinition.CategoryId = GetCategoryIdForAddInParameter(eventDefinition.CategoryId);
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.CategoryId));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, eventDefinition.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, eventDefinition.Description);
                // An import keeps the source's modification time when one is set; every other
                // update stamps the current time.
                if (isImport && eventDefinition.LastModifiedDate != default)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Date", DbType.DateTime, eventDefinition.LastModifiedDate);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Date", DbType.DateTime, DateTime.Now);
                }
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                if (!overwrite)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(eventDefinition.LastModifiedDate));
                }
                int rowsAffected = 0;
                if (captureModification)
                {
                    prevEventDefinition = new EventDefinition()
                    {
                        Id = eventDefinition.Id
                    };
                    // The reader path runs the update, fills prevEventDefinition from the OUTPUT
                    // row and returns the row count.
                    rowsAffected = this.ExecuteEventDefinitionDataReaderForUpdate(prevEventDefinition, databaseAccessor, databaseCommand);

                } else
                {
                    rowsAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                // When no row changed, the definition is re-read: if it still exists the cause is
                // a concurrency mismatch, otherwise the update failed.
                if (rowsAffected <= 0)
                {
                    //check if rows affected is 0 just becuase the date time is the same.  
                    //if so throw different exception for update failed
                    if (GetEventDefinition(eventDefinition.Identity) != null)
                        throw ExceptionHandler.CreateUserException(ErrorCode.ServerBusinessRuleOptimisticConcurrencyException, null);
                    else
                        throw ExceptionHandler.CreateUserException(ErrorCode.ServerBusinessRuleUpdateFailed, null);
                }
                // Existing data rows are deleted before the new list is added, so the update
                // replaces the data instead of merging it; they are returned when
                // captureModification is set.
                EventDefinitionDataCollection previousDataCollection = this.DeleteEventDefinitionData(eventDefinition.Id, captureModification);
                if (previousDataCollection.Count > 0)
                {
                    prevEventDefinition.Data = previousDataCollection;
                }
                // Node mappings are deleted and rebuilt only when the new definition carries some,
                // so an update without mappings keeps the stored ones.
                bool isMappingAvailable = true;
                if (eventDefinition.NodeMappings == null || eventDefinition.NodeMappings.Count == 0)
                {
                    isMappingAvailable = false;
                }
                if (isMappingAvailable)
                {
                    //Get process node data mappings before they are deleted as they are needed to recreate the node data mappings upon rollback
                    EventProcessDataMappingCollection previousProcessNodeMappingCollection = this.DeleteEventProcessData(eventDefinition.Id, captureModification);
                    
                    //Get all process node mappings before they are deleted to avoid calling it twice all the time
                    EventProcessNodeMappingCollection previousNodePrecessMappings = this.DeleteEventProcessNodeMapping(eventDefinition.Id, captureModification);
                    // Each old data mapping is attached to the node whose Id equals its
                    // EventNodeId, so the captured copy holds the full node tree for rollback.
                    foreach (EventProcessNodeMapping nodeMapping in previousNodePrecessMappings)
                    {
                        //Look through the process node mappings to map the previoussly mappings for the node upon rollback.
                        nodeMapping.DataMappings.AddRange(previousProcessNodeMappingCollection.FindAll(x => x.EventNodeId == nodeMapping.Id));
                    }
                    //now we have all the node mapping in their data mapping thus we also capture the eventdefination node mapping with data mappings
                    if (previousNodePrecessMappings.Count > 0)
                    {
                        prevEventDefinition.NodeMappings = previousNodePrecessMappings;
                    }
                }
                if (eventDefinition.Data != null && eventDefinition.Data.Count > 0)
                {
                    // Order numbers start at 1 and follow the order of the Data list.
                    short orderBy = 1;
                    foreach (EventDefinitionData data in eventDefinition.Data)
                    {
                        this.AddEventDefinitionData(eventDefinition, data, orderBy);
                        orderBy++;
                    }
                }
                if (isMappingAvailable)
                {
                    if (eventDefinition.NodeMappings != null && eventDefinition.NodeMappings.Count > 0)
                    {
                        // Each node mapping is saved before its data mappings are added.
                        NodeCommonRepository nc = new NodeCommonRepository();
                        foreach (EventProcessNodeMapping nodeMapping in eventDefinition.NodeMappings)
                        {
                            nc.SaveEventProcessNode(eventDefinition, nodeMapping);
                            if (nodeMapping.DataMappings != null && nodeMapping.DataMappings.Count > 0)
                            {
                                foreach (EventProcessDataMapping dataMapping in nodeMapping.DataMappings)
                                {
                                    this.AddEventProcessData(nodeMapping, dataMapping);
                                }
                            }
                        }
                    }
                }

                if (rowsAffected == 0)
                {
                    prevEventDefinition = null;
                }
            }
            catch (DbException dbEx)
            {
                // DbException is mapped to user errors for duplicate names and missing references,
                // and to a generic system error otherwise. The user exceptions thrown above are
                // not DbExceptions and pass through unchanged.
                if (DatabaseAccessor.IsUniqueConstraintError(dbEx, DatabaseType))
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerEntityManagmentDuplicateName, dbEx);
                if (DatabaseAccessor.IsForeignKeyConstraintError(dbEx, DatabaseType))
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerEntityManagmentMissingReference, dbEx);
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerDatabaseGenericError, dbEx);
            }
            // The result is null unless captureModification was set, in which case it holds the
            // values the row had before this update.
            return prevEventDefinition;
        }
        #endregion

		#endregion
				#endregion
        #endregion	
    }
}
