/*
 * Reads variable definitions and values for processes and other owners from the VARIABLE,
 * ACTIVITY_VARIABLE, BUSINESS_PROCESS and XML_EXPRESSION tables and turns the rows into Variable
 * objects. Each public method opens a DatabaseAccessor on MainDBConnectionString, runs
 * parameterized SQL and builds entities from the columns by their position. GetVariables and
 * GetInitializationVariables then make a second pass over the collected list. That pass hands
 * complex, document, folder, XML expression and JSON expression variables to other members of the
 * class, such as ConstructComplexVariableArray, InternalGetVariableValue, GetComplexVariable and
 * EvaluateAndGetJsonExpressionVariableValue, which resolve their real values. Where a try block is
 * present, DbException is wrapped into a system exception with ErrorCode.DatabaseError.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core;
    using DalsaTix.Core.JsonExpression;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Variables;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    /// <summary>
    /// The VariableCommonRepository class provides the implementation of IVariableRepository.
    /// It provides common implementation of what is to be done for a specific database.
    /// Each database type will extend this class to include additional properties that are 
    /// specific to that database type.
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// Gets the variable value from the VARIABLE table which contains the variable
        /// ids/types used in the capture properties tabs of the activity.
        /// </summary>
        /// <param name="ownerIdCollection">Owner IDs of the variable</param>
        /// <param name="complexVariableProcess">The complex variable process.</param>
        /// <param name="categoryId">categoryId</param>
        /// <param name="getXmlStringForDocumentOrFolderVariable">if true, the values of document and folder variables are returned as XML.</param>
        /// <returns>The Variable object that contains the variable value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Category id can be null")]
        public VariableCollection GetVariables(VariableIdentityCollection ownerIdCollection, ProcessIdentity complexVariableProcess, CategoryIdentity categoryId, bool getXmlStringForDocumentOrFolderVariable)
        {
            // A null or empty owner list is rejected before any SQL is built, because the WHERE
            // clause below always appends the owner criteria after a trailing AND.
            ArgumentValidator.ValidateListForNotNullOrEmpty("ownerIDs", ownerIdCollection);
            // The process is required even when no complex variable is returned: its Name is
            // passed to every value conversion, and its Id decides whether complex values are
            // expanded. categoryId, by contrast, may be null.
            ArgumentValidator.ValidateForNotNull("complexVariableProcess", complexVariableProcess);

            VariableCollection result = new VariableCollection();
            try
            {
                // A new accessor is created for each call, so no connection state is shared
                // between calls.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseParameterCollection dbParamList = new DatabaseParameterCollection();

                // Generate ownerId criteria to be used in the database query
                CommonSqlGenerator commonSqlGenerator = new CommonSqlGenerator();
                // The owner ids are converted from their string form to binary so they can match
                // the OWNER_ID column, and versions are sent as decimals. The generator joins the
                // inner criteria with AND and the outer ones with OR, and it adds its parameters
                // to dbParamList, which must be attached to the command before execution.
                string joinByAndString = commonSqlGenerator.GenerateSqlToJoinCriteria("OWNER_ID", ownerIdCollection.Select(x => BinaryConverter.ConvertStringToByte(x.OwnerId)), DbType.Binary, "VERSION", ownerIdCollection.Select(x => (object)x.Version), DbType.Decimal, "AND", "OR", dbParamList);

                StringBuilder sql = new StringBuilder();
                // The category filter applies only when a category with a non-empty Id is given;
                // otherwise variables of every category for the listed owners are returned.
                bool isCategoryIdValid = categoryId != null && string.IsNullOrEmpty(categoryId.Id) == false;

                // XML and JSON expression variables are always excluded. ResourceSettings rows are
                // excluded only when DYNAMIC is 0, so dynamic ResourceSettings still come back.
                // The text ends in AND, and the owner criteria appended next complete it.
                sql.Append(@"SELECT VAR_ID, VAR_TYPE,DYNAMIC,DISPLAY_NAME,CATEGORY_ID, OWNER_ID,VERSION, VAR_VALUE 
                             FROM VARIABLE WHERE VAR_TYPE NOT IN (@NotVarType1, @JsonExpressionVarType) AND  
                             NOT((VAR_TYPE =  @NotVarType2) AND (DYNAMIC = 0)) AND ");

                sql.Append(joinByAndString);

                // The same isCategoryIdValid flag controls both the SQL fragment and the
                // @CategoryId parameter below, so the placeholder and its value are always added
                // together.
                if (isCategoryIdValid)
                {
                    sql.Append(" AND CATEGORY_ID = @CategoryId");
                }

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                // Attaches the owner and version parameters created by the generator; without them
                // the placeholders in joinByAndString would be unbound.
                dbAccessor.AddInParameters(dbCommand, dbParamList);
                // The enum values are bound as Int16 to match how VAR_TYPE is read back with
                // Convert.ToInt16.
                dbAccessor.AddInParameter(dbCommand, "@NotVarType1", DbType.Int16, VariableType.XmlExpression);
                dbAccessor.AddInParameter(dbCommand, "@NotVarType2", DbType.Int16, VariableType.ResourceSettings);
                dbAccessor.AddInParameter(dbCommand, "@JsonExpressionVarType", DbType.Int16, VariableType.JsonExpression);

                if (isCategoryIdValid)
                {
                    dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId.Id));
                }

                // The reader is disposed before the second loop starts, so the lookups made there
                // do not run while it is still open.
                using (DatabaseReader variableDataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (variableDataReader.Read())
                    {
                        var v = new Variable();
                        // Columns are read by position in the order of the SELECT list. Adding or
                        // reordering columns requires the indexes 0 to 7 here to change as well.
                        v.Identity.Id = Convert.ToString(variableDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // The stored type is written to both VariableType and BaseVariableType.
                        // Later steps may change VariableType, while BaseVariableType keeps what
                        // was stored.
                        VariableType t = (VariableType)Convert.ToInt16(variableDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        v.VariableType = t;
                        v.BaseVariableType = t;
                        v.Dynamic = Convert.ToBoolean(variableDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        v.Identity.DisplayName = Convert.ToString(variableDataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        // CATEGORY_ID is nullable; when it is null, Category is left unassigned
                        // rather than set to an empty identity.
                        if (!variableDataReader.IsDBNull(4))
                        {
                            v.Category = new CategoryIdentity();
                            v.Category.Id = BinaryConverter.ConvertByteToString((byte[])variableDataReader.GetColumnValue(4));
                        }

                        // VERSION (column 6) is read only when OWNER_ID is present, so a row
                        // without an owner keeps the default owner and version.
                        if (!variableDataReader.IsDBNull(5))
                        {
                            v.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[])variableDataReader.GetColumnValue(5));
                            v.Identity.Version = Convert.ToDouble(variableDataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        //get the value of the variable. If VAR_VALUE is not null
                        v.Value = null;
                        // A null VAR_VALUE leaves Value null for every type, and the second loop
                        // then handles these variables with a null input.
                        if (!variableDataReader.IsDBNull(7))
                        {
                            // Simple values are converted by type using the process and display
                            // names. Complex values are stored unconverted, because the second
                            // loop builds their array from this raw value.
                            if (v.VariableType != VariableType.ComplexVariable)
                            {
                                v.Value = VariableConverter.ConvertVariableValue(variableDataReader.GetColumnValue(7), v.VariableType, complexVariableProcess.Name, v.Identity.DisplayName, false, false, false, false, true, false, false);
                            }
                            else
                            {
                                v.Value = variableDataReader.GetColumnValue(7);
                            }
                        }

                        result.Add(v);
                    }
                }

                // Resolves values that need further lookups, now that every row has been
                // collected.
                foreach (Variable variable in result)
                {
                    // Complex variables are expanded only when the process has an Id; otherwise
                    // the raw VAR_VALUE set above stays as the value.
                    if (variable.VariableType == VariableType.ComplexVariable && !string.IsNullOrEmpty(complexVariableProcess.Id))
                    {
                        RetrieveVariableValue variableValue = new RetrieveVariableValue();
                        variableValue.ComplexVariable = new ComplexVariable();
                        variableValue.ComplexVariable.Identity = variable.Identity;
                        variableValue.ProcessSummary = new ProcessSummary(complexVariableProcess);
                        variableValue.ComplexVariable.Value = variable.Value;
                        // ConstructComplexVariableArray builds ComplexValue from the raw value
                        // copied in just before, and that result replaces the variable's value.
                        ConstructComplexVariableArray(variableValue);
                        variable.Value = variableValue.ComplexVariable.ComplexValue;
                    }
                    else if (variable.VariableType == VariableType.DocumentVariable || variable.VariableType == VariableType.FolderVariable)
                    {
                        // The conditions will happen during RTV and Editing modes, as the case may be.
                        string variableId = variable.Identity.Id;
                        string variableOwnerId = variable.Identity.OwnerId;

                        RetrieveVariableValue vv = new RetrieveVariableValue();
                        vv.SimpleVariable = variable;
                        // The caller's flag decides whether document and folder values come back
                        // as an XML string.
                        vv.ReturnXmlForCaptureVariables = getXmlStringForDocumentOrFolderVariable;
                        vv.RetrieveComplexVariable = true; // this needs to be true to retrieve the value for whole object within the process
                        vv.RetrieveXmlExpression = true;
                        vv.AbortOnError = false;
                        // The first attempt resolves the value within complexVariableProcess in
                        // XML format. A null result moves on to the fallback below.
                        VariableSummary variableSummary = this.InternalGetVariableValue(vv, DataFormat.Xml, complexVariableProcess.Name, true, true, false, null, false, null);
                        if (variableSummary == null)
                        {
                            //if null then the capture document could be from another process, test for it.
                            vv.SimpleVariable.Identity.OwnerId = variableOwnerId;
                            vv.SimpleVariable.Identity.Id = variableId;
                            // The fallback asks in Normalized format with an empty string
                            // argument, for a document or folder variable whose value may belong
                            // to another process.
                            variableSummary = ProcessNotFoundVariable(vv, DataFormat.Normalized, string.Empty, true, false, true, null);
                        }

                        // If both lookups return null, the variable keeps the value set in the
                        // first loop, which may be null.
                        if (variableSummary != null)
                        {
                            variable.Value = variableSummary.Value;
                        }
                    }
                }
            }
            catch (DbException databaseException)
            {
                // Only DbException is wrapped; any other exception from the lookups propagates
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseException);
            }

            return result;
        }

        /// <summary>
        /// Populates all values for server scope variables from database.
        /// </summary>
        /// <param name="variableCollection">Collection of server scope variables</param>
        public void GetServerVariablesValues(VariableCollection variableCollection)
        {
            // The collection is filled in place; nothing is returned.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            VariableFilter filter = new VariableFilter();
            // Values are restricted to the server this process runs on, as given by
            // GlobalSettings.ServerId.
            filter.ServerId = GlobalSettings.ServerId;

            this.GetValuesForVariables(variableCollection, filter, true, true, true, true, true, DataFormat.Normalized, null, null, false, null, null, null, true);
        }

        /// <summary>
        /// Gets the previous resource set according to the process identity.
        /// </summary>
        /// <param name="processIdentity">The process in which to get the resources set</param>
        /// <returns>Collection of previous resource set options</returns>
        public VariableCollection GetPreviousResourceSettings(ProcessIdentity processIdentity)
        {
            // Only processIdentity itself is checked here; its Id is converted to binary for the
            // owner parameter below.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            VariableCollection result = new VariableCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                StringBuilder sql = new StringBuilder();
                // Looks up three fixed variable ids under one owner and version with VAR_TYPE 1,
                // and reads only VAR_ID.
                sql.Append(@"SELECT VAR_ID FROM VARIABLE WHERE OWNER_ID=@OWNERID AND VERSION=@VERSION
                             AND (VAR_ID = @VARID1 OR VAR_ID = @VARID2 OR VAR_ID = @VARID3) AND VAR_TYPE =1");
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());

                dbAccessor.AddInParameter(dbCommand, "@OWNERID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@VERSION", DbType.Decimal, processIdentity.Version);
                // The three ids are bound as string parameters rather than written into the SQL
                // text.
                dbAccessor.AddInParameter(dbCommand, "@VARID1", DbType.String, "SPP_PREV_RES_EMAIL");
                dbAccessor.AddInParameter(dbCommand, "@VARID2", DbType.String, "AWF_RES_PREVIOUS_ACT");
                dbAccessor.AddInParameter(dbCommand, "@VARID3", DbType.String, "SPP_PREV_RES_SUP_EMAIL");

                using (DatabaseReader variableDataReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (variableDataReader.Read())
                    {
                        // Each result holds only Identity.Id, with no type, owner or value. When
                        // no row matches, an empty collection is returned.
                        Variable v = new Variable();
                        v.Identity.Id = Convert.ToString(variableDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        result.Add(v);
                    }
                }
            }
            catch (DbException databaseException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseException);
            }

            return result;
        }

        /// <summary>
        /// Retrieves all the variable information as per the initialization list.
        /// </summary>
        /// <param name="processIdentity">The process identity</param>
        /// <param name="evaluateXMLVariables">if true, evaluates the xml variables by performing validation for correctness of xml.</param>
        /// <param name="evaluateXMLExpressions">if true, returns the xml expression variables</param>
        /// <param name="getFormData">if true, gets the form data</param>
        /// <param name="getForLatestProcessVersion">if true, gets the form data for latest process version</param>
        /// <param name="evaluateJSONExpressions">if true, returns the JSON expression variables</param>
        /// <returns>Output object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Justification = "Needed")]
        public InitializationVariablesOutput GetInitializationVariables(ProcessIdentity processIdentity, bool evaluateXMLVariables, bool evaluateXMLExpressions, bool getFormData, bool getForLatestProcessVersion, bool evaluateJSONExpressions)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // A non-empty Id is required because it is converted to binary for @ProcessId. Version
            // is used only when the latest version is not requested.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            VariableCollection variables = new VariableCollection();
            string form = string.Empty;
            string formSections = string.Empty;
            try
            {
                DatabaseAccessor dbConnection = new DatabaseAccessor(this.MainDBConnectionString);
                // Selects the version filter. For example, if a process has versions 1 and 2 and
                // getForLatestProcessVersion is true, the subquery picks 2 whatever
                // processIdentity.Version holds. When false, the caller's version is bound to
                // @Version.
                string orderName = getForLatestProcessVersion ? "(SELECT MAX(BP.VERSION) FROM BUSINESS_PROCESS BP WHERE BP.PROCESS_ID = @ProcessId)" : "@Version";

                //// get initialization variables
                string sql = @"SELECT VARIABLE.VAR_ID, VARIABLE.VAR_TYPE ,VARIABLE.DYNAMIC, VARIABLE.DISPLAY_NAME,VARIABLE.VAR_VALUE 
                               FROM ACTIVITY_VARIABLE, VARIABLE 
                               WHERE  PROCESS_ID = @ProcessId AND 
                               ACTIVITY_VARIABLE.PROCESS_ID = VARIABLE.OWNER_ID AND 
                               ACTIVITY_VARIABLE.NODE_ID = 0 AND 
                               ACTIVITY_VARIABLE.VERSION = " + orderName + @" AND 
                               ACTIVITY_VARIABLE.VERSION = VARIABLE.VERSION AND
                               ACTIVITY_VARIABLE.VAR_ID = VARIABLE.VAR_ID
                               ORDER BY ACTIVITY_VARIABLE.VARIABLE_ORDER ASC";

                // Only ACTIVITY_VARIABLE rows with NODE_ID 0 are joined to VARIABLE on owner,
                // version and id. The result is ordered by VARIABLE_ORDER, so the returned list
                // follows that configured order.
                DatabaseCommand dbCommand = dbConnection.GetSqlStringCommand(sql);

                dbConnection.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // @Version is added only when the SQL contains that placeholder; the
                // latest-version subquery reuses @ProcessId instead.
                if (!getForLatestProcessVersion)
                {
                    dbConnection.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                }

                using (DatabaseReader initVarDataReader = dbConnection.ExecuteReader(dbCommand))
                {
                    while (initVarDataReader.Read())
                    {
                        var v = new Variable();
                        // Owner id and version are not selected here, so the identities keep their
                        // defaults. Columns 0 to 4 follow the SELECT list.
                        v.Identity.Id = Convert.ToString(initVarDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        VariableType t = (VariableType)Convert.ToInt16(initVarDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        v.VariableType = t;
                        v.BaseVariableType = t;
                        v.Dynamic = Convert.ToBoolean(initVarDataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        v.Identity.DisplayName = Convert.ToString(initVarDataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();

                        // get the value of the variable. If VAR_VALUE is not null
                        if (!initVarDataReader.IsDBNull(4))
                        {
                            // A complex variable with a non-null VAR_VALUE gets no value in this
                            // loop; dynamic ones are resolved in the second loop.
                            if (v.VariableType != VariableType.ComplexVariable)
                            {
                                if (v.VariableType == VariableType.Checklist)
                                {
                                    // The stored checklist is first converted as a plain string,
                                    // then turned into runtime XML by ChecklistVariableProcessor
                                    // with an empty second argument.
                                    ChecklistVariableProcessor chkHlpr = new ChecklistVariableProcessor((string)VariableConverter.ConvertVariableValue(initVarDataReader.GetColumnValue(4), VariableType.String, processIdentity.Name, v.Identity.DisplayName, false, false, false, false, false, false, false), string.Empty);
                                    v.Value = chkHlpr.RetrieveRuntimeVariableValueXml();
                                }
                                else if (v.VariableType == VariableType.JobVariable)
                                {
                                    var htmlVariableProc = new JobVariableProcessor();
                                    string valueXml = (string)VariableConverter.ConvertVariableValue(initVarDataReader.GetColumnValue(4), VariableType.String, processIdentity.Name, v.Identity.DisplayName, false, false, false, false, false, false, false);
                                    IntegrationSiteCollection siteCol = new IntegrationSiteCollection();
                                    // The raw XML is stored in Value before
                                    // InitializeDataBackboneVariable receives the variable, so
                                    // that call works from this string. A fresh, empty site
                                    // collection is passed by ref.
                                    v.Value = valueXml;
                                    htmlVariableProc.InitializeDataBackboneVariable(v, ref siteCol);
                                }
                                else if (v.VariableType == VariableType.JsonExpression)
                                {
                                    var valueXml = Convert.ToString(initVarDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                                    // The stored text is deserialized from XML into a
                                    // JsonExpressionVariableValue. The second loop reads Value
                                    // with an as-cast to this type.
                                    v.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(valueXml);
                                }
                                else if (v.VariableType == VariableType.DataObjectVariable)
                                {
                                    var dataObjectVariableProc = new DataObjectProcessor();
                                    var valueXml = Convert.ToString(initVarDataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                                    // The data object variable is initialized from its stored XML
                                    // alone, with no data model, field mappings or data object
                                    // supplied.
                                    v.Value = dataObjectVariableProc.InitializeDataObjectVariable(valueXml, string.Empty, (DataModel)null, false, (DataObjectVariableFieldMappingCollection)null, (string)null, (DataObject)null);
                                }
                                else
                                {
                                    // Every other type uses the general converter. The last
                                    // boolean flags differ from those in GetVariables, where only
                                    // the ninth is true; here the ninth and tenth are both true.
                                    v.Value = VariableConverter.ConvertVariableValue(initVarDataReader.GetColumnValue(4), v.VariableType, processIdentity.Name, v.Identity.DisplayName, false, false, false, false, true, true, false);
                                }
                            }
                        }
                        else
                        {
                            // A null VAR_VALUE gives a null value for every type, including the
                            // specialised ones above.
                            v.Value = null;
                        }

                        variables.Add(v);
                    }
                }

                // Loop to convert XMLExpression and ComplexVariables.
                var xmlExpressionVariableCollection = !evaluateXMLExpressions ? null : this.InternalGetXmlExpressionVariablesValue(processIdentity.Id, processIdentity.Version, true, processIdentity.Name);

                // An index loop is used because entries are replaced in place by new objects.
                for (int i = 0; i < variables.Count; i++)
                {
                    // Only dynamic complex variables are resolved; non-dynamic ones stay as read,
                    // without a value.
                    if (variables[i].VariableType == VariableType.ComplexVariable && variables[i].Dynamic == true)
                    {
                        RetrieveVariableValue variableValue = new RetrieveVariableValue();
                        // The request is scoped to this server and to a ProcessSummary built from
                        // processIdentity, shared by the request and the complex variable.
                        variableValue.ServerId = GlobalSettings.ServerId;
                        variableValue.ComplexVariable = new ComplexVariable();
                        variableValue.ComplexVariable.Identity = new VariableIdentity();
                        variableValue.ComplexVariable.Identity.OwnerId = variables[i].Identity.OwnerId;
                        variableValue.ComplexVariable.Identity.Version = variables[i].Identity.Version;
                        variableValue.ComplexVariable.Identity.Id = variables[i].Identity.Id;
                        variableValue.ComplexVariable.Identity.DisplayName = variables[i].Identity.DisplayName;

                        variableValue.ComplexVariable.ProcessSummary = new ProcessSummary(processIdentity);
                        variableValue.ProcessSummary = variableValue.ComplexVariable.ProcessSummary;

                        // GetComplexVariable fills variableValue.ComplexVariable. The list entry
                        // is then replaced by that object, and its type and Value (taken from
                        // ComplexValue) are set explicitly.
                        this.GetComplexVariable(variableValue, false);

                        variables[i] = variableValue.ComplexVariable;
                        variables[i].VariableType = VariableType.ComplexVariable;
                        variables[i].Value = variableValue.ComplexVariable.ComplexValue;
                    }
                    else if (variables[i].VariableType == VariableType.XmlVariable && evaluateXMLVariables == true && variables[i].Value != null)
                    {
                        // XML validation runs only when requested and the value is non-null; a
                        // null XML value is skipped.
                        VariableValidator.IsValidXml(variables[i].Value.ToString());
                    }
                    else if (variables[i].VariableType == VariableType.XmlExpression && xmlExpressionVariableCollection != null && xmlExpressionVariableCollection.Count > 0)
                    {
                        foreach (XmlExpressionVariable xmlExp in xmlExpressionVariableCollection)
                        {
                            // Ids match case-insensitively. The first match replaces the entry and
                            // ends the search, and an unmatched entry keeps its first-loop value.
                            if (string.Compare(xmlExp.Identity.Id, variables[i].Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The DisplayName taken from xmlExpressionVariableCollection will be null here. Xml Expression can have multiple results but not the
                                // variable itself. This will update the displayName of Xml Expression to the Actual Display Name.
                                xmlExp.Identity.DisplayName = variables[i].Identity.DisplayName;
                                variables[i] = xmlExp;
                                variables[i].VariableType = VariableType.XmlExpression;
                                break;
                            }
                        }
                    }
                    else if (variables[i].VariableType == VariableType.JsonExpression && evaluateJSONExpressions == true)
                    {
                        // The evaluated result replaces both Value and VariableType, so the entry
                        // leaves with the expression's result type rather than JsonExpression.
                        VariableSummary varSummary = this.EvaluateAndGetJsonExpressionVariableValue(variables[i], processIdentity, processIdentity.Id, processIdentity.Version);
                        variables[i].Value = varSummary.Value;
                        variables[i].VariableType = varSummary.VariableType;
                    }
                    else if (variables[i].VariableType == VariableType.JsonExpression && evaluateJSONExpressions == false)
                    {
                        // Without evaluation, a default value for the expression's return type is
                        // used. The type starts as String and is overwritten through the ref
                        // argument. If Value is not a JsonExpressionVariableValue, for example
                        // after a null VAR_VALUE, null is passed.
                        var expResultvariableType = VariableType.String;
                        var jsonExpVariable = variables[i].Value as JsonExpressionVariableValue;
                        variables[i].Value = JsonExpressionEvaluator.GetDefaultValuesBasedOnReturnType(jsonExpVariable, ref expResultvariableType);
                        variables[i].VariableType = expResultvariableType;
                    }
                }

                // The form query always uses processIdentity.Version, including when
                // getForLatestProcessVersion was true for the variables.
                if (getFormData)
                {
                    sql = "SELECT FORM_SECTIONS, FORM FROM BUSINESS_PROCESS WHERE BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";
                    dbCommand = dbConnection.GetSqlStringCommand(sql);
                    dbConnection.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    dbConnection.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);

                    using (DatabaseReader initVarDataReader = dbConnection.ExecuteReader(dbCommand))
                    {
                        // Only the first row is read. With no matching row, both strings stay
                        // empty rather than null.
                        if (initVarDataReader.Read())
                        {
                            formSections = Convert.ToString(initVarDataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                            form = Convert.ToString(initVarDataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                }
            }
            catch (DbException databaseException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseException);
            }

            // The variables, form sections and form are returned together; the form strings are
            // empty when getFormData is false.
            return new InitializationVariablesOutput(variables, formSections, form);
        }

        /// <summary>
        /// This api should retrieve a single variable of type XmlExpressionVariable based on ownerId:Version and expression Id
        /// </summary>
        /// <param name="processIdentity">The processId and version that should be used to retrieve the expression variable</param>
        /// <param name="variableIdentity">The variableId</param>
        /// <returns>The Xml Expression variable retrieved</returns>
        public XmlExpressionVariable GetXmlExpressionVariableValue(ProcessIdentity processIdentity, VariableIdentity variableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString);
            string sql = string.Empty;
            // This instance is returned unchanged when no row matches or when every row read
            // yields a null expression.
            XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();

            // Reads the expression row for the process owner, version and expression id; the
            // column order is what ReadXmlExpressionValue receives through the reader.
            sql = @" SELECT EXPRESSION_TYPE, VAR_ID,RESULT_FORMAT,USE_SCHEMA,SCHEMA_VAR_ID,XML_EXPRESSION,
                         NAMESPACE,SCHEMA_TEXT, EXPRESSION_ID FROM XML_EXPRESSION WHERE OWNER_ID = @OwnerId AND VERSION = @Version AND EXPRESSION_ID = @VarId";
            DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);

            dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
            dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableIdentity.Id);

            // This is added in the RetrieveVariableValue, so that, we don't need to change the method signatures of ReadXmlExpressionValue method
            RetrieveVariableValue vv = new RetrieveVariableValue();
            using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
            {
                // The request object is rebuilt for each row. If several rows match, the last one
                // that yields a non-null expression is returned.
                while (dbReader.Read())
                {
                    // The expression, simple variable and process summary each carry the process
                    // id and version, so ReadXmlExpressionValue has the owner context it reads
                    // from the request.
                    vv.XmlExpressionVariable = new XmlExpressionVariable();
                    vv.XmlExpressionVariable.Identity.OwnerId = processIdentity.Id;
                    vv.XmlExpressionVariable.Identity.Version = processIdentity.Version;
                    vv.ServerId = GlobalSettings.ServerId;

                    vv.SimpleVariable = new Variable();
                    vv.SimpleVariable.Identity.OwnerId = processIdentity.Id;
                    vv.SimpleVariable.Identity.Version = processIdentity.Version;

                    vv.ProcessSummary = new ProcessSummary();
                    vv.ProcessSummary.Identity.Id = processIdentity.Id;
                    vv.ProcessSummary.Identity.Version = processIdentity.Version;

                    // ReadXmlExpressionValue reads the current row into vv.XmlExpressionVariable,
                    // which is checked for null before use.
                    this.ReadXmlExpressionValue(vv, dbReader);
                    if (vv.XmlExpressionVariable != null)
                    {
                        xmlExpressionVariable = vv.XmlExpressionVariable;
                    }
                }
            }

            // A second request carries the chosen expression with the process identity, so display
            // names and values are filled on the same object that is returned.
            RetrieveVariableValue vvNew = new RetrieveVariableValue();
            vvNew.SimpleVariable = new Variable();
            vvNew.SimpleVariable.Identity.OwnerId = processIdentity.Id;
            vvNew.SimpleVariable.Identity.Version = processIdentity.Version;

            vvNew.ProcessSummary = new ProcessSummary();
            vvNew.ProcessSummary.Identity.Id = processIdentity.Id;
            vvNew.ProcessSummary.Identity.Version = processIdentity.Version;

            vvNew.XmlExpressionVariable = xmlExpressionVariable;
            // The process name is passed for the display-name and value population, which works on
            // the expression assigned just above.
            this.PopulateXmlExpressionVariableDisplayNamesAndValues(vvNew, processIdentity.Name);

            return xmlExpressionVariable;
        }
    }
}
