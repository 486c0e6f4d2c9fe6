/*
 * Reads the variables of a process or case version from the VARIABLE, ACTIVITY_VARIABLE and
 * BUSINESS_PROCESS_OUTPUT tables through DatabaseAccessor and turns the rows into Variable,
 * JobVariable or VariableIdentity objects. GetVariables2 is the main reader. It builds its SQL
 * from its flags, binds parameters whose names match the placeholders it appended, and maps each
 * row by column position. A second pass then finishes complex, XML expression and JSON expression
 * variables. GetProcessSkinVariables builds on GetVariables2, and GetVariableTypeAndValueForDoc
 * fills in the values of variables the caller supplies, falling back to the case linked to the
 * process. Each query method turns a DbException into a repository system exception.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Security;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Core.Model.CaseProcesses;
#endregion Using Directives

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implementation of <see cref="IVariableRepository"/> for managing Variables.
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Methods

        #region Public Methods

        /// <summary>
        /// Get a collection of <see cref="Variable"/> from the data source named <see cref="IBaseRepository.MainDBConnectionString"/>.
        /// </summary>
        /// <param name="processSummary"><see cref="ProcessSummary"/>The process Id of the process/case instance that says, which variables to retrieve</param>
        /// <param name="dataFormat">XML or Non-Xml format</param>
        /// <param name="searchText">Space Seperated Search Text</param>
        /// <param name="retrieveSecureVariableValue">true to retrieve the secure variable's true value else false</param>
        /// <param name="nullableSecure">true to retrieve only secure variable else false</param>
        /// <param name="initStaticComplexVar">don't retrieve the static complex variable if false</param>
        /// <param name="returnCategory">false if we don't want response to return the category</param>
        /// <param name="isJobRuntime">boolean parameter to know if the call is made from runtime or from design time</param>
        /// <param name="retrieveVariableValue">boolean to know if we want to retrieve variable value or not. Some operations might not need retrieving value.</param>
        /// <param name="getStaticDateValue">whether or not the static value is Date type</param>
        /// <param name="variableIdentities">if supplied along with it Variables are retrieved.</param>
        /// <returns>List of <see cref="Variable"/>which can be empty in case no variables of the process/case instance exist</returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals",
            Justification = "Needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
            Justification = "Internal method, parameters rarely change")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502",
            Justification = "Sholud allow to build")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        public VariableCollection GetVariables2(
            ProcessSummary processSummary, 
            DataFormat dataFormat, 
            string searchText,
            bool retrieveSecureVariableValue = true, 
            bool? nullableSecure = null, 
            bool initStaticComplexVar = true, 
            bool returnCategory = true,                     
            bool isJobRuntime = false,
            bool retrieveVariableValue = true,
            bool getStaticDateValue = false,
            VariableIdentityCollection variableIdentities = null) 
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("dataFormat", dataFormat);
            VariableCollection variables = new VariableCollection();
            // Collects the subcategories found for the requested category, so their ids can be
            // bound as parameters after the command exists.
            CategoryIdentityCollection combinedCategoryIdentityCollection = new CategoryIdentityCollection();
            // Set when a CATEGORY_ID IN clause has been appended; it decides whether
            // @CategoryValue parameters are bound later.
            bool sqlInNeeded = false;

            try
            {
                // Each call creates its own accessor on the main database connection string.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sbSql = new StringBuilder();
                // True only in the branch that filters by the categories of the logged-on user; it
                // causes @CategoryResourceId to be bound.
                bool userIsContainer = false;

                // The optional columns shift the reader positions. VAR_VALUE, when selected, is
                // column 10 and CATEGORY.NAME follows at 11; without values, CATEGORY.NAME takes
                // column 10.
                string dynamicVariableValue = retrieveVariableValue ? ", VARIABLE.VAR_VALUE " : string.Empty;
                string returnCategorySql = returnCategory ? " ,CATEGORY.NAME " : string.Empty;
                string joinCategorySql = returnCategory ? " LEFT OUTER JOIN CATEGORY ON VARIABLE.CATEGORY_ID = CATEGORY.CATEGORY_ID " : string.Empty;

                // Columns 0 to 9 are fixed and read by position in the row loop, so reordering
                // them here means changing every GetColumnValue index below.
                sbSql.Append(@"SELECT VARIABLE.VAR_ID, VARIABLE.VAR_TYPE, VARIABLE.DYNAMIC, VARIABLE.DISPLAY_NAME,
                                    VARIABLE.ENTITY_ID,ENTITY.NAME, VARIABLE.CATEGORY_ID, VARIABLE.OWNER_ID,VARIABLE.IS_SECURE, VARIABLE.DERIVED_EXPRESSION ");
                sbSql.Append(dynamicVariableValue);
                sbSql.Append(returnCategorySql);
                sbSql.Append("FROM VARIABLE  LEFT OUTER JOIN ENTITY ON VARIABLE.ENTITY_ID = ENTITY.ENTITY_ID ");
                sbSql.Append(joinCategorySql);
                // Every later filter is appended with AND to this owner condition.
                sbSql.Append(" WHERE VARIABLE.OWNER_ID = @ProcessId");

                // Category filtering applies only to version 0 summaries with a non-empty category
                // id; any other summary gets variables of all categories.
                if (processSummary.Category != null && processSummary.Identity.Version == 0 && 
                    processSummary.Category != null && !string.IsNullOrEmpty(processSummary.Category.Id))
                {
                    ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

                    // Any category id other than this fixed one is filtered by the category plus
                    // its subcategories; the fixed id goes to the logged-on user branch instead.
                    if (string.Compare(processSummary.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.OrdinalIgnoreCase) != 0)
                    {                        
                        CategoryIdentityCollection subCategoryIdentityCollection = categoryRepository.GetSubcategoriesForCategory(processSummary.Category, null);

                        // The binding loop later names @CategoryValue1 for the category itself and
                        // @CategoryValue2 onward for each subcategory in collection order, so the
                        // IN list appended here has to use those names in that order; with two
                        // subcategories, three parameters are bound.
                        string categoryString = SubCategoriesString(processSummary.Category, subCategoryIdentityCollection);
                        sbSql.Append(" AND VARIABLE.CATEGORY_ID IN (" + categoryString + ")");
                        combinedCategoryIdentityCollection.AddRange(subCategoryIdentityCollection);
                        sqlInNeeded = true;
                    }
                    else if (processSummary.LoggedOnUser != null && 
                        !string.IsNullOrWhiteSpace(processSummary.LoggedOnUser.Id) &&
                        string.Compare(processSummary.LoggedOnUser.Id, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Reached only for the fixed category id and a logged-on user whose id is
                        // non-blank and differs from a second fixed id; the IN list then comes
                        // from generated SQL that selects the user's categories under the
                        // requested parent category.
                        userIsContainer = true;

                        CategoryFilter cf = new CategoryFilter();
                        cf.ParentCategory = processSummary.Category;

                        SearchTextSqlGenerator generator = new SearchTextSqlGenerator();
                        string categoriesSql = generator.GetCategoriesSql(processSummary.LoggedOnUser, true, cf);
                        sbSql.Append(" AND VARIABLE.CATEGORY_ID IN (" + categoriesSql + ")");
                        // Because sqlInNeeded is set, @CategoryValue1 is bound from the category
                        // id, and userIsContainer causes @CategoryResourceId to be bound from the
                        // user id.
                        sqlInNeeded = true;
                    }
                }

                if (!string.IsNullOrEmpty(searchText))
                {
                    // The whole search text is matched as one substring pattern, spaces included;
                    // the wildcards are added when the parameter is bound.
                    sbSql.Append(" AND VARIABLE.DISPLAY_NAME LIKE @VariablesSearchText ");
                }

                // Null keeps secure and non-secure variables together; true keeps only secure ones
                // and false only non-secure ones.
                if (nullableSecure != null)
                {
                    if (nullableSecure.Value == true)
                    {
                        sbSql.Append(" AND VARIABLE.IS_SECURE = 1 ");
                    }
                    else
                    {
                        sbSql.Append(" AND VARIABLE.IS_SECURE = 0 ");
                    }
                }

                // Side effect: the caller's summary is given Server scope when its id is the
                // server id, which also sends it to the explicit @Version filter below.
                if (processSummary.Identity.Id == GlobalSettings.ServerId)
                {
                    processSummary.Scope = VariableScope.Server;
                }
                // Example: version 0 with Public scope selects the rows of the highest
                // BUSINESS_PROCESS version of the process; version 3, or version 0 with any other
                // scope, compares VARIABLE.VERSION with @Version. @Version is bound in both cases.
                if (processSummary.Identity.Version == 0 && processSummary.Scope == VariableScope.Public)
                {
                    sbSql.Append(" AND VARIABLE.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)");
                }
                else
                {
                    sbSql.Append(" AND VARIABLE.VERSION = @Version ");
                }

                DatabaseParameterCollection dbParameterCollection = new DatabaseParameterCollection();
                CommonSqlGenerator csg = new CommonSqlGenerator();
                // When specific variable ids are given, the IN list and its parameters are
                // generated together; the parameters are held in dbParameterCollection until the
                // command is created.
                if (variableIdentities != null && variableIdentities.Count > 0)
                {
                    sbSql.Append(" AND ");
                    sbSql.Append(" VAR_ID " + csg.GenerateSqlForInOperator(variableIdentities.Select(x => x.Id), DbType.String, dbParameterCollection));
                }

                // The SQL text is final here, and parameters can only be added once the command
                // exists.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sbSql.ToString());

                if (userIsContainer)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryResourceId", DbType.Binary, 
                        BinaryConverter.ConvertStringToByte(processSummary.LoggedOnUser.Id));
                }

                // Ids are stored as binary, so string ids are converted to bytes before binding.
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);
                if (!string.IsNullOrEmpty(searchText))
                {
                    // Example: the search text "order" becomes "%order%", which matches display
                    // names containing it anywhere.
                    databaseAccessor.AddInParameter(dbCommand, "@VariablesSearchText", DbType.String, "%" + searchText + "%");
                }
                if (sqlInNeeded)
                {
                    // Numbering starts at 1 and follows the IN list order: the requested category
                    // first, then each collected subcategory.
                    int index = 1;
                    if (processSummary.Category != null && !string.IsNullOrEmpty(processSummary.Category.Id))
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@CategoryValue" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary,
                            BinaryConverter.ConvertStringToByte(processSummary.Category.Id));
                        index++;
                    }
                    if (combinedCategoryIdentityCollection != null && combinedCategoryIdentityCollection.Count > 0)
                    {
                        foreach (CategoryIdentity categoryIdentity in combinedCategoryIdentityCollection)
                        {
                            databaseAccessor.AddInParameter(dbCommand, "@CategoryValue" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary,
                                BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                            index++;
                        }
                    }
                }

                if (variableIdentities != null && variableIdentities.Count > 0)
                {
                    databaseAccessor.AddInParameters(dbCommand, dbParameterCollection);
                }

                // Each row becomes one variable; the reader is disposed before the second pass
                // over complex and expression variables.
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // The factory picks the concrete variable class from VAR_TYPE. Value is
                        // then reset to null, so a row without a stored value starts from null
                        // before its default is applied.
                        Variable variable = VariableFactory.CreateVariable((VariableType)Convert.ToInt16(dbReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture), processSummary);
                        variable.Value = null;
                        variable.Identity = new VariableIdentity();
                        variable.Identity.Id = Convert.ToString(dbReader.GetColumnValue(0),
                            CultureInfo.InvariantCulture).Trim();
                        // BaseVariableType and VariableType both start as the stored type.
                        variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(dbReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture);
                        variable.Dynamic = Convert.ToBoolean(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(3))
                        {
                            variable.Identity.DisplayName = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            // Name copies the display name; a NULL display name leaves both unset.
                            variable.Identity.Name = variable.Identity.DisplayName;
                        }
                        // Entity is created even when ENTITY_ID is NULL, so callers get an empty
                        // reference rather than null.
                        variable.Entity = new EntityRef();
                        if (!dbReader.IsDBNull(4))
                        {
                            // Binary ids from the database are converted back into strings.
                            variable.Entity.ID = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        }
                        if (!dbReader.IsDBNull(5))
                        {
                            variable.Entity.Name = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                        else if (variable.Entity.ID == "4FEE4E069417475DAC5D2C2E5C95CA49")
                        {
                            // When the joined entity row gives no name but the id equals this
                            // fixed entity id, a fixed name is supplied.
                            variable.Entity.Name = "Default Data Grouping";
                        }
                        if (!dbReader.IsDBNull(7))
                        {
                            variable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
                        }
                        // IS_SECURE, like DYNAMIC, is converted without a NULL check.
                        variable.IsSecure = Convert.ToBoolean(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(9))
                        {
                            variable.DerivedExpression = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        }

                        // With retrieveVariableValue false, Value stays null and no conversion or
                        // decryption takes place.
                        if (retrieveVariableValue)
                        {
                            if (!dbReader.IsDBNull(10))
                            {
                                // JSON expression values are stored as XML and deserialized into a
                                // JsonExpressionVariableValue; they skip conversion and
                                // decryption.
                                if (variable.VariableType == VariableType.JsonExpression)
                                {
                                    var data = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                                    variable.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(data);
                                }
                                else
                                {
                                    variable.Value = dbReader.GetColumnValue(10);

                                    // Date values stay in their raw stored form when
                                    // getStaticDateValue is true; every other type, and dates
                                    // otherwise, go through VariableConverter with isJobRuntime
                                    // passed on.
                                    if (variable.VariableType != VariableType.Date || !getStaticDateValue)
                                    {
                                        variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType,
                                            processSummary.Identity.Name,
                                            variable.Identity.DisplayName, false, false, false, false, true,
                                            isJobRuntime);
                                    }
                                    // Secure values are handled after conversion. They are
                                    // decrypted from a hex string with the global key and
                                    // application IV when retrieveSecureVariableValue is true;
                                    // otherwise they are replaced by an empty string, so the
                                    // stored value is not returned.
                                    if (variable.IsSecure)
                                    {
                                        if (retrieveSecureVariableValue)
                                        {
                                            // A null or empty converted value is left as it is, so
                                            // decryption is never attempted on nothing.
                                            if (!string.IsNullOrEmpty(Convert.ToString(variable.Value, CultureInfo.InvariantCulture)))
                                            {
                                                variable.Value = CryptoHelper.DecryptFromHexString((string)Convert.ToString(variable.Value, CultureInfo.InvariantCulture),
                                                        GlobalSettings.SecurityKey, ApplicationSettings.SecurityIV);
                                            }
                                        }
                                        else
                                        {
                                            variable.Value = string.Empty;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A NULL VAR_VALUE gets the type's default from the converter,
                                // which is called with the still-null Value.
                                variable.Value = VariableConverter.GetDefaultValueForStringVariable((short)variable.VariableType, variable.Value);
                            }
                        }

                        // Example: with values retrieved, the category name is column 11; without
                        // them it is column 10.
                        int pos = retrieveVariableValue ? 11 : 10;
                        // A Category object is created when either the category id or the joined
                        // name is present, so both assignments below have a target.
                        if (!dbReader.IsDBNull(6) || (returnCategory && !dbReader.IsDBNull(pos)))
                        {
                            variable.Category = new CategoryIdentity();
                        }
                        if (!dbReader.IsDBNull(6))
                        {
                            variable.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));
                        }

                        if (returnCategory && !dbReader.IsDBNull(pos))
                        {
                            variable.Category.Name = Convert.ToString(dbReader.GetColumnValue(pos), CultureInfo.InvariantCulture);
                        }

                        variables.Add(variable);
                    }
                }

                // Second pass: it runs only when values were read, after all rows are loaded and
                // the reader is closed.
                if (retrieveVariableValue)
                {
                    foreach (Variable var in variables.Where(@var => @var.VariableType == VariableType.Complex ||
                        @var.VariableType == VariableType.XmlExpression || @var.VariableType == VariableType.JsonExpression))
                    {
                        if (var.VariableType == VariableType.Complex)
                        {
                            // Static complex variables are skipped when initStaticComplexVar is
                            // false; dynamic ones are always loaded.
                            if (initStaticComplexVar || var.Dynamic)
                            {
                                //Get the Complex Variables
                                InternalGetComplexVariableValue(processSummary, var, isJobRuntime);
                            }
                        }
                        else if (var.VariableType == VariableType.XmlExpression)
                        {
                            // XML expression variables get their value from the repository's XML
                            // expression helper, using the same process summary.
                            InternalGetXmlExpressionVariableValue(processSummary, var);
                        }
                        else if (var.VariableType == VariableType.JsonExpression)
                        {
                            //Get the JsonExpression Variables
                            JsonExpressionVariable jsonExpressionVariable = var as JsonExpressionVariable;
                            // The value deserialized from column 10 is copied onto the typed
                            // property; the as cast gives null for a value of any other type.
                            jsonExpressionVariable.JsonExpressionVariableValue = var.Value as JsonExpressionVariableValue;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only database exceptions are wrapped as repository errors; any other exception
                // propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, ex);
            }

            // The collection is empty, not null, when no row matches.
            return variables;
        }

        /// <summary>
        /// Get the variable value in the <see cref="Variable.Value"/> for String based variable
        /// Get the var type from db and assign to <see cref="Variable.VariableType"/>
        /// Get the entity attribute details if var type is string based variable
        /// </summary>
        /// <param name="processIdentity">Process ID and Version for the BPD</param>
        /// <param name="variableCollection">Collection of <see cref="Variable"/></param>
        public void GetVariableTypeAndValueForDoc(ProcessIdentity processIdentity,
            VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            // The case linked to the process map is looked up once and then used as the fallback
            // for every variable.
            CaseIdentity caseIdentity = RepositoryFactory.CreateProcessRepository().GetAssociatedCaseIdAndVersionOfMap(processIdentity);

            foreach (Variable variable in variableCollection)
            {
                //variable Identity is the inputVariable Identity which is equal to actual variable Identity
                VariableIdentity varIdentity = variable.Identity;
                // The caller's VariableIdentity objects are changed in place; after the loop each
                // one holds the owner and version of the last lookup tried.
                varIdentity.OwnerId = processIdentity.Id;
                varIdentity.Version = processIdentity.Version;
                VariableSummary variableSummary = InternalGetVariableSummaryForDoc(varIdentity);
                // Fallback: when the process has no such variable and a case id exists, the same
                // variable id is looked up under the case's id and version.
                if (variableSummary == null && caseIdentity != null && !string.IsNullOrEmpty(caseIdentity.CaseId))
                {
                    varIdentity.OwnerId = caseIdentity.CaseId;
                    varIdentity.Version = caseIdentity.Version;
                    variableSummary = InternalGetVariableSummaryForDoc(varIdentity);
                }
                // A variable found under neither owner keeps its value and type unchanged.
                if (variableSummary != null)
                {
                    variable.Value = variableSummary.Value;
                    variable.VariableType = variableSummary.VariableType;

                    if (variable.VariableType == VariableType.EntityAttribute)
                    {
                        // Only entity attribute variables get their entity attribute details
                        // filled in.
                        GetEntityAttributeDetailsForDoc(variable);
                    }

                    if (variable.VariableType == VariableType.Complex)
                    {
                        // Dynamic is copied only for complex variables.
                        variable.Dynamic = variableSummary.Dynamic;
                    }
                }
            }
        }

        /// <summary>
        /// Get <see cref="Variable"/> for given <see cref="ProcessSummary"/> which is refered as process skin varaibles in process
        /// </summary>
        /// <param name="processSummary">Process Identity object</param>
        /// <returns>VariableCollection</returns>
        public VariableCollection GetProcessSkinVariables(ProcessSummary processSummary)
        {
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);

            VariableCollection variableCollection = new VariableCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Selects only the ids of variables flagged as skin variables for the exact
                // version; no latest-version resolution is done here.
                string sql = @" SELECT VAR_ID, USE_AS_SKIN_VARIABLE
                                FROM VARIABLE 
                                WHERE VERSION = @Version AND OWNER_ID = @ProcessID AND USE_AS_SKIN_VARIABLE = 1";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processSummary.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processSummary.Identity.Version);

                // Every variable of the process is loaded with the default flags, so secure values
                // come back decrypted; this call finishes before the skin reader is opened.
                VariableCollection allVariableCollection = GetVariables2(processSummary, DataFormat.NonXml, string.Empty);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        // Each skin row is matched by a linear scan over all loaded variables,
                        // trimming the stored id and ignoring case; the cost grows with rows times
                        // variables.
                        foreach (Variable variable in allVariableCollection)
                        {
                            if (string.Compare(variable.Identity.Id.Trim(), 
                                Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The new Variable takes the display name, value, type and
                                // identity of the matching loaded variable; its other members keep
                                // their defaults.
                                Variable v = new Variable();
                                v.Identity.DisplayName = variable.Identity.DisplayName;
                                v.Value = variable.Value;
                                v.VariableType = variable.VariableType;
                                v.Identity = variable.Identity;
                                variableCollection.Add(v);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, ex);
            }

            return variableCollection;
        }

        /// <summary>
        /// Method to Get Process Input Variable of given Process ID
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>JobVariableCollection</returns>
        public JobVariableCollection GetProcessInputVariables(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                //If version is 0, then get the recent version process id and assign it to processIdentity
                if (processIdentity.Version == 0)
                {
                    // Side effect: a version of 0 on the caller's identity is replaced by the
                    // latest published map version before the query runs.
                    ProcessVersion processVersion = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(processIdentity, ProcessStatusType.Published);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                // Input variables are the ACTIVITY_VARIABLE rows with NODE_ID 0, joined to
                // VARIABLE on process, version and variable id, and returned in VARIABLE_ORDER.
                string sql = @" SELECT VARIABLE.VAR_ID, VARIABLE.VAR_TYPE ,VARIABLE.VAR_VALUE,VARIABLE.DISPLAY_NAME,ACTIVITY_VARIABLE.BASE_VARIABLE_TYPE FROM ACTIVITY_VARIABLE, VARIABLE
                                WHERE  PROCESS_ID = @ProcessID AND ACTIVITY_VARIABLE.PROCESS_ID = VARIABLE.OWNER_ID
                                AND ACTIVITY_VARIABLE.NODE_ID = 0 AND ACTIVITY_VARIABLE.VERSION = @Version
                                AND ACTIVITY_VARIABLE.VERSION = VARIABLE.VERSION AND ACTIVITY_VARIABLE.VAR_ID = VARIABLE.VAR_ID
                                ORDER BY ACTIVITY_VARIABLE.VARIABLE_ORDER ASC";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        JobVariable jobVariable = new JobVariable();
                        jobVariable.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // Both types start from VARIABLE.VAR_TYPE; a non-NULL BASE_VARIABLE_TYPE
                        // from ACTIVITY_VARIABLE then overrides the base type.
                        jobVariable.BaseVariableType = jobVariable.VariableType = (VariableType)Convert.ToInt16(dbReader.GetColumnValue(1),
                            CultureInfo.InvariantCulture);
                        jobVariable.Value = dbReader.IsDBNull(2) ? null : dbReader.GetColumnValue(2);
                        jobVariable.DisplayName = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // NULL values stay null and skip conversion; other values are converted
                        // with the process name and display name, and not as job runtime.
                        if (jobVariable.Value != null)
                        {
                            jobVariable.Value = VariableConverter.ConvertVariableValue(jobVariable.Value, jobVariable.VariableType,
                                processIdentity.Name, jobVariable.DisplayName,
                                false, false, false, false, true, false);
                        }
                        if (!dbReader.IsDBNull(4))
                        {
                            jobVariable.BaseVariableType = (VariableType)Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        jobVariableCollection.Add(jobVariable);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, ex);
            }

            return jobVariableCollection;
        }

        /// <summary>
        /// Method to Get Process Initialization Variable of given Process ID
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>VariableIdentityCollection</returns>
        public VariableIdentityCollection GetProcessInitializationVariables(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Reads the same NODE_ID 0 rows of ACTIVITY_VARIABLE as the input variables but
                // returns only their ids, in VARIABLE_ORDER; a version of 0 is queried as it is,
                // without resolving the latest version.
                string sql = @" SELECT VAR_ID, INPUT_OUTPUT
                                FROM ACTIVITY_VARIABLE 
                                WHERE VERSION = @Version AND NODE_ID = 0 AND PROCESS_ID = @ProcessID 
                                ORDER BY VARIABLE_ORDER";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        VariableIdentity variableIdentity = new VariableIdentity();
                        // Only the id, trimmed of surrounding whitespace, is filled in.
                        variableIdentity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        variableIdentityCollection.Add(variableIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, ex);
            }

            return variableIdentityCollection;
        }

        /// <summary>
        /// Method to Get Process Output Variable of given Process ID
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>VariableIdentityCollection</returns>
        public VariableIdentityCollection GetProcessOutputVariables(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Output variables come from BUSINESS_PROCESS_OUTPUT for the exact version,
                // ordered by VAR_ORDER, and only their trimmed ids are returned.
                string sql = @" SELECT VAR_ID, VAR_ORDER 
                                FROM BUSINESS_PROCESS_OUTPUT 
                                WHERE VERSION = @Version AND PROCESS_ID = @ProcessId 
                                ORDER BY VAR_ORDER";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        VariableIdentity variableIdentity = new VariableIdentity();
                        variableIdentity.Id = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        variableIdentityCollection.Add(variableIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.RepositoryError, ex);
            }
            // An empty collection comes back when the process version has no outputs.
            return variableIdentityCollection;
        }
        #endregion Public Methods

        #endregion Methods
    }
}
