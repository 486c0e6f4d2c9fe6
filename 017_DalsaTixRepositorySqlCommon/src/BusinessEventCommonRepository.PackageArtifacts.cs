/*
 * Selects packaging-artifact identities and loads definition details from the main database. The
 * three public methods each turn a PackageArtifactFilter into one SELECT of ID and NAME against
 * the alert, event or target definition table, with the category list placed into the SQL text and
 * the modified-date bounds bound as parameters. The private helpers each load one part of a single
 * definition: event data fields, process-node mappings with their data mappings, and alert or
 * target criteria. GetNodeMappings calls GetProcessNodeDataMappings and
 * GetAdditionalFilterCriteria calls GetEventDefinitionName once the outer reader is disposed.
 * Every method builds its own DatabaseAccessor on MainDBConnectionString and rethrows DbException
 * as a DATAOBJECT_DB_FAILURE system exception.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;

using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.BusinessEvents;
namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The Common Repository class for BusinessEvent/BusinessProcess packaging-related queries
    /// </summary>
    public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
    {
        #region IPackagableRepository Members

        /// <summary>
        /// To get Alert Category identities specified by the argument PackageArtifactFilter instance.
        /// </summary>
        /// <param name="packageArtifactFilter">specified an instance with categories and filter flags</param>
        /// <returns>An AlertDefinitionIdentityCollection</returns>
        public AlertDefinitionIdentityCollection GetAlertIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // The result is created before validation, so every exit path, including the early
            // return for an empty category filter, hands back a collection and never null.
            var alertIdentities = new AlertDefinitionIdentityCollection();
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            // Stays null unless at least one category is present; the branches below test for
            // null, not for an empty string, to decide whether a CATEGORY_ID clause can be built.
            string categoryIdsString = null;
            string cmdText = null;
            try
            {
                if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
                {
                    // The category list becomes part of the SQL text itself rather than a
                    // parameter, so the IN list holds exactly what GetCommaSeparatedValues
                    // returns.
                    categoryIdsString = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
                }
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // This category-only statement is the default: it is the query that runs when
                // neither UseCategoryFilter nor UseModifiedDateFilter is set.
                cmdText = "SELECT ID, NAME FROM ALERT_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ")";
                // UseCategoryFilter is checked first, so when both flags are set the category
                // branch wins and the date bounds do not appear in the WHERE clause.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (categoryIdsString == null)
                    {
                        // A category filter with no categories returns the empty collection
                        // without executing any query.
                        return alertIdentities;
                    }

                    cmdText = "SELECT ID, NAME FROM ALERT_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString != null)
                {
                    // Categories present with a date filter give a combined clause, e.g.
                    // categories A,B and an end date yield CATEGORY_ID in ( A,B ) AND
                    // LAST_MODIFIED_DATE >= @StartLastModifiedDate AND LAST_MODIFIED_DATE <=
                    // @EndLastModifiedDate.
                    cmdText = "SELECT ID, NAME FROM ALERT_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString == null)
                {
                    // With no categories the date range alone filters; the lower bound is always
                    // included and the upper bound only when EndLastModifiedDate has a value.
                    cmdText = @"SELECT ID, NAME FROM ALERT_DEFINITION WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }
                var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                // Parameter binding depends only on UseModifiedDateFilter and on
                // EndLastModifiedDate.HasValue, independent of which branch above built the SQL
                // text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    dbAccessor.AddInParameter(dbCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        dbAccessor.AddInParameter(dbCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                }

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        var formIdentity = new AlertDefinitionIdentity();

                        // ID is read as a byte array and turned into its string form by
                        // BinaryConverter; the detail helpers below reverse this with
                        // ConvertStringToByte when binding ID parameters.
                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        // Names are trimmed so padding from fixed-width columns does not leak into
                        // the identities.
                        formIdentity.Name = Convert.ToString(dbreader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Rows go through AddUnique, whereas the private detail helpers below use
                        // plain Add.
                        alertIdentities.AddUnique(formIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated; any other exception, including a failed cast of
                // the ID column, leaves the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }

            return alertIdentities;
        }

        /// <summary>
        /// To get Event Category identities specified by the argument PackageArtifactFilter instance.
        /// </summary>
        /// <param name="packageArtifactFilter">specified an instance with categories and filter flags</param>
        /// <returns>An EventDefinitionIdentityCollection</returns>
        public EventDefinitionIdentityCollection GetEventIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // Unlike the alert method, validation happens before the collection is created, so a
            // null filter throws before any allocation.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            var eventIdentities = new EventDefinitionIdentityCollection();
            // Null means no categories were supplied; a non-null value is the comma-separated list
            // spliced into the IN clause.
            string categoryIdsString = null;
            string cmdText = null;
            try
            {
                if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
                {
                    categoryIdsString = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
                }
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // Same precedence as the alert method: a category filter ignores the date range,
                // and an empty category list returns the empty collection with no query.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (categoryIdsString == null)
                    {
                        return eventIdentities;
                    }

                    // No default statement is assigned before these branches here, so cmdText only
                    // gets a value when UseCategoryFilter or UseModifiedDateFilter is set.
                    cmdText = "SELECT ID, NAME FROM EVENT_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString != null)
                {
                    // Category list and lower date bound combined; the upper bound is appended
                    // below only when EndLastModifiedDate has a value.
                    cmdText = "SELECT ID, NAME FROM EVENT_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString == null)
                {
                    // Date-only form used when no categories were supplied, e.g. Start set and End
                    // null yields only LAST_MODIFIED_DATE >= @StartLastModifiedDate.
                    cmdText = @"SELECT ID, NAME FROM EVENT_DEFINITION WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }

                var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                // The parameter names bound here must match the placeholders written into cmdText
                // above.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    dbAccessor.AddInParameter(dbCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        dbAccessor.AddInParameter(dbCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                }

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        var formIdentity = new EventDefinitionIdentity();

                        // Binary ID converted to string form, matching the identities produced by
                        // the alert and target methods.
                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        formIdentity.Name = Convert.ToString(dbreader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // AddUnique is used here as in the other two identity queries.
                        eventIdentities.AddUnique(formIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }

            return eventIdentities;
        }

        /// <summary>
        /// To get Business Process Target identities specified by the argument PackageArtifactFilter instance.
        /// </summary>
        /// <param name="packageArtifactFilter">specified an instance with categories and filter flags</param>
        /// <returns>A TargetDefinitionIdentityCollection</returns>
        public TargetDefinitionIdentityCollection GetTargetIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // Validates first, then follows the same branch structure as the event method but
            // reads TARGET_DEFINITION.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            var targetIdentities = new TargetDefinitionIdentityCollection();
            string categoryIdsString = null;
            string cmdText = null;
            try
            {
                if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
                {
                    categoryIdsString = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
                }
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // The category branch takes priority over the date branches, and an empty category
                // list under this filter ends the method before any database call.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    if (categoryIdsString == null)
                    {
                        return targetIdentities;
                    }

                    cmdText = "SELECT ID, NAME FROM TARGET_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString != null)
                {
                    // Category list with a date range; the placeholders correspond to the
                    // parameters bound below.
                    cmdText = "SELECT ID, NAME FROM TARGET_DEFINITION WHERE CATEGORY_ID in ( " + categoryIdsString + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIdsString == null)
                {
                    // Without categories only the modified-date range restricts which targets are
                    // returned.
                    cmdText = @"SELECT ID, NAME FROM TARGET_DEFINITION WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        cmdText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                }
                var dbCommand = dbAccessor.GetSqlStringCommand(cmdText);

                // Start is always bound when the date filter is on; End is bound only when
                // present, mirroring whether its placeholder was appended.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    dbAccessor.AddInParameter(dbCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                        dbAccessor.AddInParameter(dbCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                }

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        var formIdentity = new TargetDefinitionIdentity();

                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        formIdentity.Name = Convert.ToString(dbreader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // Each row becomes a TargetDefinitionIdentity with string ID and trimmed
                        // name.
                        targetIdentities.AddUnique(formIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }

            return targetIdentities;
        }
        #endregion

        #region Common Private Methods 
        /// <summary>
        /// Loads the data fields of one event definition, converting its string ID back to binary
        /// for the EVENT_ID parameter.
        /// </summary>
        private EventDefinitionDataCollection GetEventDefinitionDataCollection(string eventDefinitionId)
        {
            var eventDatas = new EventDefinitionDataCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // ORDER BY ORDER_BY keeps the fields in their stored sequence, and the collection
                // preserves that order because rows are appended as read.
                string SELECT_SQL = @"SELECT ID, NAME, TYPE FROM EVENT_DEFINITION_DATA 
                      WHERE EVENT_ID = @EventDefId ORDER BY ORDER_BY";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        EventDefinitionData eventData = new EventDefinitionData();

                        eventData.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        eventData.Name = Convert.ToString(dbreader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // TYPE is read as a 16-bit integer and cast straight to ProcessDataType,
                        // so the stored value must match an enum member's numeric value.
                        eventData.ProcessDataType = (ProcessDataType)Convert.ToInt16(dbreader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        eventDatas.Add(eventData);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return eventDatas;
        }

        /// <summary>
        /// Loads the process-node mappings of one event and then, in a second pass, each mapping's
        /// data mappings, so one call runs one query plus one more per mapping.
        /// </summary>
        private EventProcessNodeMappingCollection GetNodeMappings(string eventDefinitionId)
        {
            var eventNodeMappings = new EventProcessNodeMappingCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // Each mapping row is joined to its process and activity and kept only at their
                // highest versions. The E.VERSION test sits inside the ACTIVITY subquery's WHERE:
                // when a mapping row is not the latest version for its process, that subquery
                // yields NULL, A.VERSION = NULL is not true, and the row drops out.
                string SELECT_SQL = @"SELECT E.ID, E.PROCESS_ID, E.NODE_ID, E.VERSION, P.PROCESS_NAME, A.ACTIVITY_NAME, E.STATE_IDENTIFIER_VAR_ID
                        FROM EVENT_PROCESS_NODE AS E
                        JOIN BUSINESS_PROCESS AS P ON P.PROCESS_ID = E.PROCESS_ID
                        JOIN ACTIVITY AS A ON (A.PROCESS_ID = E.PROCESS_ID AND  A.node_ID = E.NODE_ID)
                        WHERE E.EVENT_ID = @EventDefId
                        AND P.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) from BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = E.PROCESS_ID)
                        AND A.VERSION = (SELECT MAX(ACTIVITY.VERSION) from ACTIVITY WHERE ACTIVITY.PROCESS_ID = E.PROCESS_ID
                        AND E.VERSION = (SELECT MAX(VERSION) FROM EVENT_PROCESS_NODE WHERE EVENT_PROCESS_NODE.PROCESS_ID = E.PROCESS_ID))";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        EventProcessNodeMapping nodeErvent = new EventProcessNodeMapping();
                        nodeErvent.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        nodeErvent.ProcessId = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(1));
                        // NODE_ID is converted to Int16 and VERSION to double, so fractional
                        // version numbers survive the read.
                        nodeErvent.NodeId = Convert.ToInt16(dbreader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        nodeErvent.Version = Convert.ToDouble(dbreader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        nodeErvent.ProcessName = Convert.ToString(dbreader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        nodeErvent.ActivityName = Convert.ToString(dbreader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        // STATE_IDENTIFIER_VAR_ID is optional; when NULL both state fields keep
                        // whatever default the new mapping has.
                        if (!dbreader.IsDBNull(6))
                        {
                            nodeErvent.StateEventIdVar = Convert.ToString(dbreader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            // StateEventId is given the same trimmed value as StateEventIdVar.
                            nodeErvent.StateEventId = nodeErvent.StateEventIdVar;
                        }
                        eventNodeMappings.Add(nodeErvent);
                    }
                }
                // The data-mapping queries run only after the using block has disposed the mapping
                // reader, so a single reader is open at a time.
                if (eventNodeMappings.Count > 0)
                {
                    foreach (EventProcessNodeMapping nodeEvent in eventNodeMappings)
                    {
                        // Each mapping's data mappings are fetched by the mapping's own string ID,
                        // which GetProcessNodeDataMappings converts back to binary.
                        nodeEvent.DataMappings = GetProcessNodeDataMappings(nodeEvent.Id);
                        foreach (EventProcessDataMapping pm in nodeEvent.DataMappings)
                        {
                            // The data-mapping query does not return a process ID, so each data
                            // mapping inherits ProcessId from its parent node mapping here.
                            pm.ProcessId = nodeEvent.ProcessId;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return eventNodeMappings;
        }

        /// <summary>
        /// Reads the event-data-to-form-field or variable mappings attached to one process-node
        /// mapping.
        /// </summary>
        private EventProcessDataMappingCollection GetProcessNodeDataMappings(string eventProcessNodeId)
        {
            var data = new EventProcessDataMappingCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                string SELECT_SQL = @"SELECT ID,DATA_ID,FORM_FIELD_ID,VARIABLE_ID FROM EVENT_PROCESS_DATA 
                        WHERE MAPPED_EVENT_PROCESS_ID = @EventProcessNodeId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@EventProcessNodeId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventProcessNodeId));
                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        EventProcessDataMapping mapping = new EventProcessDataMapping();

                        mapping.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        mapping.EventDataId = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(1));
                        // FORM_FIELD_ID and VARIABLE_ID are each optional; a NULL leaves the
                        // corresponding property at its default instead of failing the byte-array
                        // cast or string conversion.
                        if (!dbreader.IsDBNull(2))
                        {
                            mapping.FormFieldId = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(2));
                        }
                        if (!dbreader.IsDBNull(3))
                        {
                            // VARIABLE_ID is read as text, unlike FORM_FIELD_ID which is binary
                            // and goes through BinaryConverter.
                            mapping.VariableId = Convert.ToString(dbreader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        data.Add(mapping);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return data;
        }

        /// <summary>
        /// Splits an alert's criteria rows in two: rows with function code 4 are returned as a
        /// collection, while every other row is written onto the passed alertDefinition itself, so
        /// calling this mutates its argument.
        /// </summary>
        private AlertDefinitionCriteriaCollection GetAdditionalFilterCriteria(AlertDefinition alertDefinition)
        {
            var data = new AlertDefinitionCriteriaCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                string SELECT_SQL = @"SELECT ID, DATA_ID, FUNCTION_TYPE,OPERATOR,VALUE FROM ALERT_DEFINITION_CRITERIA 
                      WHERE ALERT_ID = @AlertId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                // Requires alertDefinition and its Identity to be non-null; the alert's string ID
                // is converted to binary for the parameter.
                dbAccessor.AddInParameter(dbCommand, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinition.Identity.Id));

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        AlertDefinitionCriteria alertFilter = new AlertDefinitionCriteria();

                        alertFilter.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        alertFilter.DataId = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(1));
                        // Function is compared as a raw short below, whereas the target version
                        // casts the same kind of column to FunctionType.
                        alertFilter.Function = Convert.ToInt16(dbreader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        alertFilter.Operator = Convert.ToString(dbreader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        alertFilter.Value = Convert.ToString(dbreader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // Rows with function code 4 are collected unchanged; their names are
                        // filled in after the reader closes.
                        if (alertFilter.Function == 4)
                        {
                            data.Add(alertFilter);
                        }
                        else
                        {
                            // FieldId is assigned only when the criterion's DATA_ID differs from
                            // the alert's own ID, so a criterion pointing at the alert itself
                            // leaves FieldId untouched.
                            if (alertFilter.DataId != alertDefinition.Identity.Id)
                            {
                                alertDefinition.FieldId = alertFilter.DataId;
                            }
                            // With several non-4 rows each one overwrites these properties, so the
                            // last row read wins; the query has no ORDER BY, so that row is
                            // whichever the database returns last.
                            alertDefinition.Function = alertFilter.Function;
                            alertDefinition.AlertCondition = alertFilter.Operator;
                            alertDefinition.AlertValue = alertFilter.Value;
                        }
                    }
                }

                // Names are resolved after the reader is disposed, one GetEventDefinitionName
                // query per collected criterion; an unmatched DATA_ID gives an empty DataName.
                foreach (AlertDefinitionCriteria alertFilter in data)
                {
                    alertFilter.DataName = GetEventDefinitionName(alertFilter.DataId);
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return data;
        }

        /// <summary>
        /// Answers whether any target definition references the given event; existence of a first
        /// row is enough.
        /// </summary>
        private bool IsUsedByTarget(string eventDefinitionId)
        {
            bool isUsed = false;
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // SELECT * is used only for existence; no column values are read.
                string SELECT_SQL = @"SELECT * FROM TARGET_DEFINITION WHERE EVENT_ID = @EventDefId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // A single Read suffices: one matching row sets true, and the reader is
                    // disposed without scanning further rows.
                    if (dbreader.Read())
                    {
                        isUsed = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return isUsed;
        }

        /// <summary>
        /// Looks up the name of one event data field by its ID.
        /// </summary>
        private string GetEventDefinitionName(string eventDefinitionId)
        {
            // Returned unchanged when no row matches, so callers receive an empty string rather
            // than null for an unknown ID.
            string name = string.Empty;
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                string SELECT_SQL = @"SELECT NAME FROM EVENT_DEFINITION_DATA 
                        WHERE ID = @EventDefId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@EventDefId", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinitionId));
                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // If more than one row were returned, each would overwrite name and the last
                    // one read would be kept.
                    while (dbreader.Read())
                    {
                        name = Convert.ToString(dbreader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return name;
        }

        /// <summary>
        /// Target counterpart of GetAdditionalFilterCriteria: Additional criteria are returned, and
        /// every other row overwrites fields on the passed targetDefinition.
        /// </summary>
        private TargetDefinitionCriteriaCollection GetTargetDefinitionCriteria(TargetDefinition targetDefinition)
        {
            var data = new TargetDefinitionCriteriaCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlAuthentication);
                // The data-field name comes from a correlated subquery in the same statement, so
                // unlike the alert version no follow-up query per criterion is needed.
                string SELECT_SQL = @"SELECT TARGET.ID, TARGET.DATA_ID, 
                                (SELECT NAME FROM EVENT_DEFINITION_DATA WHERE ID=TARGET.DATA_ID) AS DATA_NAME,
                                TARGET.FUNCTION_TYPE,OPERATOR,VALUE
                               FROM TARGET_DEFINITION_CRITERIA TARGET
                              WHERE TARGET_ID = @TargetId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(SELECT_SQL);
                dbAccessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));

                using (DatabaseReader dbreader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbreader.Read())
                    {
                        TargetDefinitionCriteria targetFilter = new TargetDefinitionCriteria();

                        targetFilter.Id = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(0));
                        targetFilter.DataId = BinaryConverter.ConvertByteToString((Byte[])dbreader.GetColumnValue(1));
                        targetFilter.DataName = Convert.ToString(dbreader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // The stored FUNCTION_TYPE is read as Int16 and cast to FunctionType; the
                        // cast back to short below restores the same numeric value on the
                        // definition.
                        targetFilter.Function = (FunctionType)Convert.ToInt16(dbreader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        targetFilter.Operator = Convert.ToString(dbreader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        targetFilter.Value = Convert.ToString(dbreader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        // Only FunctionType.Additional rows go into the returned collection; the
                        // others describe the target's own condition.
                        if (targetFilter.Function == FunctionType.Additional)
                        {
                            data.Add(targetFilter);
                        }
                        else
                        {
                            // As in the alert version, FieldId changes only when DATA_ID differs
                            // from the target's own ID.
                            if (targetFilter.DataId != targetDefinition.Identity.Id)
                            {
                                targetDefinition.FieldId = targetFilter.DataId;
                            }
                            // Several non-Additional rows overwrite Function, TargetCondition and
                            // TargetValue in turn, leaving the values from the last row read.
                            targetDefinition.Function = (short)targetFilter.Function;
                            targetDefinition.TargetCondition = targetFilter.Operator;
                            targetDefinition.TargetValue = targetFilter.Value;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // DbException from any step, including the criteria read, is rethrown as a
                // DATAOBJECT_DB_FAILURE system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DATAOBJECT_DB_FAILURE, dbException);
            }
            return data;
        }
        #endregion Common Private Methods
    }
}
