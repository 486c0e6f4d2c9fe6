/*
 * Reads process-design data from the main SQL Server database for the process repository: activity
 * sleep periods, budget and map-duration escalation triggers, process-name duplication checks,
 * business rules referenced by a map's activities, the straight-through flag, and process and node
 * metadata. Each method shown opens its own DatabaseAccessor on MainDBConnectionString, binds
 * process ids as binary through BinaryConverter and versions as decimals, and reads rows through a
 * DatabaseReader inside a using block. The public methods turn DbException into a system exception
 * with ErrorCode.DatabaseGenericF001, while the private helpers let it rise to the public caller
 * that wraps it. A ProcessIdentity version of 0 is treated as "latest" by the escalation and
 * business-rule queries, and several methods write results back into the objects they were given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The Server common repository class..
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region IProcessRepository Members

        /// <summary>
        /// Gets the sleep info for the given process and node id.
        /// </summary>
        /// <param name="processIdentity">The <see cref="ProcessIdentity"/>.</param>
        /// <param name="nodeId">The <see cref="short"/> node Id.</param>
        /// <returns>The <see cref="int"/> specifying the sleep timr.</returns>
        /// <exception cref="ArgumentValidator"> is thrown, if Process Identity  is null or empty.</exception> 
        /// <exception cref="DbException"> is thrown if there is any database exception.</exception>
        public int GetSleepInfo(ProcessIdentity processIdentity, short nodeId)
        {

            // The identity and its Id are checked before any database work, because the Id is
            // converted into the binary PROCESS_ID key.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            // Stays 0 when no ACTIVITY row matches the process, version and node, so a missing
            // activity and a zero sleep period give the same result.
            int sleepPeriod = 0;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // One column of a single activity is read, keyed by process id, node id and exact
                // version; no "latest version" handling applies here, so a Version of 0 only
                // matches rows stored with version 0.
                string sqlCommand = @"SELECT SLEEP_PERIOD_IN_SECONDS FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId AND VERSION = @Version";
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlCommand);
                // Ids are strings in the model but binary columns in the database, so every id
                // parameter in this class passes through BinaryConverter.ConvertStringToByte.
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                accessor.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, since process, version and node together are
                    // expected to identify one activity.
                    if (reader.Read())
                    {
                        sleepPeriod = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated; errors from converting the column value reach
                // the caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }

            return sleepPeriod;

        }

        /// <summary>
        /// Method to get the triggers of type map escalation with the given 
        /// map id. The version should be given becoz one map can have different versions
        /// and each version will have triggersz.
        /// </summary>
        /// <param name="processIdentity">The <see cref="ProcessIdentity"/> object.</param>
        /// <param name="triggerType">the  <see cref="TriggerType"/>object.</param>
        /// <returns>The collection containing the triggers.</returns>
        /// <exception cref="DbException">is thrown if database exception occured.</exception>        
        public TriggerCollection GetMapEscalationsOfType(ProcessIdentity processIdentity, TriggerType triggerType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            TriggerCollection triggers = new TriggerCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sqlString = string.Empty;
                // Version 0 selects the newest version: the subquery takes MAX(VERSION) over all
                // BP_ESCALATIONS rows of the process regardless of type, and the outer query then
                // filters by type at that version. Example: escalations stored at versions 1 and
                // 2, with a budget trigger only at version 1, give an empty result for Budget with
                // Version 0.
                if (processIdentity.Version == 0)
                {
                    sqlString = "SELECT ESCALATION_ID, TOLERANCE, EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM  BP_ESCALATIONS " +
                                "WHERE PROCESS_ID = @ProcessId AND VERSION = (SELECT MAX(VERSION) FROM BP_ESCALATIONS WHERE PROCESS_ID = @ProcessId) " +
                                "AND TYPE = @TriggerType";

                }
                else
                {
                    sqlString = "SELECT ESCALATION_ID, TOLERANCE, EXCEPTION_MAP_ID,ALERT_TASK_DATA FROM  BP_ESCALATIONS " +
                                 "WHERE PROCESS_ID = @ProcessId AND VERSION = @Version " +
                                 "AND TYPE = @TriggerType";
                }
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The TriggerType enum is stored as a smallint in the TYPE column, hence the Int16
                // conversion.
                accessor.AddInParameter(dbCommand, "@TriggerType", DbType.Int16, Convert.ToInt16(triggerType, CultureInfo.InvariantCulture));
                // @Version is bound only for a non-zero version, because the SQL text chosen for
                // version 0 has no @Version placeholder.
                if (processIdentity.Version != 0)
                {
                    accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }
                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    // Each row becomes one Trigger; when nothing matches, an empty, non-null
                    // collection is returned.
                    while (reader.Read())
                    {
                        Trigger trigger = new Trigger();
                        trigger.Identity.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        trigger.Tolerance = Convert.ToInt32(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // EXCEPTION_MAP_ID is nullable; when it is present, a new ProcessIdentity
                        // carrying only the id is attached, with no name or version.
                        if (!reader.IsDBNull(2))
                        {
                            trigger.ExceptionMap = new ProcessIdentity();
                            trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(2)));
                        }
                        if (!reader.IsDBNull(3))
                        {
                            trigger.AlertTaskDetails = new AlertTaskDetails();
                            // ALERT_TASK_DATA holds an AlertTaskDetails object serialized as XML,
                            // and XmlConverter rebuilds the object from that text.
                            trigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(AlertTaskDetails));
                        }
                        triggers.Add(trigger);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }
            return triggers;
        }

        /// <summary>
        /// Method to get all the budget escalations from the server for the passed process
        /// </summary>
        /// <param name="processIdentity">The <see cref="ProcessIdentity"/> object.</param>
        /// <returns>The trigger collection containing the budget escalations.</returns>
        /// <exception cref="DbException">is thrown if database exception occured.</exception>        
        public TriggerCollection GetBudgetEscalations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            TriggerCollection budgetTriggers = new TriggerCollection();
            try
            {
                // Delegates to GetMapEscalationsOfType with TriggerType.Budget, so the version-0
                // "latest" rule applies here as well.
                budgetTriggers = this.GetMapEscalationsOfType(processIdentity, TriggerType.Budget);
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, exp);
            }

            return budgetTriggers;
        }

        /// <summary>
        /// Method to get the map duration escalations from the server for the passed process
        /// </summary>
        /// <param name="processIdentity">The <see cref="ProcessIdentity"/> object.</param>
        /// <returns>The trigger collection containing the map duration escalations.</returns>
        /// <exception cref="DbException">is thrown if database exception occured.</exception>        
        public TriggerCollection GetMapDurationEscalations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            TriggerCollection mapTriggers = new TriggerCollection();
            try
            {
                // Delegates to GetMapEscalationsOfType with TriggerType.MapDuration, sharing its
                // query and its version-0 handling.
                mapTriggers = this.GetMapEscalationsOfType(processIdentity, TriggerType.MapDuration);
            }
            catch (DbException exp)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, exp);
            }

            return mapTriggers;
        }

        /// <summary>
        /// Method to handle duplicate process names.Returns TRUE whenever it encounters any duplicate process.
        /// </summary>
        /// <param name="processData">the <see cref="ProcessData"/> object.</param>
        /// <param name="ignoreErrors">Whether to ignore the error record.TRUE to ignore.FALSE to handle.</param>
        /// <returns>bool value.TRUE if duplicates are encountered</returns>
        /// <exception cref="DbException">is thrown if there is any database exception.</exception>
        ///<exception cref="UserException">is thrown if ignoreErrors is a negative value and the process name is duplicate.</exception>
        public bool ProcessDuplicateProcessNames(ProcessData processData, bool ignoreErrors)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);
            bool exists = false;
            try
            {
                // CheckIfProcessNameExists also writes the resolved process id and
                // IsHighestVersion into processData, so this call changes processData whether or
                // not an exception follows.
                exists = this.CheckIfProcessNameExists(processData);

                // With ignoreErrors false and a duplicate found, a user exception with
                // AttemptToCreateDuplicateProcess is raised; the catch below handles only
                // DbException, so it reaches the caller unchanged. With ignoreErrors true the
                // method only reports the result.
                if (!ignoreErrors & exists)
                {
                    //This exception will finally be shown to the User
                    throw ExceptionHandler.CreateUserException(ErrorCode.AttemptToCreateDuplicateProcess, null);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }
            return exists;
        }

        /// <summary>
        /// Function to check whether any maps exists for the Object specified.
        /// </summary>
        /// <param name="processData">The Process identity object.</param>
        /// <returns>TRUE if maps exists.False if map with the given identity does not exist.</returns>
        /// <exception cref="UserException">is thrown if more than one process has the given name.</exception>        
        /// <exception cref="DbException">is thrown if there is any database exception.</exception>
        public bool CheckIfProcessNameExists(ProcessData processData)
        {
            // processData.Category and processData.Identity are dereferenced below, so both must
            // be set; Category.Id and Identity.Name are the lookup keys.
            ArgumentValidator.ValidateForNotNull("processData", processData);
            bool exists = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Grouping by PROCESS_ID gives one row per distinct process that has used this
                // name in this category, together with the highest version that carries the name.
                string sqlString = "SELECT PROCESS_ID, MAX(VERSION) FROM BUSINESS_PROCESS " +
                                   " WHERE PROCESS_NAME = @ProcessName AND CATEGORY_ID=@CategoryId " +
                                   "GROUP BY PROCESS_ID";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Category.Id));
                accessor.AddInParameter(dbCommand, "@ProcessName", DbType.String, processData.Identity.Name);

                //get all process versions
                int resultCount = 0;
                double maxVersion = 0;
                string processId = string.Empty;

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // A second row means two different processes share the name in the
                        // category, so no single latest version exists; the user exception stops
                        // the read before processId is used.
                        if (++resultCount > 1)
                        {
                            //there are multiple processes with the given name - MAX cannot be
                            //determined.
                            //this error will finally be shown to the User
                            throw ExceptionHandler.CreateUserException(ErrorCode.ProcessWithSpecifiedNameExistsMultipleTimes, null);
                        }
                        // When exactly one row is read, processId and maxVersion describe that
                        // process.
                        processId = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(0)));
                        maxVersion = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
                //find out if the process with the latest version + given name exists...
                if (processId.Length > 0)
                {
                    // Reached only when the first query found a process. When processId is empty,
                    // no process with this name exists in the category: IsHighestVersion is set
                    // true, exists stays false and Identity.Id is left unchanged. Here the row at
                    // that id and maxVersion is looked up, and exists becomes true only if a row
                    // is read.
                    sqlString = "SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId " +
                                "AND VERSION=@Version";

                    // The accessor is reused; a new command is built because the first one's
                    // parameters do not fit this query.
                    dbCommand = accessor.GetSqlStringCommand(sqlString);
                    accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, maxVersion);

                    using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                    {
                        if (reader.Read())
                        {
                            exists = true;
                        }
                    }

                    //set necessary values in the process data value object
                    processData.Identity.Id = processId;
                    // The found process id has already been copied into processData.Identity.Id at
                    // this point. Example: with maxVersion 2, a requested version of 3 sets
                    // IsHighestVersion true, since it lies beyond any stored version; a requested
                    // version of 2 or 1 sets it false.
                    if (processData.Identity.Version > maxVersion)
                    {
                        //then he is giving an unused version...
                        //case of a new map version...
                        processData.IsHighestVersion = true;
                    }
                    else
                    {
                        processData.IsHighestVersion = false;
                    }
                }
                else
                {
                    //then he is creating a map any way....
                    processData.IsHighestVersion = true;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }
            return exists;
        }

        /// <summary>
        /// Returns all business rules associated with a map version
        /// </summary>
        /// <param name="processIdentity">process Identity object</param>
        /// <returns>A <see cref="BusinessRuleCollection"/></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to be Ported")]
        public BusinessRuleCollection GetBusinessRulesAssociatedWithMap(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processId", processIdentity.Id);
            // businessRules is the result and is filled only by the second query against
            // BUSINESS_RULE. businessRuleCollection holds lightweight rules carrying a latest
            // published version and is used only to copy that version onto the loaded rules.
            BusinessRuleCollection businessRules = new BusinessRuleCollection();
            BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();
            try
            {

                // versionChanged records that at least one rule got a latest published version;
                // whereClause collects the OR-joined conditions for the BUSINESS_RULE query.
                bool versionChanged = false;
                string whereClause = string.Empty;
                string parameterXml = string.Empty;
                try
                {
                    // Version 0 is resolved to the latest published version and written back into
                    // the caller's processIdentity, so the caller sees the concrete version
                    // afterwards.
                    if (processIdentity.Version == 0) //Latest
                    {
                        ProcessVersion latestVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                        processIdentity.Version = latestVersion.LatestVersion;
                    }
                }
                catch (UserException userMsg)
                {
                    // If no published version exists, the latest edited version is used instead. A
                    // UserException with any other error code is caught here without a rethrow,
                    // and Version keeps its value; exceptions from this fallback call are outside
                    // the inner try and propagate.
                    if (userMsg.ErrorCode == ErrorCode.MapDoesNotExist)
                    {
                        ProcessVersion latestVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Edited, false);
                        processIdentity.Version = latestVersion.LatestVersion;
                    }
                }
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);


                // Selects the parameter-mapping XML of every activity in this process version
                // whose DESIGN_TIME_TYPE marks it as a business-rule node, joining
                // DOTNET_ACTIVITY_DETAIL to ACTIVITY on process, version, node and activity name.
                string sqlString = @"SELECT DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML
                               FROM DOTNET_ACTIVITY_DETAIL INNER JOIN ACTIVITY 
                               ON DOTNET_ACTIVITY_DETAIL.PROCESS_ID = ACTIVITY.PROCESS_ID AND 
                                  DOTNET_ACTIVITY_DETAIL.VERSION = ACTIVITY.VERSION AND
                                  DOTNET_ACTIVITY_DETAIL.NODE_ID = ACTIVITY.NODE_ID AND 
                                  DOTNET_ACTIVITY_DETAIL.ACTIVITY_NAME = ACTIVITY.ACTIVITY_NAME     
                              WHERE ACTIVITY.DESIGN_TIME_TYPE = @designTimeType 
                              AND ACTIVITY.PROCESS_ID = @ProcessId 
                              AND ACTIVITY.VERSION = @Version";


                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The column is compared with the numeric value of NodeType.BusinessRule; the
                // value is cast to Int16 and bound as Int32.
                accessor.AddInParameter(dbCommand, "@designTimeType", DbType.Int32, (Int16)NodeType.BusinessRule);

                bool whereIsSelected = false;

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    // Counts the conditions appended in this loop, so the first one is preceded by
                    // " WHERE " and each later one by " OR ".
                    int iCount = 0;
                    while (reader.Read())
                    {
                        parameterXml = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // When an activity's XML names no rule id, the empty result makes the code
                        // skip that activity.
                        string ruleId = this.GetBusinessRuleIdFromParameterXml(parameterXml);
                        if (!String.IsNullOrEmpty(ruleId))
                        {
                            double latestVersion = 0;
                            // InternalGetRulesLatestVersion returns one version and outputs
                            // another through latestVersion. Each is handled separately below, and
                            // only values above 0 are used.
                            double ruleHasNewerVersionInDevelopment = this.InternalGetRulesLatestVersion(ruleId, ProcessStatusType.Published, out latestVersion);
                            // A positive latestVersion adds a rule holding only the id and that
                            // version to businessRuleCollection; that rule is not returned itself.
                            if (latestVersion > 0)
                            {
                                whereIsSelected = true;
                                BusinessRule busRule = new BusinessRule();
                                busRule.Identity.Id = ruleId;
                                busRule.Identity.Version = latestVersion;
                                businessRuleCollection.Add(busRule);
                                versionChanged = true;
                            }
                            // A positive return value adds a condition that fetches exactly that
                            // version of the rule from BUSINESS_RULE.
                            if (ruleHasNewerVersionInDevelopment > 0)
                            {
                                whereIsSelected = true;
                                if (iCount > 0)
                                {
                                    whereClause += " OR ";
                                }
                                else
                                {
                                    whereClause += " WHERE ";
                                }
                                // The id goes through accessor.FormatGuid and the version is
                                // written with the invariant culture, so 1.5 stays 1.5 whatever
                                // the locale. Example: rules returning 1 and 2 give " WHERE
                                // UNIQUE_ID = <id1> AND VERSION = 1 OR UNIQUE_ID = <id2> AND
                                // VERSION = 2". SQL binds AND before OR, so each id and version
                                // pair acts as one condition.
                                whereClause += string.Format(CultureInfo.InvariantCulture, "UNIQUE_ID = {0} AND VERSION = {1}", accessor.FormatGuid(ruleId), ruleHasNewerVersionInDevelopment);
                                iCount++;
                            }
                        }
                    }
                }

                // whereClause and whereIsSelected are passed by reference, so
                // AddDigitalAssistantRulesUsedInProcess can append conditions and set the flag. It
                // runs after the reader above has been disposed.
                this.AddDigitalAssistantRulesUsedInProcess(processIdentity, ref whereClause, accessor, ref whereIsSelected);

                // Both tests are needed. whereIsSelected can be true from a published latest
                // version alone while no condition was appended, and an empty clause would select
                // every BUSINESS_RULE row.
                if (whereIsSelected == true && whereClause.Length > 0)
                {
                    // whereClause already begins with " WHERE " and is appended directly after the
                    // table name.
                    sqlString = @"SELECT UNIQUE_ID,VERSION,CATEGORY_ID,NAME, DESCRIPTION, LAST_MODIFIED_DATE,
							 LAST_MODIFIED_BY_USER,RULE_TYPE,PROCESS_ID,RULE_DATA FROM 
							 BUSINESS_RULE " + whereClause;

                    dbCommand = accessor.GetSqlStringCommand(sqlString);
                    using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                    {
                        while (reader.Read())
                        {
                            BusinessRule busrule = new BusinessRule();
                            busrule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(0)));
                            busrule.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                            busrule.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(2)));
                            busrule.Identity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            busrule.Description = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            busrule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            busrule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(6)));
                            busrule.RuleType = (RuleType)Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            // PROCESS_ID in BUSINESS_RULE is nullable, and null becomes an empty
                            // string; the other binary columns are read without a null check.
                            busrule.ProcessIdentity.Id = reader.IsDBNull(8) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(8)));
                            // A new ServerCommonRepository is created for each row to deserialize
                            // RULE_DATA, and the same trimmed XML is also kept in
                            // ReleasedRuleDataXml.
                            ServerCommonRepository serverCommonRepository = new ServerCommonRepository();
                            busrule.ReleaseRuleData = serverCommonRepository.DeserializeBusinessRule(Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim());
                            busrule.ReleasedRuleDataXml = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                            businessRules.Add(busrule);
                        }
                    }
                    // This version copy runs only inside the branch, so it happens only when the
                    // second query ran.
                    if (versionChanged)
                    {
                        foreach (BusinessRule businessRule in businessRuleCollection)
                        {
                            // FindBusinessRule looks the rule up by id. A placeholder whose rule
                            // was not loaded is ignored, and a loaded rule without a placeholder
                            // keeps its Version untouched.
                            BusinessRule loadedRule = businessRules.FindBusinessRule(businessRule.Identity.Id);
                            if (loadedRule != null)
                            {
                                loadedRule.Version = businessRule.Version;
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }
            // The result is empty when no activity references a rule with a positive version and
            // the digital-assistant helper adds no condition.
            return businessRules;
        }

        /// <summary>
        ///  Function to check whether a process is synchronous in nature.
        /// </summary>
        /// <param name="processIdentity">The process Identity object.</param>
        /// <returns>TRUE if map is straight through, FALSE if map is not straight through.</returns>
        /// <exception cref="DbException">is thrown if there is any database exception.</exception>
        public bool IsSynchronousProcess(ProcessIdentity processIdentity)
        {
            // Only the identity object is checked; Id and Version are used as given.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            bool isSynchronousProcess = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // A row is returned only for the exact process id and version when
                // STRAIGHT_THROUGH is 1, so both a missing process and a process that is not
                // straight through give false.
                string sqlString = @" SELECT 1
                                FROM BUSINESS_PROCESS                                       
                                WHERE PROCESS_ID = @ProcessID AND VERSION = @Version AND STRAIGHT_THROUGH = 1";

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
                accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    // Any row read means true; no column value is examined.
                    isSynchronousProcess = reader.Read() ? true : false;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }

            return isSynchronousProcess;
        }

        /// <summary>
        /// Function to get the Process Metadata from the processes in the collection
        /// </summary>
        /// <param name="processIdentities">The Process Identities Collection</param>
        /// <returns>The <see cref="ProcessMetadataCollection"/></returns>
        /// <exception cref="UserException">is thrown if there is no process matching the given identity and version.</exception>
        /// <exception cref="DbException">is thrown if there is any database exception.</exception>
        /// <exception cref="ArgumentValidator">is thrown if the process identity passed is null</exception>
        public ProcessMetadataCollection GetProcessMetadata(ProcessIdentityCollection processIdentities)
        {
            ArgumentValidator.ValidateForNotNull("processIdentities", processIdentities);

            ProcessMetadataCollection processMetadataCollection = new ProcessMetadataCollection();

            try
            {
                // Identities are processed in order and the output keeps that order, with one
                // ProcessMetadata per identity. An empty input gives an empty collection.
                foreach (ProcessIdentity processIdentity in processIdentities)
                {
                    // InternalGetProcessMetadata throws a UserException with LooseProcessMetadata
                    // when the exact process version is missing. Only DbException is caught here,
                    // so the whole call fails and the entries already built are discarded.
                    ProcessMetadata processMetadata = this.InternalGetProcessMetadata(processIdentity);
                    // Activity nodes are added first and decision nodes after them, so Nodes lists
                    // all ACTIVITY rows before all DECISION rows.
                    processMetadata.Nodes.AddRange(this.GetNodeMetadataCollection(processIdentity));
                    processMetadata.Nodes.AddRange(this.GetDecisionNodeMetadataCollection(processIdentity));
                    processMetadataCollection.Add(processMetadata);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseGenericF001, ex);
            }
            return processMetadataCollection;
        }


        #endregion

        #region Helper Methods

        /// <summary>
        /// Function to get the process metadata for the specified process identity
        /// </summary>
        /// <param name="processIdentity">The ProcessIdentity object</param>
        /// <returns>The <see cref="ProcessMetadata"/></returns>
        /// <exception cref="UserException">is thrown if the process identity is invalid.</exception>
        private ProcessMetadata InternalGetProcessMetadata(ProcessIdentity processIdentity)
        {
            // There is no catch here: a DbException goes to GetProcessMetadata, which wraps it.
            // Version is matched exactly, so 0 is not resolved to a latest version.
            ProcessMetadata processMetadata = new ProcessMetadata();
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // ProcessName, ProcessId, Version, Description
            string sqlString = @" SELECT PROCESS_NAME, PROCESS_ID, VERSION, DESCRIPTION FROM BUSINESS_PROCESS
                                WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                if (reader.Read())
                {
                    processMetadata.ProcessIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    processMetadata.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])(reader.GetColumnValue(1)));
                    processMetadata.ProcessIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    processMetadata.ProcessDescription = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.LooseProcessMetadata, null);
                }
            }

            return processMetadata;
        }

        /// <summary>
        /// Get the Node Metadata collection from the database.
        ///  </summary>
        ///  <param name="processIdentity">the Processidentity</param>
        /// <returns>The Node Metadata collection</returns>
        private NodeMetadataCollection GetNodeMetadataCollection(ProcessIdentity processIdentity)
        {
            // Reads every ACTIVITY row of the exact process version; no rows give an empty
            // collection, and a DbException is left to the caller.
            NodeMetadataCollection nodeMetadataCollection = new NodeMetadataCollection();
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // ActivityName, NodeId, Description, ActivityType
            string sqlString = @" SELECT ACTIVITY_NAME, NODE_ID, DESCRIPTION, ACTIVITY_TYPE FROM ACTIVITY
                            WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    NodeMetadata nodeMetadata = new NodeMetadata();
                    nodeMetadata.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    nodeMetadata.NodeIdentity.Id = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    nodeMetadata.NodeDescription = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    // ACTIVITY_TYPE is stored as a smallint, cast to ActivityType and mapped to a
                    // NodeType through Enums.GetNodeTypeFromActivityType; decision nodes instead
                    // get a fixed type.
                    nodeMetadata.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType((ActivityType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                    nodeMetadataCollection.Add(nodeMetadata);
                }
            }

            return nodeMetadataCollection;
        }

        /// <summary>
        /// Get the Decision Node Metadata collection from the database
        /// </summary>
        /// <param name="processIdentity">The processIdentity object</param>
        /// <returns>The Node Metadata collection</returns>
        private NodeMetadataCollection GetDecisionNodeMetadataCollection(ProcessIdentity processIdentity)
        {
            // DECISION rows are read the same way as activities, with HELP_TEXT going into
            // NodeDescription.
            NodeMetadataCollection nodeMetadataCollection = new NodeMetadataCollection();
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // DecisionName, NodeId, HelpText
            string sqlString = @" SELECT DECISION_NAME, NODE_ID, HELP_TEXT FROM DECISION
                         WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(sqlString);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    NodeMetadata nodeMetadata = new NodeMetadata();
                    nodeMetadata.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    nodeMetadata.NodeIdentity.Id = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    nodeMetadata.NodeDescription = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    // Every row of the DECISION table stands for a decision node, so the type is
                    // set directly rather than read.
                    nodeMetadata.NodeIdentity.NodeType = NodeType.Decision;
                    nodeMetadataCollection.Add(nodeMetadata);
                }
            }

            return nodeMetadataCollection;
        }

        /// <summary>
        /// Get businessRuleId from parameter xml if GetBusinessRule method is used in the Activity
        /// </summary>
        /// <param name="parameterXml"> is used to check whether GetBusinessRule method is used in Activity</param>
        /// <returns>return businessruleId if method is used.</returns>
        private string GetBusinessRuleIdFromParameterXml(string parameterXml)
        {
            // Returned as an empty string when the XML is null or empty or contains no matching
            // member.
            string businessRuleId = string.Empty;
            if (!string.IsNullOrEmpty(parameterXml))
            {
                // Gets the member elements of the parameter xml
                XmlNodeList members = XmlHelper.GetXmlDocument(parameterXml, null).GetElementsByTagName("member");
                // GetElementsByTagName returns every "member" element at any depth in document
                // order, so the first match wins.
                if (members != null)
                {
                    foreach (XmlNode members1 in members)
                    {
                        // A match is a member whose name attribute is exactly "Id"
                        // (case-sensitive) and whose parent's name attribute equals
                        // "businessRuleIdentity" in any letter case. Example: a parent with
                        // name="BusinessRuleIdentity" holding a member with name="Id" and
                        // value="abc" yields "abc".
                        if (members1.Attributes["name"].Value == "Id" && members1.ParentNode.Attributes["name"].Value.ToUpperInvariant() == "businessRuleIdentity".ToUpperInvariant())
                        {
                            businessRuleId = members1.Attributes["value"].Value;
                            break;
                        }
                    }
                }
            }
            return businessRuleId;
        }

        #endregion
    }
}
