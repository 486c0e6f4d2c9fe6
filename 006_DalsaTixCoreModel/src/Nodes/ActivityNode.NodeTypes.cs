/*
 * Defines the node types of a process map that are persisted by data contract: the activity type
 * of an activity node, branching rules and their collection, embedded-process nodes, start and end
 * nodes, and identity and summary collections searched by id. Each data-contract class resets its
 * state in a private Initialize. Initialize runs from the constructor and from an OnDeserializing
 * callback, because DataContractSerializer does not run constructors or field initializers. Node
 * subclasses extend the base Node hooks. Load and save run the base step first, then the node
 * repository for subtype data. CompareWith adds subtype-specific changed properties to the base
 * comparison result, and Validate appends message strings to a shared error list.
 */
namespace DalsaTix.Core.Model.Nodes
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration.Garrotix;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.ProcessAssembly;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Properties;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common;
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// The type of the activity (ACTIVITY.ACTIVITY_TYPE).
        /// </summary>
        [DataMember]
        public ActivityType ActivityType { get; set; }
    }

    /// <summary>
    /// Pairs a destination node with the condition text that selects it.
    /// </summary>
    [DataContract]
    public class BranchingRule
    {
        private NodeIdentity destinationNode;
        private string conditionText;
        private bool needsValidated;

        /// <summary>
        /// Initialize is empty. It is called here and from OnDeserializing so that both ways of
        /// creating an instance stay aligned if fields are added.
        /// </summary>
        public BranchingRule()
        {
            this.Initialize();
        }

        [DataMember]
        public NodeIdentity DestinationNode
        {
            get { return destinationNode; }
            set { destinationNode = value; }
        }

        [DataMember]
        public string ConditionText
        {
            get { return conditionText; }
            set { conditionText = value; }
        }

        /// <summary>
        /// Only stored and serialized here; nothing in this class reads the flag.
        /// </summary>
        [DataMember]
        public bool NeedsValidated
        {
            get { return needsValidated; }
            set { needsValidated = value; }
        }

        /// <summary>
        /// Parses ConditionText again on every call with no caching, so the result always reflects
        /// the current condition text.
        /// </summary>
        public VariableIdentityCollection RetrieveInputVariables()
        {
            return ConditionTextParser.GetVariablesFromCondition(this.ConditionText);
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before the serializer fills members, because DataContractSerializer creates the
        /// object without calling the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    /// <summary>
    /// Holds a node's branching rules, the fallback destination used by GetDefaultNode, the outcome
    /// node summaries, and two flags: whether the rules are treated as exclusive and whether they
    /// have been evaluated.
    /// </summary>
    [DataContract]
    public class BranchingRules
    {
        /// <summary>
        /// These initializers cover normal construction only; a deserialized instance skips them
        /// and gets its empty collections from Initialize instead.
        /// </summary>
        private BranchingRuleCollection rules = new BranchingRuleCollection();
        private NodeIdentity defaultNode;
        private NodeSummaryCollection outcomeNodes = new NodeSummaryCollection();
        private bool branchingRuleXorType;

        public BranchingRules()
        {
            this.Initialize();
        }

        [DataMember]
        public BranchingRuleCollection Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        [DataMember]
        public NodeIdentity DefaultNode
        {
            get { return defaultNode; }
            set { defaultNode = value; }
        }

        [DataMember]
        public NodeSummaryCollection OutcomeNodes
        {
            get { return outcomeNodes; }
            set { outcomeNodes = value; }
        }

        [DataMember]
        public bool RulesEvaluated { get; set; }

        [DataMember]
        public bool BranchingRuleXor
        {
            get { return branchingRuleXorType; }
            set { branchingRuleXorType = value; }
        }

        /// <summary>
        /// Returns the element of the supplied array, not DefaultNode itself, whose Id equals
        /// DefaultNode's Id. For example, with DefaultNode.Id 5 and array ids 3, 5, 5, the first
        /// id-5 element is returned. A null array, an empty array or no match gives null.
        /// </summary>
        internal NodeIdentity GetDefaultNode(NodeIdentity[] nodes)
        {
            if (nodes == null)
            {
                return null;
            }

            return nodes.FirstOrDefault(n => n.Id == DefaultNode?.Id);
        }

        /// <summary>
        /// Resets every member: empty collections, no default node, and both flags false.
        /// </summary>
        private void Initialize()
        {
            outcomeNodes = new NodeSummaryCollection();
            defaultNode = null;
            rules = new BranchingRuleCollection();
            RulesEvaluated = false;
            BranchingRuleXor = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    [CollectionDataContract]
    public class BranchingRuleCollection : BaseCollection<BranchingRule>
    {
        /// <summary>
        /// Linear scan that returns the first rule whose destination Id matches, so a duplicate
        /// destination later in the list is never found. Rules with no destination are skipped, and
        /// the method returns null when nothing matches.
        /// </summary>
        public BranchingRule FindRule(short destinationNodeId)
        {
            foreach (var rule in this)
            {
                if (rule.DestinationNode != null && rule.DestinationNode.Id == destinationNodeId)
                {
                    return rule;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// A node that refers to another process by ProcessIdentity. It carries the run settings for
    /// that process and, for dynamic use, variables naming the process by id or by name.
    /// </summary>
    [DataContract]
    public class EmbeddedProcessNode : Node
    {
        public EmbeddedProcessNode()
            : base()
        {
            this.Initialize();
        }

        /// <summary>
        /// Starts with an empty ProcessIdentity; its Id must be assigned later, or Validate reports
        /// the identity as missing.
        /// </summary>
        public EmbeddedProcessNode(ProcessSummary process, SkinIdentity skinIdentity)
            : base(process)
        {
            this.ProcessIdentity = new ProcessIdentity();
            this.SkinIdentity = skinIdentity;
            this.NodeColorGroup = NodeColorGroup.Miscellaneous;
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public bool StraightThrough { get; set; }

        [DataMember]
        public bool Transactional { get; set; }

        [DataMember]
        public bool Archive { get; set; }

        [DataMember]
        public short ThreadPoolId { get; set; }

        /// <summary>
        /// IsRequired false lets serialized data without these members still deserialize, with the
        /// members left at their defaults.
        /// </summary>
        [DataMember(IsRequired = false)]
        public VariableIdentity EmbeddedProcessIdVariable { get; set; }

        [DataMember(IsRequired = false)]
        public VariableIdentity EmbeddedProcessNameVariable { get; set; }

        [DataMember(IsRequired = false)]
        public bool IsDynamicProcess { get; set; }

        /// <summary>
        /// Writes the version into the existing ProcessIdentity object. ProcessIdentity must
        /// therefore be non-null, which both constructors and Initialize provide unless a caller
        /// replaces it with null.
        /// </summary>
        public void SetMapSettings(bool straightThrough, bool transactional, bool archive, double version, short threadPoolId)
        {
            this.StraightThrough = straightThrough;
            this.Transactional = transactional;
            this.Archive = archive;
            this.ProcessIdentity.Version = version;
            this.ThreadPoolId = threadPoolId;
        }

        /// <summary>
        /// The base call loads the common node data first; the repository then fills the
        /// embedded-process members on this same instance.
        /// </summary>
        public override void LoadFromDBForEvaluation()
        {
            base.LoadFromDBForEvaluation();
            RepositoryFactory.CreateNodeRepository().GetEmbeddedProcessNode(this);
        }

        /// <summary>
        /// Copies nothing at all, not even base data, when the argument is not an
        /// EmbeddedProcessNode. ProcessIdentity is assigned by reference, so both nodes then share
        /// one identity object. The two variables and IsDynamicProcess are not among the copied
        /// members.
        /// </summary>
        public override void CopyNodeData(Node node)
        {
            EmbeddedProcessNode eNode = node as EmbeddedProcessNode;

            if (eNode != null)
            {
                base.CopyNodeData(eNode);

                this.ProcessIdentity = eNode.ProcessIdentity;
                this.StraightThrough = eNode.StraightThrough;
                this.Transactional = eNode.Transactional;
                this.Archive = eNode.Archive;
                this.ThreadPoolId = eNode.ThreadPoolId;
            }
        }

        /// <summary>
        /// Same two-step load as LoadFromDBForEvaluation: base data first, then the
        /// embedded-process data from the node repository.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RepositoryFactory.CreateNodeRepository().GetEmbeddedProcessNode(this);
        }

        /// <summary>
        /// EmbeddedName is set to the referenced process Id before the base conversion so that the
        /// written XML carries it. The caller's existingXmlData object is returned rather than the
        /// base result.
        /// </summary>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            this.EmbeddedName = this.ProcessIdentity.Id;
            base.ConvertToXml(existingXmlData, options);
            return existingXmlData;
        }

        /// <summary>
        /// Same EmbeddedName preparation as ConvertToXml, applied to the basic XML form.
        /// </summary>
        public override XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            this.EmbeddedName = this.ProcessIdentity.Id;
            base.ConvertToBasicXml(existingXmlData);
            return existingXmlData;
        }

        /// <summary>
        /// The base node is saved before the embedded-process data is added.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
            RepositoryFactory.CreateNodeRepository().AddEmbeddedProcessNode(this);
        }

        /// <summary>
        /// Checks run in this order: error list present, base validation, process identity present,
        /// settings of the referenced process fetched from the core process service, then the
        /// dynamic-process variables. Each failure adds a message rather than throwing, except for
        /// a null error list.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // Returns early because the service lookup below needs a process Id; the
            // dynamic-variable check is also skipped in this case.
            if (this.ProcessIdentity == null || string.IsNullOrEmpty(this.ProcessIdentity.Id))
            {
                string errorMessage = Strings.GetString(StringName.EmbeddedProcessIdentityMissingErrorMessage, Identity.Id);
                errorsList.Add(errorMessage);
                return;
            }

            // check whether to check embedded process has a synchrounous setting true and container attached
            using (var coreProcessServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                // The channel factory is disposed by the using block. The lookup uses the system
                // session and a new identity that carries only the Id.
                var processSummary = coreProcessServiceChannelFactory.CreateChannel().GetProcessSummary(GlobalSettings.SystemSessionId, new ProcessIdentity { Id = this.ProcessIdentity.Id });

                // Fails only when this node's process is synchronous and the embedded one is not;
                // an asynchronous container with a synchronous embedded process passes. This check
                // and the container check can each add a message.
                if (this.Process.Synchronous && !processSummary.Synchronous)
                {
                    var errorMessage = Strings.GetString(StringName.EmbeddedProcessSynchronousSettingErrorMessage, Identity.Name);
                    errorsList.Add(errorMessage);
                }

                if (processSummary.HasDocumentContainer)
                {
                    var errorMessage = Strings.GetString(StringName.EmbeddedProcessContainerErrorMessage, Identity.Name);
                    errorsList.Add(errorMessage);
                }
            }

            if (this.IsDynamicProcess)
            {
                // A dynamic node is flagged when neither variable is set with a non-empty Id. One
                // variable with an Id is enough to pass.
                if ((this.EmbeddedProcessIdVariable == null || string.IsNullOrEmpty(this.EmbeddedProcessIdVariable.Id)) &&
                    (this.EmbeddedProcessNameVariable == null || string.IsNullOrEmpty(this.EmbeddedProcessNameVariable.Id)))
                {
                    // The message is built by concatenating the node name with two localized
                    // strings.
                    errorsList.Add(Identity.Name + Strings.GetString(StringName.ErrorWithEmbeddedProcessNode) + Strings.GetString(StringName.EmbeddedProcessVariableIsNotDefinedErrorMessage));
                }
            }
        }

        /// <summary>
        /// Guarantees a non-null ProcessIdentity for deserialized instances, which SetMapSettings,
        /// the XML conversions and CompareWith dereference.
        /// </summary>
        private void Initialize()
        {
            this.ProcessIdentity = new ProcessIdentity();
            this.NodeColorGroup = NodeColorGroup.Miscellaneous;
            this.IsDynamicProcess = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Adds a Process difference only when both nodes have the same NodeType. The processes are
        /// compared by Id but reported by name, so a renamed process with the same Id is not
        /// flagged.
        /// </summary>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

            var nodeResult = base.CompareWith(nodeCompareInfo);

            var embeddedProcessNode = nodeCompareInfo.NodeToCompareWith as EmbeddedProcessNode;
            if (NodeType == nodeCompareInfo.NodeToCompareWith.NodeType)
            {
                if (this.ProcessIdentity.Id != embeddedProcessNode?.ProcessIdentity?.Id)
                {
                    nodeResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Process), this.ProcessIdentity.Name, embeddedProcessNode?.ProcessIdentity?.Name, ArtefactCompareResultStatus.Changed);
                }
            }

            return nodeResult;
        }
    }

    [CollectionDataContract]
    public class NodeIdentityCollection : BaseCollection<NodeIdentity>
    {
        /// <summary>
        /// The stored copy carries only the Id of the source; the new object, not the argument, is
        /// added and returned.
        /// </summary>
        public NodeIdentity AddCopy(NodeIdentity nodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeIdentity), nodeIdentity);

            var nodeIdentityCopy = new NodeIdentity();
            nodeIdentityCopy.Id = nodeIdentity.Id;
            this.Add(nodeIdentityCopy);
            return nodeIdentityCopy;
        }

        /// <summary>
        /// Removes only the first element with a matching Id, since the found flag stops the loop;
        /// any duplicates stay. Returns false when nothing matched.
        /// </summary>
        public bool RemoveNodeUsingId(int nodeId)
        {
            bool found = false;

            for (int i = 0; (i < this.Count) && !found; i++)
            {
                if (this[i].Id == nodeId)
                {
                    this.RemoveAt(i);
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Returns the first element with a matching Id, or null when there is none.
        /// </summary>
        public NodeIdentity GetNodeUsingId(int nodeId)
        {
            NodeIdentity nodeIdentity = null;
            bool found = false;

            for (int i = 0; (i < this.Count) && !found; i++)
            {
                NodeIdentity tempNodeIdentity = this[i];

                if (tempNodeIdentity.Id == nodeId)
                {
                    nodeIdentity = tempNodeIdentity;
                    found = true;
                }
            }

            return nodeIdentity;
        }
    }

    /// <summary>
    /// Lightweight description of a node, used in BranchingRules.OutcomeNodes.
    /// </summary>
    [DataContract]
    public class NodeSummary
    {
        public NodeSummary()
        {
            this.Initialize();
        }

        [DataMember]
        public NodeIdentity Identity { get; set; }

        [DataMember]
        public bool IsLibraryItem { get; set; }

        [DataMember]
        public string LibraryItemName { get; set; }

        [DataMember]
        public bool IsDependentNodeOptional { get; set; }

        [DataMember]
        public int CombinedActivityType { get; set; }

        [DataMember]
        public ProcessIdentity EmbeddedProcess { get; set; }

        [DataMember]
        public bool IsAutomaticActivity { get; set; }

        /// <summary>
        /// Keeps Identity and EmbeddedProcess non-null, which lets NodeSummaryCollection read
        /// Identity.Id without a null check.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new NodeIdentity();
            this.EmbeddedProcess = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    [CollectionDataContract]
    public class NodeSummaryCollection : BaseCollection<NodeSummary>
    {
        /// <summary>
        /// Relies on Initialize having created the copy's Identity; only Identity.Id is
        /// transferred, so the library, optional and activity-type members stay at their defaults.
        /// </summary>
        public NodeSummary AddCopy(NodeSummary nodeSummary)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeSummary), nodeSummary);

            var nodeSummaryCopy = new NodeSummary();
            nodeSummaryCopy.Identity.Id = nodeSummary.Identity.Id;
            this.Add(nodeSummaryCopy);
            return nodeSummaryCopy;
        }

        /// <summary>
        /// Removes the first summary whose Identity.Id matches and stops there. Returns false when
        /// none matches.
        /// </summary>
        public bool RemoveNodeUsingId(int nodeId)
        {
            bool found = false;

            for (int i = 0; (i < this.Count) && !found; i++)
            {
                if (this[i].Identity.Id == nodeId)
                {
                    this.RemoveAt(i);
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// First match by Identity.Id, or null when there is none.
        /// </summary>
        public NodeSummary GetNodeUsingId(int nodeId)
        {
            NodeSummary currentNodeSummary = null;
            bool found = false;

            for (int i = 0; (i < this.Count) && !found; i++)
            {
                NodeSummary tempNodeSummary = this[i];

                if (tempNodeSummary.Identity.Id == nodeId)
                {
                    currentNodeSummary = tempNodeSummary;
                    found = true;
                }
            }

            return currentNodeSummary;
        }
    }

    /// <summary>
    /// Has no members of its own; it differs from the base Node only in how CompareWith reports the
    /// start event type.
    /// </summary>
    [DataContract]
    public class StartNode : Node
    {
        public StartNode()
            : base()
        {
            this.Initialize();
        }

        public StartNode(ProcessSummary process)
            : base(process)
        {
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

            var nodeResult = base.CompareWith(nodeCompareInfo);
            var startNode = nodeCompareInfo.NodeToCompareWith as StartNode;

            // When the other node is not a StartNode, startNode is null. The lifted comparison
            // then counts as a difference, and the other side is shown as an empty string.
            if (this.StartNodeEventType != startNode?.StartNodeEventType)
            {
                var startNodeEventType = EnumDescriptor.GetDescription(this.StartNodeEventType);
                var otherServerStartNodeEventType = startNode == null ? string.Empty : EnumDescriptor.GetDescription(startNode.StartNodeEventType);
                // Both descriptions are filed under the TransactionType label.
                nodeResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.TransactionType), startNodeEventType, otherServerStartNodeEventType, ArtefactCompareResultStatus.Changed);
            }

            return nodeResult;
        }
    }

    [DataContract]
    public class EndNode : Node
    {
        public EndNode()
            : base()
        {
            this.Initialize();
        }

        public EndNode(ProcessSummary process)
            : base(process)
        {
        }

        /// <summary>
        /// Only delegates to the base load; an EndNode has no extra repository data.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
        }

        public override void SaveToRepository()
        {
            base.SaveToRepository();
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo), nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull(nameof(nodeCompareInfo.NodeToCompareWith), nodeCompareInfo.NodeToCompareWith);

            var nodeResult = base.CompareWith(nodeCompareInfo);
            var otherEndNode = nodeCompareInfo.NodeToCompareWith as EndNode;

            // Mirrors StartNode: a non-EndNode counterpart makes otherEndNode null, which is
            // reported as Changed with an empty description for the other side.
            if (this.EndNodeEventType != otherEndNode?.EndNodeEventType)
            {
                var currentEndNodeEventType = EnumDescriptor.GetDescription(this.EndNodeEventType);
                var otherEndNodeEventType = otherEndNode == null ? string.Empty : EnumDescriptor.GetDescription(otherEndNode.EndNodeEventType);
                nodeResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.TransactionType), currentEndNodeEventType, otherEndNodeEventType, ArtefactCompareResultStatus.Changed);
            }

            return nodeResult;
        }
    }
}
