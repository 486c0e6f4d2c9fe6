/*
 * Migrates and updates SQL Server rows for business rules, target definitions, event definitions
 * and .NET references. UpdateBusinessRulesTo42 copies every business rule that has
 * work-in-progress data into memory, rewrites and prunes the BUSINESS_RULE table, calls
 * UpdateBusinessRuleTableTo42, and then re-adds the copied rules through AddBusinessRule.
 * UpdateBusinessRule never edits a row in place: it inserts a new row whose version comes from
 * IncrementVersion. Each Modify method runs one parameterised UPDATE, deletes and re-inserts the
 * dependent rows, and turns database constraint errors into repository error codes. Each method
 * builds its own DatabaseAccessor on MainDBConnectionString.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
    using System.Globalization;
    using System;
    using System.Data;
    using System.Data.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.References;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Enumerations;
    using IntegrationModel = DalsaTix.Integration.Model;
    using DalsaTix.Common.Constants;

    /// <summary>
    /// Provides access to the Server Repository for commonly implemented methods.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region 4.2 upgrade
        /// <summary>
        /// The order of steps matters. Rules with work-in-progress data are read into memory first,
        /// because the statements that follow clear that column and delete rows. The copies are
        /// then re-inserted after UpdateBusinessRuleTableTo42 has run.
        /// </summary>
        public void UpdateBusinessRulesTo42()
        {
            string query = string.Empty;
            try
            {
                // The reader below reads columns by position in this select list: 0 is UNIQUE_ID,
                // 3 is RULE_DATA_WIP, 7 is RULE_TYPE, 8 is PROCESS_ID and 10 is RULE_DATA.
                // Reordering the list would shift every index.
                query = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA_WIP, 
                               LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, 
                               RULE_TYPE, PROCESS_ID, VERSION, RULE_DATA FROM BUSINESS_RULE 
                               WHERE RULE_DATA_WIP IS NOT NULL";
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(query);
                BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        BusinessRule BRule = new BusinessRule();
                        // UNIQUE_ID may come back either as an int or as a byte array. An int is
                        // stored as its invariant decimal string, and anything else is cast to
                        // byte[] and turned into a string by BinaryConverter.
                        if (reader.GetColumnValue(0).GetType() == typeof(int))
                        {
                            BRule.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            BRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                        BRule.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(2))
                        {
                            BRule.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            // The work-in-progress text is deserialized into ReleaseRuleData, not
                            // into WIPRuleData, so when the rule is re-added its former draft
                            // becomes its stored rule data.
                            BRule.ReleaseRuleData = DeserializeBusinessRule((Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture)));
                        }
                        BRule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // These two columns are cast to byte[] without an IsDBNull check. A null
                        // value fails the cast and ends up in the catch at the bottom of the
                        // method.
                        BRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        BRule.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        // The boxed column value is unboxed straight to RuleType, so the column's
                        // runtime type must match the enum's underlying type.
                        BRule.RuleType = (RuleType)reader.GetColumnValue(7);
                        if (!reader.IsDBNull(8))
                        {
                            BRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        }
                        // A rule that also has non-empty released data (RULE_DATA) gets version 1,
                        // and a draft-only rule gets 0.01. For example, a rule with both columns
                        // filled becomes 1, while a rule whose RULE_DATA is NULL or empty becomes
                        // 0.01.
                        if (!reader.IsDBNull(10))
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture)))
                            {
                                BRule.Version = 0.01;
                            }
                            else
                            {
                                BRule.Version = 1;
                            }
                        }
                        else
                        {
                            BRule.Version = 0.01;
                        }
                        businessRuleCollection.Add(BRule);
                    }

                    // These statements run only after the loop has read every row. This one marks
                    // rows that have both released and draft data and no process as version 0.01.
                    query = @"UPDATE BUSINESS_RULE SET VERSION = 0.01 
                        WHERE RULE_DATA IS NOT NULL AND RULE_DATA_WIP IS NOT NULL AND PROCESS_ID IS NULL";
                    dbCommand = accessor.GetSqlStringCommand(query);
                    accessor.ExecuteNonQuery(dbCommand);

                    // Clears the draft column on every row. The draft content now exists only in
                    // businessRuleCollection until the re-add loop below.
                    query = @"UPDATE BUSINESS_RULE SET RULE_DATA_WIP = NULL 
                        WHERE RULE_DATA_WIP IS NOT NULL";
                    dbCommand = accessor.GetSqlStringCommand(query);
                    accessor.ExecuteNonQuery(dbCommand);

                    // Removes rows that had no released data, which are the draft-only rules.
                    // Their content survives only in the in-memory collection.
                    query = @"DELETE FROM BUSINESS_RULE 
                        WHERE RULE_DATA IS NULL";
                    dbCommand = accessor.GetSqlStringCommand(query);
                    accessor.ExecuteNonQuery(dbCommand);

                    // Runs after the table has been pruned and before the rules are re-inserted,
                    // so the re-added rows are written against the updated table.
                    UpdateBusinessRuleTableTo42();

                    // Each copied rule is added again with its former draft as rule data and the
                    // version chosen in the read loop. The two false arguments are passed through
                    // to AddBusinessRule as they stand.
                    foreach (BusinessRule BRule in businessRuleCollection)
                    {
                        this.AddBusinessRule(BRule, false, false);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, whether during reading, the updates or a re-add, is wrapped as
                // REPOSITORY_GET_DATA_NOTOK. This method opens no transaction of its own, so
                // statements that already ran are not undone here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_GET_DATA_NOTOK, exception);
            }
        }

        /// <summary>
        /// Stores a change as a new BUSINESS_RULE row with a higher version, then returns the same
        /// businessRule object, which now carries the new version, category and id.
        /// </summary>
        public BusinessRule UpdateBusinessRule(bool revert, BusinessRule businessRule)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
            string query = string.Empty;
            // Takes a copy before the incoming rule is changed below. The copy's LastModifiedDate
            // is the value written, and the copy also tracks which rule data ends up being stored.
            BusinessRule dbRule = new BusinessRule(businessRule);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = null;
                query = @"INSERT INTO BUSINESS_RULE(UNIQUE_ID,NAME, DESCRIPTION, RULE_DATA, 
											LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, CATEGORY_ID, RULE_TYPE, PROCESS_ID, VERSION) 
						VALUES(@RuleId,@RuleName, @RuleDescription, @RuleData,
								@LastModifiedDate, @LastModifiedUser, @CategoryID, @Type, @ProcessID, @Version);";
                // When reverting, the base version becomes the highest VERSION stored for this id,
                // so the new row lands above every existing one. For example, with stored 1.0,
                // 1.01 and 2.0, Released gives 3 and WorkInProgress gives 2.01, whatever version
                // the caller passed in.
                if (revert)
                {
                    string lastVersionQuery = @"SELECT MAX(VERSION) FROM BUSINESS_RULE 
					WHERE UNIQUE_ID = @ID";
                    dbCommand = accessor.GetSqlStringCommand(lastVersionQuery);
                    accessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.Identity.Id));
                    using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            businessRule.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }

                // A Released view moves to the next major version and WorkInProgress to the next
                // minor one. Any other status keeps the current version, which may then collide
                // with an existing row.
                if (businessRule.CurrentRuleView == RuleStatus.Released)
                {
                    businessRule = IncrementVersion(businessRule, true);
                }
                else if (businessRule.CurrentRuleView == RuleStatus.WorkInProgress)
                {
                    businessRule = IncrementVersion(businessRule, false);
                }

                // Released data is serialized first and is replaced by the WIP data below whenever
                // that is present, so a draft takes precedence. When neither exists the value
                // stays DBNull.Value, which Convert.ToString turns into an empty string for
                // @RuleData.
                object ruleData = string.Empty;
                if (businessRule.ReleaseRuleData != null)
                {
                    ruleData = SerializeBusinessRule(businessRule.ReleaseRuleData);
                }
                else
                {
                    ruleData = DBNull.Value;
                    dbRule.ReleaseRuleData = null;
                }

                if (businessRule.WIPRuleData != null)
                {
                    ruleData = SerializeBusinessRule(businessRule.WIPRuleData);
                    dbRule.ReleaseRuleData = businessRule.WIPRuleData;
                }

                // A rule without a category is given the fixed category id literal. It is set both
                // on the local value used for the parameter and on the returned rule, so the
                // reload by category below finds the row.
                string categoryId = string.Empty;
                if (businessRule.CategoryIdentity.Id != null)
                {
                    categoryId = businessRule.CategoryIdentity.Id;
                }
                else
                {
                    categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    businessRule.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                object processId = DBNull.Value;
                if (businessRule.ProcessIdentity.Id != null)
                {
                    processId = businessRule.ProcessIdentity.Id;
                }

                // The draft is cleared on the returned object after its content has been chosen as
                // the row data.
                businessRule.WIPRuleData = null;

                dbCommand = accessor.GetSqlStringCommand(query);
                accessor.AddInParameter(dbCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.Identity.Id));
                accessor.AddInParameter(dbCommand, "@RuleName", DbType.String, businessRule.Identity.Name);
                accessor.AddInParameter(dbCommand, "@RuleDescription", DbType.String, businessRule.Description);
                accessor.AddInParameter(dbCommand, "@RuleData", DbType.String, Convert.ToString(ruleData, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, dbRule.LastModifiedDate);
                accessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRule.LastModifiedUser));
                accessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                accessor.AddInParameter(dbCommand, "@Type", DbType.Int16, Convert.ToInt16(businessRule.RuleType, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(Convert.ToString(processId, CultureInfo.InvariantCulture)));
                accessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, businessRule.Version);
                // Zero rows affected triggers a lookup by id. If a rule with that id exists, the
                // result is reported as a duplicate key; otherwise it is reported as not found.
                if (accessor.ExecuteNonQuery(dbCommand) <= 0)
                {
                    BusinessRuleIdentity brIdentity = new BusinessRuleIdentity();
                    brIdentity.Id = businessRule.Identity.Id;
                    dbRule = GetBusinessRule(brIdentity, true);
                    if (dbRule != null)
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_UPDATE_DUPLICATE_KEY_BUSINESSRULE, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_UPDATE_NOT_FOUND_BUSINESSRULE, null);
                    }
                }
                // Reloads the inserted row by name, category and the new version, and copies the
                // stored id back onto the returned rule.
                BusinessRule returnBrule = GetBusinessRulesByNameAndCategory(businessRule.Identity.Name, businessRule.CategoryIdentity.Id, businessRule.Version);
                businessRule.Identity.Id = returnBrule.Identity.Id;
            }
            catch (DbException dbException)
            {
                // Only DbException is translated here. A unique violation, for example the same id
                // and version being inserted twice, becomes a user error, and other database
                // failures become system errors.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_DUPLICATE_KEY_BUSINESSRULE, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_FK_NOT_FOUND_EVENTREGISTRATION, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_GET_DATA_NOTOK, dbException);
                }
            }
            return businessRule;
        }

        /// <summary>
        /// Changes the passed rule in place and returns it. For a major step, 1.07 becomes 2.0
        /// (floor plus 1). For a minor step, 1.07 becomes 1.08 and 1.99 becomes 2.0.
        /// </summary>
        public BusinessRule IncrementVersion(BusinessRule businessRule, bool nextMajorVersion)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
            double newVersion = businessRule.Version;
            if (nextMajorVersion)
            {
                newVersion = Math.Floor(businessRule.Version) + 1;
            }
            else
            {
                newVersion = newVersion + .01;
                // Rounds to two places because adding 0.01 to a double can leave a small
                // fractional error, which would otherwise be stored in the decimal VERSION column
                // and compared in later lookups.
                newVersion = Math.Round(newVersion, 2);
            }

            businessRule.Version = newVersion;
            return businessRule;
        }

        /// <summary>
        /// Updates the TARGET_DEFINITION row, then replaces all its criteria rows with the passed
        /// collection. Returns the same object with its category and LastModifiedBy updated.
        /// </summary>
        public TargetDefinition ModifyTargetDefinition(string resourceId, TargetDefinition targetDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            string targetDefinitionQuery = string.Empty;
            try
            {
                targetDefinitionQuery = @"UPDATE TARGET_DEFINITION SET CATEGORY_ID=@CategoryId, NAME=@Name, DESCRIPTION=@Description,
	                            EVENT_ID=@EventId, GENERATED_SQL=@GenSQL, LAST_MODIFIED_DATE=@LastModifiedDate, 
                                LAST_MODIFIED_RESOURCE_ID=@ResId,FREQUENCY=@Frequency where ID=@TargetId";

                string categoryId = string.Empty;
                // A category id that the category repository does not know, or a missing category,
                // is replaced by the fixed category id literal. The literal is written back to the
                // definition as well as to the parameter.
                if (targetDefinition.CategoryIdentity != null)
                {
                    if (RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(targetDefinition.CategoryIdentity.Id))
                    {
                        categoryId = targetDefinition.CategoryIdentity.Id;
                    }
                    else
                    {
                        targetDefinition.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                        categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }
                else
                {
                    targetDefinition.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };
                    categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // The generated SQL is built from the definition after its category has been
                // resolved, and it is stored in GENERATED_SQL.
                string sqlForDefinition = GenerateSqlForTargetDefinition(targetDefinition);
                targetDefinition.LastModifiedBy = resourceId;
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(targetDefinitionQuery);
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                accessor.AddInParameter(dbCommand, "@Name", DbType.String, targetDefinition.Identity.Name);
                accessor.AddInParameter(dbCommand, "@Description", DbType.String, targetDefinition.Description);
                accessor.AddInParameter(dbCommand, "@EventId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.EventId));
                accessor.AddInParameter(dbCommand, "@GenSQL", DbType.String, sqlForDefinition);
                // An import keeps the incoming LastModifiedDate unless it is unset (DateTime
                // default). Every other case stamps the local current time.
                if (isImport && targetDefinition.LastModifiedDate != default(DateTime))
                {
                    accessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, targetDefinition.LastModifiedDate);
                }
                else
                {
                    accessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                accessor.AddInParameter(dbCommand, "@ResId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                accessor.AddInParameter(dbCommand, "@Frequency", DbType.Int16, Convert.ToInt16(targetDefinition.Frequency, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@TargetId", DbType.Binary, BinaryConverter.ConvertStringToByte(targetDefinition.Identity.Id));
                // The number of affected rows is not checked. If the id is unknown, no row
                // changes, but the criteria are still deleted and re-added.
                accessor.ExecuteNonQuery(dbCommand);

                //now insert critera node
                this.DeleteTargetDefinitionCriteria(targetDefinition.Identity.Id);
                // Runs after the delete, so the stored criteria end up being exactly the passed
                // collection, added in its order.
                foreach (TargetDefinitionCriteria criteria in targetDefinition.Criteria)
                {
                    this.AddTargetDefinitionCriteria(targetDefinition.Identity.Id, criteria);
                }
            }
            catch (DbException dbException)
            {
                // Constraint violations from the update or from the criteria inserts become user
                // errors using the event registration codes, and other database failures become
                // system errors.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_DUPLICATE_KEY_EVENTREGISTRATION, dbException);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_FK_NOT_FOUND_EVENTREGISTRATION, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_GET_DATA_NOTOK, dbException);
                }
            }
            return targetDefinition;
        }

        /// <summary>
        /// Updates the EVENT_DEFINITION row, then rebuilds its data rows and, when mappings are
        /// supplied, its process node and data mappings. Returns the same object with its category
        /// resolved.
        /// </summary>
        public EventDefinition ModifyEventDefinition(string resourceId, EventDefinition eventDefinition, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            string query = string.Empty;
            try
            {
                query = @"UPDATE EVENT_DEFINITION SET CATEGORY_ID=@CategoryId,NAME=@Name,
                               DESCRIPTION=@Description,LAST_MODIFIED_DATE=@Date, LAST_MODIFIED_RESOURCE_ID=@ResourceId
                               WHERE ID =@Id";

                string categoryId = string.Empty;
                // Uses the same category rule as target definitions: a null or unknown CategoryId
                // becomes the fixed category id literal, on both the object and the parameter.
                if (eventDefinition.CategoryId != null)
                {
                    if (RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(eventDefinition.CategoryId))
                    {
                        categoryId = eventDefinition.CategoryId;
                    }
                    else
                    {
                        eventDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }
                else
                {
                    eventDefinition.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    categoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(query);
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                accessor.AddInParameter(dbCommand, "@Name", DbType.String, eventDefinition.Name);
                accessor.AddInParameter(dbCommand, "@Description", DbType.String, eventDefinition.Description);
                // An import keeps a set LastModifiedDate, and every other call uses the local
                // current time.
                if (isImport && eventDefinition.LastModifiedDate != default(DateTime))
                {
                    accessor.AddInParameter(dbCommand, "@Date", DbType.DateTime, eventDefinition.LastModifiedDate);
                }
                else
                {
                    accessor.AddInParameter(dbCommand, "@Date", DbType.DateTime, DateTime.Now);
                }
                accessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                accessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(eventDefinition.Id));
                // As with target definitions, the affected row count is not checked before the
                // dependent rows are rewritten.
                accessor.ExecuteNonQuery(dbCommand);

                BusinessEventCommonRepository commonRepository = new BusinessEventCommonRepository();
                // Existing event data rows are always deleted, even when the incoming Data is null
                // or empty, so in that case the definition ends with no data rows.
                commonRepository.DeleteEventDefinitionData(eventDefinition.Id, false);
                bool isNodeMappingAdded = true;
                if (eventDefinition.NodeMappings == null || eventDefinition.NodeMappings.Count == 0)
                {
                    isNodeMappingAdded = false;
                }
                // Stored process data and node mappings are deleted only when new mappings are
                // supplied. A null or empty NodeMappings leaves the existing mappings untouched.
                if (isNodeMappingAdded)
                {
                    commonRepository.DeleteEventProcessData(eventDefinition.Id, false);
                    commonRepository.DeleteEventProcessNodeMapping(eventDefinition.Id, false);
                }

                EventDefinitionDataCollection data = eventDefinition.Data;
                if (data != null && data.Count > 0)
                {
                    // Data rows are added in collection order with a counter starting at 1, which
                    // is passed to AddEventDefinitionData. With three items the values are 1, 2
                    // and 3.
                    int i = 1;

                    foreach (EventDefinitionData eventDefData in eventDefinition.Data)
                    {
                        AddEventDefinitionData(eventDefinition, eventDefData, i);
                        i++;
                    }
                }

                if (isNodeMappingAdded)
                {
                    EventProcessNodeMappingCollection nodeMappings = eventDefinition.NodeMappings;
                    if (nodeMappings != null && nodeMappings.Count > 0)
                    {
                        // Each node is added before its own data mappings, and a node with no data
                        // mappings adds only the node.
                        foreach (EventProcessNodeMapping processNode in eventDefinition.NodeMappings)
                        {
                            AddEventProcessNode(eventDefinition, processNode);
                            if (processNode.DataMappings != null && processNode.DataMappings.Count > 0)
                            {
                                foreach (EventProcessDataMapping dataMapping in processNode.DataMappings)
                                {
                                    AddEventProcessData(processNode, dataMapping);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Translates constraint violations from any of the steps above into user errors,
                // and other database failures into system errors.
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_DUPLICATE_KEY_EVENTREGISTRATION, ex);
                }
                else if (DatabaseAccessor.IsForeignKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_CREATE_FK_NOT_FOUND_EVENTREGISTRATION, ex);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_GET_DATA_NOTOK, ex);
                }
            }
            return eventDefinition;
        }

        /// <summary>
        /// Updates a REFERENCE row. Without overwrite the update is conditional on the stored
        /// modification time still matching the caller's copy. Returns the same reference with its
        /// new LastModifiedDate.
        /// </summary>
        public DotNetReference ModifyDotNetReferences(DotNetReference reference, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("reference", reference);
            string query = string.Empty;
            // Takes a snapshot before LastModifiedDate is replaced below. Its original date drives
            // both the concurrency check and the date kept on import.
            DotNetReference existedReference = new DotNetReference(reference);

            try
            {
                query = @"UPDATE REFERENCE SET SERVER_ID = @ServerID, REFERENCE=@Reference, DESCRIPTION=@Description, 
                    SERVER_REF=@ServerRef, LAST_MODIFIED_BY=@LastModifiedUser, LAST_MODIFIED_DATE=@LastModifiedDate, 
                    CATEGORY_ID = @CategoryId, ASSEMBLY_LOAD_TYPE  = @LoadAssemblyType, ASSEMBLY_DOTNET_VERSION = @AssemblyDotNetVersion
                    WHERE REFERENCE_ID = @ReferenceID";
                if (!overwrite)
                {
                    // Compares the stored date with its milliseconds removed: DATEADD(ms,
                    // -DATEPART(ms, x), x) turns 10:15:30.250 into 10:15:30.000. If another writer
                    // changed the row after the caller read it, no row matches and the update
                    // affects zero rows.
                    query += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                // Sets the returned reference to now. The import branch below may restore the
                // snapshot date instead.
                reference.LastModifiedDate = DateTime.Now;
                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(query);
                accessor.AddInParameter(dbCommand, "@ServerID", DbType.Binary, BinaryConverter.ConvertStringToByte(reference.ServerId));
                accessor.AddInParameter(dbCommand, "@Reference", DbType.String, Convert.ToString(reference.ReferenceInfo.ReferencePath, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@Description", DbType.String, Convert.ToString(reference.Description, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@ServerRef", DbType.Int16, Convert.ToInt16(reference.ServerRef, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.String, Convert.ToString(reference.LastModifiedUser, CultureInfo.InvariantCulture));
                // An import with a set date writes the incoming date and keeps it on the returned
                // object. Otherwise a fresh DateTime.Now is taken for the parameter, which can
                // differ slightly from the value set on the object above.
                if (isImport && existedReference.LastModifiedDate != default(DateTime))
                {
                    reference.LastModifiedDate = existedReference.LastModifiedDate;
                    accessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, reference.LastModifiedDate);
                }
                else
                {
                    accessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                }
                accessor.AddInParameter(dbCommand, "@ReferenceID", DbType.Binary, BinaryConverter.ConvertStringToByte(reference.ReferenceInfo.ReferenceId));
                // This parameter is always added, even when overwrite is true and the query does
                // not reference it.
                accessor.AddInParameter(dbCommand, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(existedReference.LastModifiedDate));
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(reference.Category.Id));
                accessor.AddInParameter(dbCommand, "@LoadAssemblyType", DbType.Int16, Convert.ToInt16(reference.LoadAssemblyType, CultureInfo.InvariantCulture));
                accessor.AddInParameter(dbCommand, "@AssemblyDotNetVersion", DbType.Decimal, reference.ReferenceInfo.AssemblyDotNetVersion);

                // Zero rows means either a stale date or an unknown id. The lookup tells them
                // apart: a reference that still exists is reported with the duplicate key code,
                // and a missing one as not found.
                if (accessor.ExecuteNonQuery(dbCommand) <= 0)
                {
                    existedReference = this.GetDotNetReference(reference.ReferenceInfo);
                    if (existedReference != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_UPDATE_DUPLICATE_KEY_REFERENCE, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.REPOSITORY_UPDATE_NOT_FOUND_REFERENCE, null);
                    }
                }
            }
            catch (Exception exception)
            {
                // Catches every exception, including the two user exceptions thrown just above,
                // and wraps them all as a REPOSITORY_GET_DATA_NOTOK system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.REPOSITORY_GET_DATA_NOTOK, exception);
            }
            return reference;
        }
        #endregion
    }
}
