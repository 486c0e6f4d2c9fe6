/*
 * Reads entity definitions and business rules from the main read database and maps each result row
 * onto model objects. Every method opens a DatabaseAccessor on the main connection string and
 * builds a SQL string whose filters depend on which fields of the input identity are set. It then
 * binds the parameters those filters use and reads rows through a DatabaseReader that is disposed
 * when the using block ends. Ids are stored in binary columns, so they pass through
 * BinaryConverter in both directions. A DbException is rethrown as a system exception with the
 * DatabaseError code, and three of the lookups select the highest stored version through a MAX
 * subquery when no version is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Serialization;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The ServerCommonRepository class used to retrieve Things and config/metadata dealing with WORK-IN-PROGRESS, MAIN items.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Gets the entity definitions matching the given identities or category.
        /// </summary>
        /// <param name="entityDefinitionsIdentity">The entity definitions identity.</param>
        /// <param name="dataFormat">The data format of the entity data.</param>
        /// <returns>The entity definition collection containing the matching entity definitions.</returns>
        public SPPEntityDefinitionCollection GetEntityDefinitions(
            SPPEntityDefinitionsIdentity entityDefinitionsIdentity,
            DataFormat dataFormat)
        {
            // The identity must not be null, because later steps such as the RetrieveEntityData
            // check inside the read loop use it without testing it again.
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentityCollection", entityDefinitionsIdentity);

            StringBuilder sql = new StringBuilder();
            SPPEntityDefinitionCollection entityDefinitions = new SPPEntityDefinitionCollection();
            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);

            try
            {
                // The reader indexes columns 0 to 9 in exactly this SELECT order, so any change to
                // the column list must be matched in the mapping code below. The left outer join
                // keeps definitions whose last modifying user has no resource row.
                sql.Append(@"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.CATEGORY_ID, 
                                ENTITY_DEFINITION.NAME,
                                ENTITY_DEFINITION.DESCRIPTION, 
                                ENTITY_DEFINITION.ENTITY_DATA,
                                ENTITY_DEFINITION.AUDIT_LOG_FLAG,
                                ENTITY_DEFINITION.EVENT_PROCESS_ID,
                                ENTITY_DEFINITION.LAST_MODIFIED_DATE, 
                                ENTITY_DEFINITION.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_DEFINITION
                            LEFT OUTER JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID");

                // These flags record which filter went into the SQL text, so the binding step
                // after the command is created adds exactly the placeholders that the text
                // references.
                bool isGettingWithCurrentIds = false;
                bool isGettingForCurrentCategory = false;
                if (entityDefinitionsIdentity != null)
                {
                    // UseEntityIdentities chooses id filtering over category filtering. If it is
                    // set but the id list is null or empty, no WHERE clause is added and every
                    // definition is returned.
                    if (entityDefinitionsIdentity.UseEntityIdentities)
                    {
                        if (entityDefinitionsIdentity.EntityIdentities != null && entityDefinitionsIdentity.EntityIdentities.Count > 0)
                        {
                            sql.Append(" WHERE ENTITY_DEFINITION.ID IN (");
                            // Each id gets its own numbered placeholder, so three ids append
                            // "@DefID0, @DefID1, @DefID2, " to the IN list.
                            for (var i = 0; i < entityDefinitionsIdentity.EntityIdentities.Count; i++)
                            {
                                isGettingWithCurrentIds = true;
                                string wildFilter = "@DefID" + Convert.ToString(i, CultureInfo.InvariantCulture);
                                sql.AppendFormat(CultureInfo.InvariantCulture, "{0}, ", wildFilter);
                            }

                            // This drops the final comma but keeps the trailing space, so three
                            // ids give "IN (@DefID0, @DefID1, @DefID2 )".
                            sql.Remove(sql.Length - 2, 1);
                            sql.Append(")");
                        }
                    }
                    else
                    {
                        // The category filter is added only when the category id is non-empty and
                        // differs from the fixed id in this comparison, ignoring case. For that
                        // fixed id, or an empty one, all definitions are returned unfiltered.
                        if (!string.IsNullOrEmpty(entityDefinitionsIdentity.CategoryId) &&
                           string.Compare(entityDefinitionsIdentity.CategoryId, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            sql.Append(" WHERE ENTITY_DEFINITION.CATEGORY_ID = @CategoryID");
                            isGettingForCurrentCategory = true;
                        }
                    }
                }

                // Results are ordered by name in every case, whichever filter was applied.
                sql.Append(" ORDER BY ENTITY_DEFINITION.NAME ASC");
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
                if (isGettingWithCurrentIds)
                {
                    // The counter rebuilds the same names used when the placeholders were
                    // appended, so the nth id binds to @DefIDn. This depends on EntityIdentities
                    // being enumerated in the same order as its index loop.
                    int paramCount = 0;
                    foreach (SPPEntityDefinitionIdentity parentIdentity in entityDefinitionsIdentity.EntityIdentities)
                    {
                        string wildFilter = "@DefID" + Convert.ToString(paramCount, CultureInfo.InvariantCulture);
                        dbAccessor.AddInParameter(dbCommand, wildFilter, DbType.Binary, BinaryConverter.ConvertStringToByte(parentIdentity.ID));
                        paramCount++;
                    }
                }
                else if (isGettingForCurrentCategory)
                {
                    dbAccessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionsIdentity.CategoryId));
                }

                // Rows are mapped one at a time into new SPPEntityDefinition objects and added to
                // the collection in query order.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        SPPEntityDefinition entityDefinition = new SPPEntityDefinition();

                        // The id, category and name columns are read with no DBNull check, so each
                        // row is expected to have them. Description and event process are checked
                        // first.
                        entityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        entityDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(3))
                        {
                            entityDefinition.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        // Column 4 is parsed only when RetrieveEntityData is set. In that case it
                        // goes through GetEntity in the requested format and then ExpandLookup,
                        // and DoesEntityDefintionHaveInstances runs once per row. Otherwise Entity
                        // and HasInstances keep their defaults and these extra calls are skipped.
                        if (entityDefinitionsIdentity.RetrieveEntityData)
                        {
                            string entityDefinitionData = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                            SPPEntity entity = new SPPEntity();
                            entity = GetEntity(entityDefinitionData, dataFormat);
                            ExpandLookup(entity, null);
                            entityDefinition.Entity = entity;
                            entityDefinition.HasInstances = DoesEntityDefintionHaveInstances(entityDefinition.Identity);
                        }

                        entityDefinition.AuditLog = Convert.ToBoolean(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // A null EVENT_PROCESS_ID leaves EventProcess unfilled. When it is
                        // present, its name is looked up separately by GetBusinessProcessName for
                        // each row.
                        if (!reader.IsDBNull(6))
                        {
                            entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                            entityDefinition.EventProcess.Name = GetBusinessProcessName(entityDefinition.EventProcess.Id);
                        }

                        entityDefinition.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Column 9 is the resource name from the join, not the user id in column
                        // 8, so LastModifiedUser holds a display name here, and is empty when the
                        // last modifying user has no AW_RESOURCE row.
                        entityDefinition.LastModifiedUser = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        entityDefinitions.Add(entityDefinition);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; any other exception from the mapping or helper
                // calls leaves the method as it was thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return entityDefinitions;
        }

        /// <summary>
        /// Gets the business rule identity for the given name and version.
        /// </summary>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>The BusinessRuleIdentity with name and version set.</returns>
        public BusinessRuleIdentity GetBusinessRuleIdentity(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            try
            {
                // The flag is cleared on the caller's own object, and the same object is filled
                // and returned, so the caller's instance is changed in place.
                businessRuleIdentity.AutomaticallyPopulate = false;
                string sql = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);

                // Four query shapes are chosen here, and a non-empty Id always takes precedence
                // over Name. For example, an empty Id, Name "X" and Version 0 selects the row with
                // the highest version among rules named X.
                if (businessRuleIdentity.Version != 0)
                {
                    if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                    {
                        sql = "SELECT UNIQUE_ID, NAME, VERSION FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleId AND VERSION = @Version";
                    }
                    else
                    {
                        sql = "SELECT UNIQUE_ID, NAME, VERSION FROM BUSINESS_RULE WHERE NAME = @BusinessRuleName AND VERSION = @Version";
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                    {
                        sql = "SELECT UNIQUE_ID, NAME, VERSION FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleId" +
                            "  AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleId)";
                    }
                    else
                    {
                        sql = "SELECT UNIQUE_ID, NAME, VERSION FROM BUSINESS_RULE WHERE NAME = @BusinessRuleName" +
                            " AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE NAME = @BusinessRuleName)";
                    }
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                // The name parameter is bound in every shape, including the id-based ones whose
                // SQL text does not reference it.
                dbAccessor.AddInParameter(dbCommand, "@BusinessRuleName", DbType.String, businessRuleIdentity.Name);

                // The id parameter is bound only when Id is non-empty, which matches the shapes
                // that use @BusinessRuleId.
                if (!string.IsNullOrEmpty(businessRuleIdentity.Id))
                {
                    dbAccessor.AddInParameter(dbCommand, "@BusinessRuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));
                }

                // @Version is bound only for a non-zero version; a version of zero relies on the
                // MAX subquery instead.
                if (businessRuleIdentity.Version != 0)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, businessRuleIdentity.Version);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used. No ORDER BY is given, so if several rows match
                    // the same name and version, which one is taken depends on the database.
                    if (dataReader.Read())
                    {
                        businessRuleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        businessRuleIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The version is read back as a double, so a lookup by latest version
                        // returns the concrete stored number, for example 3.
                        businessRuleIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // When no row matches, this raises the not-found error instead of
                        // returning a partly filled identity.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BusinessRuleNotFoundException, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return businessRuleIdentity;
        }

        /// <summary>
        /// Gets the business rule identity for the given name and version.
        /// </summary>
        /// <param name="ruleName">The business rule name.</param>
        /// <param name="version">The business rule version.</param>
        /// <returns>The BusinessRuleIdentity with the id set.</returns>
        public BusinessRuleIdentity GetRuleIdentity(string ruleName, double version)
        {
            // This lookup needs an exact name and version and has no latest-version fallback, so a
            // version of 0 only matches a row stored with version 0.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ruleName", ruleName);

            // The returned identity gets only its Id set from the query; Name and Version are not
            // copied from the arguments.
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();
            try
            {
                string sql = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);
                sql = "SELECT UNIQUE_ID FROM BUSINESS_RULE WHERE NAME = @BusinessRuleName AND VERSION = @Version";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(dbCommand, "@BusinessRuleName", DbType.String, ruleName);
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        businessRuleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BusinessRuleNotFoundException, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return businessRuleIdentity;
        }

        /// <summary>
        /// Gets the business rule corresponding to the given identity.
        /// </summary>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <param name="throwException">Whether to throw when the business rule is not found.</param>
        /// <returns>The business rule corresponding to the given identity.</returns>
        public BusinessRule GetBusinessRule(BusinessRuleIdentity businessRuleIdentity, bool throwException = true)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            BusinessRule businessRule = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);
                // The single id is matched against both UNIQUE_ID and PROCESS_ID, so passing
                // either a rule id or its process id finds the rule. The left join supplies the
                // modifier's resource name in column 9.
                string sql = @"SELECT BUSINESS_RULE.NAME, BUSINESS_RULE.DESCRIPTION, BUSINESS_RULE.RULE_DATA, BUSINESS_RULE.LAST_MODIFIED_DATE, BUSINESS_RULE.LAST_MODIFIED_BY_USER, BUSINESS_RULE.CATEGORY_ID, BUSINESS_RULE.RULE_TYPE, BUSINESS_RULE.PROCESS_ID, BUSINESS_RULE.VERSION, RESOURCE.RESOURCE_NAME,  BUSINESS_RULE.UNIQUE_ID
						 FROM BUSINESS_RULE LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = BUSINESS_RULE.LAST_MODIFIED_BY_USER WHERE (BUSINESS_RULE.UNIQUE_ID = @BusinessRuleID OR BUSINESS_RULE.PROCESS_ID = @BusinessRuleID)";

                string versionFilter = string.Empty;

                // A version of zero or less picks the highest version among rows matching the id
                // in either column; a positive version must match exactly.
                if (businessRuleIdentity.Version <= 0)
                {
                    versionFilter = @" AND BUSINESS_RULE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE BUSINESS_RULE.UNIQUE_ID = @BusinessRuleID OR BUSINESS_RULE.PROCESS_ID = @BusinessRuleID)";
                }
                else
                {
                    versionFilter = @" AND BUSINESS_RULE.VERSION = @Version";
                }

                sql += versionFilter;

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                // One binary parameter serves both sides of the OR and the MAX subquery.
                dbAccessor.AddInParameter(dbCommand, "@BusinessRuleID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));

                if (businessRuleIdentity.Version > 0)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, businessRuleIdentity.Version);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row becomes the result, and any further rows are
                    // ignored.
                    if (dataReader.Read())
                    {
                        businessRule = new BusinessRule();
                        // Identity.Id comes from UNIQUE_ID, so a lookup by process id still
                        // returns the rule's own id.
                        businessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                        businessRule.Identity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        businessRule.Description = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        businessRule.ReleaseRuleData = DeserializeBusinessRule(Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        businessRule.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // LastModifiedUser holds the user id converted from bytes; the display
                        // name is stored separately in LastModifiedUserName from column 9.
                        businessRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        businessRule.CategoryIdentity = new CategoryIdentity();
                        businessRule.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        // RULE_TYPE is read as Int16 and cast straight to RuleType, so a stored
                        // value with no matching enum member still produces a value.
                        businessRule.RuleType = (RuleType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(7))
                        {
                            businessRule.ProcessIdentity = new ProcessIdentity();
                            businessRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                            // The process identity copies the rule name, and its version is read
                            // from column 8, the same stored version that is set on the rule
                            // identity below.
                            businessRule.ProcessIdentity.Name = businessRule.Identity.Name;
                            businessRule.ProcessIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        }
                        // Both Version and Identity.Version receive the stored version, so a
                        // request for the latest version comes back with the concrete number.
                        businessRule.Version = businessRule.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        businessRule.LastModifiedUserName = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    }
                    else if (throwException)
                    {
                        // With throwException false, a missing rule makes the method return null
                        // instead of throwing.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BusinessRuleNotFoundException, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return businessRule;
        }

        /// <summary>
        /// Gets the process identity for the given business rule
        /// </summary>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>The process identity for the given business rule.</returns>
        public ProcessIdentity GetProcessIdentityForBusinessRule(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            ProcessIdentity processIdentity = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);
                // Unlike GetBusinessRule, this matches UNIQUE_ID only, so a process id passed as
                // the rule id finds nothing.
                string sql = @"SELECT NAME, PROCESS_ID, VERSION 
						 FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleID";

                string versionFilter = string.Empty;

                // A version of zero or less selects the highest stored version for this rule id; a
                // positive version must match exactly and is bound below.
                if (businessRuleIdentity.Version <= 0)
                {
                    versionFilter = @" AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE UNIQUE_ID = @BusinessRuleID)";
                }
                else
                {
                    versionFilter = @" AND VERSION = @Version";
                }

                sql += versionFilter;

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(dbCommand, "@BusinessRuleID", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));

                if (businessRuleIdentity.Version > 0)
                {
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, businessRuleIdentity.Version);
                }

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The process identity takes the rule's name and version. Its Id stays
                        // unset when PROCESS_ID is null, so a result can exist without a process
                        // id.
                        processIdentity = new ProcessIdentity();
                        processIdentity.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(1))
                        {
                            processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        }
                        processIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // No matching rule raises the not-found error, so this method returns null
                        // only if the process identity is never assigned.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BusinessRuleNotFoundException, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return processIdentity;
        }

        /// <summary>
        /// Gets the business rule identity for the given process
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The business rule identity for the given process.</returns>
        public BusinessRuleIdentity GetBusinessRuleIdentityForProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The result is created before the query, so when no rule references the process, an
            // identity with no Id is returned and nothing is thrown.
            BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);
                // No version filter is applied, so when several versions share the process id,
                // only the first row read supplies the Id.
                string sql = @"select UNIQUE_ID from BUSINESS_RULE where PROCESS_ID = @ProcessID";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(dbCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        businessRuleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            return businessRuleIdentity;
        }

        /// <summary>
        /// Gets Business rules.
        /// </summary>
        /// <param name="allRules">If allRules true, then it will retrun all the rules</param>
        /// <param name="ruleType">The rule type.</param>
        /// <returns>The business rules.</returns>
        public BusinessRuleCollection GetBusinessRules(bool allRules, RuleType ruleType)
        {
            BusinessRuleCollection brs = new BusinessRuleCollection();
            string sql = string.Empty;
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainReadDatabase);
                sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, RULE_DATA, LAST_MODIFIED_DATE,
					LAST_MODIFIED_BY_USER, VERSION, CATEGORY_ID, RULE_TYPE, PROCESS_ID FROM BUSINESS_RULE ";
                // When allRules is true, ruleType is ignored and the query returns every rule of
                // every type.
                if (!allRules)
                {
                    sql += " WHERE RULE_TYPE = @RuleType ";
                }
                sql += " ORDER BY NAME";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                if (!allRules)
                {
                    // The enum is converted to Int16 to match how RULE_TYPE is read back when rows
                    // are mapped.
                    dbAccessor.AddInParameter(dbCommand, "@RuleType", DbType.Int16, Convert.ToInt16(ruleType, CultureInfo.InvariantCulture));
                }
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Each row becomes its own entry, so every stored version of a rule appears
                    // separately, ordered by name.
                    while (dataReader.Read())
                    {
                        BusinessRule businessRule = new BusinessRule();
                        businessRule.Identity = new BusinessRuleIdentity();
                        businessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        businessRule.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(2))
                        {
                            businessRule.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            businessRule.ReleaseRuleData = DeserializeBusinessRule(Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        }
                        businessRule.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        businessRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                        // Only the release rule data is loaded here, and WIPRuleData is explicitly
                        // left null for every entry.
                        businessRule.WIPRuleData = null;
                        businessRule.CategoryIdentity = new CategoryIdentity();
                        // Columns are read out of SELECT order. Category is column 7, type 8 and
                        // process 9, while version (column 6) is handled last.
                        businessRule.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                        businessRule.RuleType = (RuleType)Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(9))
                        {
                            businessRule.ProcessIdentity = new ProcessIdentity();
                            businessRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        }
                        // A null VERSION leaves both Version and CurrentRuleView at their
                        // defaults.
                        if (!dataReader.IsDBNull(6))
                        {
                            businessRule.Version = Convert.ToDouble(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            // A version with a fractional part marks a work-in-progress row and a
                            // whole number marks a checked-in one. For example, 2.5 gives
                            // WorkInProgress and 3 gives CheckedIn.
                            if (Math.Floor(businessRule.Version) != businessRule.Version)
                            {
                                businessRule.CurrentRuleView = RuleStatus.WorkInProgress;
                            }
                            else
                            {
                                businessRule.CurrentRuleView = RuleStatus.CheckedIn;
                            }
                        }

                        brs.Add(businessRule);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, ex);
            }

            // The collection is empty, not null, when no rule matches.
            return brs;
        }
    }
}
