/*
 * Reads alert and target definitions from the main database, and answers whether a given alert or
 * target definition exists or whether an alert name is already taken. Each method opens its own
 * DatabaseAccessor and runs a parameterised SQL string with binary ID parameters. It maps reader
 * columns by position onto model objects and wraps only DbException in a repository system
 * exception. The single-item getters and the ID-list getter then look up criteria and the event
 * definition for each object. Event data fields that are not yet covered are added as extra
 * criteria. Defining CODE_ANALYSIS keeps the conditional SuppressMessage attribute further down in
 * the compiled assembly.
 */
#define CODE_ANALYSIS

#region namespace references
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Globalization;

using Agility.Common.Validation;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Repository.SqlCommon.SqlGenerators;

using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class BusinessEventCommonRepository : BaseRepository, IBusinessEventRepository
    {
        /// <summary>
        /// Loads one alert definition by ID and fills its AdditionalFilterCriteria from the stored
        /// criteria plus the event's data fields. Returns null when no row matches.
        /// </summary>
        public AlertDefinition GetAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Rejects a null identity before any database work. The Id inside it is not checked
            // here and goes straight to the binary conversion.
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
            AlertDefinition alertDefinition = null;
            try
            {
                // A fresh accessor is built on every call, so these methods share no connection or
                // reader state.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // Both joins are LEFT OUTER, so an alert with no matching resource or business
                // process still returns a row with NULLs in those columns. The EVENT_NAME subquery
                // supplies column 11 and BUSINESS_PROCESS.CATEGORY_ID supplies column 12.
                string query = @"SELECT A.ID, A.CATEGORY_ID, A.NAME, A.DESCRIPTION, A.EVENT_ID, A.GENERATED_SQL, A.LAST_MODIFIED_DATE,
                        A.LAST_MODIFIED_RESOURCE_ID, A.FREQUENCY, A.ALERT_PROCESS_ID, AW_RESOURCE.RESOURCE_NAME, (SELECT NAME FROM EVENT_DEFINITION WHERE ID = A.EVENT_ID) AS EVENT_NAME,BUSINESS_PROCESS.CATEGORY_ID 
                        FROM ALERT_DEFINITION AS A 
                        LEFT OUTER JOIN AW_RESOURCE ON A.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        LEFT OUTER JOIN BUSINESS_PROCESS ON A.ALERT_PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID 
                        WHERE A.ID = @AlertId 
                        ORDER BY A.NAME";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                // The string ID is converted to bytes because the ID column is compared as binary.
                // The same conversion is reversed with ConvertByteToString when reading the
                // columns back.
                dbAccessor.AddInParameter(dbCommand, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Uses a loop rather than a single Read, so if the ID matched several rows the
                    // last one would overwrite the earlier ones.
                    while (dbReader.Read())
                    {
                        alertDefinition = new AlertDefinition();
                        // Columns 0, 1 and 4 are cast to byte[] with no IsDBNull check, so these
                        // columns are expected to always hold values. Columns 3, 7, 9, 10 and 12
                        // are checked first.
                        alertDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        alertDefinition.CategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        alertDefinition.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(3))
                        {
                            alertDefinition.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        alertDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        // The event identity pairs the event ID from column 4 with the name from
                        // the EVENT_NAME subquery in column 11, so callers get the event name
                        // without another lookup.
                        EventDefinitionIdentity identity = new EventDefinitionIdentity()
                        {
                            Id = alertDefinition.EventId,
                            Name = Convert.ToString(dbReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim(),
                        };
                        alertDefinition.EventDefinitionIdentity = identity;
                        alertDefinition.GeneratedSql = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        // Convert.ToDateTime is applied without a null check, so
                        // LAST_MODIFIED_DATE must be present for the row to map.
                        alertDefinition.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(7))
                        {
                            alertDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        // Frequency is stored here as a raw Int16, whereas the target methods cast
                        // the same kind of column to the Frequency enum.
                        alertDefinition.Frequency = Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(9))
                        {
                            alertDefinition.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9));
                        }
                        // Column 10 comes from the AW_RESOURCE join, so it is NULL when the
                        // last-modified resource is missing or unset, and the name falls back to
                        // "Unknown".
                        if (!dbReader.IsDBNull(10))
                        {
                            alertDefinition.LastModifiedBy = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            alertDefinition.LastModifiedBy = "Unknown";
                        }
                        // Column 12 is NULL when the alert has no process or the process row is
                        // missing, and ProcessCategoryId then keeps its default.
                        if (!dbReader.IsDBNull(12))
                        {
                            alertDefinition.ProcessCategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(12));
                        }
                    }
                }

                // Enrichment runs only after the reader is disposed and only for a found alert. A
                // missing ID skips the follow-up calls and returns null.
                if (alertDefinition != null)
                {
                    // Stored criteria are fetched first so the loop below can tell which event
                    // fields are already covered.
                    AlertDefinitionCriteriaCollection alertCollection = this.GetAdditionalFilterCriteria(alertDefinition);
                    EventDefinitionIdentity eventDefinitionIdentity = new EventDefinitionIdentity();
                    eventDefinitionIdentity.Id = alertDefinition.EventId;
                    // The event definition is loaded through a separate repository call using only
                    // the event ID read above.
                    EventDefinition eventDefinition = this.GetEventDefinition(eventDefinitionIdentity);
                    if (eventDefinition != null && eventDefinition.Data != null)
                    {
                        foreach (EventDefinitionData evtDef in eventDefinition.Data)
                        {
                            // A field counts as covered when any stored criterion has the same
                            // DataId. For example, stored criteria {A} and event fields {A, B, C}
                            // with FieldId C add only B.
                            bool flag = alertCollection.Any(filter => filter.DataId == evtDef.Id);
                            // The field named by the alert's FieldId is also treated as covered,
                            // so it is never added as a filter criterion.
                            if (evtDef.Id == alertDefinition.FieldId)
                            {
                                flag = true;
                            }

                            if (!flag)
                            {
                                // New criteria carry only the field's id and name, so each
                                // uncovered event field appears as a blank criterion alongside the
                                // stored ones.
                                AlertDefinitionCriteria alertCriteria = new AlertDefinitionCriteria();
                                alertCriteria.DataId = evtDef.Id;
                                alertCriteria.DataName = evtDef.Name;
                                alertCollection.Add(alertCriteria);
                            }
                        }
                    }
                    // Assigned even when the collection is empty, unlike the target methods, which
                    // assign Criteria only when it has items.
                    alertDefinition.AdditionalFilterCriteria = alertCollection;
                }

            }
            catch (DbException ex)
            {
                // Only DbException is wrapped. Cast or conversion errors from the mapping above
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }

            // Null here means no row matched the ID.
            return alertDefinition;
        }

        /// <summary>
        /// DoesAlertDefinitionNameAlreadyExist
        /// </summary>
        /// <param name="alertDefinitionIdentity"></param>
        /// <returns></returns>
        public bool DoesAlertDefinitionNameAlreadyExist(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // A null identity is rejected. Both Name and Id are used by the query below.
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // Excludes the alert's own ID, so saving an alert under its current name returns
                // false. Only a different alert with the same name gives true.
                string cmd = @" Select ID, NAME
							    FROM ALERT_DEFINITION
							    WHERE NAME = @Name AND ID <> @Id";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmd);
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, alertDefinitionIdentity.Name);
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // One row is enough to prove a clash. Returning inside the using block still
                    // disposes the reader.
                    if (dbReader.Read())
                    {
                        return true;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }
            // Reached only when the query returned no rows.
            return false;
        }

        /// <summary>
        /// DoesAlertDefinitionExists
        /// </summary>
        /// <param name="alertDefinitionIdentity"></param>
        /// <returns></returns>
        public bool DoesAlertDefinitionExists(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);
            bool doesAlertDefinitionExists = false;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // COUNT(*) always returns one row, so the Read below normally succeeds and the
                // count decides the result.
                string cmd = @"SELECT COUNT(*) FROM ALERT_DEFINITION WHERE  ID=@AlertId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmd);
                dbAccessor.AddInParameter(dbCommand, "@AlertId", DbType.Binary, BinaryConverter.ConvertStringToByte(alertDefinitionIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // Any count above zero means the ID exists. Zero leaves the flag at false.
                        if (Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            doesAlertDefinitionExists = true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }
            return doesAlertDefinitionExists;
        }

        /// <summary>
        /// Lists target definitions matching a category, resource and name search taken from the
        /// filter, ordered by name. Unlike the other getters it loads no criteria and no event
        /// name.
        /// </summary>
        public TargetDefinitionCollection GetTargetDefinitions(TargetDefinitionFilter targetDefinitionFilter)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionFilter", targetDefinitionFilter);

            // An empty collection is returned, not null, when nothing matches.
            TargetDefinitionCollection targetDefinitionCollection = new TargetDefinitionCollection(); ;
            try
            {
                StringBuilder commandText = new StringBuilder();
                SearchTextFilter searchTextFilter = new SearchTextFilter();
                SearchTextSqlGenerator sqlGenerator = new SearchTextSqlGenerator();

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // This base SELECT has no WHERE. The WHERE clause and its parameters come from the
                // SQL generator below.
                commandText.Append(@"SELECT T.ID, T.CATEGORY_ID, T.NAME, T.DESCRIPTION, T.EVENT_ID, T.GENERATED_SQL, T.LAST_MODIFIED_DATE,
                    T.LAST_MODIFIED_RESOURCE_ID, T.FREQUENCY , AW_RESOURCE.RESOURCE_NAME
                    FROM TARGET_DEFINITION AS T
                    LEFT OUTER JOIN AW_RESOURCE ON T.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID");

                // The generator is told which column holds the category and which column the
                // search text applies to, so the clause it builds targets the T alias.
                searchTextFilter.CategoryColumn = "T.CATEGORY_ID";
                searchTextFilter.Category = targetDefinitionFilter.CategoryIdentity;
                searchTextFilter.Resource = targetDefinitionFilter.ResourceIdentity;
                searchTextFilter.SearchColumn = "T.NAME";
                searchTextFilter.SearchText = targetDefinitionFilter.SearchText;
                DatabaseParameterCollection dbParameters;
                //Create command text with search text filter criteria.
                commandText.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameters));

                // ORDER BY has to come after the generated clause, so the append order here
                // matters.
                commandText.Append(" ORDER BY T.NAME");

                //Create dbCommand for running query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());

                //Bindparameters to dbCommand
                if (dbParameters != null && dbParameters.Count > 0)
                {
                    // Parameters are bound only when the generator produced some. A clause with no
                    // placeholders needs none.
                    dbAccessor.AddInParameters(dbCommand, dbParameters);
                }
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        //Create targetDefinition to add it to the collection list.
                        TargetDefinition targetDefinition = new TargetDefinition();
                        targetDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        targetDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        targetDefinition.Identity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(3))
                        {
                            targetDefinition.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        targetDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        targetDefinition.GeneratedSql = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        targetDefinition.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(7))
                        {
                            targetDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        // The stored small integer is cast straight to the Frequency enum, with no
                        // check that the value is a defined member.
                        targetDefinition.Frequency = (Frequency)Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(9))
                        {
                            targetDefinition.LastModifiedBy = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            // Same fallback as for alerts: a missing resource row gives "Unknown".
                            targetDefinition.LastModifiedBy = "Unknown";
                        }

                        targetDefinitionCollection.Add(targetDefinition);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }

            return targetDefinitionCollection;
        }


        /// <summary>
        /// The suppression is kept in the build only because CODE_ANALYSIS is defined at the top of
        /// the file.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public TargetDefinitionCollection GetTargetDefinitions(StringCollection targetIds)
        {
            // A null list is rejected. An empty list is handled further down by returning an empty
            // collection.
            ArgumentValidator.ValidateForNotNull("targetIds", targetIds);

            // Rows are first collected into the temporary collection. Enrichment then needs
            // further repository calls, which run only after the reader is disposed, and the
            // enriched items go into the returned collection.
            TargetDefinitionCollection targetDefinitionCollectionTemp = new TargetDefinitionCollection();
            TargetDefinitionCollection targetDefinitionCollection = new TargetDefinitionCollection();
            try
            {
                StringBuilder commandText = new StringBuilder();
                SearchTextFilter searchTextFilter = new SearchTextFilter();
                SearchTextSqlGenerator sqlGenerator = new SearchTextSqlGenerator();

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                commandText.Append(@"SELECT T.ID, T.CATEGORY_ID, T.NAME, T.DESCRIPTION, T.EVENT_ID, T.GENERATED_SQL, T.LAST_MODIFIED_DATE,
                    T.LAST_MODIFIED_RESOURCE_ID, T.FREQUENCY , AW_RESOURCE.RESOURCE_NAME
                    FROM TARGET_DEFINITION AS T
                    LEFT OUTER JOIN AW_RESOURCE ON T.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID");

                searchTextFilter.CategoryColumn = "T.CATEGORY_ID";
                // The category and resource filters use fixed identities, not values from the
                // caller, so every lookup by ID passes through the same generated clause.
                searchTextFilter.Category = new CategoryIdentity() { Id = "DF6F07856D1D47BBB68F35901162EAD1" };
                searchTextFilter.Resource = new ResourceIdentity() { Id = "7DF43CCDF24611D2804B00104B71BD10" };
                searchTextFilter.SearchColumn = "T.NAME";
                // A null search text means the search column is passed to the generator with no
                // text.
                searchTextFilter.SearchText = null;
                DatabaseParameterCollection dbParameters;
                //Create command text with search text filter criteria.
                commandText.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameters));

                // Parameter names and values are kept in parallel lists, and the same index links
                // each name to its ID when binding.
                List<string> targetIdParameterNames = new List<string>();
                List<string> targetIdValues = new List<string>();
                foreach (string targetId in targetIds)
                {
                    // Names are numbered by position. For example, three IDs give @TargetId0,
                    // @TargetId1 and @TargetId2, so duplicate IDs still get distinct parameter
                    // names.
                    targetIdParameterNames.Add("@TargetId" + targetIdParameterNames.Count.ToString(CultureInfo.InvariantCulture));
                    targetIdValues.Add(targetId);
                }

                // With no IDs the method returns the empty collection before any command is built
                // or executed.
                if (targetIdParameterNames.Count == 0)
                {
                    return targetDefinitionCollection;
                }

                // Three IDs produce " AND T.ID IN (@TargetId0, @TargetId1, @TargetId2)". This text
                // starts with AND and joins onto the clause generated above.
                commandText.Append(" AND T.ID IN (" + string.Join(", ", targetIdParameterNames) + ")");

                commandText.Append(" ORDER BY T.NAME");

                //Create dbCommand for running query
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());

                //Bindparameters to dbCommand
                if (dbParameters != null && dbParameters.Count > 0)
                {
                    // Generator parameters are bound before the ID parameters, and both sets must
                    // match the placeholders in the finished text.
                    dbAccessor.AddInParameters(dbCommand, dbParameters);
                }
                for (int index = 0; index < targetIdParameterNames.Count; index++)
                {
                    // Each ID string is converted to bytes to match the binary ID column, the same
                    // way as in the single-ID lookups.
                    dbAccessor.AddInParameter(dbCommand, targetIdParameterNames[index], DbType.Binary, BinaryConverter.ConvertStringToByte(targetIdValues[index]));
                }
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Rows arrive sorted by name, so the results follow name order rather than the
                    // order of targetIds.
                    while (dbReader.Read())
                    {
                        //Create targetDefinition to add it to the collection list.
                        TargetDefinition targetDefinition = new TargetDefinition();
                        targetDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        targetDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        targetDefinition.Identity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(3))
                        {
                            targetDefinition.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        targetDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        targetDefinition.GeneratedSql = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        targetDefinition.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(7))
                        {
                            targetDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        targetDefinition.Frequency = (Frequency)Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(9))
                        {
                            targetDefinition.LastModifiedBy = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            targetDefinition.LastModifiedBy = "Unknown";
                        }

                        // Items are only buffered here. Criteria and event data are added after
                        // the reader closes.
                        targetDefinitionCollectionTemp.Add(targetDefinition);
                    }
                }

                // For each row this issues one GetTargetDefinitionCriteria call and one
                // GetEventDefinition call, so database round trips grow with the number of
                // targets.
                foreach (TargetDefinition targetDef in targetDefinitionCollectionTemp)
                {
                    if (targetDef != null)
                    {
                        // The stored criteria for this target are loaded first so the check below
                        // can skip event fields already covered.
                        TargetDefinitionCriteriaCollection criteriaCollection = GetTargetDefinitionCriteria(targetDef); ;
                        EventDefinitionIdentity identity = new EventDefinitionIdentity();
                        identity.Id = targetDef.EventId;
                        EventDefinition eventDef = GetEventDefinition(identity);
                        if (eventDef != null && eventDef.Data != null)
                        {
                            foreach (EventDefinitionData evtDef in eventDef.Data)
                            {
                                // The inner loop runs over all criteria with no break, and the
                                // flag only ever moves from false to true.
                                bool flag = false;
                                foreach (TargetDefinitionCriteria criteria in criteriaCollection)
                                {
                                    if (evtDef.Id == criteria.DataId)
                                    {
                                        flag = true;
                                    }
                                }


                                // The target's own FieldId field is never added as a criterion.
                                if (evtDef.Id == targetDef.FieldId)
                                {
                                    flag = true;
                                }

                                if (!flag)
                                {
                                    // Uncovered event fields are added as criteria holding only
                                    // the field's id and name.
                                    TargetDefinitionCriteria criteria = new TargetDefinitionCriteria();
                                    criteria.DataId = evtDef.Id;
                                    criteria.DataName = evtDef.Name;
                                    criteriaCollection.Add(criteria);
                                }
                            }
                        }
                        // Criteria is set only when there is at least one item. Otherwise the
                        // target keeps whatever Criteria its constructor gave it.
                        if (criteriaCollection.Count > 0)
                        {
                            targetDef.Criteria = criteriaCollection;
                        }
                        // Only non-null items are added, and each keeps its name order from the
                        // query.
                        targetDefinitionCollection.Add(targetDef);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }

            return targetDefinitionCollection;
        }

        /// <summary>
        /// Loads one target definition by ID, including its event name and its stored criteria
        /// combined with the event's uncovered data fields. Returns null when no row matches.
        /// </summary>
        public TargetDefinition GetTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // A null identity is rejected. The Id is converted to binary for the query.
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            TargetDefinition targetDefinition = null;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // The EVENT_NAME subquery becomes column 10, so column positions here differ from
                // the list queries, which have no column 10.
                string query = @"SELECT T.ID, T.CATEGORY_ID, T.NAME, T.DESCRIPTION, T.EVENT_ID, T.GENERATED_SQL, T.LAST_MODIFIED_DATE,
                        T.LAST_MODIFIED_RESOURCE_ID, T.FREQUENCY , AW_RESOURCE.RESOURCE_NAME, (SELECT NAME FROM EVENT_DEFINITION WHERE ID = T.EVENT_ID) AS EVENT_NAME
                        FROM TARGET_DEFINITION AS T 
                        LEFT OUTER JOIN AW_RESOURCE ON T.LAST_MODIFIED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
                        WHERE T.ID = @TargetId 
                        ORDER BY T.NAME";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(query);
                dbAccessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // As with alerts, the loop leaves the last matching row in targetDefinition.
                    while (dbReader.Read())
                    {
                        targetDefinition = new TargetDefinition();
                        targetDefinition.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        targetDefinition.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                        targetDefinition.Identity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(3))
                        {
                            targetDefinition.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        targetDefinition.EventId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        // The event identity takes its name from column 10 so callers have it
                        // without loading the event definition.
                        EventDefinitionIdentity identity = new EventDefinitionIdentity()
                        {
                            Id = targetDefinition.EventId,
                            Name = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim(),
                        };
                        targetDefinition.EventDefinitionIdentity = identity;
                        targetDefinition.GeneratedSql = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        targetDefinition.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(7))
                        {
                            targetDefinition.LastModifiedById = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        targetDefinition.Frequency = (Frequency)Convert.ToInt16(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(9))
                        {
                            targetDefinition.LastModifiedBy = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            targetDefinition.LastModifiedBy = "Unknown";
                        }
                    }
                }

                // Enrichment runs only after the reader is disposed and only when a row was found.
                if (targetDefinition != null)
                {
                    // Stored criteria are fetched first so event fields they already cover are not
                    // duplicated.
                    TargetDefinitionCriteriaCollection criteriaCollection = this.GetTargetDefinitionCriteria(targetDefinition);                    
                    EventDefinitionIdentity eventDefinitionIdentity = new EventDefinitionIdentity();
                    eventDefinitionIdentity.Id = targetDefinition.EventId;
                    EventDefinition eventDefinition = this.GetEventDefinition(eventDefinitionIdentity);
                    if (eventDefinition != null && eventDefinition.Data != null)
                    {
                        foreach (EventDefinitionData evtDef in eventDefinition.Data)
                        {
                            bool flag = false;
                            // A field is covered when any stored criterion has the same DataId.
                            // For example, criteria {X} and event fields {X, Y} with FieldId unset
                            // add only Y.
                            foreach (TargetDefinitionCriteria criteria in criteriaCollection)
                            {
                                if (evtDef.Id == criteria.DataId)
                                {
                                    flag = true;
                                }
                            }

                            // The target's FieldId field is excluded from the added criteria.
                            if (evtDef.Id == targetDefinition.FieldId)
                            {
                                flag = true;
                            }

                            if (!flag)
                            {
                                TargetDefinitionCriteria criteria = new TargetDefinitionCriteria();
                                criteria.DataId = evtDef.Id;
                                criteria.DataName = evtDef.Name;
                                criteriaCollection.Add(criteria);
                            }
                        }
                    }
                    // An empty result leaves Criteria at its default rather than assigning an
                    // empty collection.
                    if (criteriaCollection.Count > 0)
                    {
                        targetDefinition.Criteria = criteriaCollection;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }

            // Null here means no target matched the ID.
            return targetDefinition;
        }

        /// <summary>
        /// DoesTargetDefinitionExists
        /// </summary>
        /// <param name="targetDefinitionIdentity"></param>
        /// <returns></returns>
        public bool DoesTargetDefinitionExists(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // A null identity is rejected. Only its Id is used.
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);
            bool doesTargetDefinitionExists = false;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

                // COUNT(*) yields one row, so existence comes from the count value rather than
                // from whether any row was returned.
                string cmd = @"SELECT COUNT(*) FROM TARGET_DEFINITION WHERE  ID=@TargetId";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(cmd);
                dbAccessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinitionIdentity.Id));
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dbReader.Read())
                    {
                        // Any count above zero means the ID exists. Zero leaves the flag at false.
                        if (Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            doesTargetDefinitionExists = true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryException, ex);
            }
            return doesTargetDefinitionExists;
        }
    }
}
