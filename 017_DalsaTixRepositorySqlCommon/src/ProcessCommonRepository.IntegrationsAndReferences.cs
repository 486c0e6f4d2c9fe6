/*
 * Reads process-definition metadata from the main database: rule texts for each rule editor type,
 * a free process name, process and node names, exception maps, server-variable associations,
 * integration references, and the processes or templates that use a given reference or skin. Most
 * methods follow one pattern. They validate the identity, open a DatabaseAccessor on
 * MainDBConnectionString, and bind the string process id as binary together with its version. They
 * then map the reader's rows by column position into model objects, and rethrow any DbException as
 * a system exception with ErrorCode.DatabaseCommandError. Some methods build on others.
 * GetAssociatedIntegrations appends the custom service groups found by
 * GetAssociatedCustomServiceGroupsAsIntegrations. GetProcessAssociationsWithServerVariables runs a
 * fixed series of collectors that all fill one caller-supplied collection. GetNodeNameUsingOwnerId
 * tries the id as a process, then as a skin, then calls itself once on the skin's template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using System.Text.RegularExpressions;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region IProcessRepository methods 
        /// <summary>
        /// Gets the rules.
        /// </summary>
        /// <param name="processIdentity">The processIdentity.</param>
        /// <param name="allVariables">All variables.</param>
        /// <param name="ruleType">RuleTypeId.</param>        
        /// <returns>RuleMetaDataCollection</returns>
        public RuleMetaDataCollection GetRules(ProcessIdentity processIdentity, RuleInputCollection allVariables, RuleEditorType ruleType)
        {
            // Only processIdentity is checked; allVariables is passed on to ReadRules unchecked.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            RuleMetaDataCollection rules = null;

            try
            {
                // Each query yields the same five leading columns: node id, a name, a
                // case-sensitivity flag, the rule text and a destination node. ReadRules can
                // therefore read them by position. Constants stand in where a table has no such
                // column: ' ' for the name, 1 for case-sensitive and 0 for the destination.
                string sqlStr = string.Empty;
                switch (ruleType)
                {
                    case RuleEditorType.DecisionActivity:
                        // Decision rules are the only ones that read a real case-sensitivity value
                        // (CASE_SENSITIVE) instead of the constant 1.
                        sqlStr = "SELECT NODE_ID, DECISION_NAME , CASE_SENSITIVE,  DECISION_TEXT, 0 FROM DECISION WHERE PROCESS_ID =@ProcessId AND VERSION =@Version AND DECISION_TEXT IS NOT NULL ";
                        break;
                    // Skin and ExitCondition fall through to one shared query, so both read exit
                    // conditions from ACTIVITY_INFO.
                    case RuleEditorType.Skin:
                    case RuleEditorType.ExitCondition:
                        sqlStr = "SELECT  NODE_ID, ' ' , 1,  EXIT_CONDITION, 0 FROM ACTIVITY_INFO WHERE PROCESS_ID =@ProcessId AND VERSION =@Version AND EXIT_CONDITION IS NOT NULL ";
                        break;
                    case RuleEditorType.Branching:
                        // Branching is the only type that fills the fifth column with a real
                        // DEST_NODE_ID. A node with several outgoing conditions returns one row
                        // per destination.
                        sqlStr = "SELECT  NODE_ID, ' ' , 1,  CONDITION_TEXT,DEST_NODE_ID FROM NODE_BRANCHING_RULES WHERE PROCESS_ID =@ProcessId AND VERSION =@Version AND CONDITION_TEXT IS NOT NULL ";
                        break;
                    case RuleEditorType.StarterActivity:
                        // Starter activity rules are the activity preconditions, named by
                        // ACTIVITY_NAME.
                        sqlStr = "SELECT  NODE_ID, ACTIVITY_NAME , 1,  PRECONDITION_TEXT,0 FROM ACTIVITY WHERE PROCESS_ID =@ProcessId AND VERSION =@Version AND PRECONDITION_TEXT IS NOT NULL ";
                        break;
                    case RuleEditorType.CustomActivity:
                        // The first branch also filters on @METHOD_NAME, @ASSEMBLY_NAME and
                        // @CLASS_NAME. Only the SQL text goes to ReadRules, so those values are
                        // bound there. The UNION ALL branch adds derived-variable expressions with
                        // node id 0 and the VAR_ID in the name column. It matches OWNER_ID against
                        // the same @ProcessId.
                        sqlStr = "SELECT  NODE_ID, ACTIVITY_NAME , 1,  PARAMS_MAPPING_XML,0  FROM DOTNET_ACTIVITY_DETAIL WHERE PROCESS_ID =@ProcessId AND VERSION =@Version " +
                            @" AND DOTNET_ACTIVITY_DETAIL.METHOD_NAME = @METHOD_NAME AND DOTNET_ACTIVITY_DETAIL.ASSEMBLY_NAME = @ASSEMBLY_NAME AND DOTNET_ACTIVITY_DETAIL.CLASS_NAME = @CLASS_NAME 
                            UNION ALL SELECT 0, VAR_ID, 1, DERIVED_EXPRESSION, 0 FROM VARIABLE WHERE OWNER_ID =@ProcessId AND VERSION =@Version AND DERIVED_EXPRESSION IS NOT NULL";
                        break;
                    case RuleEditorType.ScoreRuleEditor:
                        // A score rule belongs to the process version itself, so the node id is
                        // the constant 0.
                        sqlStr = "SELECT  0, ' ' , 1,  SCORE_RULE,0 FROM BUSINESS_PROCESS WHERE PROCESS_ID =@ProcessId AND VERSION =@Version AND SCORE_RULE IS NOT NULL ";
                        break;
                    case RuleEditorType.SkinRule:
                        // Skin rules are found by TEMPLATE_PROCESS_ID with no version filter. Four
                        // extra columns follow the usual five: skin id, validity range and skin
                        // version. The query sorts by skin name and then newest version first,
                        // which is why it is excluded from the NODE_ID ordering below.
                        sqlStr = @"SELECT  0, ' ' , 1,  PS1.RULE_DATA,0, PS1.SKIN_ID, PS1.VALID_FROM, PS1.VALID_TO, PS1.VERSION FROM PROCESS_SKIN PS1
                                WHERE PS1.TEMPLATE_PROCESS_ID =@ProcessId AND PS1.RULE_DATA IS NOT NULL ORDER BY  PS1.NAME , PS1.VERSION DESC ";
                        break;
                }
                
                // not applicable for RuleEditorType.ScoreRuleEditor & RuleEditorType.SkinRule
                if (ruleType != RuleEditorType.ScoreRuleEditor && ruleType != RuleEditorType.SkinRule)
                {
                    // The leading space matters because the CustomActivity query ends in "NOT
                    // NULL" with no trailing space. After UNION ALL this ORDER BY sorts the
                    // combined rows. Derived-variable rows (node 0) therefore come before activity
                    // rows, for example 0, 0, 3, 7.
                    sqlStr += " ORDER BY NODE_ID";
                }

                // ReadRules runs the SQL, binds the parameters and turns the rows into
                // RuleMetaData using allVariables. Its result is what this method returns.
                rules = ReadRules(processIdentity, ruleType, allVariables, sqlStr);

                // append Document set rules in case of Custom activity rule for variable derivation.
                if (ruleType == RuleEditorType.CustomActivity)
                {
                    // Document-set rules are added after the database rows, so they sit outside
                    // the NODE_ID ordering. AddRange below relies on ReadRules having returned a
                    // non-null collection.
                    var documentSetRuleCol = new DocumentSetProcessor().GetDocumentSetRuleMetadataCollection(processIdentity);
                    if (documentSetRuleCol != null && documentSetRuleCol.Count > 0)
                    {
                        rules.AddRange(documentSetRuleCol);
                    }
                }

            }
            catch (DbException exception)
            {
                // Only DbException is wrapped; any other exception from ReadRules or
                // DocumentSetProcessor propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return rules;
        }

        /// <summary>
        /// Gets the process Name Unique By Appending Number.
        /// </summary>
        /// <param name="processIdentity">The processIdentity.</param>
        /// <returns>String</returns>
        public string GetUniqueProcessName(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The original name is tried first and is returned unchanged when it is already
            // unique.
            string newProcessName = processIdentity.Name;
            // The counter starts at 1 and grows by one on each clash, so the candidates use 1, 2,
            // 3 and so on in turn.
            short copyOfText = 1;
            while (IsProcessNameUnique(newProcessName) == false)
            {
                // Each candidate is built from the original name rather than the previous
                // candidate, so suffixes never pile up. The value 40 is passed to GetDuplicateName
                // as its limit on the generated name. The loop stops only when IsProcessNameUnique
                // returns true.
                newProcessName = StringHelper.GetDuplicateName((string)processIdentity.Name, copyOfText++, 40);
            }

            return newProcessName;
        }

        /// <summary>
        /// Gets the process And Activity Name.
        /// </summary>
        /// <param name="processIdentity">The processIdentity.</param>
        /// <param name="nodeId">The nodeId.</param>
        /// <param name="isDecisionNode">is decision node.</param>
        /// <returns>ProcessActivityIdentity</returns>
        public ProcessActivityIdentity GetProcessAndNodeName(ProcessIdentity processIdentity, Int16 nodeId, Boolean isDecisionNode)
        {
            // The result is created before validation and is returned with only default values
            // when no row matches.
            ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity();
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                string strQuery = string.Empty;

                // isDecisionNode takes precedence over nodeId. A decision node reads DECISION_NAME
                // from DECISION instead of an activity name.
                if (isDecisionNode)
                {
                    // The LEFT JOIN keeps the decision row even when no BUSINESS_PROCESS row
                    // matches, so the process name may come back empty.
                    strQuery = @"SELECT BP.PROCESS_NAME, D.DECISION_NAME
                               FROM DECISION D
                               LEFT JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = D.PROCESS_ID 
                               WHERE D.PROCESS_ID = @ProcessId AND D.VERSION = @Version AND 
                                     D.NODE_ID = @NodeId";
                }
                else if (nodeId > 0)
                {
                    strQuery = @"SELECT BP.PROCESS_NAME, AC.ACTIVITY_NAME
                               FROM ACTIVITY AC
                               LEFT JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = AC.PROCESS_ID 
                               WHERE AC.PROCESS_ID = @ProcessId AND AC.VERSION = @Version AND 
                                     AC.NODE_ID = @NodeId";
                }
                else
                {
                    // With no positive nodeId, any activity row of the process version supplies
                    // the process name. A version with no ACTIVITY rows therefore returns nothing.
                    strQuery = @"SELECT BP.PROCESS_NAME
                               FROM ACTIVITY AC
                               LEFT JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = AC.PROCESS_ID 
                               WHERE AC.PROCESS_ID = @ProcessId AND AC.VERSION = @Version";
                }

                DatabaseCommand processCommand = database.GetSqlStringCommand(strQuery);
                database.AddInParameter(processCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(processCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // @NodeId is bound only for a positive nodeId, the same condition under which the
                // activity query refers to it.
                if (nodeId > 0)
                {
                    database.AddInParameter(processCommand, "@NodeId", DbType.Int16, nodeId);
                }

                using (DatabaseReader dataReader = database.ExecuteReader(processCommand))
                {
                    // Only the first row is used. The third query can return one row per activity,
                    // but every row carries the same process name.
                    if (dataReader.Read())
                    {
                        processActivityIdentity.ProcessName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // The second column is read only for a positive nodeId, because the
                        // process-only query returns a single column.
                        if (nodeId > 0)
                        {
                            processActivityIdentity.ActivityName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            processActivityIdentity.NodeId = nodeId;
                        }

                        // Id and Version are copied only when a row was found, so an empty result
                        // leaves them at their defaults.
                        processActivityIdentity.ProcessId = processIdentity.Id;
                        processActivityIdentity.Version = processIdentity.Version;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return processActivityIdentity;
        }

        /// <summary>
        /// Gets the Exception Map Id.
        /// </summary>
        /// <param name="processIdentity">The Process Identity.</param>
        /// <param name="exceptionCode">The Exception Code.</param>
        /// <returns>CustomExceptionSummary</returns>
        public CustomExceptionSummary GetExceptionMapInfo(ProcessIdentity processIdentity, string exceptionCode)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The Id check reuses the "processIdentity" name, so an error about it is reported
            // under that parameter name.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("exceptionCode", exceptionCode);

            CustomExceptionSummary exceptionMapInfo = null;
            string strQuery = string.Empty;

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                // The first branch gives a process-level map for this process version in column 0.
                // The second gives the server-level map for the code in column 1. Each row
                // therefore has one value in one column and NULL in the other, and UNION drops
                // duplicate rows.
                strQuery = " SELECT  EXCEPTION_PROCESS_ID, Null AS PROCESS_ID FROM BUSINESS_PROCESS_EXCEPTION " +
                         @" WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND EXCEPTION_CODE= @ExceptionCode 
                         UNION SELECT Null As EXCEPTION_PROCESS_ID, PROCESS_ID FROM EXCEPTION WHERE CODE = @ExceptionCode";

                DatabaseCommand mapIdCommand = database.GetSqlStringCommand(strQuery);
                database.AddInParameter(mapIdCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(mapIdCommand, "@Version", DbType.Decimal, processIdentity.Version);
                database.AddInParameter(mapIdCommand, "@ExceptionCode", DbType.String, exceptionCode);

                using (DatabaseReader dataReader = database.ExecuteReader(mapIdCommand))
                {
                    // Stops at the first row that yields a process-level map; UNION gives no
                    // guaranteed row order, so a server-level map is kept only until one is found.
                    while (dataReader.Read() && (exceptionMapInfo == null || exceptionMapInfo.ServerLevel))
                    {
                        // Column 0 is the process-level map id and column 1 the server-level one.
                        // For example, rows (NULL, S) then (P, NULL) first give MapId S with
                        // ServerLevel true. The loop goes on because ServerLevel is set, then
                        // replaces the result with MapId P, and stops.
                        for (int index = 0; index < 2; index++)
                        {
                            if (!dataReader.IsDBNull(index) && !string.IsNullOrWhiteSpace(dataReader.GetColumnValue(index).ToString()))
                            {
                                // A new object is created on each hit, so a process-level map
                                // found after a server-level one does not keep ServerLevel set to
                                // true.
                                exceptionMapInfo = new CustomExceptionSummary();
                                exceptionMapInfo.MapId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(index));
                                exceptionMapInfo.ExceptionCode = exceptionCode;
                                if (index > 0)
                                {
                                    exceptionMapInfo.ServerLevel = true;
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            // The result is null when neither table has a row for the code.
            return exceptionMapInfo;
        }

        /// <summary>
        /// Gets server variables associated with the maps associated with the process.
        /// </summary>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="serverVariableAssociations">Variable association collection for server-levels.</param>
        public void GetProcessAssociationsWithServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection serverVariableAssociations)
        {
            // serverVariableAssociations is not validated. Every collector below appends to this
            // same collection, which the caller reads afterwards.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                // The collectors run in this fixed order. A DbException in any of them skips the
                // remaining ones, while entries already added stay in the caller's collection.
                GetMapDynamicFinishTimeAndActivityNotificationAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetProcessStatesAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetProcessStatesCreateNewJobAssociatedServerVariables(processIdentity, serverVariableAssociations);
                // This collector gets a new empty VariableCollection and both flags set to false.
                GetDurationsBudgetTriggersAssociatedServerVariables(processIdentity, serverVariableAssociations, new VariableCollection(), false, false);
                GeScoreRuleAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetComplexVarAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetXMLExpressionVarAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeDynamicDueDateAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeDynamicResourceAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeInputOutputAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeAdvancedWorkflowRuleAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeAdvancedWorkflowRuleExcludedResAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeActivityNotificationAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeMappedInputAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeMappedOutputAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetCSJNodeDynamicProcessAndCNJCaseIdentifierAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeCompositActivityAssociatedServerVariables(processIdentity, serverVariableAssociations);
                GetNodeXMLActivityAssociatedServerVariables(processIdentity, serverVariableAssociations);
                VariableCommonRepository variableCommonRepository = new VariableCommonRepository();
                // Activity rule input associations come from VariableCommonRepository. The process
                // id, version and name are passed as separate values, with string.Empty as the
                // first argument.
                variableCommonRepository.GetActivityRuleInputAssociations(string.Empty, processIdentity.Id, processIdentity.Version, processIdentity.Name, serverVariableAssociations);
                GetNodeScriptSuspendReasonAssociatedServerVariables(processIdentity, serverVariableAssociations);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }
        }

        /// <summary>
        /// Gets the custom process or .net assembly or process reference(workitem object) or integration site.
        /// </summary>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The integration site identity collection with integration type and name</returns>
        public IntegrationSiteIdentityCollection GetAssociatedIntegrations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            IntegrationSiteIdentityCollection integrationSites = new IntegrationSiteIdentityCollection();

            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                // Only rows whose type is in the IN list and that have a name are returned. Types
                // left out of the list, such as SkinProcessReference, never appear here.
                string strQuery = @"SELECT REFERENCE_TYPE, REFERENCE_NAME
                               FROM PROCESS_REFERENCE 
                               WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND REFERENCE_NAME IS NOT NULL AND
                                     REFERENCE_TYPE IN (@LocalScriptAssembly, @StoreScriptAssembly, @StoreDotNetAssembly, @LocalDotNetAssembly,
                                      @Kapow, @SignDoc, @Cmis, @Sharepoint, @Exchange, @Trim, @CCM, @DynamicsCRM, @AutoStore, @LinkedServer, @WebService, @AIProvider, @AIRag, @AzureStorage)";

                DatabaseCommand processCommand = database.GetSqlStringCommand(strQuery);

                database.AddInParameter(processCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.AddInParameter(processCommand, "@Version", DbType.Double, processIdentity.Version);
                // Each listed ProcessReferenceType value is bound as an Int16 parameter so the IN
                // list compares numbers with REFERENCE_TYPE.
                database.AddInParameter(processCommand, "@LocalScriptAssembly", DbType.Int16, ProcessReferenceType.LocalScriptAssembly);
                database.AddInParameter(processCommand, "@StoreScriptAssembly", DbType.Int16, ProcessReferenceType.DBScriptAssembly);
                database.AddInParameter(processCommand, "@StoreDotNetAssembly", DbType.Int16, ProcessReferenceType.DBDotNetAssembly);
                database.AddInParameter(processCommand, "@LocalDotNetAssembly", DbType.Int16, ProcessReferenceType.LocalDotNetAssembly);
                database.AddInParameter(processCommand, "@Kapow", DbType.Int16, ProcessReferenceType.KapowProcess);
                database.AddInParameter(processCommand, "@SignDoc", DbType.Int16, ProcessReferenceType.SignDocProcess);
                database.AddInParameter(processCommand, "@Cmis", DbType.Int16, ProcessReferenceType.CmisProcess);
                database.AddInParameter(processCommand, "@Sharepoint", DbType.Int16, ProcessReferenceType.SharepointProcess);
                database.AddInParameter(processCommand, "@Exchange", DbType.Int16, ProcessReferenceType.ExchangeProcess);
                database.AddInParameter(processCommand, "@Trim", DbType.Int16, ProcessReferenceType.TrimProcess);
                database.AddInParameter(processCommand, "@CCM", DbType.Int16, ProcessReferenceType.CcmProcess);
                database.AddInParameter(processCommand, "@DynamicsCRM", DbType.Int16, ProcessReferenceType.DynamicsCRMProcess);
                database.AddInParameter(processCommand, "@AutoStore", DbType.Int16, ProcessReferenceType.AutoStoreProcess);
                database.AddInParameter(processCommand, "@LinkedServer", DbType.Int16, ProcessReferenceType.LinkedServer);
                database.AddInParameter(processCommand, "@WebService", DbType.Int16, ProcessReferenceType.WebServiceReference);
                database.AddInParameter(processCommand, "@AIProvider", DbType.Int16, ProcessReferenceType.AIProvider);
                database.AddInParameter(processCommand, "@AIRag", DbType.Int16, ProcessReferenceType.AIRag);
                database.AddInParameter(processCommand, "@AzureStorage", DbType.Int16, ProcessReferenceType.AzureStorage);


                using (DatabaseReader dataReader = database.ExecuteReader(processCommand))
                {
                    while (dataReader.Read())
                    {
                        IntegrationSiteIdentity integrationSite = new IntegrationSiteIdentity();
                        // The stored type is read as Int16 and cast back to ProcessReferenceType,
                        // so a value outside the enum is kept as a bare number.
                        integrationSite.IntegrationType = (ProcessReferenceType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        integrationSite.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        //UI Group identifer string will be contatinated to the integration name, need to remove it
                        integrationSite.Name = integrationSite.Name.Replace(Convert.ToString(BuiltInGroupId.Administrators, CultureInfo.InvariantCulture), string.Empty)
                            .Replace(Convert.ToString(BuiltInGroupId.Integration, CultureInfo.InvariantCulture), string.Empty);

                        // No duplicate check is made, so two rows with the same type and name give
                        // two entries.
                        integrationSites.Add(integrationSite);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            // Add a custom group type integration sites
            integrationSites.AddRange(GetAssociatedCustomServiceGroupsAsIntegrations(processIdentity));

            return integrationSites;
        }

        /// <summary>
        /// Gets the custom process or .net assembly or process reference(workitem object) or integration site.
        /// </summary>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The integration site identity collection with custom service type and custom service group name</returns>
        public IntegrationSiteIdentityCollection GetAssociatedCustomServiceGroupsAsIntegrations(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            IntegrationSiteIdentityCollection integrationSites = new IntegrationSiteIdentityCollection();

            try
            {
                // Each custom service used in the process yields one entry named after its group.
                // Two services in the same group give two entries with the same name.
                foreach (CustomService customServiceType in customActivityTypeRepository.GetCustomServicesUsedInProcess(processIdentity))
                {
                    IntegrationSiteIdentity integrationSite = new IntegrationSiteIdentity();
                    integrationSite.IntegrationType = ProcessReferenceType.CustomActivityGroup;
                    // Entries are typed CustomActivityGroup, which is not one of the types queried
                    // in GetAssociatedIntegrations, so the two sources do not overlap by type.
                    integrationSite.Name = customServiceType.Identity.Group.Name;
                    integrationSites.Add(integrationSite);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return integrationSites;
        }

        /// <summary>
        /// Gets whether a reference is used in a process.
        /// </summary>
        /// <param name="referenceId">The reference to Id retrieve for.</param>
        /// <param name="referenceType">The reference type.</param>
        /// <returns>Boolean value</returns>
        public bool IsReferenceUsedInProcess(string referenceId, short referenceType)
        {
            // Only referenceId is checked; referenceType is used as given.
            ArgumentValidator.ValidateForNotNull("referenceId", referenceId);

            bool isRefPresent = false;
            string processId = null;
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                // No process or version filter is applied, so a match in any version of any
                // process counts.
                string strQuery = @"SELECT PROCESS_ID FROM PROCESS_REFERENCE 
                             WHERE REFERENCE_TYPE = @RefType
                            AND REFERENCE_ID = @RefId";

                DatabaseCommand processCommand = database.GetSqlStringCommand(strQuery);
                database.AddInParameter(processCommand, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                database.AddInParameter(processCommand, "@RefType", DbType.Int16, referenceType);

                using (DatabaseReader dataReader = database.ExecuteReader(processCommand))
                {
                    // One row is enough to prove use, so later rows are never read.
                    if (dataReader.Read())
                    {
                        processId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }

                // A reference counts as used only if the first row's id converts to a non-empty
                // string.
                if (!string.IsNullOrEmpty(processId))
                {
                    isRefPresent = true;
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return isRefPresent;
        }

        /// <summary>
        /// Gets the process identity and name of all the processes which are referencing this reference
        /// </summary>
        /// <param name="referenceId">The reference id</param>
        /// <param name="processReferenceType">Type of the process reference.</param>
        /// <returns>Collection that refers to the reference.</returns>
        public ProcessIdentityCollection GetProcessReferenceAssociations(string referenceId, ProcessReferenceType processReferenceType)
        {
            // referenceId is not validated before ConvertStringToByte runs on it.
            ProcessIdentityCollection processIdParentColn = new ProcessIdentityCollection();

            try
            {
                DatabaseParameterCollection dbParamCollection = new DatabaseParameterCollection();
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                string strQuery = string.Empty;
                DatabaseCommand processCommand = null;

                // The PR part picks, for each process, the highest version that holds this
                // reference. The join then takes the name from that same version. For example, a
                // process that references it in versions 1 and 3 but not in 4 is returned as
                // version 3.
                strQuery = @"WITH PR as ( SELECT PROCESS_ID, Max(VERSION) VERSION FROM PROCESS_REFERENCE
                        WHERE REFERENCE_ID = @ReferenceId AND REFERENCE_TYPE = @ReferenceType
                        GROUP BY PROCESS_ID), BP as (SELECT BP.PROCESS_ID, BP.VERSION, BP.PROCESS_NAME FROM BUSINESS_PROCESS BP)
                        SELECT PR.PROCESS_ID, PR.VERSION,BP.PROCESS_NAME FROM PR JOIN BP ON 
                        PR.PROCESS_ID = BP.PROCESS_ID AND PR.VERSION = BP.VERSION";

                processCommand = database.GetSqlStringCommand(strQuery);
                dbParamCollection.Add(new DatabaseParameter("@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId)));
                dbParamCollection.Add(new DatabaseParameter("@ReferenceType", DbType.Int16, (short)processReferenceType));

                database.AddInParameters(processCommand, dbParamCollection);

                using (DatabaseReader dataReader = database.ExecuteReader(processCommand))
                {
                    while (dataReader.Read())
                    {
                        ProcessIdentity ProcessIdentityObj = new ProcessIdentity();
                        ProcessIdentityObj.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // The version is read back as a double to match ProcessIdentity.Version.
                        ProcessIdentityObj.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        ProcessIdentityObj.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // AddUnique keeps the collection free of repeated identities, even though
                        // the grouped query already yields one row per process.
                        processIdParentColn.AddUnique(ProcessIdentityObj);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return processIdParentColn;
        }

        /// <summary>
        /// Gets the process identity and name of all the Templates which are referencing this skin.
        /// </summary>
        /// <param name="referenceId">The reference id</param>        
        /// <returns>Collection that refers to the reference.</returns>
        public ProcessIdentityCollection GetSkinReferenceAssociations(string referenceId)
        {
            ProcessIdentityCollection processIdParentColn = new ProcessIdentityCollection();

            try
            {
                DatabaseParameterCollection dbParamCollection = new DatabaseParameterCollection();
                DatabaseAccessor database = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.MainDatabase);

                string strQuery = string.Empty;
                DatabaseCommand processCommand = null;
                // Skins are matched through PROCESS_REFERENCE, where the skin id sits in
                // PROCESS_ID. Each matching template is returned only at its highest
                // BUSINESS_PROCESS version. For example, a template with versions 1 and 2 gives a
                // single row for version 2.
                strQuery = @"SELECT PROCESS_ID, VERSION, PROCESS_NAME FROM BUSINESS_PROCESS BP WHERE PROCESS_ID IN (
                        SELECT TEMPLATE_PROCESS_ID FROM PROCESS_SKIN PS INNER JOIN PROCESS_REFERENCE PR ON PS.SKIN_ID = PR.PROCESS_ID  
                        WHERE REFERENCE_ID = @ReferenceId  AND REFERENCE_TYPE = @ReferenceType)
                        AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)";

                processCommand = database.GetSqlStringCommand(strQuery);
                dbParamCollection.Add(new DatabaseParameter("@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId)));
                // The reference type is always SkinProcessReference, so callers pass only the
                // referenced id.
                dbParamCollection.Add(new DatabaseParameter("@ReferenceType", DbType.Int16, (short)ProcessReferenceType.SkinProcessReference));

                database.AddInParameters(processCommand, dbParamCollection);

                using (DatabaseReader dataReader = database.ExecuteReader(processCommand))
                {
                    while (dataReader.Read())
                    {
                        ProcessIdentity ProcessIdentityObj = new ProcessIdentity();
                        ProcessIdentityObj.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        ProcessIdentityObj.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        ProcessIdentityObj.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        processIdParentColn.AddUnique(ProcessIdentityObj);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseCommandError, exception);
            }

            return processIdParentColn;
        }

        ///<summary>
        ///Gets Node Name Using OwnerId and NodeId 
        ///</summary>
        ///<param name="ownerId">Process or Skin Id</param>
        ///<param name="nodeId">NodeId</param>
        /// <param name="childProcesses">The process identity list containing current process and childProcesses</param>
        /// <param name="searchInSkinProcess">Search in Skin Process</param>
        /// <returns>Node Name</returns>
        public string GetNodeNameUsingOwnerId(string ownerId, short nodeId, ProcessIdentityCollection childProcesses, bool searchInSkinProcess)
        {
            string nodeName = string.Empty;

            try
            {
                // A UserException from InternalGetNodeName means the owner id did not resolve as a
                // process node and starts the fallback below. Any other exception propagates to
                // the caller.
                nodeName = InternalGetNodeName(new ProcessIdentity() { Id = ownerId, Version = 0 /*since process definition information for current version is retrieved*/ }, nodeId, true, childProcesses);

            }
            catch (UserException)
            {
                //  search in skin only if input owner id is a process
                if (searchInSkinProcess)
                {
                    // Here ownerId is treated as a skin id, and the name is taken from the skin's
                    // own properties when it is defined there.
                    GetNodeNameFromSkin(ownerId, nodeId, out nodeName);

                    // search is then made in template only is skin is defined in skin properties section
                    if (string.IsNullOrEmpty(nodeName))
                    {
                        // find skin template id
                        string templateId = GetSkinTemplateId(new SkinIdentity() { Id = ownerId });

                        if (!string.IsNullOrEmpty(templateId))
                        {
                            // The recursive call passes false, so the template is searched only as
                            // a process and the recursion is at most one level deep. If the
                            // template also fails, the inner call returns the unknown text, which
                            // is then returned unchanged.
                            nodeName = GetNodeNameUsingOwnerId(templateId, nodeId, childProcesses, false);
                        }
                    }
                }
            }

            //Name not found return Unkown 
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                // The method never returns an empty string. Every miss, including a swallowed
                // UserException with searchInSkinProcess false, ends in the localized
                // ActivityUnknown text.
                nodeName = Strings.GetString(StringName.ActivityUnknown);
            }

            return nodeName;
        }
        #endregion

    }
}
