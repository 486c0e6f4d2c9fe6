/*
 * Lists database items and reads rule-logging, job, import and forms data from the main database
 * as part of a larger repository class. The five "protected" searches take the newest version of
 * each process, custom service, business rule, form or form template that has no ACCESS_TOKEN row
 * of ACCESS_TYPE 0 for that version. They can narrow the list by a contained name, and they append
 * summaries to a collection the caller supplies. The remaining methods return new objects or
 * values. Each call opens its own DatabaseAccessor on MainDBConnectionString, builds the SQL text
 * first and then adds the matching parameters, reads rows inside a using block, and rewraps
 * DbException through ExceptionHandler.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using Enumerations = DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>Gets the protected processes.</summary>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <param name="protectedItemSummaryCollection">The protected item summary collection.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public void GetProtectedProcesses(ProtectedItemFilter protectedItemFilter, ProtectedItemSummaryCollection protectedItemSummaryCollection)
        {
            // Both arguments are checked before any database work. Results are only appended to
            // the caller's collection, so entries already in it stay there.
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            ArgumentValidator.ValidateForNotNull("protectedItemSummaryCollection", protectedItemSummaryCollection);

            try
            {
                if (protectedItemFilter != null)
                {
                    // A new accessor is created on every call, and the class supplies only the
                    // main connection string. No other state is shared between these methods.
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                    // The correlated subquery keeps only each process's highest VERSION row. The
                    // LEFT JOIN with OWNER_ID IS NULL then keeps only rows that have no
                    // ACCESS_TOKEN of ACCESS_TYPE 0 for that same version. Example: a process at
                    // versions 1 and 3 with a token only on version 1 is returned as version 3,
                    // while a token on version 3 drops it. PROCESS_TYPE is limited to codes 0, 1
                    // and 2.
                    string sql = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.PROCESS_TYPE  
                                FROM BUSINESS_PROCESS BP1 
                                LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                            WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                            AND BP1.PROCESS_TYPE IN (0, 1, 2) 
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";

                    // The LIKE clause is appended before ORDER BY so that it stays part of the
                    // WHERE conditions. A null or empty Name adds no filter, and every row passing
                    // the query is returned.
                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        sql += " AND BP1.PROCESS_NAME LIKE @ProcessesSearchText ";
                    }
                    sql += " ORDER BY BP1.PROCESS_NAME";
                    // The command is built from the finished SQL text, so the parameter can only
                    // be added afterwards. It is added under the same test that appended its
                    // placeholder, and the two tests must stay in step or the placeholder and its
                    // value no longer match.
                    var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        // Wrapping the name in % makes a contains match: Name "Pay" becomes
                        // "%Pay%", which matches "Payroll" and "Repayment". Any % or _ typed into
                        // Name keeps its LIKE wildcard meaning.
                        dbAccessor.AddInParameter(dbCommand, "@ProcessesSearchText", DbType.String, "%" + protectedItemFilter.Name + "%");
                    }
                    // The using block disposes the reader even when a column conversion throws
                    // partway through the rows.
                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            // Rows whose ID column is null are skipped rather than converted, so
                            // they never reach the collection.
                            if (!dbReader.IsDBNull(0))
                            {
                                var protectedItemSummary = new ProtectedItemSummary();

                                // The ID column is cast to a byte array, so a non-binary ID would
                                // throw InvalidCastException here rather than a DbException.
                                protectedItemSummary.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                                protectedItemSummary.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                                // ItemType is Process for every row of this query, and the finer
                                // distinction is stored in ProcessType below.
                                protectedItemSummary.ItemType = SpaPackageItemType.Process;

                                // The stored type code is mapped to a package item type. A code
                                // matching none of the three cases leaves ProcessType as the new
                                // summary was constructed.
                                switch (Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture))
                                {
                                    case (int)DalsaTix.Core.Model.Enumerations.ProcessType.HumanAuto:
                                        protectedItemSummary.ProcessType = SpaPackageItemType.Process;
                                        break;
                                    case (int)DalsaTix.Core.Model.Enumerations.ProcessType.AutoHuman:
                                        protectedItemSummary.ProcessType = SpaPackageItemType.ConvApp;
                                        break;
                                    case (int)DalsaTix.Core.Model.Enumerations.ProcessType.AutoAuto:
                                        protectedItemSummary.ProcessType = SpaPackageItemType.HybridProcess;
                                        break;
                                }

                                protectedItemSummaryCollection.Add(protectedItemSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only DbException is turned into a system database error, with the original
                // exception passed along. Any other exception, such as a cast failure on a column,
                // leaves the method unchanged.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }
        }

        /// <summary>Gets the protected custom services.</summary>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <param name="protectedItemSummaryCollection">The protected item summary collection.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public void GetProtectedCustomServices(ProtectedItemFilter protectedItemFilter, ProtectedItemSummaryCollection protectedItemSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            ArgumentValidator.ValidateForNotNull("protectedItemSummaryCollection", protectedItemSummaryCollection);

            try
            {
                if (protectedItemFilter != null)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                    // This uses the same newest-version, no-token filter as the process search,
                    // but only for PROCESS_TYPE 6. No type column is selected because every row
                    // receives the same types.
                    string sql = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME 
                                FROM BUSINESS_PROCESS BP1 
                                LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                            WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                            AND BP1.PROCESS_TYPE = 6 
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        sql += " AND BP1.PROCESS_NAME LIKE @ProcessesSearchText ";
                    }
                    sql += " ORDER BY BP1.PROCESS_NAME";
                    var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        // The parameter is added under the same test that appended
                        // @ProcessesSearchText above, so the placeholder and its value always
                        // appear together.
                        dbAccessor.AddInParameter(dbCommand, "@ProcessesSearchText", DbType.String, "%" + protectedItemFilter.Name + "%");
                    }
                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            if (!dbReader.IsDBNull(0))
                            {
                                var protectedItemSummary = new ProtectedItemSummary();

                                protectedItemSummary.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                                protectedItemSummary.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                                // ItemType and ProcessType are both set to CustomService, whereas
                                // the process search derives ProcessType from each row.
                                protectedItemSummary.ItemType = SpaPackageItemType.CustomService;

                                protectedItemSummary.ProcessType = SpaPackageItemType.CustomService;

                                protectedItemSummaryCollection.Add(protectedItemSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }
        }

        /// <summary>Gets the protected business rules.</summary>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <param name="protectedItemSummaryCollection">The protected item summary collection.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        public void GetProtectedBusinessRules(ProtectedItemFilter protectedItemFilter, ProtectedItemSummaryCollection protectedItemSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            ArgumentValidator.ValidateForNotNull("protectedItemSummaryCollection", protectedItemSummaryCollection);

            try
            {
                if (protectedItemFilter != null)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                    // This uses the same newest-version, no-token filter for PROCESS_TYPE 5,
                    // selecting the ID and the name that are read below.
                    string sql = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.VERSION 
                                FROM BUSINESS_PROCESS BP1 
                                LEFT JOIN ACCESS_TOKEN ON BP1.PROCESS_ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = BP1.VERSION 
                                            WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP1.PROCESS_ID)
                                            AND BP1.PROCESS_TYPE = 5 
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        sql += " AND BP1.PROCESS_NAME LIKE @ProcessesSearchText ";
                    }
                    sql += " ORDER BY BP1.PROCESS_NAME";
                    var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        // The name becomes a contains pattern, as in the process search, and is
                        // bound only when the LIKE clause was appended.
                        dbAccessor.AddInParameter(dbCommand, "@ProcessesSearchText", DbType.String, "%" + protectedItemFilter.Name + "%");
                    }

                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            if (!dbReader.IsDBNull(0))
                            {
                                var protectedItemSummary = new ProtectedItemSummary();

                                protectedItemSummary.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                                protectedItemSummary.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // Only ItemType is set here. ProcessType keeps whatever value a
                                // new summary starts with.
                                protectedItemSummary.ItemType = SpaPackageItemType.BusinessRule;

                                protectedItemSummaryCollection.Add(protectedItemSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }
        }

        /// <summary>Gets the protected forms.</summary>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <param name="protectedItemSummaryCollection">The protected item summary collection.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        public void GetProtectedForms(ProtectedItemFilter protectedItemFilter, ProtectedItemSummaryCollection protectedItemSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            ArgumentValidator.ValidateForNotNull("protectedItemSummaryCollection", protectedItemSummaryCollection);

            try
            {
                if (protectedItemFilter != null)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                    // This applies the newest-version, no-token pattern to FORM, keyed by ID
                    // instead of PROCESS_ID. There is no type filter, so every form whose newest
                    // version lacks an ACCESS_TYPE 0 token is listed.
                    string sql = @"SELECT FRM1.ID, FRM1.NAME, FRM1.VERSION 
                                FROM FORM FRM1 
                                LEFT JOIN ACCESS_TOKEN ON FRM1.ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = FRM1.VERSION 
                                            WHERE FRM1.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = FRM1.ID)
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        sql += " AND FRM1.NAME LIKE @FormsSearchText ";
                    }
                    sql += " ORDER BY FRM1.NAME";
                    var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        // @FormsSearchText must match the placeholder text appended above. Each
                        // search method uses its own placeholder name.
                        dbAccessor.AddInParameter(dbCommand, "@FormsSearchText", DbType.String, "%" + protectedItemFilter.Name + "%");
                    }

                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            if (!dbReader.IsDBNull(0))
                            {
                                var protectedItemSummary = new ProtectedItemSummary();

                                protectedItemSummary.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                                protectedItemSummary.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // Form summaries set only ItemType, and ProcessType is left as
                                // constructed.
                                protectedItemSummary.ItemType = SpaPackageItemType.Form;

                                protectedItemSummaryCollection.Add(protectedItemSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }
        }

        /// <summary>Gets the protected form templates.</summary>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <param name="protectedItemSummaryCollection">The protected item summary collection.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        public void GetProtectedFormTemplates(ProtectedItemFilter protectedItemFilter, ProtectedItemSummaryCollection protectedItemSummaryCollection)
        {
            ArgumentValidator.ValidateForNotNull("protectedItemFilter", protectedItemFilter);
            ArgumentValidator.ValidateForNotNull("protectedItemSummaryCollection", protectedItemSummaryCollection);

            try
            {
                if (protectedItemFilter != null)
                {
                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);

                    // This is the same pattern against FORM_TEMPLATE: the newest version per ID,
                    // kept only when that version has no ACCESS_TYPE 0 token.
                    string sql = @"SELECT FRMT1.ID, FRMT1.NAME, FRMT1.VERSION 
                                FROM FORM_TEMPLATE FRMT1 
                                LEFT JOIN ACCESS_TOKEN ON FRMT1.ID = ACCESS_TOKEN.OWNER_ID 
                                            AND ACCESS_TYPE = 0 
                                            AND ACCESS_TOKEN.VERSION = FRMT1.VERSION 
                                            WHERE FRMT1.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = FRMT1.ID)
                                            AND ACCESS_TOKEN.OWNER_ID IS NULL";

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        sql += " AND FRMT1.NAME LIKE @FormsTemplateSearchText ";
                    }
                    sql += " ORDER BY FRMT1.NAME";
                    var dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                    if (!string.IsNullOrEmpty(protectedItemFilter.Name))
                    {
                        // @FormsTemplateSearchText must match the text appended above, and it is
                        // bound only when Name is non-empty.
                        dbAccessor.AddInParameter(dbCommand, "@FormsTemplateSearchText", DbType.String, "%" + protectedItemFilter.Name + "%");
                    }

                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        while (dbReader.Read())
                        {
                            if (!dbReader.IsDBNull(0))
                            {
                                var protectedItemSummary = new ProtectedItemSummary();

                                protectedItemSummary.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                                protectedItemSummary.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                // Template summaries set only ItemType, and ProcessType is left as
                                // constructed.
                                protectedItemSummary.ItemType = SpaPackageItemType.FormTemplate;

                                protectedItemSummaryCollection.Add(protectedItemSummary);
                            }
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }
        }

        /// <summary>Gets the logging config.</summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        public RuleLoggingConfigCollection GetLoggingConfig(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity)
        {
            // resourceIdentity and its Id are required even when a category is given. Only the
            // fallback branch below uses them, to look up the user's categories. categoryIdentity
            // itself may be null.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity.Id", resourceIdentity.Id);

            // This collection is returned empty when no rule matches.
            RuleLoggingConfigCollection ruleLoggingConfigCollection = new RuleLoggingConfigCollection();

            try
            {
                var dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                var sql = new StringBuilder();
                // Each rule is joined to its process row at the same version. Through BP2, which
                // holds the highest version per PROCESS_ID, only each process's newest version is
                // kept, and only with one of four type codes and the given status. The LEFT JOIN
                // to BUSINESS_RULE_LOGGING keeps rules that have no logging row, with
                // LOGGING_STATUS null.
                sql.Append(@"SELECT BR.UNIQUE_ID, BR.NAME, BR.DESCRIPTION, BRL.LOGGING_STATUS FROM BUSINESS_PROCESS BP
                                    JOIN BUSINESS_RULE BR ON BR.PROCESS_ID = BP.PROCESS_ID AND BR.VERSION = BP.VERSION
                                    LEFT JOIN BUSINESS_RULE_LOGGING BRL ON BR.UNIQUE_ID = BRL.RULE_ID 
                                    JOIN (SELECT PROCESS_ID,MAX(VERSION) AS MAXVERSION FROM BUSINESS_PROCESS GROUP BY PROCESS_ID) BP2 
                                    ON  BP2.PROCESS_ID = BP.PROCESS_ID AND MAXVERSION = BP.VERSION AND BP.PROCESS_TYPE IN (@FlowRuleProcessType, @DTProcessType, @DecisionTableRuleType, @DigitalAssistantRuleType) AND BP.STATUS=@ProcessStatus");

                // A non-empty category id other than this fixed one narrows the rules to that
                // single category. A null identity, an empty id or this fixed id falls through to
                // every category the user can reach.
                if (categoryIdentity != null && !string.IsNullOrEmpty(categoryIdentity.Id) && categoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    sql.Append(@" AND BR.CATEGORY_ID = @CategoryId");
                }
                else
                {
                    var processCommonRepository = new ProcessCommonRepository();
                    // The returned text is placed verbatim inside IN ( ), so it must already form
                    // a valid SQL value list for that clause.
                    var categoryIds = processCommonRepository.GetAllCategoryIdsForUser(resourceIdentity);
                    sql.Append($" AND BR.CATEGORY_ID IN ( {categoryIds} )");
                };

                DatabaseCommand ruleLoggingConfigCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
                // The enum values are converted to Int16 parameters so that the type and status
                // tests in the SQL compare against their numeric codes.
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@ProcessStatus", DbType.Int16, Convert.ToInt16(ProcessStatusType.Prod, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@FlowRuleProcessType", DbType.Int16, Convert.ToInt16(DalsaTix.Core.Model.Enumerations.ProcessType.Procedure, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@DTProcessType", DbType.Int16, Convert.ToInt16(DalsaTix.Core.Model.Enumerations.ProcessType.DecisionTable, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@DecisionTableRuleType", DbType.Int16, Convert.ToInt16(DalsaTix.Core.Model.Enumerations.ProcessType.DecisionTableRule, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@DigitalAssistantRuleType", DbType.Int16, Convert.ToInt16(DalsaTix.Core.Model.Enumerations.ProcessType.DigitalAssistant, CultureInfo.InvariantCulture));

                if (categoryIdentity != null && !string.IsNullOrEmpty(categoryIdentity.Id))
                {
                    // The category id string is converted back to bytes to compare with the binary
                    // CATEGORY_ID column.
                    dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                }

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(ruleLoggingConfigCommand))
                {
                    while (dbReader.Read())
                    {
                        // One config is built per returned rule row. Id, name and description come
                        // straight from the first three columns.
                        var ruleLoggingConfig = new RuleLoggingConfig();
                        ruleLoggingConfig.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        ruleLoggingConfig.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        ruleLoggingConfig.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // A rule with no logging row yields DBNull here. Status is then left at
                        // RuleLoggingConfig's own default rather than at a value read from the
                        // database.
                        if (dbReader.GetColumnValue(3) != System.DBNull.Value)
                            ruleLoggingConfig.Status = (RuleLoggingStatus)Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        ruleLoggingConfigCollection.Add(ruleLoggingConfig);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }

            // The collection is returned in whatever order the database produced, because the
            // query has no ORDER BY.
            return ruleLoggingConfigCollection;
        }

        /// <summary>Gets the logging status for business rule.</summary>
        /// <param name="businessRuleId">The business rule identifier.</param>
        public RuleLoggingStatus GetLoggingStatusForBusinessRule(string businessRuleId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleId", businessRuleId);

            // Disabled is the result when the rule has no BUSINESS_RULE_LOGGING row at all.
            RuleLoggingStatus ruleLoggingStatus = RuleLoggingStatus.Disabled;

            try
            {
                var dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                var sql = @"SELECT LOGGING_STATUS FROM BUSINESS_RULE_LOGGING where RULE_ID = @RuleId";

                DatabaseCommand ruleLoggingConfigCommand = dbAccessor.GetSqlStringCommand(sql);
                // The string id is converted to bytes because RULE_ID is compared as a binary
                // value.
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleId));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(ruleLoggingConfigCommand))
                {
                    // Only the first row is read. If several rows share the RULE_ID, the query has
                    // no ORDER BY, so which status is returned is not fixed.
                    if (dbReader.Read())
                        ruleLoggingStatus = (RuleLoggingStatus)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }

            return ruleLoggingStatus;
        }

        /// <summary>Gets the business rule jobs.</summary>
        /// <param name="ruleLoggingConfig">The ruleloggingConfig.</param>
        public BusinessRuleJobDetailsCollection GetBusinessRuleJobs(RuleLoggingConfig ruleLoggingConfig)
        {
            // Only the Id of the config is used, to find the jobs belonging to the rule's process.
            ArgumentValidator.ValidateForNotNull("ruleLoggingConfig", ruleLoggingConfig);

            BusinessRuleJobDetailsCollection businessRuleJobDetailsCollection = new BusinessRuleJobDetailsCollection();

            try
            {
                var dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                // WITH (NOLOCK) is a SQL Server hint that reads JOB without shared locks, so rows
                // from uncommitted transactions can appear. Jobs are matched through the rule's
                // PROCESS_ID with no version test, so every job of that process is returned.
                var sql = @"SELECT JOB_ID, PROCESS_NAME FROM JOB WITH (NOLOCK) JOIN BUSINESS_RULE BR ON BR.PROCESS_ID = JOB.PROCESS_ID WHERE BR.UNIQUE_ID = @RuleId";

                DatabaseCommand ruleLoggingConfigCommand = dbAccessor.GetSqlStringCommand(sql);
                dbAccessor.AddInParameter(ruleLoggingConfigCommand, "@RuleId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleLoggingConfig.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(ruleLoggingConfigCommand))
                {
                    while (dbReader.Read())
                    {
                        var businessRuleJobDetails = new BusinessRuleJobDetails();

                        // Like the other ID columns, JOB_ID is read as bytes and converted to its
                        // string form.
                        businessRuleJobDetails.JobId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        // RuleName is filled from the PROCESS_NAME column, not from the rule's own
                        // name.
                        businessRuleJobDetails.RuleName = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        businessRuleJobDetailsCollection.Add(businessRuleJobDetails);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }

            // The collection is empty when the rule's process has no jobs.
            return businessRuleJobDetailsCollection;
        }

        /// <summary>Gets the latest import connections.</summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToDateTime(System.Object)", Justification = "ok")]
        public LatestImportConnections GetLatestImportConnections()
        {
            LatestImportConnections latestImportConnections = new LatestImportConnections();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                var sql = new StringBuilder();
                // An aggregate without GROUP BY always yields exactly one row. COUNT(ID) counts
                // non-null IDs, and MAX is null for an empty table, so an empty table gives Total
                // 0 and LastModifiedDate null.
                sql.Append(@"SELECT COUNT(ID), MAX(LAST_MODIFIED_DATE_TIME) FROM IMPORT_CONNECTION");
                DatabaseCommand latestImportConnectionsCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(latestImportConnectionsCommand))
                {
                    if (dbReader.Read())
                    {
                        latestImportConnections.Total = Convert.ToInt32(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // The DBNull test is needed because Convert.ToDateTime on DBNull throws
                        // InvalidCastException. Here a missing maximum becomes a null date
                        // instead.
                        latestImportConnections.LastModifiedDate = Convert.IsDBNull(dbReader.GetColumnValue(1)) ? (DateTime?)null : Convert.ToDateTime(dbReader.GetColumnValue(1));
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }

            // A new object is returned on every call. If no row were read, Total and
            // LastModifiedDate would keep their initial values.
            return latestImportConnections;
        }

        /// <summary>Gets the forms internal last modified date.</summary>
        public DateTime GetFormsInternalLastModifiedDate()
        {
            // default(DateTime), which is DateTime.MinValue, is returned when the join yields no
            // row.
            DateTime formsModifiedData = default(DateTime);

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                // The inner join keeps only SERVER_DATA rows whose SERVER_ID appears in
                // KNOWN_SERVERS, and NOLOCK allows uncommitted rows to be read.
                var sql = @"SELECT FORMS_MODIFIED_DATE_TIME 
                               FROM SERVER_DATA WITH (NOLOCK) INNER JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = SERVER_DATA.SERVER_ID";
                DatabaseCommand formsInternalLastModifiedCommand = dbAccessor.GetSqlStringCommand(sql);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(formsInternalLastModifiedCommand))
                {
                    // Only the first row is read. With several known servers the query has no
                    // ORDER BY, so which server's date is returned is not fixed.
                    if (dbReader.Read())
                    {
                        // If the first row holds a null FORMS_MODIFIED_DATE_TIME,
                        // Convert.ToDateTime throws InvalidCastException, which the DbException
                        // handler below does not catch.
                        formsModifiedData = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbEx)
            {
                // DbException is rewrapped as a database error, and other exceptions pass through
                // as they are.
                throw ExceptionHandler.CreateSystemException(ExceptionHandler.DatabaseError, dbEx);
            }

            return formsModifiedData;
        }
    }
}
