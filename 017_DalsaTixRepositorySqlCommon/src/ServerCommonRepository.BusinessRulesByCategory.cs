/*
 * Reads business rules and several server lookup lists from the main server database and maps each
 * result row onto model objects. GetBusinessRulesByCategory builds a common-table-expression query
 * piece by piece, adding optional access-token, search, rule-type and status clauses. It then
 * binds the parameters those clauses reference, so the text-building blocks and the
 * parameter-binding blocks must stay in step. Stored rule XML becomes BusinessRuleData through
 * DeserializeBusinessRule, which also runs UpgradeBusinessRule, and SerializeBusinessRule produces
 * that XML form. Every query method opens its own DatabaseAccessor on MainDBConnectionString and
 * rethrows a DbException as a system exception with the generic error code.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Database;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {

        #region SuppresMessage

        /// <summary>
        /// Returns the latest-version business rules that match the filter's category and search
        /// text, ordered by name. When the filter carries a resource, only rules that the resource,
        /// or a group containing it, holds an access token for are returned. Rule data is
        /// deserialized for every row, and the business-data-only option is applied in memory after
        /// the query.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "It is required")]

        #endregion
        public BusinessRuleCollection GetBusinessRulesByCategory(BusinessRuleFilter businessRuleFilter)
        {
            // Rejects a null filter before any work, because the SQL building below reads the
            // filter's properties without further null checks.
            ArgumentValidator.ValidateForNotNull("businessRuleFilter", businessRuleFilter);

            // Create the return value collection object
            BusinessRuleCollection returnBusinessRuleCollection = new BusinessRuleCollection();

            // Holds the whole SQL statement, not just a column name. Each later block appends a
            // fragment, so the order of the appends is the order of the clauses in the query.
            string categoryColumn = string.Empty;

            // Only DbException is caught. Errors from XML deserialization or from value conversion
            // pass to the caller unwrapped.
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                categoryColumn = " WITH DT AS (SELECT BR.UNIQUE_ID AS UNIQUE_ID, BR.NAME AS NAME, BR.DESCRIPTION AS DESCRIPTION, CONVERT(NVARCHAR(MAX), BR.RULE_DATA) AS RULE_DATA, BR.LAST_MODIFIED_DATE AS LAST_MODIFIED_DATE, BR.LAST_MODIFIED_BY_USER AS LAST_MODIFIED_BY_USER, BR.CATEGORY_ID AS CATEGORY_ID, BR.RULE_TYPE AS RULE_TYPE, BR.PROCESS_ID AS PROCESS_ID, BR.VERSION AS VERSION,BP.LOCKED_BY AS LOCKED_BY, R.RESOURCE_NAME AS RESOURCE_NAME, R1.RESOURCE_NAME AS R1_RESOURCE_NAME, SC_ITEM.STATUS AS ITEM_STATUS\r\n" +
                        @"						 FROM BUSINESS_RULE  BR WITH(NOLOCK) 
                         INNER JOIN Business_Process BP WITH(NOLOCK)
                            ON BR.Process_Id = BP.Process_Id 
                                AND BR.VERSION = BP.VERSION
                         LEFT JOIN AW_RESOURCE R 
                            ON BP.LOCKED_BY = R.RESOURCE_ID 
                         LEFT JOIN AW_RESOURCE R1 
                            ON BR.LAST_MODIFIED_BY_USER = R1.RESOURCE_ID 
                         LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = BR.UNIQUE_ID";

                // Access filtering applies only when a resource id is present. Without one there
                // is no ACCESS_TOKEN join, and @AccessType and @ResourceID are not bound further
                // down, where the same check is repeated.
                if (businessRuleFilter.ResourceIdentity != null && !string.IsNullOrEmpty(businessRuleFilter.ResourceIdentity.Id))
                {
                    // With IgnoreMaintenanceAccess set and business-data access off, the join
                    // becomes a LEFT OUTER join. Rules without a matching token then still appear.
                    // Otherwise the plain inner join keeps only rules for which a token exists.
                    if (businessRuleFilter.IgnoreMaintenanceAccess && !businessRuleFilter.UseBusinessDataAccess)
                    {
                        categoryColumn += " LEFT OUTER ";
                    }

                    // A token matches on the rule's process id and version, and on either the
                    // resource itself or any group that lists it in GROUP_MEMBERS. @ResourceID is
                    // used twice in this text but bound only once.
                    categoryColumn +=
                        @" JOIN ACCESS_TOKEN ON BR.VERSION = ACCESS_TOKEN.VERSION AND
                                    BR.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND
                                    ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND
                                    (ACCESS_TOKEN.RESOURCE_ID = @ResourceID
                                        OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM
                                        GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) ";
                }

                // Describes the category and name-search conditions for the generator. Category
                // filtering is applied to BR.CATEGORY_ID and the free-text search to BR.NAME.
                SearchTextFilter searchTextFilter = new SearchTextFilter();
                searchTextFilter.CategoryColumn = "BR.CATEGORY_ID";
                searchTextFilter.Category = businessRuleFilter.CategoryIdentity;
                searchTextFilter.Resource = businessRuleFilter.ResourceIdentity;
                searchTextFilter.SearchColumn = "BR.NAME";
                searchTextFilter.SearchText = businessRuleFilter.SearchText;

                // The generator returns the WHERE text and, through the out argument, the
                // parameters that text refers to. Those parameters are added to the command after
                // it is created.
                SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
                // The next fragment starts with AND, so the text returned here has to end in an
                // open WHERE condition for the statement to be valid.
                categoryColumn += searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter,
                out DatabaseParameterCollection databaseParameterCollection);

                // Keeps each rule only at the highest version recorded in BUSINESS_PROCESS for its
                // process. The subquery's parenthesis is left open so the optional rule-type and
                // status conditions land inside it.
                categoryColumn += " AND BR.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WITH(NOLOCK) WHERE PROCESS_ID=BR.PROCESS_ID ";

                // Adds the rule-type condition only for a specific type. The matching @RuleType
                // binding below uses the same test.
                if (businessRuleFilter.RuleType != RuleTypeFilter.All)
                {
                    categoryColumn += @"AND RULE_TYPE = @RuleType";
                }

                // Both branches close the version subquery exactly once. The status branch also
                // adds the @Status condition.
                if (businessRuleFilter is { UseStatus: true })
                {
                    categoryColumn += @" AND STATUS = @Status) ";
                }
                else
                {
                    // Closes the version subquery when there is no status condition.
                    categoryColumn += ")";
                }

                // Closes the CTE and groups on every column except ITEM_STATUS, which is folded
                // with MAX. Several source-control rows or several matching access tokens for one
                // rule therefore collapse into a single row. For example, a rule with
                // source-control statuses 1 and 3 comes back once, with status 3.
                categoryColumn += ") (SELECT UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, RULE_TYPE, PROCESS_ID, VERSION, LOCKED_BY, RESOURCE_NAME, R1_RESOURCE_NAME, MAX(ITEM_STATUS) FROM DT GROUP BY UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, RULE_TYPE, PROCESS_ID, VERSION, LOCKED_BY, RESOURCE_NAME, R1_RESOURCE_NAME) ORDER BY NAME";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(categoryColumn);

                // Search and category parameters are added only when the generator actually
                // produced some.
                if (databaseParameterCollection != null && databaseParameterCollection.Count > 0)
                {
                    databaseAccessor.AddInParameters(databaseCommand, databaseParameterCollection);
                }

                // Mirrors the condition that appended @RuleType. The enum is sent as a 16-bit
                // integer.
                if (businessRuleFilter.RuleType != RuleTypeFilter.All)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RuleType",
                        System.Data.DbType.Int16,
                        Convert.ToInt16(businessRuleFilter.RuleType, CultureInfo.InvariantCulture));
                }

                // Mirrors the condition that appended @Status, so the parameter exists only when
                // the query text uses it.
                if (businessRuleFilter is { UseStatus: true })
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Status",
                        System.Data.DbType.Int16,
                        Convert.ToInt16(businessRuleFilter.Status, CultureInfo.InvariantCulture));
                }

                // Same test as the one that added the ACCESS_TOKEN join, so these parameters are
                // bound exactly when the join text refers to them.
                if (businessRuleFilter.ResourceIdentity != null && !string.IsNullOrEmpty(businessRuleFilter.ResourceIdentity.Id))
                {
                    // The token type searched for depends on UseBusinessDataAccess:
                    // EditBusinessData when it is set, MaintenanceAccess otherwise. It is bound
                    // even when the join was made LEFT OUTER.
                    if (businessRuleFilter.UseBusinessDataAccess)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@AccessType",
                            System.Data.DbType.Int16,
                            AccessType.EditBusinessData);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@AccessType",
                            System.Data.DbType.Int16,
                            AccessType.MaintenanceAccess);
                    }

                    if (businessRuleFilter.ResourceIdentity != null && !string.IsNullOrEmpty(businessRuleFilter.ResourceIdentity.Id))
                    {
                        // The resource id string is converted to the binary form stored in
                        // ACCESS_TOKEN and GROUP_MEMBERS.
                        databaseAccessor.AddInParameter(databaseCommand, "@ResourceID",
                            System.Data.DbType.Binary,
                            BinaryConverter.ConvertStringToByte(businessRuleFilter.ResourceIdentity.Id));
                    }
                }

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                // Columns are read by position in the final SELECT list, from 0 for UNIQUE_ID
                // through 13 for the folded item status. Reordering that list means updating every
                // index below. Column 6, CATEGORY_ID, is not read.
                while (reader.Read())
                {
                    // Create a new business rule
                    BusinessRule businessRule = new BusinessRule();
                    businessRule.Identity = new BusinessRuleIdentity();
                    // Binary ids from the database are turned into strings with BinaryConverter.
                    // The same conversion is used for every id column in this file.
                    businessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    businessRule.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                    if (!reader.IsDBNull(2))
                    {
                        businessRule.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }

                    // RULE_DATA arrives as text because the CTE converts it to NVARCHAR(MAX). It
                    // is deserialized and upgraded before the business-data check below needs it.
                    if (!reader.IsDBNull(3))
                    {
                        businessRule.ReleaseRuleData = this.DeserializeBusinessRule(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                    }

                    // Rules are dropped here, after deserialization, when only rules with business
                    // data were requested and the rule has none. The filter therefore cannot be
                    // pushed into SQL without moving this logic.
                    if (!businessRuleFilter.RulesWithBusinessDataOnly
                        || (businessRuleFilter.RulesWithBusinessDataOnly
                            && businessRule.HasBusinessData()))
                    {
                        businessRule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        businessRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        businessRule.CategoryIdentity = new CategoryIdentity();
                        // The category id comes from the filter, not from the row. When the filter
                        // has no category, the rule gets an empty CategoryIdentity.
                        if (businessRuleFilter != null && businessRuleFilter.CategoryIdentity != null)
                        {
                            businessRule.CategoryIdentity.Id = businessRuleFilter.CategoryIdentity.Id;
                        }

                        // RULE_TYPE is read as a 16-bit integer and cast straight to the RuleType
                        // enum.
                        businessRule.RuleType = (RuleType)Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // PROCESS_ID may be null. ProcessIdentity is created only when a value is
                        // present.
                        if (!reader.IsDBNull(8))
                        {
                            businessRule.ProcessIdentity = new ProcessIdentity();
                            businessRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        }

                        if (!reader.IsDBNull(9))
                        {
                            // When the rule has a process id, its version is taken from a separate
                            // GetProcessMaxVersion call across all process statuses, which costs
                            // one extra query per row. Otherwise the VERSION column is used.
                            double version = 0.0;
                            if (!string.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                            {
                                ProcessIdentity processIdentity = new ProcessIdentity();
                                processIdentity.Id = businessRule.ProcessIdentity.Id;
                                ProcessCommonRepository processRepository = new ProcessCommonRepository();
                                version = processRepository.GetProcessMaxVersion(processIdentity, ProcessStatusType.All, false);
                                businessRule.ProcessIdentity.Version = version;
                            }
                            else
                            {
                                version = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }

                            // The same version is stored on both the rule and its identity.
                            businessRule.Version = businessRule.Identity.Version = version;

                            // A fractional version marks a work-in-progress view and a whole
                            // number a released one. For example, 2.5 gives WorkInProgress and 3.0
                            // gives Released.
                            if (Math.Floor(version) != version)
                            {
                                businessRule.CurrentRuleView = RuleStatus.WorkInProgress;
                            }
                            else
                            {
                                businessRule.CurrentRuleView = RuleStatus.Released;
                            }
                        }

                        // LockedBy is always assigned, even for an unlocked rule. In that case its
                        // Id and Name keep their defaults.
                        businessRule.LockedBy = new ResourceIdentity();

                        if (!reader.IsDBNull(10))
                        {
                            businessRule.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(10));
                        }

                        // The locker's name comes from the AW_RESOURCE join. If the rule has a
                        // locker id but no resource row matched, a fixed resource string is used
                        // instead. If neither is present, Name stays unset.
                        if (!reader.IsDBNull(11))
                        {
                            businessRule.LockedBy.Name = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }
                        else if (!reader.IsDBNull(10))
                        {
                            businessRule.LockedBy.Name = Strings.GetString(StringName.ID4658);
                        }

                        // Falls back to the same resource string whenever the last-modifying user
                        // has no matching AW_RESOURCE row.
                        if (!reader.IsDBNull(12))
                        {
                            businessRule.LastModifiedUserName = Convert.ToString(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            businessRule.LastModifiedUserName = Strings.GetString(StringName.ID4658);
                        }

                        // The source-control status is set only when at least one
                        // SOURCE_CONTROL_ITEM row joined to the rule.
                        if (!reader.IsDBNull(13))
                        {
                            businessRule.SourceControlStatus = (SourceControlItemStatus)Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        }

                        //Add the BusinessRule to the collection
                        returnBusinessRuleCollection.AddUniqueRule(businessRule);
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Database failures are rethrown as system exceptions carrying the generic error
                // code and the original exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }

            // The collection is empty, not null, when no row passes the filters.
            return returnBusinessRuleCollection;
        }

        /// <summary>
        /// Looks up a single rule by exact name and category. A version of 0 means the highest
        /// stored version, and any other value means that exact version. Only the first row read is
        /// used, and the rule's version is not filled in because VERSION is not selected.
        /// </summary>
        public BusinessRule GetBusinessRulesByNameAndCategory(string name, string categoryId, double version)
        {
            // Create the return value object
            string sqlString = string.Empty;
            // Stays null when no row matches, which is how callers learn that nothing was found.
            BusinessRule returnBusinessRule = null;

            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                sqlString = " SELECT UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, RULE_TYPE, PROCESS_ID \r\n" +
                        @"						 FROM BUSINESS_RULE WHERE NAME = @Name And CATEGORY_ID = @CategoryId";

                // Zero acts as "latest": no version condition is added, and rows are sorted by
                // VERSION descending so the first row is the newest. For example, rows at 1.0 and
                // 1.5 return the 1.5 row.
                if (version == 0)
                {
                    sqlString += " Order By VERSION DESC";
                }
                else
                {
                    sqlString += " And VERSION = @Version";
                }

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, name);
                // The category id string is converted to binary to match the stored column.
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                // @Version is bound only in the branch whose text uses it, and it is sent as a
                // decimal.
                if (version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", System.Data.DbType.Decimal, version);
                }

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                // Any rows after the first are ignored.
                if (reader.Read())
                {
                    // Create a new business rule
                    returnBusinessRule = new BusinessRule();
                    returnBusinessRule.Identity = new BusinessRuleIdentity();
                    returnBusinessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    returnBusinessRule.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                    if (!reader.IsDBNull(2))
                    {
                        returnBusinessRule.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }

                    if (!reader.IsDBNull(3))
                    {
                        returnBusinessRule.ReleaseRuleData = this.DeserializeBusinessRule(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
                    }

                    returnBusinessRule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    returnBusinessRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                    returnBusinessRule.CategoryIdentity = new CategoryIdentity();
                    // The category comes from the argument, so column 6 is never read.
                    returnBusinessRule.CategoryIdentity.Id = categoryId;

                    returnBusinessRule.RuleType = (RuleType)Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                    if (!reader.IsDBNull(8))
                    {
                        returnBusinessRule.ProcessIdentity = new ProcessIdentity();
                        returnBusinessRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                    }
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }

            return returnBusinessRule;
        }

        /// <summary>
        /// This method is used to Deserialize
        /// The business rule data as stored
        /// In the database as xml and returns
        /// Business rule dat object.
        /// </summary>
        /// <param name="xmlBusinessRuleData">XML data string.</param>
        /// <returns>Business Rule data object.</returns>
        public BusinessRuleData DeserializeBusinessRule(string xmlBusinessRuleData)
        {
            // Create the return object
            BusinessRuleData businessRuleData = new BusinessRuleData();

            // Check the string and deserialize
            if (!string.IsNullOrEmpty(xmlBusinessRuleData))
            {
                using StringReader stringReader = new StringReader(xmlBusinessRuleData);
                // Whitespace is kept exactly as stored.
                XmlTextReader xmlReader = new XmlTextReader(stringReader);
                xmlReader.WhitespaceHandling = WhitespaceHandling.All;
                // With no resolver, external resources referenced by the stored XML, such as DTDs
                // or entities, are not fetched.
                xmlReader.XmlResolver = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(BusinessRuleData));
                // Malformed XML makes Deserialize throw InvalidOperationException. This is not a
                // DbException, so the repository methods above let it propagate. Null or empty
                // input skips this step and yields a default BusinessRuleData, which is still
                // passed to UpgradeBusinessRule.
                businessRuleData = (BusinessRuleData)xmlSerializer.Deserialize(xmlReader);
            }

            // Upgrade the rule as applicable
            this.UpgradeBusinessRule(businessRuleData);

            return businessRuleData;
        }

        /// <summary>
        /// This method is used to serialize the BusinessRuleData into
        /// Xml format to save into database.
        /// </summary>
        /// <param name="businessRuleData">Business Rule Data Object</param>
        /// <returns> XML string</returns>
        public string SerializeBusinessRule(BusinessRuleData businessRuleData)
        {
            // Create the return object
            string returnString = string.Empty;
            using StringWriter stringWriter = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
            // The serializer writes into the StringBuilder behind the writer.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(BusinessRuleData));
            xmlSerializer.Serialize(stringWriter, businessRuleData);
            // Convert.ToString on the writer returns the accumulated text. Because a StringWriter
            // reports UTF-16, the XML declaration names that encoding.
            returnString = Convert.ToString(stringWriter, CultureInfo.InvariantCulture);

            return returnString;
        }

        /// <summary>
        /// Lists machines ordered by name, excluding rows whose STATUS is 2.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public MachineCollection GetMachines()
        {
            // DISTINCT applies to the id and name pair despite the parentheses. The same
            // MACHINE_ID stored with two names therefore appears twice. No rows gives an empty
            // collection.
            MachineCollection machineCollection = new MachineCollection();
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT DISTINCT(MACHINE_ID), MACHINE_NAME  FROM MACHINE_NAMES WHERE STATUS != 2 ORDER BY MACHINE_NAME";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                while (reader.Read())
                {
                    // Create the machine object
                    Machine machine = new Machine();
                    // The id is converted to a 16-bit integer. A value outside that range throws
                    // an OverflowException that the catch does not wrap.
                    machine.Id = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    machine.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                    // Add the Object to the collection
                    machineCollection.Add(machine);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }
            return machineCollection;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public SkillLevelCollection GetSkillLevels()
        {
            // Returns every skill level ordered by ascending LEVEL, or an empty collection when
            // the table is empty.
            SkillLevelCollection skillLevelCollection = new SkillLevelCollection();
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT LEVEL, NAME, LAST_MODIFIED_DATE FROM SKILL_LEVEL ORDER BY LEVEL ASC";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                while (reader.Read())
                {
                    // Create an skill level object
                    SkillLevel skillLevel = new SkillLevel();
                    // LEVEL is read as a 16-bit integer and LAST_MODIFIED_DATE as a DateTime, in
                    // invariant culture.
                    skillLevel.Level = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    skillLevel.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    skillLevel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // Add the Object to the collection
                    skillLevelCollection.Add(skillLevel);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }
            return skillLevelCollection;
        }

        /// <summary>
        /// This method gets the skill level based on level
        /// </summary>
        /// <param name="level">Skill level</param>
        /// <returns>SkillLevel</returns>
        public SkillLevel GetSkillLevel(short level)
        {
            // A non-null object is returned even when no row matches. Level is set only on a
            // match, so an unmatched result keeps the default Level rather than the requested one.
            SkillLevel skillLevel = new SkillLevel();
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT NAME, LAST_MODIFIED_DATE FROM SKILL_LEVEL WHERE LEVEL = @SkillLevel";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                databaseAccessor.AddInParameter(databaseCommand, "@SkillLevel", System.Data.DbType.Int16, level);

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                // Only the first matching row is read.
                if (reader.Read())
                {
                    skillLevel.Level = level;
                    skillLevel.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    skillLevel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }

            return skillLevel;
        }

        public NoteType GetNoteTypeFromId(string noteTypeId)
        {
            // Returns an object holding only the description. Id is not filled in, and when no row
            // matches the description stays unset too.
            NoteType returnNoteType = new NoteType();
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT NOTE_TYPE_DES FROM NOTE_TYPE WHERE NOTE_TYPE_ID = @noteType";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The note type id string is converted to binary for the comparison.
                databaseAccessor.AddInParameter(databaseCommand, "@noteType", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(noteTypeId));
                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                if (reader.Read())
                {
                    returnNoteType.Description = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }

            return returnNoteType;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public NoteTypeCollection GetAllNoteTypes()
        {
            // Returns all note types ordered by description, or an empty collection when there are
            // none.
            NoteTypeCollection noteTypeCollection = new NoteTypeCollection();
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT NOTE_TYPE_ID,NOTE_TYPE_DES,LAST_MODIFIED_RESOURCE_ID, LAST_MODIFIED_DATE FROM NOTE_TYPE  ORDER BY NOTE_TYPE_DES";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                while (reader.Read())
                {
                    // Create an object with the details read
                    NoteType noteType = new NoteType();
                    noteType.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    noteType.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // The last-modifying resource id is cast to a byte array with no null check,
                    // so this column is expected to hold a value on every row.
                    noteType.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                    noteType.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                    // Add the Object to the collection
                    noteTypeCollection.Add(noteType);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }
            return noteTypeCollection;
        }

        /// <summary>
        /// Fetches one web service by id. An empty id is rejected before the query runs, and null
        /// is returned when no row matches.
        /// </summary>
        public WebService GetWebServiceDetails(string webServiceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Webservice ID", webServiceId);
            WebService returnValue = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);
                string sqlString = "SELECT WEBSERVICE_ID,NAME,URL FROM WEBSERVICE WHERE WEBSERVICE_ID=@WebserviceId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);
                // The web service id string is converted to binary to match WEBSERVICE_ID.
                databaseAccessor.AddInParameter(databaseCommand, "@WebserviceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceId));
                using DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand);
                // The loop rebuilds the result on each row, so if several rows matched, the last
                // one read would be returned.
                while (databaseReader.Read())
                {
                    returnValue = new WebService();
                    returnValue.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    returnValue.WebServiceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // The stored URL must be an absolute URI. A relative or malformed value throws
                    // UriFormatException, which the catch does not wrap.
                    returnValue.Url = new Uri(Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }
            return returnValue;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public WebServiceCollection GetWebServices()
        {
            // Create the return value
            WebServiceCollection webServiceCollection = new WebServiceCollection();

            // Reads every web service in the order the database returns them, because no ORDER BY
            // is applied.
            try
            {
                // Create the Database Accessor
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Server);

                // Create the SqlString
                string sqlString = "SELECT WEBSERVICE_ID,NAME,URL FROM WEBSERVICE";

                // Create Database Command
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlString);

                // Execute Reader
                using DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand);
                while (reader.Read())
                {
                    // Create the webService object
                    WebService webService = new WebService();
                    webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    webService.WebServiceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // Same absolute-URI requirement as in GetWebServiceDetails. One bad URL row
                    // stops the whole read with a UriFormatException.
                    webService.Url = new Uri(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));

                    //add the webservice to the collection
                    webServiceCollection.Add(webService);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Wraps only database errors. URI and conversion errors reach the caller
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.MS_ERROR_GENERIC, dbException);
            }

            return webServiceCollection;
        }
    }
}
