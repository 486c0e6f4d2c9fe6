/*
 * Reads server-side data from the main SQL Server database: localised lookup lists, logged-on
 * session counts, the current export document id, active system-level worker tasks, and business
 * rule versions that exceed a retention count. Each database method opens a new DatabaseAccessor
 * on MainDBConnectionString, binds values as typed parameters, reads the results into model
 * objects, and rethrows any DbException as a system exception with ErrorCode.DatabaseError. The
 * two worker task queries share one pattern: optional include and exclude fragments go into {0}
 * and {1}, and numbered parameters are then added to match them. GetBusinessRulesToDelete and
 * GetBusinessRuleToDelete work as a pair: the first finds rules that have too many released
 * versions, and the second picks which version of one such rule to remove.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    ///     Sql Server Common DataBase Operations for Server
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        ///     Retrieves the static data lists.
        /// </summary>
        /// <param name="staticDataListIn">The staticDataListIn.</param>
        /// <param name="staticDataList">Static data list to be returned</param>
        /// <param name="language">Requested language(s)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "1",
            Justification = "Ported As in 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Ported As in 5.5")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported As in 5.5")]
        public void GetStaticDataListItems(Lookup staticDataListIn, ref Lookup staticDataList, string language = default)
        {
            // Input with no items clears the output's Items and returns, leaving every other
            // output field as it was; a null staticDataListIn is handled the same way.
            if (staticDataListIn != null && staticDataListIn.Items != null && staticDataListIn.Items.Count > 0)
            {
                // An empty language goes to the else branch, but only a null language also copies
                // LanguageItems and HasTranslatedItems there. For example, "" yields the base
                // items and default only, while null yields them plus the full set of
                // translations.
                if (!string.IsNullOrEmpty(language))
                {
                    try
                    {
                        // Locales are tried in the order ExtractLocales returns them, and the
                        // first one that matches wins. If "fr" and "de" are requested and both
                        // have translated items, the "fr" items are returned.
                        foreach (string locale in LocalisationConstants.ExtractLocales(language))
                        {
                            // Both sides are upper-cased with the invariant culture, so the
                            // language match ignores case, for example "en-GB" against "EN-GB".
                            LookupLanguage languageItem = staticDataListIn.LanguageItems.FirstOrDefault(langData => langData.Language.ToUpperInvariant() == locale.ToUpperInvariant());
                            // A language entry with null Items is skipped, so the loop moves on to
                            // the next requested locale instead of returning an empty list.
                            if (languageItem != null && languageItem.Items != null)
                            {
                                staticDataList.Items = new ChoiceDataSourceEntityCollection();
                                staticDataList.Items = languageItem.Items;
                                staticDataList.DefaultValue = languageItem.DefaultValue;
                                // This early return skips the Description and LastModified copies
                                // below, so a translated result keeps whatever those fields
                                // already held in staticDataList.
                                return;
                            }
                        }

                        // Reached when no requested locale has translated items; the untranslated
                        // base items and default value are used.
                        staticDataList.DefaultValue = staticDataListIn.DefaultValue;
                        staticDataList.Items = staticDataListIn.Items;
                    }
                    catch (DalsaTix.Common.ErrorHandling.SystemException)
                    {
                        {
                            staticDataList.Items = new ChoiceDataSourceEntityCollection();
                            staticDataList.Items = staticDataListIn.Items;
                            staticDataList.DefaultValue = staticDataListIn.DefaultValue;
                        }
                    }
                }
                else
                {
                    staticDataList.Items = new ChoiceDataSourceEntityCollection();
                    staticDataList.Items = staticDataListIn.Items;

                    if (language == null)
                    {
                        // Passing the whole translation set through lets the caller resolve
                        // languages itself when none was requested.
                        staticDataList.LanguageItems = staticDataListIn.LanguageItems;
                        staticDataList.HasTranslatedItems = staticDataListIn.HasTranslatedItems;
                    }

                    staticDataList.DefaultValue = staticDataListIn.DefaultValue;
                }

                // These audit fields are copied on every non-empty path except the early return
                // for a matched translation.
                staticDataList.Description = staticDataListIn.Description;
                staticDataList.LastModifiedDate = staticDataListIn.LastModifiedDate;
                staticDataList.LastModifiedUser = staticDataListIn.LastModifiedUser;
            }
            else
            {
                staticDataList.Items = null;
            }
        }

        /// <summary>
        ///     Check whether localisation string exists for specified language
        /// </summary>
        /// <param name="localisationIdentity">localisationIdentity - it includes version, languge and unique id</param>
        /// <returns>true if data exists for specified language, otherwise false</returns>
        public bool CheckLocalisationStringsExistsForLanguage(LocalisationIdentity localisationIdentity)
        {
            // A null identity is rejected before any connection is opened.
            ArgumentValidator.ValidateForNotNull(nameof(localisationIdentity), localisationIdentity);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Only whether a row exists matters here; the LOCALISED_STRINGS value itself is
                // never read.
                string commandString = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND LANGUAGE = @Language";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);
                // The string Id is turned into bytes with BinaryConverter to match the binary
                // OWNER_ID column. Version is bound as a decimal and Language as a string.
                dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(localisationIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, localisationIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@Language", DbType.String, localisationIdentity.Language);

                // The using block disposes the reader even when the method returns from inside it.
                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (rdr.Read())
                    {
                        return true;
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                // Only DbException is translated; errors raised by BinaryConverter or the
                // validator reach the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return false;
        }

        /// <summary>
        ///     Get logged on user session count
        /// </summary>
        /// <param name="categoryId">Category unique id</param>
        /// <returns>logged on user session count</returns>
        public int GetLoggedOnUserSessionCountForCategory(string categoryId)
        {
            int sessionCount = 0;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The join to AW_RESOURCE limits the count to sessions whose resource belongs to
                // the given category. STATE = 0 keeps only rows in state 0, and COUNT(SESSION_ID)
                // ignores rows where SESSION_ID is null.
                string commandString = @"SELECT COUNT(SESSION_ID) FROM AW_LOGGEDON_USER U JOIN AW_RESOURCE R
                            ON U.RESOURCE_ID = R.RESOURCE_ID WHERE STATE = 0 AND CATEGORY_ID = @CategoryId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);
                // categoryId is not validated here, so its handling depends on
                // BinaryConverter.ConvertStringToByte.
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // A COUNT query returns one row even when nothing matches, so the result is
                    // normally the counted value, and 0 is returned only if the reader yields no
                    // row.
                    if (rdr.Read())
                    {
                        sessionCount = Convert.ToInt32(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return sessionCount;
        }

        /// <summary>
        ///     Get logged on user session count
        /// </summary>
        /// <returns>logged on user session count</returns>
        public int GetLoggedOnUserSessionCount()
        {
            int sessionCount = 0;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Counts every AW_LOGGEDON_USER row in state 0, across all categories.
                string commandString = "SELECT COUNT(*) FROM AW_LOGGEDON_USER WHERE STATE = 0";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (rdr.Read())
                    {
                        sessionCount = Convert.ToInt32(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return sessionCount;
        }

        /// <summary>
        ///     Get Limited user session count
        /// </summary>
        /// <returns>logged on user session count</returns>
        public int GetLoggedOnLimitedUserSessionCount()
        {
            int sessionCount = 0;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Unlike the other two counts, there is no STATE filter here, so every row with
                // the limited-user protocol counts whatever its state.
                string commandString = @"SELECT COUNT(*) FROM AW_LOGGEDON_USER WHERE LOGON_PROTOCOL = @LimitedUserProtocol";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);
                // The enum is cast to short to match the Int16 parameter type used for
                // LOGON_PROTOCOL.
                dbAccessor.AddInParameter(dbCommand, "@LimitedUserProtocol", DbType.Int16, (short)LogOnProtocol.LimitedUser);

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (rdr.Read())
                    {
                        sessionCount = Convert.ToInt32(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return sessionCount;
        }

        /// <summary>
        ///     Gets the current export document id
        /// </summary>
        /// <returns>current document id</returns>
        public int RetrieveCurrentExportDocumentId()
        {
            // If EXPORT_CONNECTOR_DOCUMENT has no rows, the method returns 1.
            int currentDocId = 1;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string commandString = @"SELECT CURRENT_DOC_ID FROM EXPORT_CONNECTOR_DOCUMENT";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read; any further rows the table holds are ignored.
                    if (rdr.Read())
                    {
                        currentDocId = Convert.ToInt32(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return currentDocId;
        }

        /// <summary>
        ///     Gets the integration server worker tasks.
        /// </summary>
        /// <param name="filter">Task Type to be filtered.</param>
        /// <returns>
        ///     List of the worker tasks.
        /// </returns>
        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            // The filter object is required, but its TaskType and ExcludeType lists may each be
            // null or empty, which means no restriction of that kind.
            ArgumentValidator.ValidateForNotNull(nameof(filter), filter);

            WorkerTaskCollection result = new WorkerTaskCollection();
            try
            {
                // {0} takes the include fragment and {1} the exclude fragment. Both are empty
                // strings when the matching list is empty, which leaves just ACTIVE plus
                // SYSTEM_LEVEL = 1.
                string sqlString = @" SELECT ID, TASK_TYPE, DATA_XML, 
                                CREATED_DATE_TIME, DUE_DATE_TIME, SYSTEM_LEVEL, INTERVAL_PERIOD_IN_SECS, OP_START_TIME_HOURS, OP_START_TIME_MINS, OP_END_TIME_HOURS, OP_END_TIME_MINS
                                FROM WORKER_TASK WITH (NOLOCK) WHERE ACTIVE = @ActiveStatus {0} {1} AND SYSTEM_LEVEL = 1";

                string taskTypes = string.Empty;
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    // A trailing space is added so the include fragment stays apart from the
                    // exclude fragment that follows it in the format.
                    taskTypes = GenerateWorkerTaskType(filter.TaskType) + " ";
                }

                string excludeTypes = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    excludeTypes = GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                // The fragments become part of the SQL text, while the task type values are bound
                // below as parameters.
                sqlString = string.Format(CultureInfo.InvariantCulture, sqlString, taskTypes, excludeTypes);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);

                // WorkerTaskActiveStatus.Active is passed as an enum value with DbType.Int16, so
                // the accessor has to turn it into a smallint.
                dbAccessor.AddInParameter(dbCommand, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);

                // Parameters are numbered from 1 in list order, so a TaskType list of [X, Y] binds
                // @TaskType1 = X and @TaskType2 = Y. The fragment from GenerateWorkerTaskType has
                // to refer to the same names for the values to be used.
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    int i = 1;
                    foreach (WorkerTaskType taskType in filter.TaskType)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@TaskType" + i.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        i++;
                    }
                }

                // Exclude parameters have their own numbering from 1 (@ExcludeType1,
                // @ExcludeType2, …), separate from the include names.
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    int i = 1;
                    foreach (WorkerTaskType taskType in filter.ExcludeType)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ExcludeType" + i.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        i++;
                    }
                }

                // Only the first table in the returned DataSet is read.
                DataSet ds = dbAccessor.ExecuteDataSet(dbCommand);

                if (ds != null)
                {
                    // Columns are read by position in SELECT order: 0 ID, 1 TASK_TYPE, 2 DATA_XML,
                    // 3 CREATED_DATE_TIME, 6 INTERVAL_PERIOD_IN_SECS, and 7 to 10 the operating
                    // hours and minutes. DUE_DATE_TIME (4) and SYSTEM_LEVEL (5) are selected but
                    // not read, so reordering the SELECT list breaks these indexes.
                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        WorkerTask item = new WorkerTask();

                        item.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataRow[0]);
                        // The unboxing casts need exact CLR types: TASK_TYPE must come back as
                        // short, INTERVAL_PERIOD_IN_SECS as int and CREATED_DATE_TIME as a
                        // non-null DateTime, or an InvalidCastException is thrown. That exception
                        // is not wrapped as a database error.
                        item.TaskType = (WorkerTaskType)(short)dataRow[1];

                        if (dataRow[2] != DBNull.Value)
                        {
                            item.DataXML = dataRow[2].ToString();
                        }

                        item.CreatedDateTime = (DateTime)dataRow[3];
                        item.IsInMemoryTask = true;
                        // SystemLevel is set to true without reading column 5, because the WHERE
                        // clause already limits the rows to SYSTEM_LEVEL = 1.
                        item.SystemLevel = true;
                        item.IntervalPeriodInSeconds = (int)dataRow[6];

                        // Only the hours column is tested for null, and the minutes column is then
                        // cast as short, so a row with hours set and minutes null fails. For
                        // example, hours 8 and minutes 30 become 1900-01-01 08:30:00; only the
                        // time of day carries meaning.
                        if (!dataRow.IsNull(7))
                        {
                            item.OperatingStartTime = new DateTime(1900, 1, 1, (short)dataRow[7], (short)dataRow[8], 0);
                        }

                        // End time follows the same rule as start time. Either bound can be absent
                        // on its own, which leaves that property at its default.
                        if (!dataRow.IsNull(9))
                        {
                            item.OperatingEndTime = new DateTime(1900, 1, 1, (short)dataRow[9], (short)dataRow[10], 0);
                        }

                        result.Add(item);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return result;
        }

        /// <summary>
        /// Retrieve In memory worker tasks
        /// </summary>
        /// <param name="filter">Task Type to be filtered.</param>
        /// <returns>
        ///     List of the worker tasks.
        /// </returns>
        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            ArgumentValidator.ValidateForNotNull(nameof(filter), filter);

            WorkerTaskCollection result = new WorkerTaskCollection();
            try
            {
                // Adds two conditions to the integration-server query: STATUS must be NotStarted,
                // and DUE_DATE_TIME must be null. The result is active system-level tasks that
                // have not started and have no due time.
                string sqlString = @" SELECT ID, TASK_TYPE, DATA_XML, 
                                CREATED_DATE_TIME, DUE_DATE_TIME, SYSTEM_LEVEL, INTERVAL_PERIOD_IN_SECS, OP_START_TIME_HOURS, OP_START_TIME_MINS, OP_END_TIME_HOURS, OP_END_TIME_MINS
                                FROM WORKER_TASK WITH (NOLOCK) WHERE STATUS =@TaskStatus AND ACTIVE = @ActiveStatus {0} {1} 
                                AND DUE_DATE_TIME IS NULL AND SYSTEM_LEVEL = 1";

                string taskTypes = string.Empty;
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    taskTypes = GenerateWorkerTaskType(filter.TaskType) + " ";
                }

                string excludeTypes = string.Empty;
                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    excludeTypes = GenerateWorkerTaskExclude(filter.ExcludeType);
                }

                sqlString = string.Format(CultureInfo.InvariantCulture, sqlString, taskTypes, excludeTypes);

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                // Both status values are bound as enum values with DbType.Int16, in the same way
                // as the active status in the integration query.
                dbAccessor.AddInParameter(dbCommand, "@TaskStatus", DbType.Int16, WorkerTaskStatus.NotStarted);
                dbAccessor.AddInParameter(dbCommand, "@ActiveStatus", DbType.Int16, WorkerTaskActiveStatus.Active);

                // The numbering and the pairing with the generated fragments are the same as in
                // GetIntegrationServerWorkerTasks: @TaskType1.. for includes and @ExcludeType1..
                // for excludes.
                if (filter.TaskType != null && filter.TaskType.Count > 0)
                {
                    int i = 1;
                    foreach (WorkerTaskType taskType in filter.TaskType)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@TaskType" + i.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        i++;
                    }
                }

                if (filter.ExcludeType != null && filter.ExcludeType.Count > 0)
                {
                    int i = 1;
                    foreach (WorkerTaskType taskType in filter.ExcludeType)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@ExcludeType" + i.ToString(CultureInfo.InvariantCulture), DbType.Int16, (short)taskType);
                        i++;
                    }
                }

                DataSet ds = dbAccessor.ExecuteDataSet(dbCommand);

                if (ds != null)
                {
                    // Rows are mapped by the same column positions and cast rules as in the
                    // integration query.
                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        WorkerTask item = new WorkerTask();

                        item.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataRow[0]);
                        item.TaskType = (WorkerTaskType)(short)dataRow[1];

                        if (dataRow[2] != DBNull.Value)
                        {
                            item.DataXML = dataRow[2].ToString();
                        }

                        item.CreatedDateTime = (DateTime)dataRow[3];
                        // Every row selected has a null DUE_DATE_TIME, so each task gets the local
                        // time of this read as its due time. All tasks in one call get nearly the
                        // same value.
                        item.DueDateTime = DateTime.Now;

                        item.IsInMemoryTask = true;
                        item.SystemLevel = true;
                        item.IntervalPeriodInSeconds = (int)dataRow[6];

                        if (!dataRow.IsNull(7))
                        {
                            item.OperatingStartTime = new DateTime(1900, 1, 1, (short)dataRow[7], (short)dataRow[8], 0);
                        }

                        if (!dataRow.IsNull(9))
                        {
                            item.OperatingEndTime = new DateTime(1900, 1, 1, (short)dataRow[9], (short)dataRow[10], 0);
                        }

                        result.Add(item);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return result;
        }

        /// <summary>
        ///     Get Business Rules
        /// </summary>
        /// <param name="numberToRetain">Number of business rule versions to be retained</param>
        /// <returns>List of BusinessRuleIdentity</returns>
        public BusinessRuleIdentityCollection GetBusinessRulesToDelete(short numberToRetain)
        {
            // The list is empty when no rule has more released versions than numberToRetain.
            BusinessRuleIdentityCollection result = new BusinessRuleIdentityCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Business rule versions are joined to their process rows by both PROCESS_ID and
                // VERSION. The query keeps released processes of the four rule-like types and
                // returns each UNIQUE_ID whose count of matched versions is above the limit. For
                // example, a rule with 5 released versions is returned when numberToRetain is 3,
                // but not when it is 5.
                string sqlString = @"SELECT UNIQUE_ID FROM BUSINESS_RULE BR WITH (NOLOCK)
                               JOIN BUSINESS_PROCESS BP WITH (NOLOCK) ON BP.PROCESS_ID = BR.PROCESS_ID AND BR.VERSION = BP.VERSION
                               WHERE STATUS = @Released AND PROCESS_TYPE IN (@BusinessRule, @DecisionTree, @DecisionTable, @DigitalAssistant)
                               GROUP BY BR.UNIQUE_ID HAVING COUNT(BP.PROCESS_ID) > @NumberToRetain";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);

                // Each enum is converted to Int16 with the invariant culture so that its value
                // matches the smallint columns.
                dbAccessor.AddInParameter(dbCommand, "@Released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@BusinessRule", DbType.Int16, Convert.ToInt16(ProcessType.BusinessRule, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@DecisionTree", DbType.Int16, Convert.ToInt16(ProcessType.BpmDecisionTree, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@DecisionTable", DbType.Int16, Convert.ToInt16(ProcessType.DecisionTable, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(dbCommand, "@DigitalAssistant", DbType.Int16, Convert.ToInt16(ProcessType.DigitalAssistant, CultureInfo.InvariantCulture));

                // numberToRetain is compared with a strict greater-than, so a numberToRetain of 0
                // returns every rule that has at least one released version.
                dbAccessor.AddInParameter(dbCommand, "@NumberToRetain", DbType.Int16, numberToRetain);

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Rows are streamed from the reader, one identity per rule. Only Id is filled
                    // in; Version and Name keep their defaults.
                    while (rdr.Read())
                    {
                        BusinessRuleIdentity rule = new BusinessRuleIdentity();
                        rule.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(0));

                        result.Add(rule);
                    }
                }
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return result;
        }

        /// <summary>
        ///     Get Business Rules
        /// </summary>
        /// <param name="uniqueId">Rule Unique id</param>
        /// <returns>BusinessRuleSummary</returns>
        public BusinessRuleSummary GetBusinessRuleToDelete(string uniqueId)
        {
            BusinessRuleSummary ruleSummary = new BusinessRuleSummary();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The subquery takes the newest MaxToRetain + 1 released versions in descending
                // order, and MIN picks the oldest of them. For example, with released versions 1
                // to 5 and a retention of 3, the top 4 are 5, 4, 3 and 2, so version 2 is
                // returned.
                string sqlString = @"SELECT MIN(VERSION) , PROCESS_ID FROM BUSINESS_RULE WITH (NOLOCK)  WHERE 
                                UNIQUE_ID = @UniqueId  AND
                                VERSION IN (SELECT TOP (@MaxToRetain + 1) BR.VERSION FROM BUSINESS_RULE BR WITH (NOLOCK) INNER JOIN BUSINESS_PROCESS BP WITH (NOLOCK) 
                                            ON BR.PROCESS_ID = BP.PROCESS_ID AND BR.VERSION = BP.VERSION WHERE UNIQUE_ID = @UniqueId AND STATUS = @Released
                                            ORDER BY BR.VERSION DESC)
                                GROUP BY PROCESS_ID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlString);
                dbAccessor.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
                // The retention count comes from the server settings rather than from a parameter.
                // That count should match the numberToRetain passed to GetBusinessRulesToDelete
                // for the two methods to agree.
                dbAccessor.AddInParameter(dbCommand, "@MaxToRetain", DbType.Int16, ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfBusinessRuleVersions);
                dbAccessor.AddInParameter(dbCommand, "@Released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, CultureInfo.InvariantCulture));

                using (DatabaseReader rdr = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Grouping by PROCESS_ID can yield one row per process, but only the first row
                    // is read.
                    if (rdr.Read())
                    {
                        ruleSummary.RuleIdentity = new BusinessRuleIdentity();
                        ruleSummary.RuleIdentity.Id = uniqueId;
                        // The process version is set to the same minimum rule version, because the
                        // join in the subquery matched BR.VERSION to BP.VERSION.
                        ruleSummary.RuleIdentity.Version = Convert.ToDouble(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);

                        ruleSummary.ProcessIdentity = new ProcessIdentity();
                        ruleSummary.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])rdr.GetColumnValue(1));
                        ruleSummary.ProcessIdentity.Version = Convert.ToDouble(rdr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // A second lookup through GetBusinessRule supplies the rule's name, which is then
                // copied to both the rule identity and the process identity, since the SQL above
                // returns only ids and versions.
                BusinessRule rule = this.GetBusinessRule(ruleSummary.RuleIdentity, true);
                ruleSummary.RuleIdentity.Name = rule.Identity.Name;
                ruleSummary.ProcessIdentity.Name = rule.Identity.Name;
            }
            catch (System.Data.Common.DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return ruleSummary;
        }
    }
}
