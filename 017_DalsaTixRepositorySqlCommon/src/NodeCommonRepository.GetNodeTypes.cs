/*
 * Reads node-level process definition data from the main SQL Server database and turns the rows
 * into model objects. It produces calculation nodes parsed from stored XML parameter mappings,
 * condition nodes of a chosen kind, embedded-process details, e-mail notification settings, skin
 * node entities, and nodes that use dynamic resource allocation. Each method validates its
 * arguments, opens its own DatabaseAccessor on MainDBConnectionString, binds the process id as
 * binary along with the version, and reads rows inside a using block so the reader is disposed. A
 * DbException is rethrown as a system exception with ErrorCode.DataBaseFailure, while any other
 * exception passes through unwrapped. GetSkinNodes builds on GetNodes and GetEmbeddedProcessNode,
 * and GetEmbeddedProcessNode may ask a variable repository for missing display names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class NodeCommonRepository : BaseRepository, INodeRepository
    {
        /// <summary>
        /// Returns the calculation nodes of one process version, one per .NET activity row that
        /// calls a fixed method on a fixed assembly and class. The query orders rows by NODE_ID, so
        /// the collection keeps that order. Each row's PARAMS_MAPPING_XML is deserialized into
        /// `parameters`, and positions in the nested Member lists carry the meaning rather than
        /// names. When no rows match, an empty collection is returned, not null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToBoolean(System.String)", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "parameterEntity", Justification = "Needed")]
        public CalculationNodeCollection GetExpressionNodesForProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            CalculationNodeCollection calculationNodes = new CalculationNodeCollection();

            try
            {
                // A new accessor is created per call, so no connection state is shared between the
                // methods of this class.
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string selectStatement = @"SELECT DOTNET_ACTIVITY_DETAIL.NODE_ID, ACTIVITY_NAME, PARAMS_MAPPING_XML FROM DOTNET_ACTIVITY_DETAIL
                               WHERE DOTNET_ACTIVITY_DETAIL.PROCESS_ID = @PROCESS_ID AND DOTNET_ACTIVITY_DETAIL.VERSION = @VERSION AND DOTNET_ACTIVITY_DETAIL.METHOD_NAME = @METHOD_NAME
                               AND DOTNET_ACTIVITY_DETAIL.ASSEMBLY_NAME = @ASSEMBLY_NAME AND DOTNET_ACTIVITY_DETAIL.CLASS_NAME = @CLASS_NAME
                               ORDER BY DOTNET_ACTIVITY_DETAIL.NODE_ID";

                DatabaseCommand calculationNodesCommand = mainDBAccessor.GetSqlStringCommand(selectStatement);

                // The string id is turned into bytes to match the binary PROCESS_ID column; the
                // version here is bound as DbType.Double, whereas the other methods in this file
                // bind it as Decimal.
                mainDBAccessor.AddInParameter(calculationNodesCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                mainDBAccessor.AddInParameter(calculationNodesCommand, "@VERSION", DbType.Double, processIdentity.Version);
                // These three fixed strings restrict the result to activities that invoke one
                // specific method of one class and assembly, so other .NET activities of the same
                // process are not returned.
                mainDBAccessor.AddInParameter(calculationNodesCommand, "@METHOD_NAME", DbType.String, "ExecuteCalculationNode");
                mainDBAccessor.AddInParameter(calculationNodesCommand, "@ASSEMBLY_NAME", DbType.String, "TaldeRo.Sdk.dll");
                mainDBAccessor.AddInParameter(calculationNodesCommand, "@CLASS_NAME", DbType.String, "TaldeRo.Sdk.ServerService");
                using (DatabaseReader resultantReader = mainDBAccessor.ExecuteReader(calculationNodesCommand))
                {
                    while (resultantReader.Read())
                    {
                        CalculationNode calculationNode = new CalculationNode();

                        // The process part of the identity comes from the requested
                        // processIdentity, not from the row; only NodeId and ActivityName are read
                        // from columns.
                        calculationNode.ProcessActivityIdentity = new ProcessActivityIdentity();
                        calculationNode.ProcessActivityIdentity.ProcessId = processIdentity.Id;
                        calculationNode.ProcessActivityIdentity.Version = processIdentity.Version;

                        // Convert.ToInt16 throws on a value outside -32768..32767 or on DBNull;
                        // these exceptions are not DbException, so they leave the method
                        // unwrapped.
                        calculationNode.ProcessActivityIdentity.NodeId = Convert.ToInt16(resultantReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        calculationNode.ProcessActivityIdentity.ActivityName = Convert.ToString(resultantReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string paramsMappingXml = Convert.ToString(resultantReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        parameters assemblyParameters = null;
                        // A serializer is constructed for each row. A mapping that is not valid
                        // XML for `parameters` makes Deserialize throw InvalidOperationException,
                        // which the DbException handler does not catch.
                        XmlSerializer Declaration = new XmlSerializer(typeof(parameters));
                        using (StringReader stringReader = new StringReader(paramsMappingXml))
                        {
                            XmlTextReader reader = new XmlTextReader(stringReader);
                            // With no resolver, the reader does not fetch external entities or
                            // DTDs that the stored XML may reference.
                            reader.XmlResolver = null;
                            assemblyParameters = (parameters)Declaration.Deserialize(reader);
                        }

                        // Rows whose mapping has no owner parameter (element 1) are skipped, so they
                        // never appear in the returned collection.
                        if (assemblyParameters != null && assemblyParameters.param != null
                            && assemblyParameters.param.Count > 1 && assemblyParameters.param[1] != null)
                        {
                            // Meaning is positional: param[0] is never read, and inside the owner
                            // parameter Member[1] holds the input variables and Member[2] the
                            // scripts, while Member[0] is ignored. A list shorter than three
                            // members throws ArgumentOutOfRangeException.
                            List<Member> ownerParameterMembers = assemblyParameters.param[1].Member;

                            Member inputVariablesDNTName = ownerParameterMembers[1];
                            Member scriptsDNTName = ownerParameterMembers[2];

                            calculationNode.InputVariables = new VariableCollection();
                            // Each input-variable entry is a pair whose SubMember[0] is the
                            // variable id and SubMember[1] its value; for example, sub members
                            // "Amount" and "10" yield a Variable with Id "Amount" and Value "10".
                            foreach (Member inputVariableDNT in inputVariablesDNTName.SubMember)
                            {
                                Variable variable = new Variable();
                                variable.Identity = new VariableIdentity();
                                variable.Identity.Id = inputVariableDNT.SubMember[0].Value;
                                variable.Value = inputVariableDNT.SubMember[1].Value;

                                calculationNode.InputVariables.Add(variable);
                            }

                            // Each script entry must have at least four sub members, read by
                            // position: script text, then the two members used for Description and
                            // TargetVariable, then the business-calendar flag.
                            foreach (Member scriptDNT in scriptsDNTName.SubMember)
                            {
                                Member scriptValueAsDNT = scriptDNT.SubMember[0];
                                Member targetVariableDNT = scriptDNT.SubMember[1];
                                Member descriptionDNT = scriptDNT.SubMember[2];
                                Member useBusinessCalendarDNT = scriptDNT.SubMember[3];


                                // TargetVariable takes its id and value from the two sub members
                                // of the third entry, while Description takes the Value of the
                                // second entry itself. Convert.ToBoolean(string) accepts only
                                // "True" or "False" in any case and returns false for null; any
                                // other text throws FormatException.
                                DalsaTix.Core.Model.Calculations.CalculationScript calculationScript = new DalsaTix.Core.Model.Calculations.CalculationScript
                                {
                                    TargetVariable = new Variable()
                                    {
                                        Identity = new VariableIdentity()
                                        {
                                            Id = descriptionDNT.SubMember[0].Value
                                        },
                                        Value = descriptionDNT.SubMember[1].Value
                                    },
                                    Description = targetVariableDNT.Value,
                                    UseBusinessCalendar = Convert.ToBoolean(useBusinessCalendarDNT.Value),
                                    Script = scriptValueAsDNT.Value
                                };

                                // Scripts are added to a collection that this method never
                                // creates, so a new CalculationNode must already provide
                                // CalculationScriptCollection.
                                calculationNode.CalculationScriptCollection.Add(calculationScript);
                            }
                            // The node is added only after all its input variables and scripts
                            // have been read without error; one malformed row aborts the whole
                            // call.
                            calculationNodes.Add(calculationNode);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }

            return calculationNodes;
        }

        /// <summary>
        /// Returns the condition nodes of one process version, choosing the table and columns by
        /// conditionType. Branch exit conditions come from ACTIVITY_INFO, branching rules come from
        /// NODE_BRANCHING_RULES, and non-null preconditions come from ACTIVITY. Row reading is left
        /// to GetConditionNodesForProcessExecutor, which receives the same conditionType so it can
        /// interpret the differing column sets.
        /// </summary>
        public ConditionNodeCollection GetConditionNodesForProcess(ProcessIdentity processIdentity, ConditionType conditionType)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Stays null for a conditionType that no case handles, so callers get null rather than
            // an empty collection in that case.
            ConditionNodeCollection conditionNodes = null;

            try
            {
                string selectStatement = string.Empty;

                switch (conditionType)
                {
                    case ConditionType.BranchCondition:
                        selectStatement = @"SELECT ACTIVITY_INFO.NODE_ID, ACTIVITY_INFO.EXIT_CONDITION FROM ACTIVITY_INFO  
                               WHERE ACTIVITY_INFO.PROCESS_ID = @PROCESS_ID AND ACTIVITY_INFO.VERSION = @VERSION 
                               ORDER BY ACTIVITY_INFO.NODE_ID";
                        break;

                    case ConditionType.NodeInfoCondition:
                        // Only this query returns a third column, DEST_NODE_ID, naming the node
                        // the rule branches to.
                        selectStatement = @"SELECT NODE_ID, CONDITION_TEXT, DEST_NODE_ID FROM NODE_BRANCHING_RULES WHERE 
                                PROCESS_ID = @PROCESS_ID AND VERSION = @VERSION ORDER BY NODE_ID";
                        break;

                    case ConditionType.Precondition:
                        // Rows with a NULL PRECONDITION_TEXT are filtered out in SQL, so every
                        // returned precondition has text.
                        selectStatement = @"SELECT NODE_ID, PRECONDITION_TEXT FROM ACTIVITY WHERE 
                                 PROCESS_ID =  @PROCESS_ID AND VERSION = @VERSION 
                                 AND PRECONDITION_TEXT IS NOT NULL ORDER BY NODE_ID";
                        break;
                }

                if (!string.IsNullOrEmpty(selectStatement))
                {
                    // All three queries use the same @PROCESS_ID and @VERSION parameter names, so
                    // the executor can bind them without knowing which query it runs.
                    conditionNodes = GetConditionNodesForProcessExecutor(selectStatement, processIdentity, conditionType);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }

            return conditionNodes;
        }

        /// <summary>
        /// Fills the passed node in place instead of returning a value. It sets the embedded
        /// process identity, the optional id and name variables with their display names, and
        /// IsDynamicProcess, then calls GetEmbeddedProcessName. When a skin id is present and
        /// SetEmbeddedInfoFromSkin returns true, the database is not queried and
        /// GetEmbeddedProcessName is not called.
        /// </summary>
        public void GetEmbeddedProcessNode(EmbeddedProcessNode embeddedProcessNode)
        {
            ArgumentValidator.ValidateForNotNull("EmbeddedProcessNode", embeddedProcessNode);
            // This check dereferences embeddedProcessNode.Process, so Process must already be set;
            // a null Process raises NullReferenceException instead of a validation error.
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", embeddedProcessNode.Process.Identity);
            ArgumentValidator.ValidateForNotNull("decisionNodeIdentity", embeddedProcessNode.Identity);

            // The process type is read once here and later decides whose variable the display-name
            // lookup asks for.
            ProcessType processType = embeddedProcessNode.Process.ProcessType;

            try
            {

                bool isDataRetrievedFromSkin = false;

                // The skin path is tried only for a non-empty skin id; if it reports no data, the
                // code falls through to the database query.
                if (embeddedProcessNode.SkinIdentity != null && !string.IsNullOrEmpty(embeddedProcessNode.SkinIdentity.Id))
                {
                    isDataRetrievedFromSkin = SetEmbeddedInfoFromSkin(embeddedProcessNode.SkinIdentity, embeddedProcessNode);
                }

                if (!isDataRetrievedFromSkin)
                {
                    DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                    // The left joins keep the BP_NODE row when a variable id is NULL or has no
                    // VARIABLE row in the same process and version; the display name then comes
                    // back NULL and is looked up further below.
                    string selectStatement = @"SELECT BP.EMBEDDED_ITEM, BP.EMBEDDED_PROCESS_ID_VAR_ID, V1.DISPLAY_NAME AS PROCESSIDVARNAME, BP.EMBEDDED_PROCESS_NAME_VAR_ID,
                                   V2.DISPLAY_NAME AS PROCESSNAMEVARNAME FROM BP_NODE AS BP LEFT OUTER JOIN VARIABLE V1 ON 
                                   V1.OWNER_ID = BP.PROCESS_ID AND V1.VERSION = BP.VERSION AND V1.VAR_ID = BP.EMBEDDED_PROCESS_ID_VAR_ID   
	                               LEFT OUTER JOIN VARIABLE V2 ON V2.OWNER_ID = BP.PROCESS_ID AND V2.VERSION = BP.VERSION 
                                   AND V2.VAR_ID = BP.EMBEDDED_PROCESS_NAME_VAR_ID  
							       WHERE BP.PROCESS_ID = @ProcessId AND BP.VERSION = @Version AND BP.NODE_ID = @NodeId";

                    DatabaseCommand decisionCommand = mainDBAccessor.GetSqlStringCommand(selectStatement);

                    mainDBAccessor.AddInParameter(decisionCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(embeddedProcessNode.Process.Identity.Id));
                    mainDBAccessor.AddInParameter(decisionCommand, "@Version", DbType.Decimal, embeddedProcessNode.Process.Identity.Version);
                    // Node id is bound as Int16 and version as Decimal, matching the other
                    // single-node queries in this file.
                    mainDBAccessor.AddInParameter(decisionCommand, "@NodeId", DbType.Int16, embeddedProcessNode.Identity.Id);

                    using (DatabaseReader resultantReader = mainDBAccessor.ExecuteReader(decisionCommand))
                    {
                        // The filter names one process, version and node; if several rows still
                        // match, each overwrites the same fields and the last row's values remain.
                        while (resultantReader.Read())
                        {
                            embeddedProcessNode.ProcessIdentity = new ProcessIdentity();
                            // EMBEDDED_ITEM is stored, trimmed, as the id of the embedded process.
                            embeddedProcessNode.ProcessIdentity.Id = Convert.ToString(resultantReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

                            if (!resultantReader.IsDBNull(1))
                            {
                                embeddedProcessNode.EmbeddedProcessIdVariable = new VariableIdentity();
                                embeddedProcessNode.EmbeddedProcessIdVariable.Id = Convert.ToString(resultantReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                                // Either variable column being non-null sets IsDynamicProcess to
                                // true; nothing here sets it back to false.
                                embeddedProcessNode.IsDynamicProcess = true;
                            }

                            if (!resultantReader.IsDBNull(2))
                            {
                                // The join condition V1.VAR_ID = BP.EMBEDDED_PROCESS_ID_VAR_ID
                                // cannot match when the id column is NULL, so a non-null name
                                // implies column 1 was non-null and the variable object from the
                                // previous step exists.
                                embeddedProcessNode.EmbeddedProcessIdVariable.DisplayName = Convert.ToString(resultantReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            }

                            if (!resultantReader.IsDBNull(3))
                            {
                                embeddedProcessNode.EmbeddedProcessNameVariable = new VariableIdentity();
                                embeddedProcessNode.EmbeddedProcessNameVariable.Id = Convert.ToString(resultantReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                                embeddedProcessNode.IsDynamicProcess = true;
                            }

                            if (!resultantReader.IsDBNull(4))
                            {
                                embeddedProcessNode.EmbeddedProcessNameVariable.DisplayName = Convert.ToString(resultantReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            }

                            // Falls back to the variable repository when the id is known but the
                            // join gave no display name. The lookup uses version 0 and an owner id
                            // that is the associated case id for SLA processes and the server id
                            // otherwise, so an SLA process must have AssociatedCase set.
                            if (embeddedProcessNode.EmbeddedProcessIdVariable != null && !string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.Id) && string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.DisplayName))
                            {
                                VariableIdentity variableIdentity = new VariableIdentity();
                                variableIdentity.Id = embeddedProcessNode.EmbeddedProcessIdVariable.Id;
                                variableIdentity.Version = 0;

                                if (processType == ProcessType.SLA)
                                {
                                    variableIdentity.OwnerId = embeddedProcessNode.Process.AssociatedCase.CaseId;
                                }
                                else
                                {
                                    variableIdentity.OwnerId = GlobalSettings.ServerId;
                                }

                                // A separate repository is created through the factory for each
                                // lookup.
                                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                                embeddedProcessNode.EmbeddedProcessIdVariable.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);
                            }

                            // Same fallback as above, applied to the process-name variable.
                            if (embeddedProcessNode.EmbeddedProcessNameVariable != null && !string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessNameVariable.Id) && string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessNameVariable.DisplayName))
                            {
                                VariableIdentity variableIdentity = new VariableIdentity();
                                variableIdentity.Id = embeddedProcessNode.EmbeddedProcessNameVariable.Id;
                                variableIdentity.Version = 0;

                                if (processType == ProcessType.SLA)
                                {
                                    variableIdentity.OwnerId = embeddedProcessNode.Process.AssociatedCase.CaseId;
                                }
                                else
                                {
                                    variableIdentity.OwnerId = GlobalSettings.ServerId;
                                }

                                IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
                                embeddedProcessNode.EmbeddedProcessNameVariable.DisplayName = variableRepository.GetVariableDisplayName(variableIdentity);
                            }
                        }
                    }

                    // Runs after the reader is disposed and only on the database path; a node
                    // filled from the skin skips this call.
                    GetEmbeddedProcessName(embeddedProcessNode);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }
        }

        /// <summary>
        /// Returns the e-mail notification settings of one node, or null when ACTIVITY_EMAIL has no
        /// row for it; if several rows match, only the first one is read.
        /// </summary>
        public ActivityNotification GetActivityNotification(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

            ActivityNotification activityNotification = null;

            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string selectStatement = @" SELECT SEND_EMAIL, EMAIL_TO, EMAIL_SUBJECT_TEXT, EMAIL_SUBJECT_VAR_ID, EMAIL_CONTENTS_TEXT,
							        EMAIL_CONTENTS_VAR_ID, EMAIL_URL_TEXT, EMAIL_URL_VAR_ID, USE_ASSOC_FILE
								FROM ACTIVITY_EMAIL
								WHERE PROCESS_ID = @PROCESSID AND VERSION = @VERSION AND NODE_ID = @NODEID";

                DatabaseCommand getActivityEmail = mainDBAccessor.GetSqlStringCommand(selectStatement);
                mainDBAccessor.AddInParameter(getActivityEmail, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                mainDBAccessor.AddInParameter(getActivityEmail, "@VERSION", DbType.Decimal, processIdentity.Version);
                mainDBAccessor.AddInParameter(getActivityEmail, "@NODEID", DbType.Int16, nodeIdentity.Id);

                using (DatabaseReader resultantReader = mainDBAccessor.ExecuteReader(getActivityEmail))
                {
                    if (resultantReader.Read())
                    {
                        activityNotification = new ActivityNotification();

                        // SEND_EMAIL, EMAIL_TO and USE_ASSOC_FILE are read without a NULL check,
                        // so a NULL in any of them makes Convert.ToInt16 throw; any non-zero value
                        // counts as true.
                        if (Convert.ToInt16(resultantReader.GetColumnValue(0), CultureInfo.InvariantCulture) != 0)
                        {
                            activityNotification.SendEmail = true;
                        }
                        else
                        {
                            activityNotification.SendEmail = false;
                        }

                        // The number is cast straight to EmailToType; a value with no matching
                        // enum member is kept as it is, without error.
                        activityNotification.SendTo = (EmailToType)Convert.ToInt16(resultantReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!resultantReader.IsDBNull(2))
                        {
                            activityNotification.SubjectText = Convert.ToString(resultantReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        // Subject, contents and URL each come as a text column and a variable
                        // column; both may be set, and each NULL leaves its property at its
                        // default.
                        if (!resultantReader.IsDBNull(3))
                        {
                            activityNotification.SubjectVariable = new VariableIdentity();
                            activityNotification.SubjectVariable.Id = Convert.ToString(resultantReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!resultantReader.IsDBNull(4))
                        {
                            activityNotification.ContentText = Convert.ToString(resultantReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!resultantReader.IsDBNull(5))
                        {
                            activityNotification.ContentVariable = new VariableIdentity();
                            activityNotification.ContentVariable.Id = Convert.ToString(resultantReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!resultantReader.IsDBNull(6))
                        {
                            activityNotification.UrlText = Convert.ToString(resultantReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!resultantReader.IsDBNull(7))
                        {
                            activityNotification.UrlVariable = new VariableIdentity();
                            activityNotification.UrlVariable.Id = Convert.ToString(resultantReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        // Same non-zero rule as SEND_EMAIL: for example, a stored 2 sets
                        // AppendAssociatedFile to true.
                        if (Convert.ToInt16(resultantReader.GetColumnValue(8), CultureInfo.InvariantCulture) != 0)
                        {
                            activityNotification.AppendAssociatedFile = true;
                        }
                        else
                        {
                            activityNotification.AppendAssociatedFile = false;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }

            return activityNotification;
        }

        /// <summary>
        /// Builds one SkinNodeEntity for each node that GetNodes lists for the process, skipping
        /// calculation, send-and-receive and stored-procedure nodes. With a null skin id,
        /// embedded-process nodes are loaded through GetEmbeddedProcessNode and their entity is
        /// built here, while other nodes go through GetTemplateActivityNodeData. With a skin id,
        /// every kept node goes through GetSkinActivityNodeData. Null entities are dropped, so the
        /// result may have fewer entries than the process has nodes.
        /// </summary>
        public SkinNodeEntityCollection GetSkinNodes(ProcessIdentity processIdentity, SkinIdentity skin)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("SkinIdentity", skin);

            NodeIdentityCollection processNodes = new NodeIdentityCollection();
            SkinNodeEntityCollection skinNodeEntities = new SkinNodeEntityCollection();
            SkinNodeEntity skinNodeEntity = null;
            ProcessData processData = new ProcessData();

            try
            {
                processData.Identity = processIdentity;

                // Node identities are collected first and then walked in the order that GetNodes
                // returned them.
                foreach (NodeSummary nodeSummary in GetNodes(processData.Identity))
                {
                    processNodes.Add(nodeSummary.Identity);
                }

                if (processNodes.Count > 0)
                {
                    foreach (NodeIdentity processNode in processNodes)
                    {
                        // Embedded-process nodes are handled before the type filter below, and the
                        // continue keeps them off the template path.
                        if (processNode.NodeType == NodeType.EmbeddedProcessNode)
                        {
                            // Only a null skin id selects the template path here; an empty string
                            // is treated as a skin id, unlike GetEmbeddedProcessNode, which tests
                            // with IsNullOrEmpty.
                            if (skin.Id == null)
                            {
                                EmbeddedProcessNode embeddedProcessNode = new EmbeddedProcessNode();
                                embeddedProcessNode.Identity.Id = processNode.Id;
                                embeddedProcessNode.Process = new ProcessSummary(processIdentity);
                                GetEmbeddedProcessNode(embeddedProcessNode);

                                skinNodeEntity = new SkinNodeEntity();
                                // The entity's process is the embedded process found for this
                                // node, not the process being walked.
                                skinNodeEntity.Process = embeddedProcessNode.ProcessIdentity;
                                skinNodeEntity.NodeID = processNode.Id;
                                // The node type is stored as its numeric enum value, written as
                                // invariant-culture text.
                                skinNodeEntity.NodeType = Convert.ToString((int)processNode.NodeType, CultureInfo.InvariantCulture);

                                Node node = new Node();
                                node.Process = new ProcessSummary(processIdentity);
                                node.Identity.Id = processNode.Id;
                                GetNode(node);
                            }
                            else
                            {
                                skinNodeEntity = GetSkinActivityNodeData(skin, processNode);
                            }

                            if (skinNodeEntity != null)
                            {
                                skinNodeEntities.Add(skinNodeEntity);
                            }

                            continue;
                        }

                        // These three node types get no skin entity on either path.
                        if (processNode.NodeType == NodeType.CalculationNode ||
                            processNode.NodeType == NodeType.SendAndReceiveNode ||
                            processNode.NodeType == NodeType.StoredProcedureNode)
                        {
                            continue;
                        }

                        if (skin.Id == null)
                        {
                            skinNodeEntity = GetTemplateActivityNodeData(processData, processNode);
                        }
                        else
                        {
                            skinNodeEntity = GetSkinActivityNodeData(skin, processNode);
                        }

                        if (skinNodeEntity != null)
                        {
                            skinNodeEntities.Add(skinNodeEntity);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }

            return skinNodeEntities;
        }

        /// <summary>
        /// Returns the id and name of each node in a process version that has at least one
        /// DYN_RES_ACTIVITY_VARIABLE row whose EXCLUDED is not 1. A version of zero or less is
        /// first resolved to the latest published version, and the resolved number is written back
        /// into the caller's processIdentity.
        /// </summary>
        public NodeIdentityCollection RetrieveProcessNodesUsingDynResAllocation(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            NodeIdentityCollection processNodes = new NodeIdentityCollection();

            try
            {
                DatabaseAccessor mainDBAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // DISTINCT applies to the whole selected row, node id together with activity name,
                // not only to NODE_ID. Under SQL comparison rules, EXCLUDED <> 1 also drops rows
                // whose EXCLUDED is NULL. The left join keeps nodes with no ACTIVITY row, whose
                // name then comes back NULL.
                string selectStatement = @"SELECT DISTINCT(DYN_RES_ACTIVITY_VARIABLE.NODE_ID), ACTIVITY.ACTIVITY_NAME
						    FROM DYN_RES_ACTIVITY_VARIABLE
                            LEFT OUTER JOIN ACTIVITY 
						    ON DYN_RES_ACTIVITY_VARIABLE.NODE_ID = ACTIVITY.NODE_ID
                            AND DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = ACTIVITY.PROCESS_ID
                            AND DYN_RES_ACTIVITY_VARIABLE.VERSION = ACTIVITY.VERSION
                            WHERE DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = @processID
                            AND DYN_RES_ACTIVITY_VARIABLE.VERSION = @version 
						    AND DYN_RES_ACTIVITY_VARIABLE.EXCLUDED <> 1";
                DatabaseCommand expressionNodeCommand = mainDBAccessor.GetSqlStringCommand(selectStatement);

                mainDBAccessor.AddInParameter(expressionNodeCommand, "@processID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                // Must run before @version is bound, because it may replace the version on the
                // caller's object; for example, passing version 0 binds the latest published
                // version instead.
                if (processIdentity.Version <= 0)
                {
                    ProcessIdentity procIdentity = new ProcessIdentity();
                    procIdentity.Id = processIdentity.Id;
                    // A new ProcessCommonRepository is created directly here instead of through
                    // RepositoryFactory.
                    ProcessCommonRepository processDao = new ProcessCommonRepository();
                    ProcessVersion processVersion = processDao.GetLatestMapVersion(procIdentity, ProcessStatusType.Published, false);
                    processIdentity.Version = processVersion.LatestVersion;
                }

                mainDBAccessor.AddInParameter(expressionNodeCommand, "@version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader resultantReader = mainDBAccessor.ExecuteReader(expressionNodeCommand))
                {
                    while (resultantReader.Read())
                    {
                        NodeIdentity node = new NodeIdentity();
                        // A NULL column leaves the property at its default, and the node is still
                        // added to the result.
                        if (!resultantReader.IsDBNull(0))
                        {
                            node.Id = Convert.ToInt16(resultantReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }

                        if (!resultantReader.IsDBNull(1))
                        {
                            node.Name = Convert.ToString(resultantReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        }

                        processNodes.Add(node);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataBaseFailure, ex);
            }

            return processNodes;
        }
    }
}
