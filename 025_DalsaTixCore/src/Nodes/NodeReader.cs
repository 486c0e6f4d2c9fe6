namespace DalsaTix.Core.Nodes
{
    #region using Directives

    using System;
    using System.Data;
    using System.Collections.Generic;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.CaseProcesses;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Resources;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Variables;
    using System.Transactions;
    using System.Globalization;

    #endregion

    /// <summary>
    /// Concrete factory for Node Reader
    /// </summary>
    public class NodeReader
    {
        /// <summary>
        /// Returns the Activity
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        public void GetActivityNode(ActivityNode activityNode, SkinIdentity skinIdentity, bool loadLightObject = false)
        {
            // The scope suppresses any ambient transaction, so these repository reads do not
            // enlist in the caller's transaction. The same pattern is used by every reader method
            // here.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                nodeRepository.GetActivityNode(activityNode, skinIdentity, loadLightObject);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets a Decision Node
        /// </summary>
        public void GetDecisionNode(DecisionNode decisionNode)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                nodeRepository.GetDecisionNode(decisionNode);

                transactionScope.Complete();
            }
        }

       /// <summary>
       ///  Get the origin of a node
       /// </summary>
       /// <param name="processIdentity">Process</param>
       /// <param name="nodeIdentity">Node</param>
        public StateSummaryCollection GetNodeOriginStates(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            StateSummaryCollection stateSummaryCollection = new StateSummaryCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                stateSummaryCollection = RepositoryFactory.CreateNodeRepository().GetNodeOriginStates(processIdentity, nodeIdentity);
                transactionScope.Complete();
            }

            return stateSummaryCollection;
        }

        /// <summary>
        /// Get the origin of a node
        /// </summary>
        /// <param name="processIdentity">Process</param>
        /// <param name="currentNodeId">Node</param>
        /// <param name="originNodeId">Origin Node</param>
        public StateSummary GetNodeOriginState(ProcessIdentity processIdentity, Int16 currentNodeId, Int16 originNodeId)
        {
            StateSummary stateSummary = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                stateSummary = RepositoryFactory.CreateNodeRepository().GetNodeOriginState(processIdentity, currentNodeId, originNodeId);
                transactionScope.Complete();
            }

            return stateSummary;
        }

        /// <summary>
        ///  Gets the names, object ids, and versions of every node associated with a skin
        /// </summary>
        /// <param name="processIdentity">Process</param>
        /// <param name="skinIdentity">Skin</param>
        public SkinNodeEntityCollection GetSkinNodes(ProcessIdentity processIdentity, SkinIdentity skinIdentity)
        {
            SkinNodeEntityCollection skinNodeEntityCollection = new SkinNodeEntityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                skinNodeEntityCollection = RepositoryFactory.CreateNodeRepository().GetSkinNodes(processIdentity, skinIdentity);
                transactionScope.Complete();
            }

            return skinNodeEntityCollection;
        }

        /// <summary>
        ///  Gets the names, object ids, and versions of every node associated with a process
        /// </summary>
        /// <param name="processIdentity">Process</param>
        public NodeSummaryCollection GetProcessNodes(ProcessIdentity processIdentity, bool isSkinTemplate = false)
        {
            NodeSummaryCollection nodeSummaryCollection = new NodeSummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummaryCollection = RepositoryFactory.CreateNodeRepository().GetProcessNodes(processIdentity, isSkinTemplate);
                transactionScope.Complete();
            }

            return nodeSummaryCollection;
        }

        /// <summary>
        /// Retrieves list of process nodes whose resource allocation type is dynamicwhich   
        /// is Variable based or Rule based.
        /// </summary>
        public NodeIdentityCollection RetrieveProcessNodesUsingDynamicResAllocation(ProcessIdentity processIdentity)
        {
            NodeIdentityCollection nodeIdentityCollection = new NodeIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeIdentityCollection = RepositoryFactory.CreateNodeRepository().RetrieveProcessNodesUsingDynResAllocation(processIdentity);
                transactionScope.Complete();
            }

            return nodeIdentityCollection;
        }
        
        /// <summary>
        /// Gets the decision nodes for the process.
        /// </summary>
        /// <param name="processIdentity">Process for which the decision nodes are required.</param>
        /// <returns>Decision nodes for the process.</returns>
        public DecisionNodeCollection GetDecisionNodesForProcess(ProcessIdentity processIdentity)
        {
            DecisionNodeCollection decisionNodes = new DecisionNodeCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                decisionNodes = RepositoryFactory.CreateNodeRepository().GetDecisionNodesForProcess(processIdentity);
                transactionScope.Complete();
            }

            return decisionNodes;
        }

        /// <summary>
        /// Gets the condition nodes for the process.
        /// </summary>
        /// <param name="processIdentity">Process for which the decision nodes are required.</param>
        /// <param name="ConditionType">Condition type age/priority</param>.
        /// <returns>Condition nodes for the process.</returns>
        public ConditionNodeCollection GetConditionNodesForProcess(ProcessIdentity processIdentity, ConditionType conditionType)
        {
            ConditionNodeCollection conditionNodes = new ConditionNodeCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                conditionNodes = RepositoryFactory.CreateNodeRepository().GetConditionNodesForProcess(processIdentity, conditionType);
                transactionScope.Complete();
            }
            return conditionNodes;
        }

        /// <summary>
        /// Gets the name, object id, and version of a node.
        /// </summary>
        /// <param name="processIdentity">Process of the node.</param>
        /// <param name="nodeId">Node Id</param>
        public NodeSummary GetNodeSummary(ProcessIdentity processIdentity, Int16 nodeId)
        {
            NodeSummary nodeSummary = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummary = RepositoryFactory.CreateNodeRepository().GetNodeSummary(processIdentity, nodeId);
                transactionScope.Complete();
            }
            return nodeSummary;
        }

        /// <summary>
        /// Gets the name, object id, and version of a node.
        /// </summary>
        /// <param name="processIdentity">Process for which the decision nodes are required.</param>
        /// <param name="nodeId">Node Id</param>
        public NodeSummaryCollection GetNextNodes(ProcessIdentity processIdentity, Int16 nodeId)
        {
            NodeSummaryCollection nodeSummaryCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummaryCollection = RepositoryFactory.CreateNodeRepository().GetNextNodes(processIdentity, nodeId);
                transactionScope.Complete();
            }

            return nodeSummaryCollection;
        }

        /// <summary>
        /// Retrieves list of process nodes whose service standard allocation type is dynamicwhich   
        /// is Variable based .
        /// </summary>
        public  NodeIdentityCollection RetrieveProcessNodesUsingDynamicServiceStandards(ProcessIdentity processIdentity)
        {
            NodeIdentityCollection nodeIdentityCollection = new NodeIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeIdentityCollection = RepositoryFactory.CreateNodeRepository().RetrieveProcessNodesUsingDynamicServiceStandards(processIdentity);
                transactionScope.Complete();
            }

            return nodeIdentityCollection;
        }
        /// <summary>
        /// Gets a Node's Data for evaluation
        /// Note: The node can be of type NodeType.Unknown as well, real name can be retrieved using NodeType
        /// </summary>
        /// <param name="job">Job for which node data needs to be retrieved</param>
        /// <param name="node">Node for which its data needs to be retrieved</param>
        /// <param name="jobVariables">Job variables</param>
        /// <param name="getNodeType">Get node type</param>
        /// <param name="skinId">Skin Id</param>
        /// <returns>Node's runtime informaiton</returns>
        public NodeRuntimeData GetNodeDataForEvaluation(Job job, Node node, JobVariableCollection jobVariables, bool getNodeType, string skinId)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);

            NodeRuntimeData nodeRuntimeData = new NodeRuntimeData();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                // If boolean is true then it means that we want to load node type from
                // the database.  This information is used in the Parent-Child Job mapping
                // in order to find out the activity type and check if the parent and child
                // job should be linked to each other
                if (getNodeType == true)
                {
                    // Resetting the type to Unknown before the load makes LoadFromDBForEvaluation
                    // the source of the node type. Without the reset, the type the caller passed
                    // in is kept, and that type picks the switch branch below.
                    node.NodeType = NodeType.Unknown;
                }

                // The node must be loaded before the switch, because the branch taken depends on
                // the NodeType this load leaves on the node.
                node.LoadFromDBForEvaluation();
                
                // Get the origin states
                short daysAtStateCalculationOption = 1;
                // Bit 1 of RuntimeSettings is the days-at-state calculation option. Origin states
                // are looked up only when that bit is set. For example, settings 3 (binary 11)
                // qualify, while 2 (binary 10) do not.
                if ((node.RuntimeSettings & daysAtStateCalculationOption) == daysAtStateCalculationOption)
                {
                    nodeRepository.GetNodeOriginStates(node.Process.Identity, node.Identity);
                }

                ProcessIdentity skinIdentity = null;
                SkinIdentity skin = null;
                // A skin is used only when a skin id is given, and it is pinned to the latest
                // active version of that skin. The same id and version are kept in two shapes: a
                // SkinIdentity for skin node lookups and a ProcessIdentity for the activity path.
                if (string.IsNullOrEmpty(skinId) == false)
                {
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    skin = new SkinIdentity();
                    skin.Id = skinId;
                    skin.Version = processRepository.GetLatestActiveVersionForSkin(skinId);
                    skinIdentity = new ProcessIdentity();
                    skinIdentity.Id = skinId;
                    skinIdentity.Version = skin.Version;
                }

                switch (node.NodeType)
                {
                    case NodeType.Embedded:
                        EmbeddedProcessNode embeddedNode = node as EmbeddedProcessNode;
                        // ActivityNode is still unset on a fresh NodeRuntimeData at this point.
                        // The filter is therefore built without a ProcessIdentity and is scoped
                        // only by owner, server and associated case.
                        VariableFilter variableFilter = SetVariableFilter(job.VariableOwnerId, job.AssociatedCaseJob, nodeRuntimeData.ActivityNode);
                        // Get the embedded process info. Not needed for replacement. This is done to align with the else part in the determineOrigins()
                        if (embeddedNode != null && embeddedNode.ProcessIdentity != null)
                        {
                            // The embedded process id defaults to the node's EmbeddedName. Each
                            // later step can replace it, and the last one that applies wins: id
                            // variable, then name variable, then skin.
                            nodeRuntimeData.EmbeddedProcessIdentity = new ProcessIdentity();
                            nodeRuntimeData.EmbeddedProcessIdentity.Id = node.EmbeddedName;
                            // The id variable is read only when job variables were supplied. A
                            // variable that resolves to null or empty text leaves the default id
                            // in place.
                            if (embeddedNode.EmbeddedProcessIdVariable != null && string.IsNullOrEmpty(embeddedNode.EmbeddedProcessIdVariable.Id) == false && jobVariables != null)
                            {
                                // If the variable store has no value, the variable is looked up in
                                // the job variables.
                                Variable variable = RetrieveVariableValue(embeddedNode.EmbeddedProcessIdVariable.Id, job.VariableOwnerId, variableFilter, jobVariables);
                                string strVarValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                                if (string.IsNullOrEmpty(strVarValue) == false)
                                {
                                    nodeRuntimeData.EmbeddedProcessIdentity.Id = strVarValue;
                                    // Replace the ProcessId in the runtime node for UK so that variables under the selected process for UK are updated.
                                    node.EmbeddedName = strVarValue;
                                }
                            }

                            // The name variable is checked after the id variable. When both hold a
                            // value, the process id resolved from the name replaces the one taken
                            // from the id variable.
                            if (embeddedNode.EmbeddedProcessNameVariable != null && string.IsNullOrEmpty(embeddedNode.EmbeddedProcessNameVariable.Id) == false && jobVariables != null)
                            {
                                ProcessReader reader = new ProcessReader();
                                Variable variable = RetrieveVariableValue(embeddedNode.EmbeddedProcessNameVariable.Id, job.VariableOwnerId, variableFilter, jobVariables);
                                string strVarValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                                if (string.IsNullOrEmpty(strVarValue) == false)
                                {
                                    // The variable holds a process name, so it is turned into a
                                    // process id before it is stored.
                                    nodeRuntimeData.EmbeddedProcessIdentity.Id = reader.GetProcessIdFromProcessName(strVarValue);
                                    // Replace the ProcessId in the runtime node for UK so that variables under the selected process for UK are updated.
                                    node.EmbeddedName = nodeRuntimeData.EmbeddedProcessIdentity.Id;
                                }
                            }
                        }

                        // A skin node that names a process overrides any id taken from the job
                        // variables. It also renames the node to that process's name.
                        if (skinIdentity != null)
                        {
                            nodeRuntimeData.SkinNode = nodeRepository.GetSkinActivityNodeData(skin, node.Identity);
                            if (nodeRuntimeData.SkinNode != null && nodeRuntimeData.SkinNode.Process != null && string.IsNullOrEmpty(nodeRuntimeData.SkinNode.Process.Id) == false)
                            {
                                // Replace the ProcessId in the runtime node for UK so that variables under the selected process for UK are updated.
                                node.EmbeddedName = nodeRuntimeData.SkinNode.Process.Id;
                                node.Identity.Name = nodeRuntimeData.SkinNode.Process.Name;
                            }
                        }

                        break;

                    case NodeType.Decision:
                        // The as cast returns null when the node object is not a DecisionNode,
                        // even though its type says Decision. The repository then receives null.
                        nodeRuntimeData.DecisionNode = node as DecisionNode;
                        nodeRepository.GetDecisionNode(nodeRuntimeData.DecisionNode);
                        break;
                        
                    // End, payment and subsequence nodes need no runtime data beyond the load above.
                    case NodeType.EndPoint:
                    case NodeType.Payment:
                    case NodeType.Subsequence:
                        break;

                    default:
                        // Every remaining node type must be a task. Any other type fails with
                        // NotAnActivityType.
                        if (Node.IsTask(node))
                        {
                            nodeRuntimeData.ActivityNode = node as ActivityNode;
                            // This fills in duration, due date, resources, escalations and skin
                            // overrides on nodeRuntimeData.ActivityNode.
                            this.GetActivityRuntimeData(job, nodeRuntimeData, skinIdentity, jobVariables, skinId);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.NotAnActivityType, null);
                        }

                        break;
                }
            }

            return nodeRuntimeData;
        }

        /// <summary>
        /// Retrieves node type & combined activity type of a node
        /// </summary>
        /// <param name="processIdentity">Process to which the node belongs</param>
        /// <param name="nodeId">Unique id of the child node</param>
        /// <param name="raiseException">Flag specifying whether error message must be raised or not</param>
        /// <returns></returns>
        public LiveActivityExtraData GetNodeTypeAndCombinedActivityType(ProcessIdentity processIdentity, Int32 nodeId, bool raiseException)
        {
            NodeType nodeType = NodeType.Unknown;
            LiveActivityType activityType = LiveActivityType.Unknown;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // Get the activity type from the database
                nodeType = processRepository.GetNodeTypeAndCombinedActivityType(processIdentity, nodeId, raiseException, out activityType);

                transactionScope.Complete();
            }

            return new LiveActivityExtraData(activityType, nodeType);
        }

        /// <summary>
        /// Gets the children node for the given node
        /// </summary>
        /// <param name="processIdentity">Process</param>
        /// <param name="nodeIdentity">Node</param>
        public NodeSummaryCollection GetNodeDestinations(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            NodeSummaryCollection nodeSummaryCollection = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummaryCollection = RepositoryFactory.CreateNodeRepository().GetNodeDestinations(processIdentity, nodeIdentity);
                transactionScope.Complete();
            }

            return nodeSummaryCollection;
        }

        /// <summary>
        /// Gets the children node for the given node
        /// </summary>
        /// <param name="processIdentity">Process</param>
        /// <param name="nodeId">Node</param>
        public NodeSummaryCollection GetDestinations(ProcessIdentity processIdentity, Int16 nodeId)
        {
            NodeSummaryCollection nodeSummaryCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummaryCollection = RepositoryFactory.CreateNodeRepository().GetDestinations(processIdentity, nodeId);
                transactionScope.Complete();
            }

            return nodeSummaryCollection;
        }

        /// <summary>
        /// Gets the origin node for the given node
        /// </summary>
        /// <param name="processIdentity">Process</param>
        /// <param name="nodeIdentity">Node</param>
        public NodeSummaryCollection GetNodeOrigins(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            NodeSummaryCollection nodeSummaryCollection = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nodeSummaryCollection = RepositoryFactory.CreateNodeRepository().GetNodeOrigins(processIdentity, nodeIdentity);
                transactionScope.Complete();
            }

            return nodeSummaryCollection;
        }

        /// <summary>
        /// Checks if the embedded process exists or not
        /// </summary>
        /// <param name="nodeIdentity">Embedded Process Node Id</param>
        /// <param name="processIdentity">Process</param>
        public ProcessIdentity GetEmbeddedProcessInfo(NodeIdentity nodeIdentity, ProcessIdentity processIdentity)
        {
            ProcessIdentity embeddedProcessIdentity = new ProcessIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                EmbeddedProcessNode embeddedProcess = new EmbeddedProcessNode();
                embeddedProcess.Process = new ProcessSummary(processIdentity);
                embeddedProcess.Identity = nodeIdentity;

                nodeRepository.GetEmbeddedProcessNode(embeddedProcess);

                embeddedProcessIdentity = embeddedProcess.ProcessIdentity;

                // This method just determines the embedded process exists or not
                nodeRepository.GetEmbeddedProcessInfo(embeddedProcessIdentity);
                transactionScope.Complete();
            }
            return embeddedProcessIdentity;
        }

        /// <summary>
        /// Gets the embedded process node
        /// </summary>
        /// <param name="nodeIdentity">Embedded Process Node Id</param>
        /// <param name="processIdentity">Process</param>
        public void GetEmbeddedProcessNode(NodeIdentity nodeIdentity, ProcessIdentity processIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                EmbeddedProcessNode embeddedProcessNode = new EmbeddedProcessNode();
                embeddedProcessNode.ProcessIdentity = processIdentity;
                embeddedProcessNode.Identity = nodeIdentity;
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                nodeRepository.GetEmbeddedProcessNode(embeddedProcessNode);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the notification information for the activity
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="nodeIdentity">Node identity</param>
        /// <returns></returns>
        public ActivityNotification GetActivityNotification(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            ActivityNotification activityNotification = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                EmbeddedProcessNode processNode = new EmbeddedProcessNode();
                processNode.ProcessIdentity = processIdentity;
                processNode.Identity = nodeIdentity;
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                activityNotification = nodeRepository.GetActivityNotification(processIdentity, nodeIdentity);
                transactionScope.Complete();
            }

            return activityNotification;
        }

        /// <summary>
        /// Gets the Runtime data for the node
        /// </summary>
        /// <param name="node">Node</param>
        public void GetRuntimeDataForNode(Node node)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                nodeRepository.GetRuntimeDataForNode(node);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets Capture activitys related to process
        /// </summary>
        /// <param name="process">Process</param>
        public NodeCollection GetCaptureNodes(ProcessIdentity process)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                NodeCollection nodes = nodeRepository.GetCaptureNodes(process);

                transactionScope.Complete();

                // The result is returned from inside the using block. The scope is still completed
                // first and is disposed on the way out.
                return nodes;
            }
        }

        /// <summary>
        /// Determines if the a given node is a start node or not
        /// </summary>
        /// <param name="node">Node to determine if it is start node or not</param>
        /// <returns>True if the node is a start node, false otherwise</returns>
        public bool IsStartNode(Node node)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                bool isStartNode = nodeRepository.IsStartNode(node);

                transactionScope.Complete();

                return isStartNode;
            }
        }

        /// <summary>
        /// Fill the embedded process name
        /// </summary>
        /// <param name="embeddedProcessNode">Embedded Process node</param>
        public void GetEmbeddedProcessName(EmbeddedProcessNode embeddedProcessNode)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                nodeRepository.GetEmbeddedProcessName(embeddedProcessNode);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the current node in scope to process using digital assistant rules
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="nodeIdentity">Node Identity</param>
        public DigitalAssistantRuleData GetDigitalAssistantRuleMappings(ProcessIdentity processIdentity, NodeIdentity nodeIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

                DigitalAssistantRuleData digitalAssistantRules = nodeRepository.GetDigitalAssistantRuleMappings(processIdentity, nodeIdentity);

                transactionScope.Complete();

                return digitalAssistantRules;
            }
        }

        #region Private Methods

        /// <summary>
        /// Builds the runtime view of an activity node for one job. The order matters. Database
        /// data is loaded first, then variable-driven values replace it, then resources are
        /// resolved, and skin property overrides are applied last so they win over everything
        /// loaded before.
        /// </summary>
        private void GetActivityRuntimeData(Job job, NodeRuntimeData nodeRuntimeData, ProcessIdentity skinIdentity, JobVariableCollection jobVariables, string skinId)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("nodeRuntimeData", nodeRuntimeData);

            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            
            // This has been done this way so that we dont have to load the embedded process id from the node repository
            bool applySkin = ApplySkin(job.JobIdentity.SubJobId, nodeRuntimeData.ActivityNode.EmbeddedProcessCount, skinId);
            bool overrideOjbect = false;
            SkinIdentity skin = null;
            // When applySkin is true, skinIdentity is non-null, because it is built whenever
            // skinId is not empty and ApplySkin demands the same.
            if (applySkin)
            {
                skin = new SkinIdentity();
                skin.Id = skinIdentity.Id;
                skin.Name = skinIdentity.Name;
                skin.Version = skinIdentity.Version;

                nodeRuntimeData.SkinNode = nodeRepository.GetSkinActivityNodeData(skin, nodeRuntimeData.ActivityNode.Identity);
                if (nodeRuntimeData.SkinNode != null)
                {
                    // Resources follow the skin only when the skin node exists and overrides them.
                    // Without a skin node, the process resources are used even though the skin
                    // applies.
                    overrideOjbect = nodeRuntimeData.SkinNode.IsResourcesOverridden();
                }
            }

            // Determine the variable filter
            VariableFilter variableFilter = SetVariableFilter(job.VariableOwnerId, job.AssociatedCaseJob, nodeRuntimeData.ActivityNode);

            // Get the data for the Activity from the Db
            activityRepository.GetActivityRuntimeData(nodeRuntimeData, true);

            // Get the value of variableValued Foundation time
            if (string.IsNullOrEmpty(nodeRuntimeData.ActivityNode.TargetTimeVaried) == false)
            {
                // A variable-valued target time replaces the configured duration. The value is
                // converted to Int32 first, so text such as "30" becomes Duration(30). If the
                // value cannot be converted, the conversion fails instead.
                Variable variable = RetrieveVariableValue(nodeRuntimeData.ActivityNode.TargetTimeVaried, job.VariableOwnerId, variableFilter, jobVariables);

                if (variable.Value != null)
                {
                    variable.Value = VariableConverter.ConvertVariableValue(variable.Value, VariableType.NumberInt32, nodeRuntimeData.ActivityNode.Process.Identity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                    nodeRuntimeData.ActivityNode.TargetDuration = new Duration((int)variable.Value);
                }
            }

            // For a variable-based due date, the variable id is read from the repository.
            // DueDateVarValue is set only when that variable currently holds a value that converts
            // to DateTime.
            if (nodeRuntimeData.ActivityNode.UseDueDateVaried == true)
            {
                // 1. Get the DueDate Variable
                VariableIdentity dueDateVarIdentity = nodeRepository.GetActivityDynamicDueDateVariable(nodeRuntimeData.ActivityNode.Process.Identity, nodeRuntimeData.ActivityNode.Identity);

                if (dueDateVarIdentity != null)
                {
                    nodeRuntimeData.DueDateVarId = dueDateVarIdentity.Id;

                    Variable variable = RetrieveVariableValue(nodeRuntimeData.DueDateVarId, job.VariableOwnerId, variableFilter, jobVariables);
                    if (variable != null && variable.Value != null)
                    {
                        variable.Value = VariableConverter.ConvertVariableValue(variable.Value, VariableType.DateTime, nodeRuntimeData.ActivityNode.Process.Identity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                        nodeRuntimeData.DueDateVarValue = (DateTime)variable.Value;
                    }
                }
            }

            // 3. Process the Advanced workflow/dynamic resource overriden settings.
            ProcessAdvancedWorkflowRules(job, nodeRuntimeData, skinIdentity, variableFilter, jobVariables, applySkin && overrideOjbect);

            // 4. Process the Create New Job information.
            if (nodeRuntimeData.ActivityNode.NodeType == NodeType.CreateNewJob)
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // The create-job target process starts as the configured one. An id variable can
                // replace it, and a name variable after that replaces it again.
                CreateNewJobActivity createNewJob = processRepository.GetCreateNewJobInfo(nodeRuntimeData.ActivityNode.Process.Identity,
                                                                                        nodeRuntimeData.ActivityNode.Identity.Id,
                                                                                        false, false);
                if (createNewJob != null)
                {
                    if (createNewJob.CreateJobProcess != null)
                    {
                        nodeRuntimeData.CreateNewJob = createNewJob.CreateJobProcess;
                        if (createNewJob.CreateJobProcessIdVariable != null && string.IsNullOrEmpty(createNewJob.CreateJobProcessIdVariable.Id) == false)
                        {
                            Variable variable = RetrieveVariableValue(createNewJob.CreateJobProcessIdVariable.Id, job.VariableOwnerId, variableFilter, jobVariables);
                            string strVarValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);

                            if (string.IsNullOrEmpty(strVarValue) == false)
                            {
                                // A fresh identity is created, so only the Id from the variable is
                                // carried over. Any name or version of the configured process is
                                // dropped.
                                createNewJob.CreateJobProcess = new ProcessIdentity();
                                createNewJob.CreateJobProcess.Id = strVarValue;
                                nodeRuntimeData.CreateNewJob = createNewJob.CreateJobProcess;
                            }
                        }

                        if (createNewJob.CreateJobProcessNameVariable != null && string.IsNullOrEmpty(createNewJob.CreateJobProcessNameVariable.Id) == false)
                        {
                            Variable variable = RetrieveVariableValue(createNewJob.CreateJobProcessNameVariable.Id, job.VariableOwnerId, variableFilter, jobVariables);
                            string strVarValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);

                            if (string.IsNullOrEmpty(strVarValue) == false)
                            {
                                // This identity carries only a Name, taken from the raw variable
                                // value, and no Id. It replaces whatever the id variable set.
                                createNewJob.CreateJobProcess = new ProcessIdentity();
                                createNewJob.CreateJobProcess.Name = variable.Value.ToString();
                                nodeRuntimeData.CreateNewJob = createNewJob.CreateJobProcess;
                            }
                        }
                    }
                }
            }

            if (nodeRuntimeData.ActivityNode.HasDueDateTriggers == true)
            {
                ProcessActivityIdentity activityIdentity = new ProcessActivityIdentity();
                activityIdentity.NodeId = nodeRuntimeData.ActivityNode.Identity.Id;
                // Escalations are read from the skin's process and version when the skin applies,
                // so that the skin's triggers are used in place of the process's own.
                if (applySkin)
                {
                    activityIdentity.ProcessId = skinIdentity.Id;
                    activityIdentity.Version = skinIdentity.Version;
                }
                else
                {
                    activityIdentity.ProcessId = nodeRuntimeData.ActivityNode.Process.Identity.Id;
                    activityIdentity.Version = nodeRuntimeData.ActivityNode.Process.Identity.Version;
                }
                // Triggers are appended to whatever DueDateTriggers already holds. The list is not
                // replaced.
                nodeRuntimeData.ActivityNode.DueDateTriggers.AddRange(activityRepository.GetActivityEscalations(activityIdentity));
            }

            // Skin property overrides run last so they take precedence over the database and
            // variable values set above.
            if (applySkin && nodeRuntimeData.SkinNode != null)
            {
                // Override the properties of the node, if any.
                nodeRuntimeData.SkinNode.SetOverriddenNodeProperties(nodeRuntimeData.ActivityNode);
                nodeRuntimeData.ActivityNode.SkinIdentity = skin;
            }
        }

        /// <summary>
        /// Builds the filter used to read variable values for this job. A null case or activity
        /// node leaves the matching filter field unset, which does not restrict the lookup on that
        /// field.
        /// </summary>
        private VariableFilter SetVariableFilter(string variableOwnerId, CaseIdentity associatedCase, ActivityNode activityNode)
        {
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = new VariableIdentity();
            variableFilter.VariableIdentity.OwnerId = variableOwnerId;
            variableFilter.VariableIdentity.Version = 0; // Retreive all versions of the variable.
            variableFilter.ServerId = GlobalSettings.ServerId;

            // If it is not associated we get null
            if (associatedCase != null)
            {
                variableFilter.AssociatedCase = associatedCase;
            }

            if (activityNode != null && activityNode.Process != null)
            {
                variableFilter.ProcessIdentity = activityNode.Process.Identity;
            }
            return variableFilter;
        }

        /// <summary>
        /// The variable store is checked first. The job variables are used only when the store
        /// returns a null value. On that path, jobVariables must not be null. When neither source
        /// has a value, the returned Variable has a null Value; the method never returns null.
        /// </summary>
        private Variable RetrieveVariableValue(string varId, string variableOwneId, VariableFilter variableFilter, JobVariableCollection jobVariables)
        {
            Variable variable = new Variable();
            VariableReader variableReader = new VariableReader();
            variable.Identity.Id = varId;

            variableReader.GetVariableValue(variable, variableFilter, false);

            if (variable.Value == null)
            {
                // Look in the job variables
                JobVariable jobVariable = new JobVariable(varId);
                jobVariable.OwnerId = variableOwneId;

                JobVariable foundJobVariable = jobVariables.FindJobVariable(jobVariable);
                if (foundJobVariable != null)
                {
                    variable.Value = foundJobVariable.Value;
                    // The type from the job variable is copied together with the value, so that
                    // later conversions see the job variable's type.
                    variable.VariableType = foundJobVariable.VariableType;
                }
            }

            return variable;
        }

        /// <summary>
        /// Resolves which resources may take the work. This runs only for manual activities and for
        /// create-new-job activities. Automatic activities keep their resources unchanged.
        /// </summary>
        private void ProcessAdvancedWorkflowRules(Job job, NodeRuntimeData nodeRuntimeData, ProcessIdentity skinIdentity, VariableFilter variableFilter, JobVariableCollection jobVariables, bool applySkin)
        {
            // If we have some dynamic resources or advanced workflow rules to process then process it.
            IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            bool sequentialActivityAlreadyExist = false; // AW2 Rule: RouteToUserinSequence

            if (nodeRuntimeData.ActivityNode.Automatic == false ||
                nodeRuntimeData.ActivityNode.NodeType == NodeType.CreateNewJob)
            {
                // When the skin overrides resources, the activity info is read from the skin
                // process in place of the node's own process.
                ProcessSummary processSummary = new ProcessSummary(nodeRuntimeData.ActivityNode.Process.Identity);
                
                if (applySkin)
                {
                    processSummary.Identity = skinIdentity;
                }

                // Get the associated activity info like route to original etc.
                activityRepository.GetActivityInfo(processSummary, nodeRuntimeData.ActivityNode);

                #region Process the Route To User in Sequence Properties
                // A flag to determine whether we need to call dynamic resource stored procedure or not.
                //    Flag is set to false when the route to user in sequence is active.
                bool getDynamicResources = true;

                // The route-to-user-in-sequence rule applies only when advanced rules exist,
                // resource settings are in use, and sequential assignment is switched on.
                if (nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules != null &&
                    nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.UseResourceSettings &&
                    nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ResourceSettings != null &&
                    nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ResourceSettings.SeqActivityAssignment)
                {
                    // 1. First check if there is an existing job waiting in this activity.
                    // Not called before the saving of assignmentdata.
                    JobNodeIdentity jobNodeIdentity = new JobNodeIdentity(job.Id, nodeRuntimeData.ActivityNode);
                    // A count above zero means a live job is already waiting at this activity, so
                    // the next user is taken from the stored sequence and not resolved again.
                    int liveResourceSeqCount = activityRepository.GetLiveActivityResourceSeqCount(jobNodeIdentity);

                    if (liveResourceSeqCount > 0)
                    {
                        nodeRuntimeData.SequentialActivityAlreadyExist = true; // AW2 Rule: RouteToUserinSequence
                                                                                //  Get the resource using resource sequence order.
                        liveResourceSeqCount = GetLatestLiveNodeSequenceOrder(jobNodeIdentity);

                        // In case of Fork CNJ activities create one additional activity.
                        if (nodeRuntimeData.ActivityNode.NodeType == NodeType.CreateNewJob)
                        {
                            // Increase the sequence by 1 only in case of CNJ;
                            liveResourceSeqCount = checked(liveResourceSeqCount + 1);
                        }

                        JobActivityIdentity jobActivityId = new JobActivityIdentity(job.JobIdentity, nodeRuntimeData.ActivityNode);
                        ResourceIdentityCollection resourceIdentities = activityRepository.GetLiveActivityResourceSeqUsingOrder(jobActivityId, checked((short)liveResourceSeqCount));

                        if (resourceIdentities != null)
                        {
                            // The sequence user replaces all usable resources. If the lookup
                            // returns null, the existing resources are kept.
                            nodeRuntimeData.ActivityNode.Resources.UsableResources.Clear();
                            nodeRuntimeData.ActivityNode.Resources.UsableResources.AddResources(resourceIdentities);
                        }

                        // Dynamic resources are still retrieved for Fork activities only.
                        if (nodeRuntimeData.ActivityNode.NodeType == NodeType.CreateNewJob)
                        {
                            getDynamicResources = true;
                            sequentialActivityAlreadyExist = true;
                        }
                        else
                        {
                            getDynamicResources = false;
                        }
                    }
                }
                #endregion Process the Route To User in Sequence Properties

                // Get the dynamic resources for the activity only if the activity is not Automatic or the activity is
                // of type fork then get the dynamic resources
                ActivityResourceCollection dynamicResources = null;
                if (getDynamicResources == true)
                {
                    ProcessSummary skinProcSummary = null;
                    // Dynamic resources come from the skin process when the skin overrides
                    // resources, and from the node's process otherwise.
                    skinProcSummary = (applySkin) ? new ProcessSummary(skinIdentity) : new ProcessSummary(nodeRuntimeData.ActivityNode.Process.Identity);

                    dynamicResources = nodeRepository.GetActivityDynamicResources(skinProcSummary, nodeRuntimeData.ActivityNode.Identity);

                    // AdvanceWorkflowRules is created if missing, because the static and dynamic
                    // steps below read its ExcludedResources.
                    if (nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules == null)
                    {
                        nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();
                    }

                    // Usable resources are rebuilt from scratch, except after a create-new-job
                    // sequence hit, where the sequence user must stay in place.
                    if (sequentialActivityAlreadyExist == false)
                    {
                        // Clear the usable resources since we are in an overwrite state
                        nodeRuntimeData.ActivityNode.Resources.UsableResources.Clear();
                    }

                    // Clear the excluded resources
                    if (nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources != null)
                        nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources.Clear();

                    // If we need to override the static resources then only get the static resources
                    if (!nodeRuntimeData.ActivityNode.Resources.DynamicResourcesOverwriteStatic)
                    {
                        AddStaticResources(nodeRepository, nodeRuntimeData, skinIdentity, sequentialActivityAlreadyExist, applySkin);
                    }

                    if (dynamicResources != null && dynamicResources.Count > 0)
                    {
                        // This changes the caller's filter object in place, setting the associated
                        // case to the job's case.
                        variableFilter.AssociatedCase = job.AssociatedCaseJob;
                        AddDynamicResources(dynamicResources, nodeRuntimeData, job, variableFilter, jobVariables, sequentialActivityAlreadyExist);
                    }
                }

                // Now we have already got the resource we are done
            }
        }

        private int GetLatestLiveNodeSequenceOrder(JobNodeIdentity jobNodeIdentity)
        {
            int sequence = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
                sequence = activityRepository.GetLatestLiveNodeSequenceOrder(jobNodeIdentity.JobId, jobNodeIdentity.EmbeddedProcessCount, jobNodeIdentity.NodeId);
                transactionScope.Complete();
            }

            return sequence;
        }

        /// <summary>
        /// The last flag is passed to FilterResources as getExcludedResourcesOnly. It is true only
        /// after a create-new-job sequence hit.
        /// </summary>
        private void AddStaticResources(INodeRepository nodeRepository, NodeRuntimeData nodeRuntimeData, ProcessIdentity skinIdentity, bool getExcludedResourcesOnly, bool applySkin)
        {
            ActivityResourceCollection staticResources = new ActivityResourceCollection();
            if(applySkin)
            {
                staticResources = nodeRepository.GetActivityStaticResources(skinIdentity, nodeRuntimeData.ActivityNode.Identity).UsableResources;
            }
            else
            {
                staticResources = nodeRepository.GetActivityStaticResources(nodeRuntimeData.ActivityNode.Process.Identity, nodeRuntimeData.ActivityNode.Identity).UsableResources;
            }
            staticResources.FilterResources(nodeRuntimeData.ActivityNode.Resources.UsableResources, nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources, getExcludedResourcesOnly);
        }

        private void AddDynamicResources(ActivityResourceCollection dynamicResources,
                                        NodeRuntimeData nodeRuntimeData,
                                        Job job,
                                        VariableFilter variableFilter,
                                        JobVariableCollection jobVariables,
                                        bool getExcludedResourcesOnly)
        {
            // Each dynamic resource takes its id from its variable, converted to text. Resources
            // whose variable has no id or no value are skipped.
            foreach (ActivityResource dynamicResource in dynamicResources)
            {
                if (dynamicResource.DynamicResourceVariable != null && string.IsNullOrEmpty(dynamicResource.DynamicResourceVariable.Id) == false)
                {
                    Variable variable = RetrieveVariableValue(dynamicResource.DynamicResourceVariable.Id, job.VariableOwnerId, variableFilter, jobVariables);

                    if (variable != null && variable.Value != null)
                    {
                        variable.Value = VariableConverter.ConvertVariableValue(variable.Value, VariableType.String, nodeRuntimeData.ActivityNode.Process.Identity.Name, variable.Identity.DisplayName, false, false, false, false, false, false, false);
                        // The resource object from the repository collection is changed in place,
                        // and that same object is what gets added below.
                        dynamicResource.Id = (string)variable.Value;

                        // If not exlcuded, add it to usable resources.
                        // If exluded, add it to excluded resources, but NOT IF we are adding excluded resources
                        if (dynamicResource.Excluded == false && getExcludedResourcesOnly == false)
                        {
                            nodeRuntimeData.ActivityNode.Resources.UsableResources.Add(dynamicResource);
                        }
                        else if (dynamicResource.Excluded == true && nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules == true)
                        {
                            nodeRuntimeData.ActivityNode.Resources.AdvanceWorkflowRules.ExcludedResources.Add(dynamicResource);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A skin applies only when the skin id is set, and the job is either a sub job or has an
        /// embedded process count of zero or less. For example, no sub job id, a count of 1 and a
        /// skin id gives false. A count of 0 with a skin id gives true.
        /// </summary>
        private bool ApplySkin(string subJobId, Int16 embeddedProcessCount, string skinId)
        {
            return ((string.IsNullOrEmpty(subJobId) == false || embeddedProcessCount <= 0) && string.IsNullOrEmpty(skinId) == false);
        }

        #endregion Private Methods
    }
}
