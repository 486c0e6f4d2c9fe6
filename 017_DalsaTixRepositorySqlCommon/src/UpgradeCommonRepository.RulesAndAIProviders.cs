/*
 * Reads rule scripts, process runtime settings, AI provider settings, site and theme identities
 * from the main SQL Server database for an upgrade pass, and writes export connector mappings and
 * tenant secrets back. GetRules picks one SQL text per RuleEditorType and hands it to ReadRules,
 * or to ReadSkinRules for document-name scripts; ReadRules binds any filter parameters that text
 * needs and maps each row into a RuleMetaData. Each database method builds its own
 * DatabaseAccessor on MainDBConnectionString and holds no state between calls, so callers need no
 * particular call order. Most readers rethrow DbException as a system exception with
 * ErrorCode.DatabaseOperationFailed, but GetAIProviders has no catch. The three tenant update
 * methods only validate their argument and delegate to the tenant configuration repository.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Tenants;
    using DalsaTix.Core.Model.Variables;
    using Rule = DalsaTix.Core.Model.Rules.Rule;

    /// <summary>
    /// Common repository for upgrade framework
    /// this will be used by every repository type
    /// </summary>
    public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository
    {
        /// <summary>
        /// Gets rules from the database
        /// </summary>
        /// <param name="editorType">Rule type</param>
        /// <returns>collection of rules</returns>
        public RuleMetaDataCollection GetRules(RuleEditorType editorType)
        {
            // An editor type with no case below leaves sqlRead empty, so no query runs and this
            // empty collection is the result.
            RuleMetaDataCollection rules = new RuleMetaDataCollection();
            string sqlRead = string.Empty;

            // ReadRules depends on the column order of these queries: ordinal 0 is the process id,
            // 1 the version, 2 the node id, 3 the script text, and 4 the destination node for
            // connectors.
            switch (editorType)
            {
                case RuleEditorType.DecisionNode:
                    // In SQL a comparison with '' is unknown for NULL, so the `<> ''` filter drops
                    // both NULL and empty decision text.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, DECISION_TEXT
                            FROM DECISION WHERE DECISION_TEXT  <> '' ORDER BY NODE_ID";
                    break;

                case RuleEditorType.SubFlowPreConditionScript:
                    // IS NOT NULL still lets empty strings through; ReadRules drops those later
                    // with its trimmed-script check.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PRECONDITION_TEXT
                            FROM ACTIVITY WHERE PRECONDITION_TEXT  IS NOT NULL ORDER BY NODE_ID";
                    break;

                case RuleEditorType.ExitActivityNode:
                    // The `<> ''` filter excludes both NULL and empty exit conditions, as in the
                    // decision query.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, EXIT_CONDITION
                            FROM ACTIVITY_INFO WHERE EXIT_CONDITION  <> '' ORDER BY NODE_ID";
                    break;

                case RuleEditorType.NodeConnector:
                    // DEST_NODE_ID is the fifth column, and ReadRules reads it only for
                    // NodeConnector.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, CONDITION_TEXT, DEST_NODE_ID
                            FROM NODE_BRANCHING_RULES WHERE CONDITION_TEXT <> '' ORDER BY NODE_ID";
                    break;

                case RuleEditorType.DocumentNameScript:
                    // Skin rows use a different column layout: skin id, version, rule text,
                    // template process id, then name, and ReadSkinRules reads exactly this order.
                    sqlRead = @"SELECT SKIN_ID, VERSION, RULE_DATA, TEMPLATE_PROCESS_ID, NAME
                            FROM PROCESS_SKIN WHERE RULE_DATA IS NOT NULL";
                    break;
                case RuleEditorType.BusinessProcessScoringScript:
                    // This query has only three columns and no node id, so ReadRules reads the
                    // script from ordinal 2 for this type.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, SCORE_RULE
                            FROM BUSINESS_PROCESS WHERE SCORE_RULE IS NOT NULL";
                    break;
                case RuleEditorType.ExecuteCalcuationNodeSetting:
                    // The whole parameter-mapping XML is returned as the script text; the three
                    // placeholders are bound in ReadRules, and several editor types share this
                    // SQL, differing only in the bound values.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML
                            FROM DOTNET_ACTIVITY_DETAIL WHERE METHOD_NAME = @METHOD_NAME AND ASSEMBLY_NAME = @ASSEMBLY_NAME AND CLASS_NAME = @CLASS_NAME";
                    break;
                case RuleEditorType.ExecuteScriptActivity:
                    // SETTINGS_XML is taken as the script; @ACTIVITY_TYPE is bound in ReadRules.
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, SETTINGS_XML
                            FROM ACTIVITY WHERE ACTIVITY_TYPE = @ACTIVITY_TYPE";
                    break;
                case RuleEditorType.SendEmailActivity:
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML
                            FROM DOTNET_ACTIVITY_DETAIL WHERE METHOD_NAME = @METHOD_NAME AND ASSEMBLY_NAME = @ASSEMBLY_NAME AND CLASS_NAME = @CLASS_NAME";
                    break;
                case RuleEditorType.UpdateJobCustomerDataActivity:
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML
                            FROM DOTNET_ACTIVITY_DETAIL WHERE METHOD_NAME = @METHOD_NAME AND ASSEMBLY_NAME = @ASSEMBLY_NAME AND CLASS_NAME = @CLASS_NAME";
                    break;
                case RuleEditorType.CmisToAgilityActivity:
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML
                            FROM DOTNET_ACTIVITY_DETAIL WHERE METHOD_NAME = @METHOD_NAME AND ASSEMBLY_NAME = @ASSEMBLY_NAME AND CLASS_NAME = @CLASS_NAME";
                    break;
                case RuleEditorType.ExecuteRestfulWebService:
                    sqlRead = @"SELECT PROCESS_ID, VERSION, NODE_ID, PARAMS_MAPPING_XML 
                                FROM DOTNET_ACTIVITY_DETAIL 
                                WHERE METHOD_NAME = @METHOD_NAME AND ASSEMBLY_NAME = @ASSEMBLY_NAME AND CLASS_NAME = @CLASS_NAME";
                    break;
            }

            // Empty here means the editor type matched none of the cases above.
            if (!string.IsNullOrEmpty(sqlRead))
            {
                // handle the skin rule seperately as it has different structure
                if (editorType != RuleEditorType.DocumentNameScript)
                {
                    // The editor type is passed on so ReadRules can bind the right parameters and
                    // choose the column ordinals.
                    rules = this.ReadRules(sqlRead, editorType);
                }
                else
                {
                    // Skin rows carry a skin id and name instead of a node id, so they need their
                    // own mapping.
                    rules = this.ReadSkinRules(sqlRead);
                }
            }

            return rules;
        }

        /// <summary>
        /// Reads the runtime settings of the latest version of every process
        /// </summary>
        /// <returns>collection of process runtime settings</returns>
        public ProcessRuntimeSettingsCollection GetRuntimeSettingsCollection()
        {
            // Filled in two passes: first one entry per database row, then each entry's display
            // properties are updated and extended with qualifying variables.
            ProcessRuntimeSettingsCollection settings = new ProcessRuntimeSettingsCollection();
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The correlated subquery keeps only the row whose VERSION equals the highest
                // VERSION for the same PROCESS_ID; for versions 1.0, 2.0 and 2.5 of one process,
                // only 2.5 is read. NOLOCK reads without shared locks, so uncommitted rows may be
                // seen, and the CAST turns the XML column into text for XmlConverter.
                string sql = @"SELECT PROCESS_ID, VERSION, CAST(SETTINGS_XML AS NVARCHAR(MAX)) AS RUNTIME_SETTINGS 
                                FROM BUSINESS_PROCESS BP WITH (NOLOCK)
                                WHERE VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)";

                DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        ProcessRuntimeSettings objectItem = new ProcessRuntimeSettings();
                        objectItem.ProcessIdentity = new ProcessIdentity();
                        // PROCESS_ID is a binary column and is kept in the model as a string
                        // produced by BinaryConverter.
                        objectItem.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        objectItem.ProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Convert.ToString turns a NULL column into an empty string rather than
                        // null, so Trim does not throw here.
                        string xmlData = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        // The trimmed XML is deserialized and cast to BusinessProcessSettings.
                        objectItem.RuntimeSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(xmlData, typeof(BusinessProcessSettings));

                        settings.Add(objectItem);
                    }
                }

                // Retrieve all the variables and add the ones that qualify for a label text
                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                // The second pass runs one variable query per process, so its cost grows with the
                // number of processes read above.
                foreach (ProcessRuntimeSettings objectItem in settings)
                {
                    // Records whether the process started with no display properties;
                    // IsValidTypeToSetLabelText receives this flag to decide which variable types
                    // get a new entry.
                    bool isLabelTextEmpty = false;
                    if (objectItem.RuntimeSettings.VariableDisplayPropertiesCollection == null ||
                       objectItem.RuntimeSettings.VariableDisplayPropertiesCollection.Count == 0)
                    {
                        isLabelTextEmpty = true;
                        // A non-null empty collection is kept as it is; only null is replaced, so
                        // the Add below has a target.
                        if (objectItem.RuntimeSettings.VariableDisplayPropertiesCollection == null)
                        {
                            objectItem.RuntimeSettings.VariableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
                        }
                    }
                    else
                    {
                        // Existing entries have their label text overwritten with the display name
                        // of their variable.
                        foreach (VariableDisplayProperties property in objectItem.RuntimeSettings.VariableDisplayPropertiesCollection)
                        {
                            property.LabelText = property.VariableIdentity.DisplayName;
                        }
                    }

                    ProcessSummary summary = new ProcessSummary(objectItem.ProcessIdentity);
                    // Loads the variables of this process version; the flags and nulls are passed
                    // to GetVariables2 unchanged.
                    var variables = variableRepository.GetVariables2(summary, DataFormat.Undefined, string.Empty, false, null, false, false, false, false, false, null);
                    foreach (Variable item in variables)
                    {
                        // New entries are appended whenever the predicate accepts the variable
                        // type, including when the collection already had entries and the flag is
                        // false.
                        if (Enums.IsValidTypeToSetLabelText(item.VariableType, isLabelTextEmpty))
                        {
                            VariableDisplayProperties newVariable = new VariableDisplayProperties();
                            // The new entry copies id, display name and version from the variable,
                            // and its label starts as the display name.
                            newVariable.VariableIdentity.Id = item.Identity.Id;
                            newVariable.VariableIdentity.DisplayName = item.Identity.DisplayName;
                            newVariable.VariableIdentity.Version = item.Identity.Version;
                            newVariable.LabelText = item.Identity.DisplayName;
                            objectItem.RuntimeSettings.VariableDisplayPropertiesCollection.Add(newVariable);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated here; XML conversion errors from the first pass
                // or variable repository errors from the second propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return settings;
        }
        /// <summary>
        /// Gets the AI providers.
        /// </summary>
        /// <returns>AI providers</returns>
        public AIProviderCollection GetAIProviders()
        {
            // This method has no catch block, so database exceptions reach the caller unwrapped,
            // unlike the other readers in this class.
            AIProviderCollection providers = new AIProviderCollection();

            DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // Only rows of the two provider types bound below are read; CustomLLM rows, for
            // example, are not returned by this query.
            string sql = @" SELECT UNIQUE_ID, PROVIDER_TYPE, SETTINGS_XML FROM AI_PROVIDER WHERE PROVIDER_TYPE IN (@chatGptProviderType, @azureProviderType) ";

            DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
            // Enum values are sent as Int16, matching how PROVIDER_TYPE is converted back at
            // ordinal 1.
            dbaccessor.AddInParameter(cmd, "@chatGptProviderType", DbType.Int16, Convert.ToInt16(AIProviderType.ChatGPT, CultureInfo.InvariantCulture));
            dbaccessor.AddInParameter(cmd, "@azureProviderType", DbType.Int16, Convert.ToInt16(AIProviderType.AzureOpenAI, CultureInfo.InvariantCulture));

            using (DatabaseReader dbReader = dbaccessor.ExecuteReader(cmd))
            {
                while (dbReader.Read())
                {
                    AIProvider aiProvider = new AIProvider();
                    aiProvider.Summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    aiProvider.Summary.AIProviderType = (AIProviderType)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // The settings XML is deserialized into the class chosen from the provider
                    // type, so an AzureOpenAI row becomes AzureOpenAIProviderSettings, and the
                    // result is cast to the base AIProviderSettings.
                    aiProvider.Settings = (AIProviderSettings)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim(), GetAIProviderClassTypeBasedOnProviderType(aiProvider.Summary.AIProviderType));

                    providers.Add(aiProvider);
                }
            }

            return providers;
        }

        /// <summary>
        /// Runs one GetRules query, binds the placeholders that query contains, and maps each row
        /// into a RuleMetaData tagged with editorType, skipping rows with blank scripts.
        /// </summary>
        private RuleMetaDataCollection ReadRules(string sql, RuleEditorType editorType)
        {
            RuleMetaDataCollection ruleMetaDataCol = new RuleMetaDataCollection();
            DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // Parameters must be added to this command before ExecuteReader runs. Their names must
            // match the placeholders written in GetRules, and every editor type whose SQL has
            // placeholders has a branch below.
            DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
            try
            {
                // As there are multiple activities we need to get only specific activities based on the provided methodName and
                // assemblyName and className
                if (editorType == RuleEditorType.ExecuteCalcuationNodeSetting)
                {
                    // These three values select only the DOTNET_ACTIVITY_DETAIL rows whose method,
                    // assembly and class match.
                    dbaccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "ExecuteCalculationNode");
                    dbaccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                    dbaccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.ServerService");
                }
                else if (editorType == RuleEditorType.UpdateJobCustomerDataActivity)
                {
                    // Same three-part filter as above, with a different method and class name.
                    dbaccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "UpdateJobCustomerData");
                    dbaccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                    dbaccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.JobService");
                }
                else if (editorType == RuleEditorType.ExecuteScriptActivity)
                {
                    // Filters ACTIVITY rows by one fixed activity type value.
                    dbaccessor.AddInParameter(cmd, "@ACTIVITY_TYPE", DbType.Int32, (short)123);
                }
                else if (editorType == RuleEditorType.SendEmailActivity)
                {
                    // Same filter shape; it differs from ExecuteCalcuationNodeSetting only in the
                    // method name.
                    dbaccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "SendEmail");
                    dbaccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                    dbaccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.ServerService");
                }
                else if (editorType == RuleEditorType.CmisToAgilityActivity)
                {
                    // Same filter shape, with its own method and class name.
                    dbaccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "FindDocuments2");
                    dbaccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                    dbaccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.CmisIntegrationService");
                }
                else if (editorType == RuleEditorType.ExecuteRestfulWebService)
                {
                    // Same filter shape; its method name is the only difference from
                    // SendEmailActivity.
                    dbaccessor.AddInParameter(cmd, "@METHOD_NAME", DbType.String, "ExecuteRestfulWebService");
                    dbaccessor.AddInParameter(cmd, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                    dbaccessor.AddInParameter(cmd, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.ServerService");
                }

                using (DatabaseReader dbReader =
                    dbaccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        // Both Rule.RuleType and metadata.RuleType are set to editorType, so
                        // readers of either property see the same value.
                        RuleMetaData metadata = new RuleMetaData();
                        metadata.Rule = new Rule();
                        metadata.Rule.RuleType = editorType;
                        metadata.RuleType = editorType;
                        metadata.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        metadata.ProcessIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // The scoring query has no NODE_ID column, so NodeId stays unset and the
                        // script is read from ordinal 2 instead of 3.
                        if (editorType != RuleEditorType.BusinessProcessScoringScript)
                        {
                            // Convert.ToInt16 throws OverflowException for node ids above 32767,
                            // and the DbException handler below does not catch it.
                            metadata.NodeId = Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            // A NULL script column becomes an empty string here, not null, so the
                            // Trim check below does not throw.
                            metadata.Rule.Script = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            metadata.Rule.Script = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        // Destination Node id used to update Node Branching Rules XML
                        if (editorType == RuleEditorType.NodeConnector)
                        {
                            // Only NodeConnector queries return DEST_NODE_ID at ordinal 4, so
                            // reading it for any other type would fail.
                            metadata.DestinationId = Convert.ToInt16(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        // ignore empty Rule script column
                        if (!string.IsNullOrEmpty(metadata.Rule.Script.Trim()))
                        {
                            // Rows whose script is empty or only whitespace are skipped; a
                            // PRECONDITION_TEXT of "  " passes the SQL IS NOT NULL filter but is
                            // dropped here.
                            ruleMetaDataCol.Add(metadata);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return ruleMetaDataCol;
        }

        /// <summary>
        /// Reads every SITE row into an identity made of the converted binary id and the name; the
        /// query has no filter or ORDER BY, so row order is whatever the database returns.
        /// </summary>
        private SiteIdentityCollection GetAllSiteIdentities()
        {
            SiteIdentityCollection identities = new SiteIdentityCollection();
            StringBuilder sqlRead = new StringBuilder();
            sqlRead.Append("SELECT ID, NAME FROM SITE");
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sqlRead.ToString());
                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        SiteIdentity id = new SiteIdentity();
                        id.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        id.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        identities.Add(id);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return identities;
        }

        /// <summary>
        /// Reads theme identities joined to CATEGORY; the inner join leaves out any theme whose
        /// CATEGORY_ID has no matching category row.
        /// </summary>
        private ThemeIdentityCollection GetAllThemeIdentities()
        {
            ThemeIdentityCollection identities = new ThemeIdentityCollection();
            StringBuilder sqlRead = new StringBuilder();
            sqlRead.Append(@"SELECT THEME.ID,
                            THEME.NAME, THEME.CATEGORY_ID, CATEGORY.NAME, THEME.DESCRIPTION, DEFAULT_BACK_COLOUR,
                            DEFAULT_FORE_COLOUR, DEFAULT_FONT, DEFAULT_BUTTON_STYLE,
							DEFAULT_FONT_SIZE, DEFAULT_FONT_BOLD, DEFAULT_FONT_STRIKE, 
                            DEFAULT_FONT_ULINE, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE_TIME, 
                            DEFAULT_CALENDAR_STYLE, DEFAULT_TEXTBOX_STYLE, DEFAULT_LABEL_STYLE, 
                            DEFAULT_DROPDOWN_STYLE, DEFAULT_HYPERLINK_STYLE, DEFAULT_RADIOBUTTON_STYLE, 
						    DEFAULT_HRULE_STYLE, DEFAULT_CHECKBOX_STYLE, STYLESHEET_LOCATION,
							DEFAULT_TBL_HEADER_STYLE,DEFAULT_TBL_FRAME_STYLE, DEFAULT_TBL_SELECTED_ROW_STYLE, 
                            DEFAULT_TBL_ALT_ROW_STYLE, DEFAULT_TBL_ROW_STYLE, DEFAULT_TAB_SELECTED_STYLE, 
                            DEFAULT_TAB_DEFAULT_STYLE, DEFAULT_TAB_HOVER_STYLE, DEFAULT_FONT_ITALICS, 
                            DEFAULT_PANEL_STYLE,
                            DEFAULT_MENU_DEFAULT_STYLE, DEFAULT_MENU_HOVER_STYLE, DEFAULT_HEADER_TOOLBAR_STYLE, 
                            DEFAULT_FOOTER_TOOLBAR_STYLE, DEFAULT_LIST_ROW_STYLE, DEFAULT_LIST_ALTERNATE_ROW_STYLE, 
                            DEFAULT_LIST_SELECTED_ROW_STYLE, DEFAULT_CONTENT_STYLE, DEFAULT_HEADER_OR_FOOTER_STYLE, 
                            DEFAULT_IMG_BUTTON_STYLE, DEFAULT_CALENDAR_BUTTON_STYLE, DEFAULT_TBL_BUTTON_STYLE, 
                            DEFAULT_PICKER_BUTTON_STYLE, DEFAULT_CELL_HEADER_STYLE
                           FROM 
                            THEME
                           INNER JOIN CATEGORY ON THEME.CATEGORY_ID = CATEGORY.CATEGORY_ID ");
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sqlRead.ToString());
                using (DatabaseReader dbReader = dbaccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        ThemeIdentity id = new ThemeIdentity();
                        // Only the first two columns, theme id and name, are mapped into each
                        // identity.
                        id.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        id.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        identities.Add(id);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return identities;
        }

        /// <summary>
        /// Maps rows of the DocumentNameScript query from GetRules; the ordinals follow that
        /// query's column list.
        /// </summary>
        private RuleMetaDataCollection ReadSkinRules(string sql)
        {
            RuleMetaDataCollection ruleMetaDataCol = new RuleMetaDataCollection();
            DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
            try
            {
                using (DatabaseReader dbReader =
                    dbaccessor.ExecuteReader(cmd))
                {
                    while (dbReader.Read())
                    {
                        RuleMetaData metadata = new RuleMetaData();
                        metadata.Rule = new Rule();
                        // Only Rule.RuleType is set, and ProcessIdentity receives just an id taken
                        // from TEMPLATE_PROCESS_ID, with no version.
                        metadata.Rule.RuleType = RuleEditorType.DocumentNameScript;
                        metadata.SkinId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        metadata.SkinVersion = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        metadata.Rule.Script = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The byte[] cast needs TEMPLATE_PROCESS_ID to be non-null on every row,
                        // because DBNull cannot be cast to byte[].
                        metadata.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        metadata.SkinName = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // This method has no trimmed-empty check like ReadRules, so rows whose
                        // RULE_DATA is empty are still added.
                        ruleMetaDataCol.Add(metadata);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }

            return ruleMetaDataCol;
        }
        /// <summary>
        /// Maps a provider type to the settings class used for XML deserialization; any unlisted
        /// value returns null.
        /// </summary>
        private Type GetAIProviderClassTypeBasedOnProviderType(AIProviderType providerType)
        {
            switch (providerType)
            {
                case AIProviderType.ChatGPT: return typeof(ChatGPTOpenAIProviderSettings);
                case AIProviderType.AzureOpenAI: return typeof(AzureOpenAIProviderSettings);
                case AIProviderType.CustomLLM: return typeof(CustomLLMProviderSettings);
                default: return null;
            }
        }
        /// <summary>
        /// Replaces all export connector mappings with the provided collection during upgrade.
        /// </summary>
        /// <param name="exportConnectorMappings">Export connector id mapped collection</param>
        public void UpdateExportConnectorsForUpgrade(ExportConnectorMappingForUpgradeCollection exportConnectorMappings)
        {
            // The argument is validated first, so a null collection fails before anything is
            // deleted.
            ArgumentValidator.ValidateForNotNull("exportConnectorMappings", exportConnectorMappings);
            try
            {
                DatabaseAccessor dbaccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Removes every existing mapping, so the table afterwards holds exactly the rows
                // inserted by the loop below; an empty collection leaves it empty.
                string sql = @"DELETE FROM EXPORT_CONNECTOR_MAPPING";

                DatabaseCommand cmd = dbaccessor.GetSqlStringCommand(sql);
                // The delete runs as its own command before any insert, so if an insert throws,
                // this method does not restore the deleted mappings and only the rows inserted so
                // far remain.
                dbaccessor.ExecuteNonQuery(cmd);

                foreach (ExportConnectorMappingForUpgrade mapping in exportConnectorMappings)
                {
                    sql = @"INSERT INTO EXPORT_CONNECTOR_MAPPING (PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML) 
                            VALUES (@PROCESS_ID, @DOCUMENT_TYPE_ID, @CONNECTOR_ID, @CONNECTOR_ORDER, @SETUP_MAPPINGS_XML)";
                    DatabaseCommand insertCmd = dbaccessor.GetSqlStringCommand(sql);
                    // The string ids are converted with BinaryConverter.ConvertStringToByte to
                    // fill the binary id columns.
                    dbaccessor.AddInParameter(insertCmd, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(mapping.ProcessId));
                    dbaccessor.AddInParameter(insertCmd, "@DOCUMENT_TYPE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(mapping.DocumentTypeId));
                    dbaccessor.AddInParameter(insertCmd, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(mapping.ConnectorId));
                    // Order is written as Int16 to CONNECTOR_ORDER, and Settings goes into the XML
                    // column unchanged.
                    dbaccessor.AddInParameter(insertCmd, "@CONNECTOR_ORDER", DbType.Int16, mapping.Order);
                    dbaccessor.AddInParameter(insertCmd, "@SETUP_MAPPINGS_XML", DbType.Xml, mapping.Settings);
                    dbaccessor.ExecuteNonQuery(insertCmd);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, ex);
            }
        }
        /// <summary>
        /// Updates the passwords of the tenant database servers
        /// </summary>
        /// <param name="tenantDBServerCollection">TenantDBServerCollection</param>
        public void UpdateTenantDBServersForUpgrade(TenantDBServerCollection tenantDBServerCollection)
        {
            // A null collection fails here before the repository is created; the tenant
            // configuration repository does the actual password update.
            ArgumentValidator.ValidateForNotNull("tenantDBServerCollection", tenantDBServerCollection);
            var tenantDBRepository =
                RepositoryFactory.CreateTenantConfigurationRepository();

            tenantDBRepository.UpdateTenantDBServersPasswords(tenantDBServerCollection);
        }
        /// <summary>
        /// Used to update the tenant user passwords fetched from database
        /// </summary>
        /// <param name="resources">TenantResourceCollection to be updated</param>
        public void UpdateTenantsForUpgrade(TenantResourceCollection resources)
        {
            // A null collection is rejected before the tenant configuration repository is created
            // and asked to update the user passwords.
            ArgumentValidator.ValidateForNotNull("resources", resources);
            var tenantDBRepository =
                RepositoryFactory.CreateTenantConfigurationRepository();

            tenantDBRepository.UpdateTenantUserPasswords(resources);
        }
        /// <summary>
        /// Used to update the storage account connection strings fetched from admin database
        /// </summary>
        /// <param name="storageAccountCollection">StorageAccountCollection to be updated</param>
        public void UpdateStorageAccountsForUpgrade(StorageAccountCollection storageAccountCollection)
        {
            // A null collection is rejected before the connection strings are handed to the tenant
            // configuration repository.
            ArgumentValidator.ValidateForNotNull("storageAccountCollection", storageAccountCollection);
            var tenantDBRepository =
                RepositoryFactory.CreateTenantConfigurationRepository();

            tenantDBRepository.UpdateStorageAccountsConnectionStrings(storageAccountCollection);
        }
    }
}
