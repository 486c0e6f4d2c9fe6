/*
 * Models one step of a workflow process: its identity, its links to origin, destination and
 * dependant steps, milestones, events, states, branching rules and diagram layout, plus the code
 * that moves this data between forms. ConvertToXml and ConvertFromXml write and read a nodedata
 * element whose tag names must match on both sides. The diagram layout travels inside nodedata as
 * an escaped inner document, built by GetDesignTimeSettingsAsXML and read back by the private
 * SetDesignTimeSettingsFromXML. ConvertToBasicXml writes a reduced export and ConvertFromXpdl
 * handles XPDL import, while the Load and Save methods get a fresh node repository from
 * RepositoryFactory on each call. Validate appends error strings to a caller's list, CompareWith
 * records property differences against another node, and equality rests only on the identity id
 * plus the embedded process count.
 */
namespace DalsaTix.Core.Model.Nodes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Annotations;
    using DalsaTix.Core.Model.Attachments;
    using DalsaTix.Core.Model.CollaborationNodes;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.GroupArtifacts;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SwimLanes;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.Variables;
    using Agility.Common;
    using Skins = DalsaTix.Core.Model.Skins;

    /// <summary>
    /// Represents a Node in the system.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    
    [XmlInclude(typeof(StartNode))]
    [XmlInclude(typeof(DecisionNode))]
    [XmlInclude(typeof(EmbeddedProcessNode))]
    [XmlInclude(typeof(EndNode))]
    [XmlInclude(typeof(OrdinaryActivity))]
    [XmlInclude(typeof(ScriptActivity))]
    [XmlInclude(typeof(DotNetActivity))]
    [XmlInclude(typeof(WebServiceActivity))]
    [XmlInclude(typeof(XmlActivity))]
    [XmlInclude(typeof(CSharpScriptActivity))]
    [XmlInclude(typeof(VBDotNetScriptActivity))]
    [XmlInclude(typeof(CreateNewJobActivity))]
    [XmlInclude(typeof(CreateSubJobActivity))]
    [XmlInclude(typeof(DataAccessActivity))]
    [XmlInclude(typeof(ResourceInfoActivity))]
    [XmlInclude(typeof(JobOwnerActivity))]
    [XmlInclude(typeof(JobVariableInfoActivity))]
    [XmlInclude(typeof(SleepActivity))]
    [XmlInclude(typeof(DesignActivity))]
    [XmlInclude(typeof(ActivityNode))]
    [XmlInclude(typeof(DocumentReviewCaptureActivity))]
    [XmlInclude(typeof(ExtractionCaptureActivity))]
    [XmlInclude(typeof(ScanCaptureActivity))]
    [XmlInclude(typeof(SeparationClassificationCaptureActivity))]
    [XmlInclude(typeof(ValidationCaptureActivity))]
    [XmlInclude(typeof(VerificationCaptureActivity))]
    [XmlInclude(typeof(DocumentConversionActivity))]
    [XmlInclude(typeof(BarcodePatchcodeDetectionActivity))]
    [XmlInclude(typeof(OCRActivity))]
    [KnownType(typeof(BarcodePatchcodeDetectionActivity))]
    [KnownType(typeof(OCRActivity))]

    [KnownType(typeof(StartNode))]
    [KnownType(typeof(ActivityNode))]
    [KnownType(typeof(DecisionNode))]
    [KnownType(typeof(EmbeddedProcessNode))]
    [KnownType(typeof(EndNode))]
    [KnownType(typeof(OrdinaryActivity))]
    [KnownType(typeof(ScriptActivity))]
    [KnownType(typeof(DotNetActivity))]
    [KnownType(typeof(WebServiceActivity))]
    [KnownType(typeof(XmlActivity))]
    [KnownType(typeof(CSharpScriptActivity))]
    [KnownType(typeof(VBDotNetScriptActivity))]
    [KnownType(typeof(CreateNewJobActivity))]
    [KnownType(typeof(CreateSubJobActivity))]
    [KnownType(typeof(DataAccessActivity))]
    [KnownType(typeof(ResourceInfoActivity))]
    [KnownType(typeof(JobOwnerActivity))]
    [KnownType(typeof(JobVariableInfoActivity))]
    [KnownType(typeof(SleepActivity))]
    [KnownType(typeof(DesignActivity))]
    [KnownType(typeof(DocumentReviewCaptureActivity))]
    [KnownType(typeof(ExtractionCaptureActivity))]
    [KnownType(typeof(ScanCaptureActivity))]
    [KnownType(typeof(SeparationClassificationCaptureActivity))]
    [KnownType(typeof(ValidationCaptureActivity))]
    [KnownType(typeof(VerificationCaptureActivity))]
    [KnownType(typeof(DocumentConversionActivity))]
    [DataContract]
    public class Node : IRepositoryPersistable, IXmlConvertible
    {
        // Linked steps are held as NodeSummary entries. The XML readers Add to these collections
        // in place, while the XPDL readers and the repository loaders swap in whole new
        // collections. Initialize assigns fresh empty collections again, so a new or deserialised
        // node never starts with null lists.
        private NodeSummaryCollection origins = new NodeSummaryCollection();
        private NodeSummaryCollection dependants = new NodeSummaryCollection();
        private NodeSummaryCollection destinations = new NodeSummaryCollection();
        private ProcessSummary process;
        private NodeStatus status;
        private bool trackVariableChanges;
        private string embeddedname = string.Empty;
        private string helpText;
        private bool isAfterStartNode;
        private int pathId;
        private string libraryItemName = string.Empty;
        // Part of node equality and of the hash code together with Identity.Id, so two nodes with
        // the same id but different embedded process counts compare unequal. ConvertFromXml reads
        // it from embeddedproccount, and both XML writers emit it.
        private short embeddedprocesscount;
        // Starts at 100 here and again in Initialize. ConvertToXml writes the real value, but
        // ConvertToBasicXml always writes 100 whatever this field holds.
        private short activationProbability = 100;
        private BranchingRules branchingRules;
        private bool islibraryItem;
        private TextPosition titlePosition;
        private string nodeDescription = string.Empty;
        private TextPosition textPosition;
        private string colour = string.Empty;
        private bool inheritNodeGroupColorFromSystem;
        private double height;
        private double width;
        private double nodeXPosition;
        private double nodeYPosition;
        private bool allocate;
        private bool mobileFriendly;
        // Holds a bit set that is read as NodeRuntimeSettings flags. GetRuntimeSettingsFromXml
        // derives the two score flags and the branching xor flag from it. Setting those properties
        // afterwards does not write back into this value, and ConvertToXml exports this raw
        // number, not the derived properties.
        private short runtimeSettings;
        private StartNodeEventType startNodeEventType;
        private EndNodeEventType endNodeEventType;
        private AnnotationCollection annotations = new AnnotationCollection();
        private AttachmentCollection attachments = new AttachmentCollection();
        private string simulationId = string.Empty;
        private bool shouldEvaluateScoreWhenAvailable;
        private bool shouldEvaluateScoreWhenCompleted;
        private bool includeInAnalytics;
        // Guards LoadFromDBForEvaluation so runtime data is fetched at most once per instance. It
        // is not a DataMember and Initialize does not reset it, so it only changes through that
        // method.
        private bool runtimeObjectDataPopulated = false;

        /// <summary>
        /// Initializes a new instance of the Node class.
        /// </summary>
        public Node()
        {
            // Both construction and DataContract deserialisation go through Initialize, so the two
            // paths produce the same starting values.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the Node class.
        /// </summary>
        /// <param name="process">The process the node belongs to.</param>
        public Node(ProcessSummary process)
            : this()
        {
            // A null process is rejected up front. ConvertToXml, Validate and the repository
            // loaders all dereference the process, and none of them checks it for null.
            ArgumentValidator.ValidateForNotNull("process", process);
            this.process = process;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the node's identity.
        /// </summary>
        [DataMember]
        public NodeIdentity Identity { get; set; }
        
        /// <summary>
        /// Gets or sets the set of references that for DotNetActivity node.
        /// </summary>
        public DotNetReferenceIdentityCollection DotNetReferenceIdentities { get; set; }

        /// <summary>
        /// Gets or sets the arefact process.
        /// </summary>
        [DataMember]
        public ProcessSummary Process
        {
            get
            {
                // Replacing the process here also changes which process the repository queries and
                // XML exports refer to. Nodes built with the parameterless constructor have no
                // process until this setter is used.
                return this.process;
            }

            set
            {
                this.process = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of node.
        /// </summary>
        [DataMember]
        public NodeType NodeType
        {
            get
            {
                // NodeType has no backing field of its own: it reads and writes Identity.NodeType.
                // Identity must therefore be non-null, which Initialize ensures, and assigning a
                // new Identity also changes the type this property reports.
                return this.Identity.NodeType;
            }

            set
            {
                this.Identity.NodeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of nodes that are the origin of this node.
        /// </summary>
        [DataMember]
        public NodeSummaryCollection Origins
        {
            get
            {
                // A null assignment is allowed here. Validate tolerates a null list, but
                // ConvertToBasicXml and GetOriginsAsXml iterate Origins without a check.
                return this.origins;
            }

            set
            {
                this.origins = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of nodes that this node is a dependent of.
        /// </summary>
        [DataMember]
        public NodeSummaryCollection Dependants
        {
            get
            {
                // ConvertFromXml appends to this collection, and ConvertFromXpdl replaces it. For
                // AND or parallel joins the entries list the incoming steps this node depends on.
                return this.dependants;
            }

            set
            {
                this.dependants = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of nodes that are the destinations of this node.
        /// </summary>
        [DataMember]
        public NodeSummaryCollection Destinations
        {
            get
            {
                // LoadDestinations only refills this when it is null or empty, so a list already
                // holding entries stays cached.
                return this.destinations;
            }

            set
            {
                this.destinations = value;
            }
        }

        /// <summary>
        /// Gets or sets the milestone associated with the node becoming available.
        /// </summary>
        [DataMember]
        public MilestoneSummary MilestoneAvailable {get; set;}

        /// <summary>
        /// Gets or sets the milestone associated with the node becoming completed.
        /// </summary>
        [DataMember]
        public MilestoneSummary MilestoneCompleted { get; set; }

        /// <summary>
        /// Gets or sets the due date milestone.
        /// </summary>
        [DataMember]
        public MilestoneSummary DueDateMilestone { get; set; }

        /// <summary>
        /// Gets or sets the designTimeSettingsXml.
        /// This is only used when retrieving a node using Export Process.
        /// As other wise this propery is not stored in the DalsaTix.Core.Model.Node class
        /// and is stored in Node_DesignTimeData table.
        /// </summary>
        [DataMember]
        public string DesignTimeSettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the state summary collection.
        /// </summary>
        [DataMember]
        public StateSummaryCollection States { get; set; }

        /// <summary>
        /// Gets or sets the primary event this node will fire when it becomes available.
        /// </summary>
        [DataMember]
        public EventIdentity AvailableFireEvent { get; set; }

        /// <summary>
        /// Gets or sets the primary event this node will fire when it becomes completed.
        /// </summary>
        [DataMember]
        public EventIdentity CompletedFireEvent { get; set; }

        /// <summary>
        /// Gets or sets the node's status in the system.
        /// </summary>
        [DataMember]
        public NodeStatus Status
        {
            // Initialize sets the status to Active. It is not part of any XML form written here.
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Gets or sets true when the node is immediately preceded by a start point.
        /// </summary>
        [DataMember]
        public bool IsAfterStartNode
        {
            get
            {
                // Set by XPDL import when any origin is a start point. Validate reads it to skip
                // the origin checks, and the XML writers export it as isstartnode in 1/0 form.
                return this.isAfterStartNode;
            }

            set
            {
                this.isAfterStartNode = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of EmbeddedProcess for this node.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get
            {
                // Feeds equality and hashing. Changing it while the node is a key in a dictionary
                // or hash set leaves the node stored under its old hash.
                return this.embeddedprocesscount;
            }

            set
            {
                this.embeddedprocesscount = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the embedded process.
        /// </summary>
        [DataMember]
        public string EmbeddedName
        {
            get
            {
                // For embedded process nodes this text doubles as the id of the process that is
                // run. ConvertFromXml copies it into EmbeddedProcessNode.ProcessIdentity.Id, and
                // the exporters look up the process name with it.
                return this.embeddedname;
            }

            set
            {
                this.embeddedname = value;
            }
        }

        /// <summary>
        /// Gets or sets the original Id of the node prior to simulation.
        /// </summary>
        [DataMember]
        public string SimulationId
        {
            get
            {
                return this.simulationId;
            }

            set
            {
                this.simulationId = value;
            }
        }

        /// <summary>
        /// Gets or sets the pathId of the node.
        /// </summary>
        [DataMember]
        public int PathId
        {
            get
            {
                return this.pathId;
            }

            set
            {
                this.pathId = value;
            }
        }

        /// <summary>
        /// Gets or sets the help text for the node.
        /// </summary>
        [DataMember]
        public string HelpText
        {
            get
            {
                return this.helpText;
            }

            set
            {
                this.helpText = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the node should track variables.
        /// </summary>
        [DataMember]
        public bool TrackVariableChanges
        {
            get
            {
                return this.trackVariableChanges;
            }

            set
            {
                this.trackVariableChanges = value;
            }
        }

        /// <summary>
        /// Gets or sets the branching rules for the step.
        /// </summary>
        [DataMember]
        public BranchingRules BranchingRules
        {
            get
            {
                return this.branchingRules;
            }

            set
            {
                this.branchingRules = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Library Item.
        /// </summary>
        [DataMember]
        public bool IsLibraryItem
        {
            get
            {
                return this.islibraryItem;
            }

            set
            {
                this.islibraryItem = value;
            }
        }

        /// <summary>
        /// Gets or sets libraryItem name.
        /// </summary>
        [DataMember]
        public string LibraryItemName
        {
            get
            {
                return this.libraryItemName;
            }

            set
            {
                this.libraryItemName = value;
            }
        }

        /// <summary>
        /// Gets or sets the situation allows a customer to indicate how often work will encounter a given node. Typical selections are 15%, 25%, 50%, 75%, 100%.
        /// </summary>
        [DataMember]
        public short ActivationProbability
        {
            get
            {
                // Read from activationprobability as a short. Exported by ConvertToXml, but
                // replaced by a fixed 100 in ConvertToBasicXml.
                return this.activationProbability;
            }

            set
            {
                this.activationProbability = value;
            }
        }

        /// <summary>
        /// Gets or sets the title position of the node.
        /// </summary>
        [DataMember]
        public TextPosition TitlePosition
        {
            get
            {
                // ConvertFromXml casts titleposno to this enum. Both XML writers always emit 5, so
                // a node read back from them gets the enum member with value 5, whatever its title
                // position was before export.
                return this.titlePosition;
            }

            set
            {
                this.titlePosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the node.
        /// </summary>
        [DataMember]
        public string NodeDescription
        {
            get
            {
                return this.nodeDescription;
            }

            set
            {
                this.nodeDescription = value;
            }
        }
        /// <summary>
        /// Gets or sets the position of the text for the node.
        /// </summary>
        [DataMember]
        public TextPosition TextPosition
        {
            get
            {
                return this.textPosition;
            }

            set
            {
                this.textPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the condidion of the node.
        /// </summary>
        [DataMember]
        public string ConditionPathDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Score should be calculated when node becomes available.
        /// </summary>
        [DataMember]
        public bool ShouldEvaluateScoreWhenAvailable
        {
            get
            {
                return this.shouldEvaluateScoreWhenAvailable;
            }

            set
            {
                this.shouldEvaluateScoreWhenAvailable = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Score should be calculated when node is completed.
        /// </summary>
        [DataMember]
        public bool ShouldEvaluateScoreWhenCompleted
        {
            get
            {
                return this.shouldEvaluateScoreWhenCompleted;
            }

            set
            {
                this.shouldEvaluateScoreWhenCompleted = value;
            }
        }

        /// <summary>
        /// Gets or sets the node's colour.
        /// </summary>
        [DataMember]
        public string Colour
        {
            get
            {
                // GetNodeColor takes six characters from index 3 of this text, so a non-empty
                // colour must have at least nine characters for comparison output.
                return this.colour;
            }

            set
            {
                this.colour = value;
            }
        }

        /// <summary>
        /// Gets or sets the node's inherit node group color from system.
        /// </summary>
        [DataMember]
        public bool InheritNodeGroupColorFromSystem
        {
            get
            {
                return this.inheritNodeGroupColorFromSystem;
            }

            set
            {
                this.inheritNodeGroupColorFromSystem = value;
            }
        }
        /// <summary>
        /// Gets or sets the NodeColorGroup of the node.
        /// </summary>
        [DataMember]
        public NodeColorGroup NodeColorGroup { get; set; }

        /// <summary>
        /// Gets or sets the height of the node.
        /// </summary>
        [DataMember]
        public double Height
        {
            get
            {
                return this.height;
            }
            
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the node.
        /// </summary>
        [DataMember]
        public double Width
        {
            get
            {
                return this.width;
            }
            
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the X position of the node.
        /// </summary>
        [DataMember]
        public double XPosition
        {
            get
            {
                return this.nodeXPosition;
            }

            set
            {
                this.nodeXPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y position of the node.
        /// </summary>
        [DataMember]
        public double YPosition
        {
            get
            {
                return this.nodeYPosition;
            }

            set
            {
                this.nodeYPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating true if the node should be treated as an allocable item.
        /// </summary>
        [DataMember]
        public bool Allocate
        {
            get
            {
                return this.allocate;
            }

            set
            {
                this.allocate = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the node is mobile friendly.
        /// </summary>
        [DataMember]
        public bool MobileFriendly
        {
            get { return mobileFriendly; }
            set { this.mobileFriendly = value; }
        }

        /// <summary>
        /// Gets or sets the run time settings of the node.
        /// </summary>
        [DataMember]
        public short RuntimeSettings
        {
            get
            {
                // Exported as runtimesettings. In document export ConvertToXml also expands the
                // two score flags of this value into separate 1/0 elements.
                return this.runtimeSettings;
            }

            set
            {
                this.runtimeSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the event type for start node.
        /// </summary>
        [DataMember]
        public StartNodeEventType StartNodeEventType
        {
            get
            {
                return this.startNodeEventType;
            }

            set
            {
                this.startNodeEventType = value;
            }
        }

        /// <summary>
        /// Gets or sets the event type for end node.
        /// </summary>
        [DataMember]
        public EndNodeEventType EndNodeEventType
        {
            get
            {
                return this.endNodeEventType;
            }

            set
            {
                this.endNodeEventType = value;
            }
        }

        /// <summary>
        /// Gets or sets the annotation collection.
        /// </summary>
        [DataMember]
        public AnnotationCollection Annotations
        {
            get
            {
                return this.annotations;
            }

            // Both XML writers iterate or convert this collection without a null check, so keep it
            // non-null. Initialize and the field initialiser both create an empty one.
            set
            {
                this.annotations = value;
            }
        }

        /// <summary>
        /// Gets or sets the attachment collection.
        /// </summary>
        [DataMember]
        public AttachmentCollection Attachments
        {
            get
            {
                // Like Annotations, this must stay non-null for ConvertToXml, ConvertToBasicXml
                // and GetDesignTimeSettingsAsXml.
                return this.attachments;
            }

            set
            {
                this.attachments = value;
            }
        }

        /// <summary>
        /// Gets or sets the node's SwimLaneIdentity.
        /// </summary>
        [DataMember]
        public SwimLaneIdentity SwimLane { get; set; }

        /// <summary>
        /// Gets or sets the collection of collaborations connected to the node.
        /// </summary>
        [DataMember]
        public CollaborationNodeCollection CollaborationNodes { get; set; }

        /// <summary>
        /// Gets or sets the collection of group artifacts.
        /// </summary>
        [DataMember]
        public GroupArtifactCollection GroupArtifacts { get; set; }
        /// <summary>
        /// Gets or sets the SkinIdentity.
        /// </summary>
        [DataMember]
        public Skins.SkinIdentity SkinIdentity { get; set; }

        /// <summary>
        /// gets or sets the IncludeInAnalytics.
        /// </summary>
        [DataMember]
        public bool IncludeInAnalytics
        {
            get
            {
                return includeInAnalytics;
            }

            set
            {
                includeInAnalytics = value;
            }
        }

        /// <summary>
        /// Gets or sets the NodeRuntimeData.
        /// </summary>
        [DataMember]
      
        public NodeRuntimeData RuntimeData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether partial completion is required.
        /// </summary>
        [DataMember]
        public bool PartialCompletion { get; set; }

        /// <summary>
        /// Gets or sets the Design Time Type.
        /// </summary>
        [DataMember]
        public short DesignTimeType { get; set; }

        /// <summary>
        /// Gets or sets the DebugMode.
        /// </summary>
        [DataMember]
        public bool DebugMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the node is an import of from an upgrade.
        /// </summary>
        [DataMember]
        public bool IsImportOrUpgrade { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the node is is a quick workflow solution publish.
        /// </summary>
        [DataMember]
        public bool IsQuickWorkflowSolutionPublish { get; set; }
        #endregion

        #region Public Method

        /// <summary>
        /// Gets the enumeration of the combined activity type.
        /// </summary>
        /// <param name="node">The node to get the combined activity type of.</param>
        /// <returns>The enumeration of the combined activity type.</returns>
        public static LiveActivityType GetCombinedActivityType(Node node)
        {
            // Starts as None, which is what comes back for any node that is not an ActivityNode
            // and for activity types missing from the chosen table.
            LiveActivityType combinedActivityType = LiveActivityType.None;

            if (node as ActivityNode != null)
            {
                // The Automatic flag decides which table is used, and the same node type can map
                // to two different results. For example, a CreateNewJobActivity gives
                // AutoCreateNewJob when automatic and ManualCreateNewJob when not.
                if (((ActivityNode)node).Automatic)
                {
                    combinedActivityType = GetAutoCombinedActivityType(node);
                }
                else
                {
                    combinedActivityType = GetManualCombinedActivityType(node);
                }
            }

            return combinedActivityType;
        }

        /// <summary>
        /// Determines whether this node is a task.
        /// </summary>
        /// <param name="node">The node to test if it is a task.</param>
        /// <returns>True if this node is a task otherwise false.</returns>
        public static bool IsTask(Node node)
        {
            bool isTask = false;
            // Unlike GetCombinedActivityType, this ignores the Automatic flag and does not require
            // an ActivityNode. A node is a task when its NodeType appears in either table: a
            // SleepActivity is only in the automatic table and still counts, while StartPoint is
            // in neither table and gives false.
            if (GetAutoCombinedActivityType(node) == LiveActivityType.None)
            {
                if (GetManualCombinedActivityType(node) != LiveActivityType.None)
                {
                    isTask = true;
                }
            }
            else
            {
                isTask = true;
            }

            return isTask;
        }

        /// <summary>
        /// Override the == comparision operator.
        /// </summary>
        /// <param name="node1">The first node to compare.</param>
        /// <param name="node2">The node to compare with.</param>
        /// <returns>True if these objects are equal.</returns>
        public static bool operator ==(Node node1, Node node2)
        {
            bool condition = false;
            // Two nulls count as equal. The casts to object keep these null tests from calling
            // this operator again and recursing.
            if ((object)node1 == null && (object)node2 == null)
            {
                condition = true;
            }
            else if ((object)node1 != null && (object)node2 != null)
            {
                // Only Identity.Id and EmbeddedProcessCount decide equality. Name, type, process
                // and every other property are ignored. For example, nodes with ids 7 and 7 but
                // counts 0 and 1 compare unequal, while two nodes with id 7 and count 0 are equal
                // even if their names differ.
                if ((node1.Identity.Id == node2.Identity.Id)
                     && (node1.EmbeddedProcessCount == node2.EmbeddedProcessCount))
                {
                    condition = true;
                }
            }

            return condition;
        }

        /// <summary>
        /// Overrides the <> operator.
        /// </summary>
        /// <param name="node1">The node1 on the lft hand side of the comparision operator.</param>
        /// <param name="node2">The node2 on the right hand side of the comparision operator.</param>
        /// <returns>True if node1 is not equal to node2 otherwise false.</returns>
        public static bool operator !=(Node node1, Node node2)
        {
            bool condition = false;
            // Written out branch by branch, but each branch gives the negation of operator ==.
            // Exactly one null means unequal, two nulls mean equal, and two instances differ when
            // either the id or the embedded process count differs.
            if ((object)node1 == null && (object)node2 != null)
            {
                condition = true;
            }
            else if ((object)node1 != null && (object)node2 == null)
            {
                condition = true;
            }
            else if ((object)node1 != null && (object)node2 != null)
            {
                if ((node1.Identity.Id != node2.Identity.Id)
                     || (node1.EmbeddedProcessCount != node2.EmbeddedProcessCount))
                {
                    condition = true;
                }
            }

            return condition;
        }

        /// <summary>
        /// Override the Equals of object class.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True if these objects are equal.</returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            // Any argument that is not a Node, including null, gives false. Otherwise the decision
            // goes to operator ==, so Equals, == and GetHashCode all rest on the same two values.
            Node node = obj as Node;
            
            if (node != null)
            {
                isEqual = (this == node);
            }

            return isEqual;
        }

        /// <summary>
        /// Gets a hash code from the identity id and EmbeddedProcessCount, the values Equals compares.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Combines the same two values with XOR so that equal nodes hash alike. A null
            // Identity falls back to the count alone.
            return this.Identity == null ? this.EmbeddedProcessCount.GetHashCode() : this.Identity.Id.GetHashCode() ^ this.EmbeddedProcessCount.GetHashCode();
        }

        public virtual void LoadFromDBForEvaluation()
        {
            // After the first call the flag makes further calls do nothing: only that first call
            // asks the node repository to fill in runtime data on this instance. Nothing resets
            // the flag, so later changes in the store are not seen by the same object.
            if (!runtimeObjectDataPopulated)
            {
                RepositoryFactory.CreateNodeRepository().GetRuntimeDataForNode(this);
                runtimeObjectDataPopulated = true;
            }
        }

        /// <summary>
        /// Loads the Destinations for the node.
        /// </summary>
        public virtual void LoadDestinations()
        {
            // Lazy load: only a null or empty Destinations list is refilled. A list that already
            // has entries, for example from ConvertFromXml, is kept as it is.
            if ((this.Destinations == null) || (this.Destinations != null && this.Destinations.Count == 0))
            {
                // End points are skipped, so their Destinations stay null or empty. Process and
                // Identity must be set for the query, which is keyed by the process identity and
                // this node's id.
                if (this.NodeType != NodeType.EndPoint)
                {
                    INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
                    this.Destinations = nodeRepository.GetDestinations(Process.Identity, Identity.Id);
                }
            }
        }
		
        public virtual void LoadDestinationsWithTheirNames()
        {
            // Unlike LoadDestinations, this always queries and replaces Destinations, even when it
            // already holds entries, and it does not skip end points.
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            this.Destinations = nodeRepository.GetDestinationsWithNames(Process.Identity, Identity.Id);
        }

        /// <summary>
        /// Loads the branching rules for the node.
        /// </summary>
        public void LoadBranchingRules()
        {
            // Load branching rules as required
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            // A fresh BranchingRules object is created before the rules are fetched. A DefaultNode
            // or BranchingRuleXor value held by the previous object is therefore not carried over;
            // only Rules is filled from the repository.
            this.BranchingRules = new BranchingRules();
            this.BranchingRules.Rules = nodeRepository.GetNodeBranchingRules(Process.Identity, Identity);
        }

        /// <summary>
        /// Set process level references.
        /// </summary>
        /// <param name="processDotNetReferences">List of process level dot net references.</param>
        public void SetProcessDotNetReferences(DotNetReferenceIdentityCollection processDotNetReferences)
        {
            // Only C# and VB.NET script activities take process-level references; other node types
            // keep their current collection. The collection is assigned by reference, so later
            // changes made through either holder are seen by both.
            if (this.NodeType == NodeType.VBNetActivity || this.NodeType == NodeType.CSharpActivity)
            {
                this.DotNetReferenceIdentities = processDotNetReferences;
            }
        }

        /// <summary>
        /// Adds Branching Rule Variable References
        /// </summary>
        /// <param name="variableStore">
        /// The Variable Store.
        /// </param>
        public void AddBranchingRuleVariableReferences(VariableStore variableStore)
        {
            // The work is done by the node repository, which receives this node and the caller's
            // variable store.
            RepositoryFactory.CreateNodeRepository().AddBranchingRuleVariableReferences(this, variableStore);
        }

        /// <summary>
        /// Loads the node from the database.
        /// </summary>
        public virtual void LoadFromRepository()
        {
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            // GetNode receives this instance and its return value is not used, so any loading
            // happens on the object passed in.
            nodeRepository.GetNode(this);
        }

        /// <summary>
        /// Saves this node to the database.
        /// </summary>
        public virtual void SaveToRepository()
        {
            // Each branching rule condition is rewritten into the new rule format before saving.
            // The stored text is therefore the converted script, and the rules on this object hold
            // that converted text after the call.
            UpdateBranchingRuleConditions();
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            // Start nodes are never sent to AddNode, so their Identity stays as it is. For every
            // other node, Identity is replaced by whatever the repository returns, which can
            // change the id used by equality and hashing.
            if (!(this is StartNode))
            {
               this.Identity =  nodeRepository.AddNode(this);
            }
        }

        /// <summary>
        /// Gets the node's name and origins from the database.
        /// </summary>
        public virtual void LoadNodeOriginsWithNames()
        {
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            // Replaces Origins with repository results that include node names. ConvertToXml calls
            // this for end points in document export, because the origin tables written there show
            // those names.
            this.Origins = nodeRepository.GetNodeOriginsWithNames(this.Process.Identity, this.Identity);
        }
        /// <summary>
        /// Gets the origins and status of the node.
        /// </summary>
        public virtual void GetNodeOriginsAndStartNodeStatus()
        {
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
            // The repository fills this instance in place and the call returns nothing.
            nodeRepository.GetNodeOriginsAndStartNodeStatus(this);
        }

        /// <summary>
        /// Copies all properties from this node into the given node.
        /// </summary>
        /// <param name="node">The node to copy the info into.</param>
        public virtual void CopyNodeData(Node node)
        {
            // Values flow from the argument into this instance. Reference values are assigned, not
            // cloned, so afterwards both nodes share the same collections, rules, identity and
            // process objects. SimulationId, InheritNodeGroupColorFromSystem, NodeColorGroup,
            // SkinIdentity, IncludeInAnalytics, RuntimeData, PartialCompletion, DebugMode and
            // DotNetReferenceIdentities are not copied.
            ArgumentValidator.ValidateForNotNull("node", node);
            this.ActivationProbability = node.ActivationProbability;
            this.Allocate = node.Allocate;
            this.Annotations = node.Annotations;
            this.Attachments = node.Attachments;
            this.AvailableFireEvent = node.AvailableFireEvent;
            this.BranchingRules = node.BranchingRules;
            this.CollaborationNodes = node.CollaborationNodes;
            this.Colour = node.Colour;
            this.CompletedFireEvent = node.CompletedFireEvent;
            this.Dependants = node.Dependants;
            this.DesignTimeSettingsXml = node.DesignTimeSettingsXml;
            this.Destinations = node.Destinations;
            this.EmbeddedName = node.EmbeddedName;
            this.EmbeddedProcessCount = node.EmbeddedProcessCount;
            this.EndNodeEventType = node.EndNodeEventType;
            this.GroupArtifacts = node.GroupArtifacts;
            this.Height = node.Height;
            this.HelpText = node.HelpText;
            // Identity is assigned before NodeType because NodeType is stored on Identity. From
            // this point, the NodeType assignment further down writes into the identity object now
            // shared with the source node.
            this.Identity = node.Identity;
            this.IsAfterStartNode = node.IsAfterStartNode;
            this.IsLibraryItem = node.IsLibraryItem;
            this.LibraryItemName = node.LibraryItemName;
            this.MilestoneAvailable = node.MilestoneAvailable;
            this.MilestoneCompleted = node.MilestoneCompleted;
            this.MobileFriendly = node.MobileFriendly;
            this.NodeDescription = node.NodeDescription;
            this.NodeType = node.NodeType;
            this.Origins = node.Origins;
            this.PathId = node.PathId;
            this.Process = node.Process;
            this.RuntimeSettings = node.RuntimeSettings;
            this.ShouldEvaluateScoreWhenAvailable = node.ShouldEvaluateScoreWhenAvailable;
            this.ShouldEvaluateScoreWhenCompleted = node.ShouldEvaluateScoreWhenCompleted;
            this.StartNodeEventType = node.StartNodeEventType;
            this.States = node.States;
            this.Status = node.Status;
            this.SwimLane = node.SwimLane;
            this.TextPosition = node.TextPosition;
            this.ConditionPathDescription = node.ConditionPathDescription;
            this.TitlePosition = node.TitlePosition;
            this.TrackVariableChanges = node.TrackVariableChanges;
            this.Width = node.Width;
            this.XPosition = node.XPosition;
            this.YPosition = node.YPosition;
            this.DesignTimeType = node.DesignTimeType;
        }
                       
        #endregion

        /// <summary>
        /// Generic convert from xml method for all nodes
        /// </summary>
        /// <param name="xmlData">The xml data to use for conversion.</param>
        /// <param name="converterFilter">Any object that can be used to filter the conversion.</param>
        /// <returns>The converted object.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid Values")]
        public virtual object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Expects xmlData.XmlNode to sit above a nodedata child, and this node to have a
            // Process with an Identity. Values are written into this instance and the method
            // always returns null. The tag names read below mirror the ones ConvertToXml writes,
            // so renaming a tag on one side breaks the round trip.
            XPathNavigator nodeDataNode = xmlData.XmlNode.SelectSingleNode("nodedata");

            // Process Id tag
            XPathNavigator processIdTag = nodeDataNode.SelectSingleNode("processid");
            // An empty processid or version keeps the process's current values instead of
            // overwriting them.
            if (!string.IsNullOrEmpty(processIdTag.Value))
            {
                this.Process.Identity.Id = processIdTag.Value;
            }

            // Process version Tag
            XPathNavigator processVersionTag = nodeDataNode.SelectSingleNode("version");
            if (!string.IsNullOrEmpty(processVersionTag.Value))
            {
                // ValueAsDouble parses using XML number rules, independent of culture, so the
                // six-decimal text from ConvertToXml such as 2.500000 reads back as 2.5.
                this.Process.Identity.Version = processVersionTag.ValueAsDouble;
            }

            // Node Id Tag.
            XPathNavigator nodeIdTag = nodeDataNode.SelectSingleNode("nodeid");
            // nodeid is read as an int and narrowed to short. Convert.ToInt16 throws
            // OverflowException for values outside -32768 to 32767 rather than wrapping.
            this.Identity.Id = System.Convert.ToInt16(nodeIdTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);

            // Start Node Tag
            XPathNavigator isStartNodeTag = nodeDataNode.SelectSingleNode("isstartnode");
            // ValueAsBoolean follows xs:boolean rules, so the 1 and 0 written by ConvertToXml read
            // as true and false, as do the words true and false.
            this.IsAfterStartNode = isStartNodeTag.ValueAsBoolean;

            // Node Type Tag
            XPathNavigator nodetypetag = nodeDataNode.SelectSingleNode("nodetype");
            // The number is cast straight to the enum, so any value is accepted. The activity
            // types that ConvertToXml writes as 1 come back with NodeType value 1, not with their
            // own type value.
            this.Identity.NodeType = (NodeType)nodetypetag.ValueAsInt;

            // Activation probability tag.
            XPathNavigator activationProbabilityTag = nodeDataNode.SelectSingleNode("activationprobability");
            // The text is parsed with Convert.ToInt16. An empty activationprobability therefore
            // raises FormatException instead of keeping the default of 100.
            this.ActivationProbability = Convert.ToInt16(activationProbabilityTag.Value, System.Globalization.CultureInfo.InvariantCulture);

            // Set the states
            this.SetStatesFromXML(nodeDataNode);

            // Milestone tag
            XPathNavigator nodeMilestoneTag = nodeDataNode.SelectSingleNode("activitymilestone");
            XPathNavigator nodeMilestoneScopeTag = nodeDataNode.SelectSingleNode("activitymilestonescope");
            // The due date milestone only needs a non-empty name. Its scope tag is then parsed
            // without a null check, so a document that has activitymilestone must also have
            // activitymilestonescope.
            if (nodeMilestoneTag != null && !string.IsNullOrEmpty(nodeMilestoneTag.Value))
            {
                this.DueDateMilestone = new MilestoneSummary();
                this.DueDateMilestone.Identity.Name = nodeMilestoneTag.Value;
                this.DueDateMilestone.Scope = Convert.ToInt16(nodeMilestoneScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Milestone pend tag
            XPathNavigator nodePendMilestoneTag = nodeDataNode.SelectSingleNode("activitypendmilestone");
            XPathNavigator nodePendMilestoneScopeTag = nodeDataNode.SelectSingleNode("activitypendmilestonescope");
            // The available milestone also needs a non-empty scope. When either part is empty,
            // MilestoneAvailable keeps its previous value.
            if (nodePendMilestoneTag != null && !string.IsNullOrEmpty(nodePendMilestoneTag.Value) && !string.IsNullOrEmpty(nodePendMilestoneScopeTag.Value))
            {
                this.MilestoneAvailable = new MilestoneSummary();
                this.MilestoneAvailable.Identity.Name = nodePendMilestoneTag.Value;
                this.MilestoneAvailable.Scope = Convert.ToInt16(nodePendMilestoneScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Milestone complete tag
            XPathNavigator nodeDoneMilestoneTag = nodeDataNode.SelectSingleNode("activitydonemilestone");
            XPathNavigator nodeDoneMilestoneScopeTag = nodeDataNode.SelectSingleNode("activitydonemilestonescope");
            // The completed milestone checks that both tags exist and have text. Otherwise
            // MilestoneCompleted is left untouched.
            if (nodeDoneMilestoneTag != null && nodeDoneMilestoneScopeTag != null && !string.IsNullOrEmpty(nodeDoneMilestoneTag.Value) && !string.IsNullOrEmpty(nodeDoneMilestoneScopeTag.Value))
            {
                this.MilestoneCompleted = new MilestoneSummary();
                this.MilestoneCompleted.Identity.Name = nodeDoneMilestoneTag.Value;
                this.MilestoneCompleted.Scope = Convert.ToInt16(nodeDoneMilestoneScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Event tag
            XPathNavigator nodePendEventTag = nodeDataNode.SelectSingleNode("nodependevent");
            XPathNavigator nodePendEventScopeTag = nodeDataNode.SelectSingleNode("nodependeventscope");
            // Events follow the same rule: name and scope must both be present and non-empty
            // before a new EventIdentity replaces the current one.
            if (nodePendEventTag != null && nodePendEventScopeTag != null && !string.IsNullOrEmpty(nodePendEventTag.Value) && !string.IsNullOrEmpty(nodePendEventScopeTag.Value))
            {
                this.AvailableFireEvent = new EventIdentity();
                this.AvailableFireEvent.Name = nodePendEventTag.Value;
                this.AvailableFireEvent.Scope = Convert.ToInt16(nodePendEventScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Event tag
            XPathNavigator nodeDoneEventTag = nodeDataNode.SelectSingleNode("nodedoneevent");
            XPathNavigator nodeDoneEventScopeTag = nodeDataNode.SelectSingleNode("nodedoneeventscope");
            if (nodeDoneEventTag != null && nodeDoneEventScopeTag != null && !string.IsNullOrEmpty(nodeDoneEventTag.Value) && !string.IsNullOrEmpty(nodeDoneEventScopeTag.Value))
            {
                this.CompletedFireEvent = new EventIdentity();
                this.CompletedFireEvent.Name = nodeDoneEventTag.Value;
                this.CompletedFireEvent.Scope = Convert.ToInt16(nodeDoneEventScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Title position tag
            XPathNavigator titlePositionTag = nodeDataNode.SelectSingleNode("titleposno");
            // No null check here, so titleposno must be present. Both writers always emit 5 for
            // it.
            this.TitlePosition = (TextPosition)titlePositionTag.ValueAsInt;

            // Dependants tag
            XPathNavigator dependantsTag = nodeDataNode.SelectSingleNode("dependants");
            // Each of the three link lists is read only when its element has text. The helpers Add
            // to the existing collections, so calling this on a node that already has links
            // appends duplicates rather than replacing them.
            if ((dependantsTag != null) && (string.IsNullOrEmpty(dependantsTag.Value) == false))
            {
                SetDependantsFromXML(dependantsTag);
            }

            // Destination nodes tag
            XPathNavigator destinationsTag = nodeDataNode.SelectSingleNode("destinationnodes");
            if ((destinationsTag != null) && (string.IsNullOrEmpty(destinationsTag.Value) == false))
            {
                SetDestinationsFromXML(destinationsTag);
            }
            
            // Origin nodes tag
            XPathNavigator originsTag = nodeDataNode.SelectSingleNode("originnodes");
            if ((originsTag != null) && (string.IsNullOrEmpty(originsTag.Value) == false))
            {
                SetOriginsFromXML(originsTag);
            }

            // Branching rules tag
            XPathNavigator branchingRulesTag = nodeDataNode.SelectSingleNode("branchingrules");
            // Branching rules are read before the runtime settings that follow, because
            // GetRuntimeSettingsFromXml only sets BranchingRuleXor on a BranchingRules object that
            // already exists. Reversing the order would drop the xor flag.
            if ((branchingRulesTag != null) && (string.IsNullOrEmpty(branchingRulesTag.Value) == false))
            {
                SetBranchingRulesFromXML(branchingRulesTag);
            }

            // Run time settings
            GetRuntimeSettingsFromXml(nodeDataNode);
            
            // Embedded Process Tag
            XPathNavigator embeddedProcessTag = nodeDataNode.SelectSingleNode("embeddedproccount");
            // embeddedproccount and embeddedname are both required: neither navigator is checked
            // for null before use.
            EmbeddedProcessCount = Convert.ToInt16(embeddedProcessTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);

            // Embedded Name Tag
            XPathNavigator embeddedName = nodeDataNode.SelectSingleNode("embeddedname");
            EmbeddedName = embeddedName.Value;

            if (NodeType == NodeType.EmbeddedProcess)
            {
                // The cast assumes that any node typed EmbeddedProcess is an EmbeddedProcessNode
                // instance. The embedded name becomes the id of the process that is run.
                EmbeddedProcessNode embeddedProcessNode = (EmbeddedProcessNode)this;
                embeddedProcessNode.ProcessIdentity.Id = EmbeddedName;
                // Dynamic Process tag
                XPathNavigator isDynamicProcessTag = nodeDataNode.SelectSingleNode("isdynamicprocess");

                if (isDynamicProcessTag != null)
                {
                    // isdynamicprocess is optional; when it is absent, the node keeps its current
                    // flag.
                    embeddedProcessNode.IsDynamicProcess =
                        Convert.ToBoolean(isDynamicProcessTag.ValueAsBoolean, System.Globalization.CultureInfo.InvariantCulture);
                }

                // EmbeddedProcessIdVariable tag
                XPathNavigator embeddedProcessIdTag = nodeDataNode.SelectSingleNode("embeddedprocessidvariable");

                if (embeddedProcessIdTag != null)
                {
                    // A variable tag that is present always creates a new VariableIdentity holding
                    // its text as the id, even when that text is empty.
                    embeddedProcessNode.EmbeddedProcessIdVariable = new VariableIdentity();
                    embeddedProcessNode.EmbeddedProcessIdVariable.Id = embeddedProcessIdTag.Value;
                }

                // EmbeddedProcessNameVariable tag
                XPathNavigator embeddedProcessNameTag = nodeDataNode.SelectSingleNode("embeddedprocessnamevariable");

                if (embeddedProcessNameTag != null)
                {
                    embeddedProcessNode.EmbeddedProcessNameVariable = new VariableIdentity();
                    // The name variable is handled the same way as the id variable: presence alone
                    // replaces the old identity.
                    embeddedProcessNode.EmbeddedProcessNameVariable.Id = embeddedProcessNameTag.Value;
                }
            }

            // Design time tag
            XPathNavigator designTimeSettingsNode = nodeDataNode.SelectSingleNode("designtimesettings");
            // designtimesettings carries the layout document as escaped text, so Value returns a
            // markup string. That string is normalised first and then parsed a second time as a
            // document of its own.
            if (designTimeSettingsNode != null)
            {
                // Will go through the design time settings data stored in the new format without any errors
                DesignTimeSettingsXml = XmlConverter.ConvertInvalidFormattedXmlIfRequired(designTimeSettingsNode.Value);
                if (!string.IsNullOrEmpty(DesignTimeSettingsXml))
                {
                    XmlData xmlData1 = new XmlData(DesignTimeSettingsXml);
                    // Selects the designtimesettings root of the reparsed document so the private
                    // reader receives that element itself. Because this runs after nodetype has
                    // been read, the start and end specific tags inside it are applied correctly.
                    designTimeSettingsNode = xmlData1.XmlDocument.CreateNavigator().SelectSingleNode("designtimesettings");
                    SetDesignTimeSettingsFromXML(designTimeSettingsNode);
                }
            }
            else
            {
                // This is a end point node, for which no design time setting will be there before but naw we need to create new one
                if (NodeType == NodeType.EndPoint)
                {
                    // Without stored settings, an end point gets a minimal layout that names it
                    // End. Its position, size and other layout values keep their current values,
                    // since nothing is parsed here.
                    DesignTimeSettingsXml = "<designtimesettings><name>End</name></designtimesettings>";
                }
            }

            //Design time type tag
            XPathNavigator designTimeTypeTag = nodeDataNode.SelectSingleNode("designtimetype");
            if (designTimeTypeTag != null)
            {
                // designtimetype is optional; when it is absent, DesignTimeType keeps its value.
                this.DesignTimeType = Convert.ToInt16(designTimeTypeTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Callers use the populated instance, not this return value.
            return null;
        }

        /// <summary>
        /// Returns xml representing the design time settings.
        /// </summary>
        /// <returns>The string representing the design time settings as xml.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public virtual string GetDesignTimeSettingsAsXML()
        {
            // create xml document
            XmlDocument xmlDoc = new XmlDocument();

            // Design time root node
            XmlElement designTimeXmlNode = xmlDoc.CreateElement("designtimesettings");
            xmlDoc.AppendChild(designTimeXmlNode);

            // Fills the root element with position, size, colour, start or end event type and
            // name, text position, condition description, swim lane, annotations and attachments.
            GetDesignTimeSettingsAsXml(xmlDoc, designTimeXmlNode);

            // The result is cached in DesignTimeSettingsXml, which ConvertToXml later embeds and
            // scans for customnode. Building it can also rename an unnamed end point to End.
            DesignTimeSettingsXml = designTimeXmlNode.OuterXml;
            return DesignTimeSettingsXml;
        }

        /// <summary>
        /// Set design time settings from xml.
        /// </summary>
        /// <param name="xml">The xml String.</param>
        public virtual void SetDesignTimeSettingsFromXML(string xml)
        {
                  
            XmlData nodeData = new XmlData(xml);
            XPathNavigator designTimeNode = nodeData.XmlDocument.CreateNavigator();
            nodeData.XmlNode = designTimeNode;

            // Only a root element named designtimesettings is applied. If the string's root has
            // any other name, nothing changes and no error is raised.
            XPathNavigator designTimeSettingsNode = nodeData.XmlNode.SelectSingleNode("designtimesettings");

            if (designTimeSettingsNode != null)
            {
                SetDesignTimeSettingsFromXML(designTimeSettingsNode);
            }
        }

        /// <summary>
        /// Generic convert node to xml for all nodes
        /// </summary>
        /// <param name="existingXmlData">The existinng xmlData to use for conversion.</param>
        /// <param name="options">The export process options.</param>
        /// <returns>The converted xml.</returns>
        public virtual XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // options must be a ProcessExportOptions; any other type fails here with
            // InvalidCastException. ProcessDocument turns on a document style that adds resolved
            // names, 1/0 flags and readable rule text.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            // nodedata is created by the caller's document but never attached to it. Only its
            // OuterXml is handed back through existingXmlData.Xml.
            XmlElement nodeDataNode = existingXmlData.Document.CreateElement("nodedata");

            // ProcessIdTag
            XmlElement processIdNode = existingXmlData.Document.CreateElement("processid");
            // Uses the process field directly, so the node must have a process with an Identity.
            processIdNode.InnerText = Convert.ToString(this.process.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(processIdNode);

            // VersionTag
			XmlElement versionTag = existingXmlData.Document.CreateElement("version");
            // Always six decimals, with a dot in every culture: version 2.5 is written as
            // 2.500000.
            versionTag.InnerText = process.Identity.Version.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(versionTag);

            // Node Id Tag.
            XmlElement nodeIdNode = existingXmlData.Document.CreateElement("nodeid");
            nodeIdNode.InnerText = Convert.ToString(this.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(nodeIdNode);

            // Start Node Tag
            XmlElement isStartNode = existingXmlData.Document.CreateElement("isstartnode");
            // Booleans are written as 1 or 0 through Convert.ToInt16, which ConvertFromXml reads
            // back with ValueAsBoolean.
            isStartNode.InnerText = Convert.ToInt16(this.isAfterStartNode).ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(isStartNode);

            //NodeType tag
            XmlElement nodeTypeTag = existingXmlData.Document.CreateElement("nodetype");

            // The activity types listed below all share the code 1 in nodedata. Every other type
            // is written as its own numeric enum value.
            switch (NodeType)
            {
                case NodeType.ScriptActivity:
                case NodeType.DotNetActivity:
                case NodeType.CustomNode:
                case NodeType.WebServiceActivity:
                case NodeType.XmlActivity:
                case NodeType.CSharpActivity:
                case NodeType.VBNetActivity:
                case NodeType.CreateNewJobActivity:
                case NodeType.CreateSubJobActivity:
                case NodeType.DataAccessActivity:
                case NodeType.ResourceInfoActivity:
                case NodeType.JobOwnerActivity:
                case NodeType.JobVariableInfoActivity:
                case NodeType.SleepActivity:
                    nodeTypeTag.InnerText = "1";
                    break;
                default:
                    nodeTypeTag.InnerText = Convert.ToString((short)NodeType, System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }

            nodeDataNode.AppendChild(nodeTypeTag);

            //desigtimetype tag
            XmlElement designTimeTypeTag = existingXmlData.Document.CreateElement("designtimetype");
            designTimeTypeTag.InnerText = Convert.ToString(this.DesignTimeType, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(designTimeTypeTag);

            // Activation probability tag.
            XmlElement activationProbabilityTag = existingXmlData.Document.CreateElement("activationprobability");
            activationProbabilityTag.InnerText = Convert.ToString(this.ActivationProbability, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(activationProbabilityTag);

            // Embedded Name
            XmlElement embeddedNameTag = existingXmlData.Document.CreateElement("embeddedname");
            embeddedNameTag.InnerText = Convert.ToString(EmbeddedName, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(embeddedNameTag);
            // Embedded process nodes add extra tags, and the set of tags depends on the export
            // style.
            if (NodeType == NodeType.EmbeddedProcess)
            {
                EmbeddedProcessNode embeddedProcessNode = (EmbeddedProcessNode)this;

                // Document export looks up the embedded process name through the process
                // repository, and writes the variable pair only for dynamic processes. Ordinary
                // export writes the dynamic flag plus each variable id that is set.
                if (exportOptions.ProcessDocument)
                {
                    // Embedded Process Name tag
                    XmlElement embeddedProcessNameTag = existingXmlData.Document.CreateElement("embeddedprocessname");
                    IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                    embeddedProcessNameTag.InnerText = processRepository.GetProcessNameUsingId(EmbeddedName);
                    nodeDataNode.AppendChild(embeddedProcessNameTag);

                    string embeddedProcessIdVariable = string.Empty;
                    string embeddedProcessNameVariable = string.Empty;

                    // The id variable wins when both are set. Both output values then come from
                    // that one variable, its Id and its DisplayName. When neither is set, both
                    // tags stay empty.
                    if (embeddedProcessNode.EmbeddedProcessIdVariable != null &&
                       string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.Id) == false)
                    {
                        embeddedProcessIdVariable = embeddedProcessNode.EmbeddedProcessIdVariable.Id;
                        embeddedProcessNameVariable = embeddedProcessNode.EmbeddedProcessIdVariable.DisplayName;
                    }
                    else if (embeddedProcessNode.EmbeddedProcessNameVariable != null &&
                        string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessNameVariable.Id) == false)
                    {
                        embeddedProcessIdVariable = embeddedProcessNode.EmbeddedProcessNameVariable.Id;
                        embeddedProcessNameVariable = embeddedProcessNode.EmbeddedProcessNameVariable.DisplayName;
                    }

                    if (embeddedProcessNode.IsDynamicProcess)
                    {
                        // EmbeddedProcessIdVariable tag
                        XmlElement embeddedProcessIdTag = existingXmlData.Document.CreateElement("embeddedprocessidvariable");
                        embeddedProcessIdTag.InnerText = embeddedProcessIdVariable;
                        nodeDataNode.AppendChild(embeddedProcessIdTag);

                        // EmbeddedProcessNameVariable tag
                        XmlElement embeddedProcessNameVariableTag = existingXmlData.Document.CreateElement("embeddedprocessnamevariable");
                        embeddedProcessNameVariableTag.InnerText = embeddedProcessNameVariable;
                        nodeDataNode.AppendChild(embeddedProcessNameVariableTag);
                    }
                }
                else
                {
                    // Dynamic Process tag
                    XmlElement isDynamicProcess = existingXmlData.Document.CreateElement("isdynamicprocess");
                    isDynamicProcess.InnerText = Convert.ToInt16(embeddedProcessNode.IsDynamicProcess).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    nodeDataNode.AppendChild(isDynamicProcess);


                    // In ordinary export each variable tag is written only when that variable has
                    // a non-empty id, matching the presence checks in ConvertFromXml.
                    if (embeddedProcessNode.EmbeddedProcessIdVariable != null &&
                        string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.Id) == false)
                    {
                        // EmbeddedProcessIdVariable tag
                        XmlElement embeddedProcessIdTag = existingXmlData.Document.CreateElement("embeddedprocessidvariable");
                        embeddedProcessIdTag.InnerText = Convert.ToString(embeddedProcessNode.EmbeddedProcessIdVariable.Id, System.Globalization.CultureInfo.InvariantCulture);
                        nodeDataNode.AppendChild(embeddedProcessIdTag);
                    }

                    if (embeddedProcessNode.EmbeddedProcessNameVariable != null &&
                        string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessNameVariable.Id) == false)
                    {
                        // EmbeddedProcessNameVariable tag
                        XmlElement embeddedProcessNameTag = existingXmlData.Document.CreateElement("embeddedprocessnamevariable");
                        embeddedProcessNameTag.InnerText = Convert.ToString(embeddedProcessNode.EmbeddedProcessNameVariable.Id, System.Globalization.CultureInfo.InvariantCulture);
                        nodeDataNode.AppendChild(embeddedProcessNameTag);
                    }
                }
            }
            
            // State tag
            XmlElement stateTag = existingXmlData.Document.CreateElement("state");
            // state and statescope are always present, with the scope defaulting to 0. Both take
            // the first entry of States, which SetStatesFromXML always makes the default state.
            // States must be non-null here.
            nodeDataNode.AppendChild(stateTag);

            // Scope Tag
            XmlElement statescopetag = existingXmlData.Document.CreateElement("statescope");
            nodeDataNode.AppendChild(statescopetag);
            statescopetag.InnerText = "0";

            if (States.Count > 0)
            {
                stateTag.InnerText = States[0].Identity.Name;
                statescopetag.InnerText = Convert.ToInt16(States[0].Scope).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            // Milestone tag
            XmlElement milestoneTag = existingXmlData.Document.CreateElement("activitymilestone");
            XmlElement milestoneScopeTag = existingXmlData.Document.CreateElement("activitymilestonescope");
            // InnerXml is used instead of InnerText; for a plain number the output is the same.
            milestoneScopeTag.InnerXml = "0";
            if (DueDateMilestone != null)
            {
                milestoneTag.InnerText = DueDateMilestone.Identity.Name;
                milestoneScopeTag.InnerXml = Convert.ToString(this.DueDateMilestone.Scope, System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(milestoneTag);
            nodeDataNode.AppendChild(milestoneScopeTag);

            // Milestone pend tag
            XmlElement milestonePendTag = existingXmlData.Document.CreateElement("activitypendmilestone");
            milestonePendTag.InnerText = string.Empty;
            // The name is written only when the milestone and its identity exist, while the scope
            // below needs only the milestone. A milestone without an identity is therefore written
            // with an empty name and its real scope.
            if (MilestoneAvailable != null && MilestoneAvailable.Identity != null)
            {
				milestonePendTag.InnerText = Convert.ToString(this.MilestoneAvailable.Identity.Name, System.Globalization.CultureInfo.InvariantCulture);                    
            }
            nodeDataNode.AppendChild(milestonePendTag);
            
            // Milestone pend scope tag
            XmlElement milestonePendScopeTag = existingXmlData.Document.CreateElement("activitypendmilestonescope");
            milestonePendScopeTag.InnerText = "0";
            if (MilestoneAvailable != null)
            {
                milestonePendScopeTag.InnerText = Convert.ToString(this.MilestoneAvailable.Scope, System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(milestonePendScopeTag);

            // Milestone complete tags
            XmlElement milestoneCompleteTag = existingXmlData.Document.CreateElement("activitydonemilestone");
            milestoneCompleteTag.InnerText = string.Empty;
            // The completed milestone follows the same split between the name test and the scope
            // test.
            if (MilestoneCompleted != null && MilestoneCompleted.Identity != null)
            {
				milestoneCompleteTag.InnerText = Convert.ToString(this.MilestoneCompleted.Identity.Name, System.Globalization.CultureInfo.InvariantCulture);
            }
            nodeDataNode.AppendChild(milestoneCompleteTag);

            XmlElement milestoneCompleteScopeTag = existingXmlData.Document.CreateElement("activitydonemilestonescope");
            milestoneCompleteScopeTag.InnerText = "0";
            if (MilestoneCompleted != null)
            {
                milestoneCompleteScopeTag.InnerText = Convert.ToString(this.MilestoneCompleted.Scope, System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(milestoneCompleteScopeTag);

            // Events tags
            XmlElement eventTag = existingXmlData.Document.CreateElement("nodependevent");
            XmlElement eventScopeTag = existingXmlData.Document.CreateElement("nodependeventscope");
            eventScopeTag.InnerText = "0";
            // Each event writes an empty name and scope 0 when unset. ConvertFromXml treats that
            // empty name as no event.
            if (AvailableFireEvent != null)
            {
                eventTag.InnerText = this.AvailableFireEvent.Name;
                eventScopeTag.InnerText = Convert.ToInt16(this.AvailableFireEvent.Scope).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(eventTag);
            nodeDataNode.AppendChild(eventScopeTag);

            XmlElement doneeventTag = existingXmlData.Document.CreateElement("nodedoneevent");
            XmlElement doneeventScopeTag = existingXmlData.Document.CreateElement("nodedoneeventscope");
            doneeventScopeTag.InnerText = "0";
            if (this.CompletedFireEvent != null)
            {
                doneeventTag.InnerText = CompletedFireEvent.Name;
                doneeventScopeTag.InnerText = Convert.ToInt16(this.CompletedFireEvent.Scope).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(doneeventTag);
            nodeDataNode.AppendChild(doneeventScopeTag);

            // Title position no
            XmlElement titlePosNo = existingXmlData.Document.CreateElement("titleposno");
            // Always 5, whatever TitlePosition holds.
            int titlePositionNo = 5;
            titlePosNo.InnerText = titlePositionNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(titlePosNo);

            // EmbeddedProcessCount tag
            XmlElement embeddedProcessCountTag = existingXmlData.Document.CreateElement("embeddedproccount");
            // Written from the field, giving the same value as EmbeddedProcessCount.
            embeddedProcessCountTag.InnerText = embeddedprocesscount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(embeddedProcessCountTag);

            short isCustomNode = (short)0;
            // Set by a case-sensitive substring test on the cached layout XML. Any
            // DesignTimeSettingsXml containing customnode anywhere, for example an element named
            // customnode, writes 1; otherwise the value is 0.
            if (this.DesignTimeSettingsXml != null && this.DesignTimeSettingsXml.Contains("customnode"))
            {
                isCustomNode = (short)1;
            }

            XmlElement isCustomNodeTag = existingXmlData.Document.CreateElement("iscustomnode");
            isCustomNodeTag.InnerText = Convert.ToString(isCustomNode, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(isCustomNodeTag);

            // DesignTime Settings Tag
            XmlElement designTimeSettings = existingXmlData.Document.CreateElement("designtimesettings");
            // Assigned as InnerText, so the layout markup is escaped into text. ConvertFromXml
            // reads it back through Value and parses it again.
            designTimeSettings.InnerText = this.DesignTimeSettingsXml;
            // The two InnerXml appends that follow serialise and reparse everything already under
            // nodedata. The element objects created above are replaced by copies, so changing them
            // after this point would not reach the output.
            nodeDataNode.AppendChild(designTimeSettings);

            // Attachments Tag
            nodeDataNode.InnerXml += Attachments.ConvertToXml(existingXmlData, false).Xml;

            // Annotations Tag
            nodeDataNode.InnerXml += Annotations.ConvertToXml(existingXmlData, false).Xml;

            // Dependants Tag
            this.GetDependantsAsXml(existingXmlData.Document, nodeDataNode);

            // Destinations Tag
            this.GetDestinationsAsXml(existingXmlData.Document, nodeDataNode);

            // Origins Tag
            this.GetOriginsAsXml(existingXmlData.Document, nodeDataNode);

            // BranchingRules Tag
            this.GetBranchingRulesAsXml(existingXmlData, nodeDataNode, exportOptions);

            // Run time setting
            XmlElement runtimesettings = existingXmlData.Document.CreateElement("runtimesettings");
            // The raw settings number is always exported, whatever the two score properties
            // currently say.
            runtimesettings.InnerText = Convert.ToInt16(this.RuntimeSettings).ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(runtimesettings);

            if (exportOptions.ProcessDocument)
            {
                // Document export also spells out the two score flags of RuntimeSettings as
                // separate 1/0 elements. For example, a settings value carrying only the available
                // flag writes 1 and then 0.
                NodeRuntimeSettings runTimeSettingValue = (NodeRuntimeSettings)this.RuntimeSettings;
                XmlElement evaluateScoreWhenAvailableTag = existingXmlData.Document.CreateElement("EvaluateScoreWhenActivityBecomesAvailable");
                if (runTimeSettingValue.HasFlag(NodeRuntimeSettings.EvaluateScoreWhenActivityBecomesAvailable))
                {
                    evaluateScoreWhenAvailableTag.InnerText = Convert.ToString(1, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    evaluateScoreWhenAvailableTag.InnerText = Convert.ToString(0, System.Globalization.CultureInfo.InvariantCulture);
                }

                nodeDataNode.AppendChild(evaluateScoreWhenAvailableTag);

                XmlElement evaluateScoreCompletedTag = existingXmlData.Document.CreateElement("EvaluateScoreWhenActivityIsCompleted");
                if (runTimeSettingValue.HasFlag(NodeRuntimeSettings.EvaluateScoreWhenActivityIsCompleted))
                {
                    evaluateScoreCompletedTag.InnerText = Convert.ToString(1, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    evaluateScoreCompletedTag.InnerText = Convert.ToString(0, System.Globalization.CultureInfo.InvariantCulture);
                }

                nodeDataNode.AppendChild(evaluateScoreCompletedTag);

                if (NodeType == NodeType.EndPoint)
                {
                    // For end points, origins are reloaded with names from the repository, which
                    // replaces Origins on this instance. This happens before the origin state and
                    // dependant tables are written, because those tables show origin names.
                    this.LoadNodeOriginsWithNames();
                    this.GetEndNodeOriginStates(existingXmlData.Document, nodeDataNode);
                    this.GetEndNodeDependents(existingXmlData.Document, nodeDataNode);
                }
            }

            if (this.States.Count > 1)
            {
                XmlElement optionalStatesNode = existingXmlData.Document.CreateElement("optionalstates");
                // Entries after the first are optional states. Index 0 is skipped because it was
                // written above as the default state. Each optional state also gets an empty
                // optionalstateoriginidname element.
                for (int i = 1; i < States.Count; i++)
                {
                    XmlElement optionalStateNode = existingXmlData.Document.CreateElement("optionalstate");
                    
                    // State
                    XmlElement optionalStateName = existingXmlData.Document.CreateElement("optionalstatename");
                    optionalStateName.InnerText = States[i].Identity.Name;
                    optionalStateNode.AppendChild(optionalStateName);

                    // Origin
                    XmlElement optionalStateOriginId = existingXmlData.Document.CreateElement("optionalstateoriginid");
                    optionalStateOriginId.InnerText = Convert.ToString(States[i].Origin, System.Globalization.CultureInfo.InvariantCulture);
                    optionalStateNode.AppendChild(optionalStateOriginId);

                    // Scope
                    XmlElement optionalStateScope = existingXmlData.Document.CreateElement("optionalstatescope");
                    optionalStateScope.InnerText = Convert.ToString(States[i].Scope, System.Globalization.CultureInfo.InvariantCulture);
                    optionalStateNode.AppendChild(optionalStateScope);

                    //Origin Name
                    XmlElement optionalStateOriginName = existingXmlData.Document.CreateElement("optionalstateoriginidname");
                    optionalStateNode.AppendChild(optionalStateOriginName);

                    optionalStatesNode.AppendChild(optionalStateNode);
                }

                nodeDataNode.AppendChild(optionalStatesNode);
            }
            // Returns the same XmlData it was given, now with Xml set to the nodedata markup.
            existingXmlData.Xml = nodeDataNode.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Converts an aris node into basic xml.
        /// </summary>
        /// <param name="existingXmlData">The existig xml.</param>
        /// <returns>The converted xml.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public virtual XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Writes a reduced nodedata. Several values are fixed (activation probability 100,
            // title position 5, empty state and scope), and the link lists carry only ids and
            // types, with no optional flag on dependants.
            XmlElement nodeDataNode = existingXmlData.Document.CreateElement("nodedata");

            // ProcessIdTag
            XmlElement processIdNode = existingXmlData.Document.CreateElement("processid");
            // Needs Process and Identity non-null; no checks are made here.
            processIdNode.InnerText = this.Process.Identity.Id;
            nodeDataNode.AppendChild(processIdNode);

            // VersionTag
            XmlElement versionTag = existingXmlData.Document.CreateElement("version");
            // Uses default double formatting, so 2.5 is written as 2.5 here, unlike the
            // six-decimal form in ConvertToXml.
            versionTag.InnerText = Process.Identity.Version.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(versionTag);

            // Node Id Tag.
            XmlElement nodeIdNode = existingXmlData.Document.CreateElement("nodeid");
            nodeIdNode.InnerText = Identity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(nodeIdNode);

            // Start Node Tag
            XmlElement isStartNode = existingXmlData.Document.CreateElement("isstartnode");
            isStartNode.InnerText = Convert.ToInt16(this.IsAfterStartNode).ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(isStartNode);

            //NodeType tag
            XmlElement nodeTypeTag = existingXmlData.Document.CreateElement("nodetype");
            // Writes the real numeric type for every node, without the collapse to 1 that
            // ConvertToXml uses for script and service activities.
            nodeTypeTag.InnerText = Convert.ToString(Convert.ToInt16(NodeType), System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(nodeTypeTag);

            //desigtimetype tag
            XmlElement designTimeTypeTag = existingXmlData.Document.CreateElement("designtimetype");
            designTimeTypeTag.InnerText = Convert.ToString(this.DesignTimeType, System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(designTimeTypeTag);

            // Activation probability tag.
            XmlElement activationProbabilityTag = existingXmlData.Document.CreateElement("activationprobability");
            short defaultValueForActivationProbability = 100;
            activationProbabilityTag.InnerText = defaultValueForActivationProbability.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(activationProbabilityTag);

            // Embedded Name
            XmlElement embeddedNameTag = existingXmlData.Document.CreateElement("embeddedname");
            embeddedNameTag.InnerText = this.EmbeddedName;
            nodeDataNode.AppendChild(embeddedNameTag);

            // State tag
            XmlElement stateTag = existingXmlData.Document.CreateElement("state");
            nodeDataNode.AppendChild(stateTag);
            XmlElement stateScopeTag = existingXmlData.Document.CreateElement("statescope");
            nodeDataNode.AppendChild(stateScopeTag);

            // Title position no
            XmlElement titlePosNo = existingXmlData.Document.CreateElement("titleposno");
            int defaultTitlePositionNo = 5;
            titlePosNo.InnerText = defaultTitlePositionNo.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(titlePosNo);

            // EmbeddedProcessCount tag
            XmlElement embeddedProcessCountTag = existingXmlData.Document.CreateElement("embeddedproccount");
            embeddedProcessCountTag.InnerText = this.EmbeddedProcessCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            nodeDataNode.AppendChild(embeddedProcessCountTag);

            if (NodeType == NodeType.EmbeddedProcess)
            {
                // Embedded Process Name tag
                XmlElement embeddedProcessNameTag = existingXmlData.Document.CreateElement("embeddedprocessname");
                // The embedded process name is always looked up here, whatever the export style,
                // so a process repository must be reachable.
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
                embeddedProcessNameTag.InnerText = processRepository.GetProcessNameUsingId(EmbeddedName);
                nodeDataNode.AppendChild(embeddedProcessNameTag);

                EmbeddedProcessNode embeddedProcessNode = (EmbeddedProcessNode)this;
                // Sets IsDynamicProcess to true on this node itself, not just in the output, so
                // the flag stays true after the call.
                embeddedProcessNode.IsDynamicProcess = true;

                // Dynamic Process tag
                XmlElement isDynamicProcess = existingXmlData.Document.CreateElement("isdynamicprocess");
                isDynamicProcess.InnerText = Convert.ToInt16(embeddedProcessNode.IsDynamicProcess).ToString(System.Globalization.CultureInfo.InvariantCulture);
                nodeDataNode.AppendChild(isDynamicProcess);

                if (embeddedProcessNode.EmbeddedProcessIdVariable != null &&
                    string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessIdVariable.Id) == false)
                {
                    // EmbeddedProcessIdVariable tag
                    XmlElement embeddedProcessIdTag = existingXmlData.Document.CreateElement("embeddedprocessidvariable");
                    embeddedProcessIdTag.InnerText = Convert.ToString(embeddedProcessNode.EmbeddedProcessIdVariable.Id, System.Globalization.CultureInfo.InvariantCulture);
                    nodeDataNode.AppendChild(embeddedProcessIdTag);
                }

                if (embeddedProcessNode.EmbeddedProcessNameVariable != null &&
                    string.IsNullOrEmpty(embeddedProcessNode.EmbeddedProcessNameVariable.Id) == false)
                {
                    // EmbeddedProcessNameVariable tag
                    XmlElement embeddedProcessNameVariableTag = existingXmlData.Document.CreateElement("embeddedprocessnamevariable");
                    embeddedProcessNameVariableTag.InnerText = Convert.ToString(embeddedProcessNode.EmbeddedProcessNameVariable.Id, System.Globalization.CultureInfo.InvariantCulture);
                    nodeDataNode.AppendChild(embeddedProcessNameVariableTag);
                }
            }

            // Milestone pend tag
            XmlElement milestonePendTag = existingXmlData.Document.CreateElement("activitypendmilestone");
            XmlElement milestonePendScopeTag = existingXmlData.Document.CreateElement("activitypendmilestonescope");

            // Unlike ConvertToXml, the scopes stay empty when no milestone is set, and the
            // milestone identity is not checked for null.
            if (MilestoneAvailable != null)
            {
                milestonePendTag.InnerText = MilestoneAvailable.Identity.Name;
                milestonePendScopeTag.InnerText = MilestoneAvailable.Scope.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(milestonePendTag);
            nodeDataNode.AppendChild(milestonePendScopeTag);

            // Milestone complete tags
            XmlElement milestoneCompleteTag = existingXmlData.Document.CreateElement("activitydonemilestone");
            XmlElement milestoneCompleteScopeTag = existingXmlData.Document.CreateElement("activitydonemilestonescope");

            if (MilestoneCompleted != null)
            {
                milestoneCompleteTag.InnerText = MilestoneCompleted.Identity.Name;
                milestoneCompleteScopeTag.InnerText = MilestoneCompleted.Scope.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(milestoneCompleteTag);
            nodeDataNode.AppendChild(milestoneCompleteScopeTag);

            // Events tags
            XmlElement eventTag = existingXmlData.Document.CreateElement("nodependevent");
            XmlElement eventScopeTag = existingXmlData.Document.CreateElement("nodependeventscope");

            // Events are written only when set; otherwise both name and scope elements are empty.
            if (AvailableFireEvent != null)
            {
                eventTag.InnerText = AvailableFireEvent.Name;
                eventScopeTag.InnerText = AvailableFireEvent.Scope.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(eventTag);
            nodeDataNode.AppendChild(eventScopeTag);

            XmlElement doneeventTag = existingXmlData.Document.CreateElement("nodedoneevent");
            XmlElement doneeventScopeTag = existingXmlData.Document.CreateElement("nodedoneeventscope");

            if (this.CompletedFireEvent != null)
            {
                doneeventTag.InnerText = CompletedFireEvent.Name;
                doneeventScopeTag.InnerText = CompletedFireEvent.Scope.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            nodeDataNode.AppendChild(doneeventTag);
            nodeDataNode.AppendChild(doneeventScopeTag);

            // DesignTime Settings Tag
            XmlElement designTimeSettings = existingXmlData.Document.CreateElement("designtimesettings");
            designTimeSettings.InnerText = this.DesignTimeSettingsXml;
            nodeDataNode.AppendChild(designTimeSettings);

            // Attachments Tag
            XmlElement attachmentsListNode = existingXmlData.Document.CreateElement("attachments");
            nodeDataNode.AppendChild(attachmentsListNode);

            // Each attachment is written as its name and document path only.
            foreach (Attachment attachment in this.Attachments)
            {
                XmlElement attachmentNode = existingXmlData.Document.CreateElement("attachment");
                
                XmlElement nameNode = existingXmlData.Document.CreateElement("name");
                nameNode.InnerText = attachment.Identity.Name;
                attachmentNode.AppendChild(nameNode);

                XmlElement locationDocPathNode = existingXmlData.Document.CreateElement("docpath");
                locationDocPathNode.InnerText = attachment.DocumentPath;
                attachmentNode.AppendChild(locationDocPathNode);

                attachmentsListNode.AppendChild(attachmentNode);
            }

            // Annotations Tag
            XmlElement annotationsListNode = existingXmlData.Document.CreateElement("annotations");
            nodeDataNode.AppendChild(annotationsListNode);

            // Each annotation is written as its text only.
            foreach (Annotation annotation in this.Annotations)
            {
                XmlElement annotationNode = existingXmlData.Document.CreateElement("annotation");

                XmlElement textNode = existingXmlData.Document.CreateElement("text");
                textNode.InnerText = annotation.Identity.Annotation;
                annotationNode.AppendChild(textNode);

                annotationsListNode.AppendChild(annotationNode);
            }

            // Dependants Tag
            XmlElement dependantsListNode = existingXmlData.Document.CreateElement("dependants");
            nodeDataNode.AppendChild(dependantsListNode);

            // Dependants carry only their node id here, with no optional element.
            foreach (NodeSummary dependant in this.Dependants)
            {
                XmlElement dependantNode = existingXmlData.Document.CreateElement("dependant");

                dependantsListNode.AppendChild(dependantNode);

                XmlElement dependantIdNode = existingXmlData.Document.CreateElement("nodeid");
                dependantNode.AppendChild(dependantIdNode);
                XmlText xmlText = existingXmlData.Document.CreateTextNode(dependant.Identity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                dependantIdNode.AppendChild(xmlText);
            }

            // Destinations Tag
            XmlElement destinationsListNode = existingXmlData.Document.CreateElement("destinationnodes");
            nodeDataNode.AppendChild(destinationsListNode);

            // Destinations and origins carry id and numeric node type, cast through int.
            foreach (NodeSummary destination in this.Destinations)
            {
                XmlElement destinationNode = existingXmlData.Document.CreateElement("destinationnode");

                destinationsListNode.AppendChild(destinationNode);

                XmlElement destinationIdNode = existingXmlData.Document.CreateElement("nodeid");
                destinationNode.AppendChild(destinationIdNode);
                XmlText xmlText = existingXmlData.Document.CreateTextNode(destination.Identity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                destinationIdNode.AppendChild(xmlText);

                XmlElement nodeTypeTag1 = existingXmlData.Document.CreateElement("nodetype");
                destinationNode.AppendChild(nodeTypeTag1);

                xmlText = existingXmlData.Document.CreateTextNode(((int)destination.Identity.NodeType).ToString(System.Globalization.CultureInfo.InvariantCulture));
                nodeTypeTag1.AppendChild(xmlText);
            }

            // Origins Tag
            XmlElement originsListNode = existingXmlData.Document.CreateElement("originnodes");
            nodeDataNode.AppendChild(originsListNode);

            foreach (NodeSummary origin in Origins)
            {
                XmlElement originNode = existingXmlData.Document.CreateElement("originnode");
                originsListNode.AppendChild(originNode);

                XmlElement originIdNode = existingXmlData.Document.CreateElement("nodeid");
                originNode.AppendChild(originIdNode);
                XmlText xmlText = existingXmlData.Document.CreateTextNode(origin.Identity.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
                originIdNode.AppendChild(xmlText);

                XmlElement nodeTypeTag1 = existingXmlData.Document.CreateElement("nodetype");
                originNode.AppendChild(nodeTypeTag1);

                xmlText = existingXmlData.Document.CreateTextNode(((int)origin.Identity.NodeType).ToString(System.Globalization.CultureInfo.InvariantCulture));
                nodeTypeTag1.AppendChild(xmlText);
            }

            existingXmlData.Xml = nodeDataNode.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Workspace Validation of RuleData is performed by IntegrationServer.
        /// </summary>
        /// <param name="saveProcessOptions">The save process options.</param>
        public virtual void ValidateActivitiesInIntegrationServer(SaveProcessOptions saveProcessOptions)
        {
            // The base version only checks its argument. Because it is virtual, node types can
            // override it with their own checks.
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);
        }

        /// <summary>
        /// Validates this Node.
        /// </summary>
        /// <param name="errorsList">List of validation error and warning messages.</param>
        /// <param name="secureServerVariables">secureServerVariables</param>
        /// <param name="caseVariables">Case Variables</param>
        /// <param name="processVariables">Process Variables</param>
        /// <param name="overwrite">Overwrite</param>
        /// <param name="isSecureVariableUsedInactivity">Whether variables are used in activity or not</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#",Justification="Required")]
        public virtual void Validate(ArrayList errorsList,  VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            // Problems are appended as error strings, and the list is the only output. The method
            // does not stop at the first problem.
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            // Verify that each node is connected to at least one other node unless it is a start point.
            if (this is StartNode)
            {
                // Start nodes only need an outgoing link. A missing or empty Destinations list
                // reports StepIsNotConnected with the node name.
                if ((this.Destinations == null) || (this.Destinations.Count == 0))
                {
                    string errorMessage = ErrorStrings.GetErrorString(
                        ErrorCode.StepIsNotConnected,
                        this.Identity.Name);
                    errorsList.Add(errorMessage);
                }
            }
            else
            {
               // Other nodes directly after a start point skip the origin check. The rest need at
               // least one origin, and a single origin whose id equals this node's own id counts
               // as a self-loop, reported with the same StepHasNoOrigins code.
               if (this.isAfterStartNode == false)
                {
                    if (Origins == null || this.origins.Count == 0)
                    {
                        string errorMessage = ErrorStrings.GetErrorString(
                            ErrorCode.StepHasNoOrigins,
                            this.Identity.Name);
                        errorsList.Add(errorMessage);
                    }

                    // Verify that an activity does not loop back to itself.
                    else if (this.origins.Count == 1)
                    {
                        if (this.origins[0].Identity.Id.Equals(this.Identity.Id))
                        {
                            string errorMessage = ErrorStrings.GetErrorString(
                                ErrorCode.StepHasNoOrigins,
                                this.Identity.Name);
                            errorsList.Add(errorMessage);
                        }
                    }
                }
            }                                                                                    

            // Every node except end nodes needs a destination. The NodeType test keeps start
            // points out of this second check, since they were checked above.
            if (!(this is EndNode) && this.NodeType != NodeType.StartPoint)
            {
                if ((this.Destinations == null) || (this.Destinations.Count == 0))
                {
                    string errorMessage = ErrorStrings.GetErrorString(
                        ErrorCode.StepIsNotConnected,
                        this.Identity.Name);
                    errorsList.Add(errorMessage);
                }
            }
            
            // Verify that an activity has a name.
            if (this.NodeType != NodeType.EmbeddedProcess)
            {
                // Embedded process nodes may have no name; every other node needs a non-empty
                // Identity.Name.
                if (string.IsNullOrEmpty(this.Identity.Name))
                {
                    string errorMessage = ErrorStrings.GetErrorString(ErrorCode.StepNameIsMissing);
                    errorsList.Add(errorMessage);
                }
            }

            if (this.BranchingRules != null)
            {
                // Branching checks run only when BranchingRules exists. A null DefaultNode reports
                // DefaultOtherwiseConditionNotSet. If rules exist as well, the else branch below
                // adds GatewayDefaultOtherwiseNotSet, so that case yields two errors.
                if (this.BranchingRules.DefaultNode == null)
                {
                    string error = ErrorStrings.GetErrorString(ErrorCode.DefaultOtherwiseConditionNotSet, this.Identity.Name);
                    errorsList.Add(error);
                }

                if (this.BranchingRules.DefaultNode != null && this.BranchingRules.DefaultNode.Id > 0)
                {
                    // With a default node id above 0, some rule must point at that node with a
                    // non-empty condition. For example, default 5 with rules {5: empty, 6: x}
                    // fails, while {5: a > 1} passes. Rules must be non-null on this path.
                    if (this.BranchingRules.Rules.FirstOrDefault(i => i.DestinationNode.Id == this.BranchingRules.DefaultNode.Id
                       && string.IsNullOrEmpty(i.ConditionText) == false) == null)
                    {
                        string error = ErrorStrings.GetErrorString(ErrorCode.DefaultDestinationNodeConditionNotSet, this.Identity.Name);
                        errorsList.Add(error);
                    }
                }
                else if (this.BranchingRules.Rules != null && this.BranchingRules.Rules.Count > 0)
                {
                    // Reached when the default is null, or its id is 0 or less, while rules exist.
                    string error = ErrorStrings.GetErrorString(ErrorCode.GatewayDefaultOtherwiseNotSet, this.Identity.Name);
                    errorsList.Add(error);
                }

                // Decision tree processes need exactly one rule per destination: two rules against
                // three destinations reports MissingDestinationForXorGatewayRule. process and
                // Destinations must be non-null here.
                if (process.ProcessType == ProcessType.DecisionTree
                   && this.BranchingRules.Rules != null && this.BranchingRules.Rules.Count != this.Destinations.Count)
                {
                    string error = ErrorStrings.GetErrorString(ErrorCode.MissingDestinationForXorGatewayRule, this.Identity.Name);
                    errorsList.Add(error);
                }
            }

            if (this.GroupArtifacts != null)
            {
                // Each group artifact validates itself into the same list.
                for (int indexGroupArticat = 0; indexGroupArticat < this.GroupArtifacts.Count; indexGroupArticat++)
                {
                    this.GroupArtifacts[indexGroupArticat].Validate(errorsList);
                }
            }
        }
        
        /// <summary>
        /// Returns true if the specified node is an origin of this node.
        /// </summary>
        /// <param name="node">The node is whether it is origin of the perticular node.</param>
        /// <param name="nodeId">The nodeId to test.</param>
        /// <returns>True if the node is an origin of this node.</returns>
        public bool IsOriginNode(Node node, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            // Searches the Origins of the node passed in, not those of this instance. This
            // instance's own state is never read.
            foreach (NodeSummary nodeSummary in node.Origins)
            {
                if (nodeSummary.Identity.Id == nodeId)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Converts a xpdl node to Node.
        /// </summary>
        /// <param name="node">The aris node to convert.</param>
        /// <param name="nodeTransitions">The transitions for this node.</param>
        /// <param name="nodes">The nodes being converted.</param>
        /// <param name="defaultProperties">The xpdl default properties.</param>
        /// <param name="packageLevelElement">The package  level elements.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl",Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl",Justification="ok")]
        public virtual void ConvertFromXpdl(XpdlNode node, XpdlNodeTransitionCollection nodeTransitions, XpdlNodeCollection nodes, XpdlDefaultProperties defaultProperties, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("nodeTransitions", nodeTransitions);
            ArgumentValidator.ValidateForNotNull("nodes", nodes);
            ArgumentValidator.ValidateForNotNull("defaultProperties", defaultProperties);
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Id, name and type are copied first, because the branches below choose their work by
            // NodeType.
            Identity.Id = node.NodeId;
            Identity.Name = node.NodeName;
            NodeType = node.NodeType;

            // Lanes are taken only when the package defines pools; otherwise SwimLane keeps its
            // value.
            if (packageLevelElement.Pools.Count > 0)
            {
                SwimLane = node.Lane;
            }

            if (NodeType == NodeType.EndPoint)
            {
                // Start and end points get their text centred below the shape and an event type,
                // with None replaced by Default.
                TextPosition = TextPosition.CentreBottom;
                EndNodeEventType = node.EndNodeEventType;
                if (EndNodeEventType == EndNodeEventType.None)
                {
                    EndNodeEventType = EndNodeEventType.Default;
                }
            }
            else if (NodeType == NodeType.StartPoint)
            {
                TextPosition = TextPosition.CentreBottom;
                StartNodeEventType = node.StartNodeEventType;
                if (StartNodeEventType == StartNodeEventType.None)
                {
                    StartNodeEventType = StartNodeEventType.Default;
                }
            }
            else if (NodeType == NodeType.CreateSubJobActivity)
            {
                CreateSubJobActivity createSubJobActivity = (CreateSubJobActivity)this;
                if (createSubJobActivity != null)
                {
                    // The linked process is looked up across the package by the node's sub-process
                    // id. The result is used without a null check, so the id must resolve to a
                    // process.
                    XpdlProcess linkedProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(node.SubProcessId);
                    createSubJobActivity.CreateSubJobProcess = new ProcessIdentity();
                    createSubJobActivity.CreateSubJobProcess.Id = linkedProcess.Id;
                    createSubJobActivity.CreateSubJobProcess.Name = linkedProcess.Name;

                    // Only non-null variable mappings overwrite the activity's current ones.
                    if (node.InputMappedVariables != null)
                    {
                        createSubJobActivity.InputMappedVariables = node.InputMappedVariables;
                    }

                    if (node.OutputMappedVariables != null)
                    {
                        createSubJobActivity.OutputMappedVariables = node.OutputMappedVariables;
                    }
                }
            }
            else if (NodeType == NodeType.CreateNewJobActivity)
            {
                CreateNewJobActivity createNewJobActivity = (CreateNewJobActivity)this;
                if (createNewJobActivity != null)
                {
                    // A create-new-job activity links its process in the same way, but takes only
                    // input mappings.
                    XpdlProcess linkedProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(node.SubProcessId);
                    createNewJobActivity.CreateJobProcess = new ProcessIdentity();
                    createNewJobActivity.CreateJobProcess.Id = linkedProcess.Id;
                    createNewJobActivity.CreateJobProcess.Name = linkedProcess.Name;

                    if (node.InputMappedVariables != null)
                    {
                        createNewJobActivity.InputMappedVariables = node.InputMappedVariables;
                    }
                }
            }

            // Set the annotations
            if (node.Annotations.Count > 0)
            {
                // Annotations are replaced only when the XPDL node has some; otherwise the
                // existing collection stays.
                this.Annotations = node.Annotations;
            }

            // Destinations
            if (NodeType != NodeType.EndPoint)
            {
                // Transitions are resolved by TextNodeId. End points have no outgoing links and
                // start points no incoming ones, so each side is skipped for the matching type.
                ArrayList destinationNodes = nodeTransitions.FindDestinationNodes(node.TextNodeId);
                this.SetDestinationsFromXpdl(destinationNodes, nodes);
            }

            // Origins
            if (NodeType != NodeType.StartPoint)
            {
                ArrayList originNodes = nodeTransitions.FindOriginNodes(node.TextNodeId);
                SetOriginsFromXpdl(originNodes, nodes);

                // For AND or parallel joins, dependants come from the listed incoming transitions
                // when any are given; otherwise every origin becomes a dependant. A non-empty list
                // of transition refs that resolves to nothing leaves Dependants unchanged.
                if (node.JoinGatewayType == XpdlGatewayType.AND || node.JoinGatewayType == XpdlGatewayType.Parallel)
                {
                    if (node.InTransitionRefs != null && node.InTransitionRefs.Count > 0)
                    {
                        ArrayList dependantNodes = nodeTransitions.FindDependantNodes(node.InTransitionRefs, node.TextNodeId);
                        if (dependantNodes.Count > 0)
                        {
                            this.SetDependantsFromXpdl(dependantNodes, nodes);
                        }
                    }
                    else
                    {
                        // If no reference has been set in the InTransitionRefs, then all origin nodes are automatically assigned as dependent nodes unless otherwise specified
                        this.SetDependantsFromXpdl(originNodes, nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Compares one Node with another Node.
        /// </summary>
        /// <param name="nodeCompareInfo">
        /// Information about the nodes to compare.
        /// </param>
        /// <returns>
        /// The result of the comparison between the two Nodes.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public virtual ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);
            // The result is keyed by this node's id. Each property that differs adds one Changed
            // entry with both values, or a complex entry with the two process versions for
            // collections. Properties that match add no entries.
            ArtefactCompareResult result = new ArtefactCompareResult();
            result.NodeId = this.Identity.Id;
            result.Grouping = ProcessCompareResultGrouping.Node;

            // Names are compared with ordinal string equality, so a change in case alone counts as
            // a change.
            if (this.Identity.Name != nodeCompareInfo.NodeToCompareWith.Identity.Name)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_NodeName),
                    this.Identity.Name,
                    nodeCompareInfo.NodeToCompareWith.Identity.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            if (this.DesignTimeType != nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                // Types are compared on DesignTimeType but shown as readable descriptions. A side
                // that is an embedded process uses its NodeType description instead.
                string nodeType = EnumDescriptor.GetActivityDesignTimeTypeDescription(this.DesignTimeType);
                string nodeTypeToCompareWith = EnumDescriptor.GetActivityDesignTimeTypeDescription(nodeCompareInfo.NodeToCompareWith.DesignTimeType);

                if (nodeCompareInfo.NodeToCompareWith.NodeType == NodeType.EmbeddedProcess)
                {
                    nodeTypeToCompareWith = EnumDescriptor.GetDescription(nodeCompareInfo.NodeToCompareWith.NodeType);
                }

                if (this.NodeType == NodeType.EmbeddedProcess)
                {
                    nodeType = EnumDescriptor.GetDescription(this.NodeType);
                }

                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_132),
                    nodeType,
                    nodeTypeToCompareWith,
                    ArtefactCompareResultStatus.Changed);
            }

            // Collections are compared as complex values. The entry records only the two process
            // versions, not the collections themselves.
            if (!JsonConverter.CompareComplexValues(this.Dependants, nodeCompareInfo.NodeToCompareWith.Dependants))
            {
                result.ChildArtefacts.AddComplexComparisonProperty(
                    Strings.GetString(StringName.PC_15),
                    ArtefactCompareResultStatus.Changed,
                    nodeCompareInfo.Version,
                    nodeCompareInfo.VersionToCompareWith);
            }

            // Null-conditional access makes a missing event compare as null: a missing event on
            // one side against a named event on the other counts as changed, while missing on both
            // sides counts as equal.
            if (this.AvailableFireEvent?.Name != nodeCompareInfo.NodeToCompareWith?.AvailableFireEvent?.Name)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_16),
                    this.AvailableFireEvent?.Name,
                    nodeCompareInfo.NodeToCompareWith?.AvailableFireEvent?.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            // Milestones are compared by identity name only; scope differences are not reported.
            if (this.MilestoneAvailable?.Identity?.Name != nodeCompareInfo.NodeToCompareWith?.MilestoneAvailable?.Identity?.Name)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_17),
                    this.MilestoneAvailable?.Identity.Name,
                    nodeCompareInfo.NodeToCompareWith?.MilestoneAvailable?.Identity.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            if (this.ShouldEvaluateScoreWhenAvailable != nodeCompareInfo.NodeToCompareWith?.ShouldEvaluateScoreWhenAvailable)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_18),
                    this.ShouldEvaluateScoreWhenAvailable,
                    nodeCompareInfo.NodeToCompareWith?.ShouldEvaluateScoreWhenAvailable,
                    ArtefactCompareResultStatus.Changed);
            }

            // The default state and the optional states are compared in a helper that adds to the
            // same result.
            this.CompareStatesProperty(ref result, nodeCompareInfo.NodeToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);

            if (this.CompletedFireEvent?.Name != nodeCompareInfo.NodeToCompareWith?.CompletedFireEvent?.Name)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_21),
                    this.CompletedFireEvent?.Name,
                    nodeCompareInfo.NodeToCompareWith?.CompletedFireEvent?.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            if (this.MilestoneCompleted?.Identity?.Name != nodeCompareInfo.NodeToCompareWith.MilestoneCompleted?.Identity?.Name)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_22),
                    this.MilestoneCompleted?.Identity.Name,
                    nodeCompareInfo.NodeToCompareWith?.MilestoneCompleted?.Identity.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            // The completion-side values are compared in the same way as the availability-side
            // values above.
            if (this.ShouldEvaluateScoreWhenCompleted != nodeCompareInfo.NodeToCompareWith.ShouldEvaluateScoreWhenCompleted)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_23),
                    this.ShouldEvaluateScoreWhenCompleted,
                    nodeCompareInfo.NodeToCompareWith?.ShouldEvaluateScoreWhenCompleted,
                    ArtefactCompareResultStatus.Changed);
            }

            // Allocate is compared as a plain boolean flag.
            if (this.Allocate != nodeCompareInfo.NodeToCompareWith.Allocate)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_24),
                    this.Allocate,
                    nodeCompareInfo.NodeToCompareWith.Allocate,
                    ArtefactCompareResultStatus.Changed);
            }

            // Resolving the default node needs each side's node identity array, so that the
            // reported value can be a name.
            this.CompareBranchingRuleDefaultNode(
                ref result,
                nodeCompareInfo.NodeToCompareWith,
                nodeCompareInfo.NodeIdentities,
                nodeCompareInfo.NodeIdentitiesToCompareWith);

            // Missing rules on one side count as null, which differs from both true and false on
            // the other side.
            if (this.BranchingRules?.BranchingRuleXor != nodeCompareInfo.NodeToCompareWith.BranchingRules?.BranchingRuleXor)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_26),
                    this.BranchingRules?.BranchingRuleXor,
                    nodeCompareInfo.NodeToCompareWith.BranchingRules?.BranchingRuleXor,
                    ArtefactCompareResultStatus.Changed);
            }

            // Rule lists are compared as complex values, like dependants, and only the versions
            // are recorded.
            if (!JsonConverter.CompareComplexValues(this.BranchingRules?.Rules, nodeCompareInfo.NodeToCompareWith.BranchingRules?.Rules))
            {
                result.ChildArtefacts.AddComplexComparisonProperty(
                    Strings.GetString(StringName.PC_27),
                    ArtefactCompareResultStatus.Changed,
                    nodeCompareInfo.Version,
                    nodeCompareInfo.VersionToCompareWith);
            }

            if (this.NodeDescription != nodeCompareInfo.NodeToCompareWith.NodeDescription)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_133),
                    this.NodeDescription,
                    nodeCompareInfo.NodeToCompareWith.NodeDescription,
                    ArtefactCompareResultStatus.Changed);
            }

            if (this.InheritNodeGroupColorFromSystem != nodeCompareInfo.NodeToCompareWith.InheritNodeGroupColorFromSystem)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_28),
                    this.InheritNodeGroupColorFromSystem,
                    nodeCompareInfo.NodeToCompareWith.InheritNodeGroupColorFromSystem,
                    ArtefactCompareResultStatus.Changed);
            }

            // Colour is compared only when at least one side does not inherit the group colour
            // from the system; when both inherit, their stored colours are ignored. The displayed
            // values go through GetNodeColor.
            if (!DoesBothNodesInheritColorFromSystem(nodeCompareInfo.NodeToCompareWith)
                && this.Colour != nodeCompareInfo.NodeToCompareWith.Colour)
            {
                result.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_29),
                    this.GetNodeColor(),
                    nodeCompareInfo.NodeToCompareWith.GetNodeColor(),
                    ArtefactCompareResultStatus.Changed);
            }

            return result;
        }

        private bool DoesBothNodesInheritColorFromSystem(Node nodeToCompare)
        {
            // True only when both nodes inherit their colour from the system.
            return this.InheritNodeGroupColorFromSystem && nodeToCompare.InheritNodeGroupColorFromSystem;
        }

        private string GetNodeColor()
        {
            string nodeColor = string.Empty;

            // Returns an empty string when there is no colour. Otherwise it returns a hash sign
            // plus six characters starting at index 3, so the stored value must be at least nine
            // characters long. For example, #FF12AB34 yields #12AB34.
            if (!string.IsNullOrEmpty(Colour))
            {
                nodeColor = "#" + this.Colour?.Substring(3, 6);
            }

            return nodeColor;
        }

        /// <summary>
        /// Gets the enumeration of the manual combined activity type.
        /// </summary>
        /// <param name="node">The node to get the combined activity type of.</param>
        /// <returns>The enumeration of the combined activity type.</returns>
        private static LiveActivityType GetManualCombinedActivityType(Node node)
        {
            LiveActivityType combinedActivityType = LiveActivityType.None;

            // Maps node types that can run as user tasks to their manual live type. CustomNode
            // shares ManualDotNet with DotNetActivity, and types not listed stay None.
            switch (node.Identity.NodeType)
            { 
                case NodeType.OrdinaryActivity:
                    combinedActivityType = LiveActivityType.ManualOrdinary;
                    break;
                case NodeType.CreateNewJobActivity:
                    combinedActivityType = LiveActivityType.ManualCreateNewJob;
                    break;
                case NodeType.COMActivity:
                    combinedActivityType = LiveActivityType.ManualCom;
                    break;
                case NodeType.ScriptActivity:
                    combinedActivityType = LiveActivityType.ManualScript;
                    break;
                case NodeType.DotNetActivity:
                    combinedActivityType = LiveActivityType.ManualDotNet;
                    break;
                case NodeType.CustomNode:
                    combinedActivityType = LiveActivityType.ManualDotNet;
                    break;
                case NodeType.WebServiceActivity:
                    combinedActivityType = LiveActivityType.ManualWebService;
                    break;
                case NodeType.XmlActivity:
                    combinedActivityType = LiveActivityType.ManualXml;
                    break;
                case NodeType.CSharpActivity:
                    combinedActivityType = LiveActivityType.ManualCSharp;
                    break;
                case NodeType.VBNetActivity:
                    combinedActivityType = LiveActivityType.ManualVBNet;
                    break;
                case NodeType.VerificationCaptureActivity:
                    combinedActivityType = LiveActivityType.ManualVerificationCapture;
                    break;
                case NodeType.ValidationCaptureActivity:
                    combinedActivityType = LiveActivityType.ManualValidationCapture;
                    break;
                case NodeType.ScanCaptureActivity:
                    combinedActivityType = LiveActivityType.ManualScanCapture;
                    break;
                case NodeType.DocumentReviewCaptureActivity:
                    combinedActivityType = LiveActivityType.ManualDocumentReviewCapture;
                    break;
                case NodeType.GarrotixSignDocuments:
                    combinedActivityType = LiveActivityType.ManualGarrotixSignDocumentsActivity;
                    break;
                case NodeType.CCMCompose:
                    combinedActivityType = LiveActivityType.ManualCCMComposeActivity;
                    break;
                case NodeType.CCMDistribute:
                    combinedActivityType = LiveActivityType.ManualCCMDistributeActivity;
                    break;
                default:
                    break;
            }

            return combinedActivityType;
        }

        /// <summary>
        /// Gets the enumeration of the auto combined activity type.
        /// </summary>
        /// <param name="node">The node to get the combined activity type of.</param>
        /// <returns>The enumeration of the combined activity type.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private static LiveActivityType GetAutoCombinedActivityType(Node node)
        {
            LiveActivityType combinedActivityType = LiveActivityType.None;

            // Automatic counterparts of the manual table. Some results are shared: CustomNode with
            // DotNetActivity gives AutoDotNet, and ConditionActivity with SynchronizationActivity
            // gives AutoSynch.
            switch (node.Identity.NodeType)
            {
                case NodeType.COMActivity:
                    combinedActivityType = LiveActivityType.AutoCom;
                    break;
                case NodeType.CreateNewJobActivity:
                    combinedActivityType = LiveActivityType.AutoCreateNewJob;
                    break;
                case NodeType.TransactionalActivity:
                    combinedActivityType = LiveActivityType.AutoTransactional;
                    break;
                case NodeType.ScriptActivity:
                    combinedActivityType = LiveActivityType.AutoScript;
                    break;
                case NodeType.DotNetActivity:
                    combinedActivityType = LiveActivityType.AutoDotNet;
                    break;
                case NodeType.CustomNode:
                    combinedActivityType = LiveActivityType.AutoDotNet;
                    break;
                case NodeType.WebServiceActivity:
                    combinedActivityType = LiveActivityType.AutoWebService;
                    break;
                case NodeType.CreateSubJobActivity:
                    combinedActivityType = LiveActivityType.AutoCreateNewSubJob;
                    break;
                case NodeType.XmlActivity:
                    combinedActivityType = LiveActivityType.AutoXml;
                    break;
                case NodeType.CSharpActivity:
                    combinedActivityType = LiveActivityType.AutoCSharp;
                    break;
                case NodeType.VBNetActivity:
                    combinedActivityType = LiveActivityType.AutoVBNet;
                    break;
                case NodeType.DataAccessActivity:
                    combinedActivityType = LiveActivityType.AutoDataAccess;
                    break;
                case NodeType.DesignActivity:
                    combinedActivityType = LiveActivityType.AutoDesign;
                    break;
                case NodeType.SynchronizationActivity:
                    combinedActivityType = LiveActivityType.AutoSynch;
                    break;
                case NodeType.SleepActivity:
                    combinedActivityType = LiveActivityType.AutoSleep;
                    break;
                case NodeType.JobOwnerActivity:
                    combinedActivityType = LiveActivityType.AutoJobOwner;
                    break;
                case NodeType.JobVariableInfoActivity:
                    combinedActivityType = LiveActivityType.AutoGetJobVariableNode;
                    break;
                case NodeType.ResourceInfoActivity:
                    combinedActivityType = LiveActivityType.AutoResInfo;
                    break;
                case NodeType.EventActivity:
                    combinedActivityType = LiveActivityType.AutoBam;
                    break;
                case NodeType.ExtractionCaptureActivity:
                    combinedActivityType = LiveActivityType.AutoExtractionCapture;
                    break;
                case NodeType.PDFGenerationActivity:
                    combinedActivityType = LiveActivityType.AutoPDFGenerationCapture;
                    break;
                case NodeType.SeparationClassificationCaptureActivity:
                    combinedActivityType = LiveActivityType.AutoSeparationClassificationCapture;
                    break;
                case NodeType.ImageProcessing:
                    combinedActivityType = LiveActivityType.AutoImageProcessingCapture;
                    break;
                case NodeType.ImageQualityAnalysis:
                    combinedActivityType = LiveActivityType.AutoImageQualityAnalysisCapture;
                    break;
                case NodeType.Composite:
                    combinedActivityType = LiveActivityType.AutoCompositeCapture;
                    break;
                case NodeType.DocumentConversion:
                    combinedActivityType = LiveActivityType.AutoDocumentConversionCapture;
                    break;

                case NodeType.BarcodePatchcodeDetection:
                    combinedActivityType = LiveActivityType.BarcodePatchcodeDetection;
                    break;
                case NodeType.OCRActivity:
                    combinedActivityType = LiveActivityType.AutoOCRActivity;
                    break;
                case NodeType.ConditionActivity:
                    combinedActivityType = LiveActivityType.AutoSynch;
                    break;
                default:
                    break;
            }

            return combinedActivityType;
        }

        /// <summary>
        /// Sets the origins for this node from an Xpdl node.
        /// </summary>
        /// <param name="originNodes">List of the origin nodes.</param>
        /// <param name="nodes">Pacakge level nodes.</param>
        private void SetOriginsFromXpdl(ArrayList originNodes, XpdlNodeCollection nodes)
        {
            // Replaces origins with a new list. Ids that do not resolve among the package nodes
            // are dropped. Any origin that is a start point sets IsAfterStartNode, and nothing
            // here clears that flag.
            this.origins = new NodeSummaryCollection();
            foreach (string originNode in originNodes)
            {
                NodeSummary nodeSummary = new NodeSummary();
                XpdlNode node = nodes.FindNode(originNode);
                if (node != null)
                {
                    nodeSummary.Identity.Id = node.NodeId;
                    nodeSummary.Identity.NodeType = node.NodeType;

                    if (nodeSummary.Identity.NodeType == NodeType.StartPoint)
                    {
                        this.IsAfterStartNode = true;
                    }

                    this.origins.Add(nodeSummary);
                }
            }
        }

        /// <summary>
        /// Sets the dependants for the node from an Xpdl node.
        /// </summary>
        /// <param name="originNodes">List of the origin nodes.</param>
        /// <param name="nodes">Pacakge level nodes.</param>
        private void SetDependantsFromXpdl(ArrayList originNodes, XpdlNodeCollection nodes)
        {
            // Replaces Dependants. Entries carry only the id, with no node type. The list passed
            // in may be the resolved dependant ids or the full origin list, as chosen in
            // ConvertFromXpdl.
            this.Dependants = new NodeSummaryCollection();
            foreach (string originNode in originNodes)
            {
                NodeSummary nodeSummary = new NodeSummary();
                XpdlNode node = nodes.FindNode(originNode);
                if (node != null)
                {
                    nodeSummary.Identity.Id = node.NodeId;
                    this.Dependants.Add(nodeSummary);
                }
            }
        }
                /// <summary>
        /// Set design time settings from xml.
        /// </summary>
        /// <param name="designTimeNode">The design time node.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required.")]
        private void SetDesignTimeSettingsFromXML(XPathNavigator designTimeNode)
        {
            System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();

            // X Coord position tag
            XPathNavigator xCoordPositionTag = designTimeNode.SelectSingleNode("xposition");
            // Every tag is optional, and a missing one leaves the current value. ValueAsDouble
            // parses with XML number rules, for example 120.5 gives 120.5.
            if (xCoordPositionTag != null)
            {
                numberFormat.NumberDecimalSeparator = XmlTags.GetDecimalSeparator(xCoordPositionTag.Value);
                this.XPosition = (double)(xCoordPositionTag.ValueAsDouble);
            }

            // Y Coord position tag
            XPathNavigator yCoordPositionTag = designTimeNode.SelectSingleNode("yposition");
            if (yCoordPositionTag != null)
            {
                numberFormat.NumberDecimalSeparator = XmlTags.GetDecimalSeparator(yCoordPositionTag.Value);
                this.YPosition = (double)(yCoordPositionTag.ValueAsDouble);
            }
            
            // Width tag
            XPathNavigator widthTag = designTimeNode.SelectSingleNode("width");
            if (widthTag != null)
            {
                numberFormat.NumberDecimalSeparator = XmlTags.GetDecimalSeparator(widthTag.Value);
                this.Width = (double)(widthTag.ValueAsDouble);
            }

            // Height tag
            XPathNavigator heightTag = designTimeNode.SelectSingleNode("height");
            if (heightTag != null)
            {
                numberFormat.NumberDecimalSeparator = XmlTags.GetDecimalSeparator(heightTag.Value);
                this.Height = (double)(heightTag.ValueAsDouble);
            }

            // Inherit color from system
            XPathNavigator inheritSystemColor = designTimeNode.SelectSingleNode("inheritcolorfromsystem");
            if (inheritSystemColor != null)
            {
                // Convert.ToBoolean accepts the words True and False, as
                // GetDesignTimeSettingsAsXml writes them. Other text, such as 1, raises
                // FormatException.
                this.InheritNodeGroupColorFromSystem = Convert.ToBoolean(inheritSystemColor.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // Colour tag
            XPathNavigator colourTag = designTimeNode.SelectSingleNode("colour");
            if (colourTag != null)
            {
                // The colour text is stored as given, with no format check; GetNodeColor later
                // relies on its length.
                this.Colour = colourTag.Value;
            }

            // Text position tag
            XPathNavigator textPositionTag = designTimeNode.SelectSingleNode("textposition");
            if (textPositionTag != null)
            {
                // Enum.Parse takes the member name that the writer emits, such as Top. An unknown
                // name raises ArgumentException.
                this.TextPosition = (TextPosition)Enum.Parse(typeof(TextPosition), textPositionTag.Value);
            }

            // Condition path description
            XPathNavigator conditionDescriptionTag = designTimeNode.SelectSingleNode("conditionpathdescription");
            if (conditionDescriptionTag != null)
            {
                this.ConditionPathDescription = conditionDescriptionTag.Value;
            }
            
            // Event type and name are read only for start and end points, matching what the writer
            // emits for them. NodeType must already be set when this runs.
            if (this.NodeType == NodeType.StartPoint || this.NodeType == NodeType.EndPoint)
            {
                // Event Type
                XPathNavigator eventTypeTag = designTimeNode.SelectSingleNode("eventtype");
                if (eventTypeTag != null)
                {
                    if (this.NodeType == NodeType.StartPoint)
                    {
                        this.StartNodeEventType = (StartNodeEventType)Enum.Parse(typeof(StartNodeEventType), eventTypeTag.Value);
                    }
                    else if (this.NodeType == NodeType.EndPoint)
                    {
                        this.EndNodeEventType = (EndNodeEventType)Enum.Parse(typeof(EndNodeEventType), eventTypeTag.Value);
                    }
                }

                // Name                
                XPathNavigator nameTag = designTimeNode.SelectSingleNode("name");
                if (nameTag != null)
                {
                    this.Identity.Name = nameTag.Value;
                }
            }

            if (this.NodeType == NodeType.DotNetActivity)
            {
                DotNetActivity dotnetNode = (DotNetActivity)this;
                // A DotNetActivity takes its method and class names from the layout only when both
                // are still empty, so values already set on the activity take precedence.
                if (string.IsNullOrEmpty(dotnetNode.MethodName) && string.IsNullOrEmpty(dotnetNode.ClassName))
                {
                    XPathNavigator methodnametag = designTimeNode.SelectSingleNode("methodname");
                    if (methodnametag != null)
                    {
                        dotnetNode.MethodName = methodnametag.Value;
                    }

                    XPathNavigator classnametag = designTimeNode.SelectSingleNode("classname");
                    if (classnametag != null)
                    {
                        dotnetNode.ClassName = classnametag.Value;
                    }
                }
            }

            // Annotations
            XPathNavigator annotationsNode = designTimeNode.SelectSingleNode("annotations");
            // Annotations and attachments are replaced with freshly parsed collections when their
            // element has any text. An empty element leaves the existing ones in place.
            if ((annotationsNode != null) && (string.IsNullOrEmpty(annotationsNode.Value) == false))
            {
                this.Annotations = new AnnotationCollection();
                XmlData annotationXml = new XmlData(annotationsNode.OuterXml);
                XPathNavigator nodeData = annotationXml.XmlDocument.CreateNavigator();
                annotationXml.XmlNode = nodeData;
                this.Annotations.ConvertFromXml(annotationXml);
            }

            // Attachments
            XPathNavigator attachmentsNode = designTimeNode.SelectSingleNode("attachments");
            if ((attachmentsNode != null) && (string.IsNullOrEmpty(attachmentsNode.Value) == false))
            {
                this.Attachments = new AttachmentCollection();
                XmlData attachmentXml = new XmlData(attachmentsNode.OuterXml);
                XPathNavigator nodeData = attachmentXml.XmlDocument.CreateNavigator();
                attachmentXml.XmlNode = nodeData;
                this.Attachments.ConvertFromXml(attachmentXml);
            }

            XPathNavigator swimLaneNode = designTimeNode.SelectSingleNode("lane");
            if ((swimLaneNode != null) && (string.IsNullOrEmpty(swimLaneNode.Value) == false))
            {
                // The lane is parsed into a full SwimLane object, but only its identity is kept on
                // the node.
                SwimLane swimlane = new SwimLane();
                XmlData swimlaneData = new XmlData(swimLaneNode, new XmlData());
                swimlaneData.Xml = swimLaneNode.InnerXml;
                swimlane.ConvertFromXml(swimlaneData);
                this.SwimLane = swimlane.Identity;
            }
        }

        /// <summary>
        /// Sets the dependants from xml.
        /// </summary>
        /// <param name="dependantNodesNode">The dependantNodes XPathNavigator.</param>
        private void SetDependantsFromXML(XPathNavigator dependantNodesNode)
        {
            ArgumentValidator.ValidateForNotNull("DependantNodesNode", dependantNodesNode);

            NodeSummary node = null;

            // Each dependant needs both a nodeid and an optional child. The optional value reads 1
            // or 0 through ValueAsBoolean, as GetDependantsAsXml writes it. Entries are appended
            // to the existing Dependants.
            XPathNodeIterator nodeDependants = dependantNodesNode.Select("dependant");
            while (nodeDependants.MoveNext())
            {
                node = new NodeSummary();
                node.Identity = new NodeIdentity();

                XPathNavigator dependantIdTag = nodeDependants.Current.SelectSingleNode("nodeid");
                XPathNavigator optionalTag = nodeDependants.Current.SelectSingleNode("optional");

                node.Identity.Id = Convert.ToInt16(dependantIdTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);
                node.IsDependentNodeOptional = optionalTag.ValueAsBoolean;

                this.Dependants.Add(node);
            }
        }

        /// <summary>
        /// Gets the dependants in xml format.
        /// </summary>
        /// <param name="xmlDoc">The xml document of the dependant node.</param>
        /// <param name="nodeDataNode">The xml element of the dependent node.</param>
        private void GetDependantsAsXml(XmlDocument xmlDoc, XmlElement nodeDataNode)
        {
            XmlElement dependantsListNode = xmlDoc.CreateElement("dependants");
            nodeDataNode.AppendChild(dependantsListNode);

            foreach (NodeSummary dependant in Dependants)
            {
                XmlElement dependantNode = xmlDoc.CreateElement("dependant");
                dependantsListNode.AppendChild(dependantNode);

                XmlElement dependantIdNode = xmlDoc.CreateElement("nodeid");
                dependantIdNode.InnerText = Convert.ToString(dependant.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                dependantNode.AppendChild(dependantIdNode);

                XmlElement optionalTag = xmlDoc.CreateElement("optional");
                // The optional flag is written as 0 or 1.
                optionalTag.InnerText = Convert.ToInt16(dependant.IsDependentNodeOptional, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                dependantNode.AppendChild(optionalTag);
            }
        }

        /// <summary>
        /// Set the destination data from xml
        /// </summary>
        /// <param name="destinationNodesNode">The destinationNodes xpathnavigator.</param>
        private void SetDestinationsFromXML(XPathNavigator destinationNodesNode)
        {
            ArgumentValidator.ValidateForNotNull("DestinationNodesNode", destinationNodesNode);

            NodeSummary node = null;

            // Each destinationnode needs nodeid and nodetype, and entries are appended to the
            // current Destinations list.
            XPathNodeIterator nodeDestinations = destinationNodesNode.Select("destinationnode");

            while (nodeDestinations.MoveNext())
            {
                node = new NodeSummary();
                node.Identity = new NodeIdentity();

                XPathNavigator nodeIdTag = nodeDestinations.Current.SelectSingleNode("nodeid");
                XPathNavigator nodeTypeTag = nodeDestinations.Current.SelectSingleNode("nodetype");

                node.Identity.Id = Convert.ToInt16(nodeIdTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);
                node.Identity.NodeType = (NodeType)nodeTypeTag.ValueAsInt;

                this.Destinations.Add(node);
            }
        }

        /// <summary>
        /// Get the destination nodes in xml format.
        /// </summary>
        /// <param name="xmlDoc">the xml document.</param>
        /// <param name="nodeDataNode">The xml element.</param>
        private void GetDestinationsAsXml(XmlDocument xmlDoc, XmlElement nodeDataNode)
        {
            XmlElement destinationsListNode = xmlDoc.CreateElement("destinationnodes");
            nodeDataNode.AppendChild(destinationsListNode);

            foreach (NodeSummary destination in this.Destinations)
            {
                XmlElement destinationNode = xmlDoc.CreateElement("destinationnode");
                destinationsListNode.AppendChild(destinationNode);

                XmlElement destinationIdNode = xmlDoc.CreateElement("nodeid");
                destinationIdNode.InnerText = Convert.ToString(destination.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                destinationNode.AppendChild(destinationIdNode);

                XmlElement nodeTypeTag = xmlDoc.CreateElement("nodetype");
                // The short cast writes the numeric type value. Unlike the node's own nodetype
                // tag, destination types are never collapsed to 1.
                nodeTypeTag.InnerText = Convert.ToString((short)destination.Identity.NodeType, System.Globalization.CultureInfo.InvariantCulture);
                destinationNode.AppendChild(nodeTypeTag);
            }
        }

        /// <summary>
        /// Sets the origins from xml
        /// </summary>
        /// <param name="originNodesNode">The originNodes xmlnode.</param>
        private void SetOriginsFromXML(XPathNavigator originNodesNode)
        {
            ArgumentValidator.ValidateForNotNull("OriginNodesNode", originNodesNode);

            NodeSummary node = null;

            // Mirrors the destination reader: both child tags are required, and entries are added
            // to the existing Origins.
            XPathNodeIterator nodeOrigins = originNodesNode.Select("originnode");
            while (nodeOrigins.MoveNext())
            {
                node = new NodeSummary();
                node.Identity = new NodeIdentity();

                XPathNavigator nodeIdTag = nodeOrigins.Current.SelectSingleNode("nodeid");
                XPathNavigator nodeTypeTag = nodeOrigins.Current.SelectSingleNode("nodetype");

                node.Identity.Id = Convert.ToInt16(nodeIdTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);
                node.Identity.NodeType = (NodeType)nodeTypeTag.ValueAsInt;

                this.Origins.Add(node);
            }
        }

        /// <summary>
        /// Gets the origins in xml format.
        /// </summary>
        /// <param name="xmlDoc">the xml document.</param>
        /// <param name="nodeDataNode">The xml element.</param>
        private void GetOriginsAsXml(XmlDocument xmlDoc, XmlElement nodeDataNode)
        {
            XmlElement originsListNode = xmlDoc.CreateElement("originnodes");
            nodeDataNode.AppendChild(originsListNode);

            // Writes each origin's id and numeric type, the pair SetOriginsFromXML reads back.
            foreach (NodeSummary origin in Origins)
            {
                XmlElement originNode = xmlDoc.CreateElement("originnode");
                originsListNode.AppendChild(originNode);
                XmlElement nodeIdTag = xmlDoc.CreateElement("nodeid");
                nodeIdTag.InnerText = Convert.ToString(origin.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                originNode.AppendChild(nodeIdTag);
                XmlElement nodeTypeTag = xmlDoc.CreateElement("nodetype");
                nodeTypeTag.InnerText = Convert.ToString((short)origin.Identity.NodeType, System.Globalization.CultureInfo.InvariantCulture);
                originNode.AppendChild(nodeTypeTag);
            }
        }

        /// <summary>
        /// Set the states from xml.
        /// </summary>
        /// <param name="nodeDataNode">The xpath navigator.</param>
        private void SetStatesFromXML(XPathNavigator nodeDataNode)
        {
            ArgumentValidator.ValidateForNotNull("NodeDataNode", nodeDataNode);

            // State Tag Info
            XPathNavigator nodeStateTag = nodeDataNode.SelectSingleNode("state");
            XPathNavigator nodeStateScopeTag = nodeDataNode.SelectSingleNode("statescope");

            // States is always replaced with a new list whose first entry is the default state,
            // even when neither state nor statescope exists; the name and scope then keep
            // StateSummary's defaults. ConvertToXml relies on index 0 being the default.
            this.States = new StateSummaryCollection();
            StateSummary stateSummary = new StateSummary();

            if (nodeStateTag != null)
            {
                stateSummary.Identity.Name = nodeStateTag.Value;
            }

            stateSummary.IsDefault = true;

            if (nodeStateScopeTag != null)
            {
                stateSummary.Scope = Convert.ToInt16(nodeStateScopeTag.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            this.States.Add(stateSummary);

            // Optional State Info
            XPathNavigator nodeOptionalStatesTag = nodeDataNode.SelectSingleNode("optionalstates");
            if (nodeOptionalStatesTag != null && nodeOptionalStatesTag.Value != null)
            {
                XPathNodeIterator nodeOptionalStates = nodeOptionalStatesTag.Select("optionalstate");
                while (nodeOptionalStates.MoveNext())
                {
                    // Optional states with empty text are skipped; the others need name, origin id
                    // and scope children. For example, an optionalstate with name Held, origin 4
                    // and scope 1 adds a non-default state whose Origin is 4.
                    if (string.IsNullOrEmpty(nodeOptionalStates.Current.Value) == false)
                    {
                        XPathNavigator nodeStateNameTag = nodeOptionalStates.Current.SelectSingleNode("optionalstatename");
                        XPathNavigator nodeStateOriginIdTag = nodeOptionalStates.Current.SelectSingleNode("optionalstateoriginid");
                        XPathNavigator nodeStateScopeTag1 = nodeOptionalStates.Current.SelectSingleNode("optionalstatescope");

                        stateSummary = new StateSummary();

                        stateSummary.Identity.Name = nodeStateNameTag.Value;
                        stateSummary.Scope = Convert.ToInt16(nodeStateScopeTag1.Value, System.Globalization.CultureInfo.InvariantCulture);
                        stateSummary.Origin = (short)nodeStateOriginIdTag.ValueAsInt;
                        stateSummary.IsDefault = false;

                        this.States.Add(stateSummary);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the branching rules from xml.
        /// </summary>
        /// <param name="branchingRulesNode"> The system branchingRules.</param>
        private void SetBranchingRulesFromXML(XPathNavigator branchingRulesNode)
        {
            ArgumentValidator.ValidateForNotNull("BranchingRulesNode", branchingRulesNode);

            XPathNavigator defaultNodeTagId = branchingRulesNode.SelectSingleNode("defaultnodeid");
            // Without defaultnodeid nothing is read, and BranchingRules keeps its previous value.
            // With it, a new BranchingRules replaces the old one, and the rules element must then
            // exist.
            if (defaultNodeTagId != null)
            {
                this.BranchingRules = new BranchingRules();
                this.BranchingRules.DefaultNode = new NodeIdentity();
                this.BranchingRules.DefaultNode.Id = System.Convert.ToInt16(defaultNodeTagId.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);

                // rules
                this.BranchingRules.Rules = new BranchingRuleCollection();
                XPathNavigator ruleCollection = branchingRulesNode.SelectSingleNode("rules");
                    XPathNodeIterator ruleCollectionNodes = ruleCollection.Select("rule");

                while (ruleCollectionNodes.MoveNext())
                {
                    // Rule elements with no text are skipped. The rest need destinationnodeid and
                    // conditiontext.
                    if (string.IsNullOrEmpty(ruleCollectionNodes.Current.Value) == false)
                    {
                        BranchingRule branchingRule = new BranchingRule();

                        XPathNavigator conditionTextTag = ruleCollectionNodes.Current.SelectSingleNode("conditiontext");
                        XPathNavigator destinationNodeIdTag = ruleCollectionNodes.Current.SelectSingleNode("destinationnodeid");

                        branchingRule.DestinationNode = new NodeIdentity();
                        branchingRule.DestinationNode.Id = System.Convert.ToInt16(destinationNodeIdTag.ValueAsInt, System.Globalization.CultureInfo.InvariantCulture);
                        branchingRule.ConditionText = conditionTextTag.Value;

                        this.BranchingRules.Rules.Add(branchingRule);
                    }
                }
            }
        }

        /// <summary>
        /// Get the branching rules in xml format.
        /// </summary>
        /// <param name="existingXmlData">The existing xml data.</param>
        /// <param name="activityDataNode">The xml element.</param>
        /// <param name="exportOptions">Export original info.</param>
        private void GetBranchingRulesAsXml(XmlData existingXmlData, XmlElement activityDataNode, ProcessExportOptions exportOptions)
        {
            XmlElement branchingRulesNode = existingXmlData.Document.CreateElement("branchingrules");

            // The branchingrules element is always appended, but it stays empty unless there is a
            // default node. A node whose rules lack a default therefore exports none of its rules.
            if (this.BranchingRules != null && this.BranchingRules.DefaultNode != null)
            {
                XmlElement defaultNodeTagId = existingXmlData.Document.CreateElement("defaultnodeid");
                defaultNodeTagId.InnerText = Convert.ToString(this.BranchingRules.DefaultNode.Id, System.Globalization.CultureInfo.InvariantCulture);
                branchingRulesNode.AppendChild(defaultNodeTagId);

                // The xor flag is written, as 1 or 0, only in document export.
                if (exportOptions.ProcessDocument)
                {
                    // rule xor tag
                    XmlElement ruleXor = existingXmlData.Document.CreateElement("rulexor");
                    if (BranchingRules.BranchingRuleXor)
                    {
                        ruleXor.InnerText = Convert.ToString(1, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        ruleXor.InnerText = Convert.ToString(0, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    branchingRulesNode.AppendChild(ruleXor);
                }

                XmlElement branchingRulesListsNode = existingXmlData.Document.CreateElement("rules");
                foreach (BranchingRule branchingRule in this.BranchingRules.Rules)
                {
                    XmlElement ruleNode = existingXmlData.Document.CreateElement("rule");

                    XmlElement destinationNodeIdTag = existingXmlData.Document.CreateElement("destinationnodeid");
                    destinationNodeIdTag.InnerText = Convert.ToInt16(branchingRule.DestinationNode.Id, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ruleNode.AppendChild(destinationNodeIdTag);

                    XmlElement conditionTextTag = existingXmlData.Document.CreateElement("conditiontext");
                    conditionTextTag.InnerText = branchingRule.ConditionText;

                    if (exportOptions != null && exportOptions.ProcessDocument)
                    {
                        XmlDocument newxml = new XmlDocument();
                        // In document export each ConditionText must be well-formed XML. The text
                        // of its first child element named Script becomes the exported condition.
                        newxml.LoadXml(branchingRule.ConditionText);

                        foreach (XmlNode newNode in newxml.DocumentElement.ChildNodes)
                        {
                            if (newNode.Name == "Script")
                            {
                                string scriptInnerTextTemp = newNode.InnerText;
                                ConditionRuleParser parser = new ConditionRuleParser();
                                Rule newFormatRule = parser.TryParseRuleToNewFormat(branchingRule.ConditionText);
                                // When the condition converts to the new rule format, variable
                                // markers of the form ¬id¬ in the script are replaced with
                                // readable names. For example, with input id v1 named Amount, the
                                // script ¬v1¬ > 10 becomes Amount > 10. Otherwise the raw script
                                // text is written.
                                if (newFormatRule != null)
                                {
                                    // Create a variable collection of the rule inputs to pass to the GetInputOutputIdsAsXmlForDoc function
                                    VariableCollection inputOutputVariables = new VariableCollection();
                                    foreach (RuleInput ruleInput in newFormatRule.RuleInputs)
                                    {
                                        inputOutputVariables.Add(new Variable() { Identity = new VariableIdentity() { Id = ruleInput.Id } });
                                    }

                                    // Names are filled in two steps: the variable repository
                                    // supplies each variable's type and value, then
                                    // UpdateVariableIdsForDoc sets names, using those types to
                                    // handle data object fields.
                                    GetInputOutputIdsAsXmlForDoc(inputOutputVariables);
                                    UpdateVariableIdsForDoc(inputOutputVariables, exportOptions);

                                    foreach (Variable inputOutputVariable in inputOutputVariables)
                                    {
                                        scriptInnerTextTemp = scriptInnerTextTemp.Replace('¬'.ToString(System.Globalization.CultureInfo.InvariantCulture) + inputOutputVariable.Identity.Id + '¬'.ToString(System.Globalization.CultureInfo.InvariantCulture), inputOutputVariable.Identity.Name);
                                    }

                                    conditionTextTag.InnerText = scriptInnerTextTemp;
                                    // Only the first Script element of a condition is used.
                                    break;
                                }
                                else
                                {
                                    conditionTextTag.InnerText = scriptInnerTextTemp;
                                    break;
                                }
                            }
                        }
                    }

                    ruleNode.AppendChild(conditionTextTag);
                    branchingRulesListsNode.AppendChild(ruleNode);
                }

                branchingRulesNode.AppendChild(branchingRulesListsNode);
            }

            activityDataNode.AppendChild(branchingRulesNode);
        }

        /// <summary>
        /// Gets the design time settings as xml.
        /// </summary>
        /// <param name="xmlDoc">The xml document.</param>
        /// <param name="designTimeXmlNode">The design time xml node.</param>
        private void GetDesignTimeSettingsAsXml(XmlDocument xmlDoc, XmlElement designTimeXmlNode)
        {
            // X Coord Position element
            XmlElement xPositionElement = xmlDoc.CreateElement("xposition");
            // Doubles are written with invariant culture so that the reader's ValueAsDouble
            // accepts them; 120.5 is written as 120.5 in every locale.
            xPositionElement.InnerText = Convert.ToString(this.XPosition, System.Globalization.CultureInfo.InvariantCulture); 
            designTimeXmlNode.AppendChild(xPositionElement);

            // Y Coord position element
            xPositionElement = xmlDoc.CreateElement("yposition");
            xPositionElement.InnerText = Convert.ToString(this.YPosition, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(xPositionElement);

            // Width element
            XmlElement widthElement = xmlDoc.CreateElement("width");
            widthElement.InnerText = Convert.ToString(this.Width, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(widthElement);

            // Height element
            XmlElement heightElement = xmlDoc.CreateElement("height");
            heightElement.InnerText = Convert.ToString(this.Height, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(heightElement);

            // Inherit color from system
            XmlElement inheritColorFromSystem = xmlDoc.CreateElement("inheritcolorfromsystem");
            // The boolean is written as True or False, which the reader parses with
            // Convert.ToBoolean.
            inheritColorFromSystem.InnerText = Convert.ToString(this.InheritNodeGroupColorFromSystem, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(inheritColorFromSystem);

            // Colour element
            XmlElement colourElement = xmlDoc.CreateElement("colour");
            colourElement.InnerText = Convert.ToString(this.Colour, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(colourElement);

            if (this.NodeType == NodeType.StartPoint || this.NodeType == NodeType.EndPoint)
            {
                // Event Type tag.
                XmlElement eventTypeTag = xmlDoc.CreateElement("eventtype");
                designTimeXmlNode.AppendChild(eventTypeTag);

                if (this.NodeType == NodeType.StartPoint)
                {
                    // The enum member name is written, which the reader turns back into the value
                    // with Enum.Parse.
                    eventTypeTag.InnerText = Convert.ToString(this.StartNodeEventType, System.Globalization.CultureInfo.InvariantCulture); 
                }
                else
                {
                    eventTypeTag.InnerText = Convert.ToString(this.EndNodeEventType, System.Globalization.CultureInfo.InvariantCulture); 
                }

                // the name tag
                XmlElement nameTag = xmlDoc.CreateElement("name");

                // if this is an end node, check if the name is null.
                if (this.NodeType == NodeType.EndPoint &&
                    string.IsNullOrEmpty(this.Identity.Name))
                {
                    // An unnamed end point is renamed End on this instance as a side effect, and
                    // that name is then written.
                    this.Identity.Name = "End";
                }

                nameTag.InnerText = Convert.ToString(this.Identity.Name, System.Globalization.CultureInfo.InvariantCulture);
                designTimeXmlNode.AppendChild(nameTag);
            }

            // Text position tag
            XmlElement textPositionTag = xmlDoc.CreateElement("textposition");
            // Written as a member name for every node type, matching the reader's Enum.Parse.
            textPositionTag.InnerText = Convert.ToString(this.TextPosition, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(textPositionTag);

            // Condition path description
            XmlElement conditionPathDescriptionTag = xmlDoc.CreateElement("conditionpathdescription");
            conditionPathDescriptionTag.InnerText = Convert.ToString(this.ConditionPathDescription, System.Globalization.CultureInfo.InvariantCulture);
            designTimeXmlNode.AppendChild(conditionPathDescriptionTag);
            
            // SwimLane
            XmlData swimlaneXmlData = new XmlData();
            SwimLane swimlane = new SwimLane();
            swimlane.Identity = this.SwimLane;
            // Swim lane, annotations and attachments are appended by reparsing InnerXml, so the
            // child elements created above are rebuilt as copies. Elements added later must be
            // appended to the node as it is after these lines.
            designTimeXmlNode.InnerXml += swimlane.ConvertToXml(swimlaneXmlData).Xml;
            
            // Annotations Tag
            XmlData designtimeXmlData = new XmlData();
            // One XmlData instance is reused for both the annotations and the attachments
            // conversion.
            designTimeXmlNode.InnerXml += Annotations.ConvertToXml(designtimeXmlData, true).Xml;

            // Attachments Tag
            designTimeXmlNode.InnerXml += Attachments.ConvertToXml(designtimeXmlData, true).Xml;
        }

        /// <summary>
        /// Initialize all variables.
        /// </summary>
        private void Initialize()
        {
            // Resets process to null. The Node(ProcessSummary) constructor runs this first through
            // its this() chaining and assigns process afterwards, so the argument is kept.
            process = null;
            this.DotNetReferenceIdentities = new DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentityCollection();
            origins = new NodeSummaryCollection();
            dependants = new NodeSummaryCollection();
            destinations = new NodeSummaryCollection();
            status = NodeStatus.Active;
            isAfterStartNode = false;
            pathId = 0;
            embeddedprocesscount = 0;
            embeddedname = string.Empty;
            branchingRules = null;
            islibraryItem = false;
            libraryItemName = string.Empty;
            activationProbability = 100;
            titlePosition = TextPosition.Top;
            nodeDescription = string.Empty;
            // ConditionPathDescription starts empty rather than null.
            ConditionPathDescription = string.Empty;
            textPosition = TextPosition.Top;
            colour = string.Empty;
            height = 0d;
            width = 0d;
            nodeXPosition = 0d;
            nodeYPosition = 0d;
            allocate = false;
            mobileFriendly = false;
            runtimeSettings = 0;
            startNodeEventType = StartNodeEventType.Default;
            endNodeEventType = EndNodeEventType.Default;
            annotations = new AnnotationCollection();
            attachments = new AttachmentCollection();
            // Identity and States are created here because NodeType and the XML writers
            // dereference them. Fields not listed, such as simulationId, the score flags and the
            // colour inheritance flag, are not reset by this method.
            this.Identity = new NodeIdentity();
            this.States = new StateSummaryCollection();
            this.IsImportOrUpgrade = false;
            this.IsQuickWorkflowSolutionPublish = false;
        }

        /// <summary>
        /// Gets the run time settings from xml.
        /// </summary>
        /// <param name="nodeDataNode">The node's data.</param>
        private void GetRuntimeSettingsFromXml(XPathNavigator nodeDataNode)
        {
            // Run time settings
            XPathNavigator runtimesettingstag = nodeDataNode.SelectSingleNode("runtimesettings");
            if ((runtimesettingstag != null) && (string.IsNullOrEmpty(runtimesettingstag.Value) == false))
            {
                // Flags are only ever turned on: a settings value without a flag leaves the
                // matching property as it was. For example, a value carrying only the completed
                // flag sets ShouldEvaluateScoreWhenCompleted and nothing else.
                this.RuntimeSettings = (short)runtimesettingstag.ValueAsInt;
                NodeRuntimeSettings runtimesettings = (NodeRuntimeSettings)this.RuntimeSettings;

                if (runtimesettings.HasFlag(NodeRuntimeSettings.EvaluateScoreWhenActivityBecomesAvailable))
                {
                    this.ShouldEvaluateScoreWhenAvailable = true;
                }

                if (runtimesettings.HasFlag(NodeRuntimeSettings.EvaluateScoreWhenActivityIsCompleted))
                {
                    this.ShouldEvaluateScoreWhenCompleted = true;
                }

                if (runtimesettings.HasFlag(NodeRuntimeSettings.BranchingRuleXorType))
                {
                    // The xor flag is kept only when branching rules were read before this call;
                    // otherwise it is dropped.
                    if (this.BranchingRules != null)
                    {
                        this.BranchingRules.BranchingRuleXor = true;
                    }
                }
            }
        }

        /// <summary>
        /// Method is called when the Node is being deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer creates the object without running constructors or field
            // initialisers, so this supplies the defaults before members are read. Fields outside
            // Initialize keep their default values until their DataMember is set.
            Initialize();
        }
        
        /// <summary>
        /// Sets the destinations from xpdl.
        /// </summary>
        /// <param name="destinationNodes">The destinationnodes from xpdl.</param>
        /// <param name="nodes">The aris nodes.</param>
        private void SetDestinationsFromXpdl(ArrayList destinationNodes, XpdlNodeCollection nodes)
        {
            // Replaces Destinations with resolved ids and types; ids missing from the package
            // nodes are skipped.
            Destinations = new NodeSummaryCollection();
            foreach (string destinationNode in destinationNodes)
            {
                NodeSummary nodeSummary = new NodeSummary();
                XpdlNode node = nodes.FindNode(destinationNode);
                if (node != null)
                {
                    nodeSummary.Identity.Id = node.NodeId;
                    nodeSummary.Identity.NodeType = node.NodeType;
                    Destinations.Add(nodeSummary);
                }
            }
        }

        // Writes one stateorigin per origin, pairing the origin's name with the state whose Origin
        // equals that origin's id, formatted by GetNodeValuesForNodeData. Origins must carry
        // names, which ConvertToXml loads just before calling this.
        private void GetEndNodeOriginStates(XmlDocument xmlDoc, XmlElement nodeDataNode)
        {
            XmlElement stateOriginsListNode = xmlDoc.CreateElement("stateorigins");
            nodeDataNode.AppendChild(stateOriginsListNode);

            foreach (NodeSummary nodeSummary in this.Origins)
            {
                XmlElement stateOrigin = xmlDoc.CreateElement("stateorigin");
                stateOriginsListNode.AppendChild(stateOrigin);

                XmlElement state = xmlDoc.CreateElement("state");
                // Only the first matching state is used. With no match the state element stays
                // empty.
                StateSummary stateSummary = this.States.FirstOrDefault(summary => summary.Origin == nodeSummary.Identity.Id);
                if (stateSummary != null)
                {
                    state.InnerText = this.GetNodeValuesForNodeData(stateSummary.Identity.Name, stateSummary.Scope);
                    
                }
                stateOrigin.AppendChild(state);

                XmlElement origin = xmlDoc.CreateElement("origin");
                origin.InnerText = nodeSummary.Identity.Name;
                stateOrigin.AppendChild(origin);
            }
        }

        // Writes one dependantorigin per origin with True or False text. isdependant is True when
        // a dependant has the same id, and onlywhenactive copies that dependant's optional flag.
        // With no match, or no Dependants list, both are False.
        private void GetEndNodeDependents(XmlDocument xmlDoc, XmlElement nodeDataNode)
        {
            XmlElement dependantOriginsListNode = xmlDoc.CreateElement("dependantorigins");
            nodeDataNode.AppendChild(dependantOriginsListNode);

            foreach (NodeSummary nodeSummary in this.Origins)
            {
                XmlElement dependantOriginNode = xmlDoc.CreateElement("dependantorigin");
                dependantOriginsListNode.AppendChild(dependantOriginNode);

                XmlElement isDependant = xmlDoc.CreateElement("isdependant");
                XmlElement isDependentOptional = xmlDoc.CreateElement("onlywhenactive");
                if (this.Dependants != null)
                {
                    NodeSummary dependant = this.Dependants.FirstOrDefault(summary => summary.Identity.Id == nodeSummary.Identity.Id);
                    if (dependant != null)
                    {
                        isDependant.InnerText = "True";
                        if (dependant.IsDependentNodeOptional)
                        {
                            isDependentOptional.InnerText = "True";
                        }
                        else
                        {
                            isDependentOptional.InnerText = "False";
                        }
                    }
                    else
                    {
                        isDependant.InnerText = "False";
                        isDependentOptional.InnerText = "False";
                    }
                }
                else
                {
                    isDependant.InnerText = "False";
                    isDependentOptional.InnerText = "False";
                }

                dependantOriginNode.AppendChild(isDependant);
                dependantOriginNode.AppendChild(isDependentOptional);

                XmlElement origin = xmlDoc.CreateElement("origin");
                origin.InnerText = nodeSummary.Identity.Name;
                dependantOriginNode.AppendChild(origin);
            }
        }

        /// <summary>
        /// Method is used to get the node values for node data
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="scope">The scope</param>
        /// <returns>String value concatenating node data string to the parameter passed to the function</returns>
        private string GetNodeValuesForNodeData(string value, short scope)
        {
            // Adds a scope label to a state name. Approved with scope 1 gives Approved (Case); any
            // other scope, such as 0, gives Approved (Process). A null or empty name gives an
            // empty string.
            if (!string.IsNullOrEmpty(value))
            {
                if (scope == 1)
                {
                    return value + " (Case)";
                }
                else
                {
                    return value + " (Process)";
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// validate the rule conditions and update the new validation use new rule format.
        /// </summary>
        private void UpdateBranchingRuleConditions()
        {
            // Each non-blank condition is validated and replaced by the converted script, using an
            // empty variable list. A whitespace-only condition becomes empty. This runs on every
            // save, so already converted conditions pass through the converter again.
            if (this.BranchingRules != null && this.BranchingRules.Rules != null && this.BranchingRules.Rules.Count > 0)
            {
                foreach (BranchingRule rule in this.BranchingRules.Rules)
                {
                    ConditionRuleParser validator = new ConditionRuleParser();
                    if (string.IsNullOrEmpty(rule.ConditionText.Trim()) == false)
                    {
                        RuleData ruleData = validator.ValidateAndConvertRuleToNewFormat(rule.ConditionText, new VariableIdentityCollection(), RuleEditorType.BranchingRule);
                        rule.ConditionText = ruleData.RuleScript;
                    }
                    else
                    {
                        rule.ConditionText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the States Of the Node
        /// </summary>
        /// <param name="properties">Properties to update with node comparison result</param>
        /// <param name="nodeToCompareWith">To compare node with this Type nodes States</param>
        /// <param name="version">version of the Process</param>
        /// <param name="versionToCompare">version with which the Process is to be compared</param>
        private void CompareStatesProperty(ref ArtefactCompareResult properties, Node nodeToCompareWith, double version, double versionToCompare)
        {
            // Default states are compared by name and non-default states as a complex value. A
            // missing States list on either side counts as a null state.
            StateSummary summary = this.States?.FindDefaultState();
            StateSummary summaryToCompare = nodeToCompareWith.States?.FindDefaultState();

            if (summary?.Identity?.Name != summaryToCompare?.Identity?.Name)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_19),
                    summary?.Identity?.Name,
                    summaryToCompare?.Identity?.Name,
                    ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.States?.GetNonDefaultStates(), nodeToCompareWith.States?.GetNonDefaultStates()))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(
                    Strings.GetString(StringName.PC_20),
                    ArtefactCompareResultStatus.Changed,
                    version,
                    versionToCompare);
            }
        }

        /// <summary>
        /// Compares the BranchingRuleDefaultNodes of the Nodes
        /// </summary>
        /// <param name="properties">Properties to update with node comparison result</param>
        /// <param name="nodeToCompareWith">To compare node with this Type nodes BranchingRuleDefaultNodes</param>
        /// <param name="nodeIdentities">nodeIdentities</param>
        /// <param name="nodeIdentitiesToCompareWith">nodeIdentitiesToCompareWith</param>
        private void CompareBranchingRuleDefaultNode(
            ref ArtefactCompareResult properties,
            Node nodeToCompareWith,
            NodeIdentity[] nodeIdentities,
            NodeIdentity[] nodeIdentitiesToCompareWith)
        {
            // The default node is resolved through each side's identity array so that its name can
            // be shown. Only the ids decide whether it changed.
            NodeIdentity nodeIdentity = this.BranchingRules?.GetDefaultNode(nodeIdentities);
            NodeIdentity nodeIdentityOfNodeToCompare = nodeToCompareWith.BranchingRules?.GetDefaultNode(nodeIdentitiesToCompareWith);

            if (nodeIdentity?.Id != nodeIdentityOfNodeToCompare?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.PC_25),
                    nodeIdentity?.Name,
                    nodeIdentityOfNodeToCompare?.Name,
                    ArtefactCompareResultStatus.Changed);
            }
        }

        internal void GetInputOutputIdsAsXmlForDoc(VariableCollection variables)
        {
            // Without a process identity the variables get no types or values, so the later naming
            // step only uses the export's variable list.
            if (this.Process != null && this.Process.Identity != null)
            {
                RepositoryFactory.CreateVariableRepository().GetVariableTypeAndValueForDoc(this.Process.Identity, variables);
            }
        }

        internal void UpdateVariableIdsForDoc(VariableCollection variableCollection, ProcessExportOptions exportOptions)
        {
            foreach (Variable variable in variableCollection)
            {
                // Plain names come from the export's process variable list. Ids not found there
                // keep whatever name they already had.
                VariableSummary variableSummary = exportOptions.AllProcessVariables.Find(x => x.Identity.Id == variable.Identity.Id);
                if (variableSummary != null)
                {
                    variable.Identity.Name = variableSummary.Identity.Name;
                }
                
                string tempVariableId = variable.Identity.Id;
                string field = string.Empty;

                Variable.ProcessPotentialFieldId(ref tempVariableId, ref field, variable.VariableType, false);

                // Only data object variables whose id points at a field get a dotted path name.
                // The field part comes back through the ref argument.
                if (variable.VariableType == VariableType.DataObject && !string.IsNullOrEmpty(field))
                {
                    // The variable's Value holds a serialised data object that names its model.
                    // The model is taken from the export options first, and from the data model
                    // repository only when it is not found there.
                    DataObject processedDataObject = new DataObjectProcessor().DeserializeDataObject(variable.Value.ToString());
                    DataModel dataModel = exportOptions.ProcessDataModels.Find(x => x.Identity.Name == processedDataObject.ModelIdentity.Name);
                    if (dataModel == null)
                    {
                        dataModel = RepositoryFactory.CreateDataModelRepository().GetDataModel(processedDataObject.ModelIdentity);
                    }

                    if (dataModel != null)
                    {
                        StringBuilder tempBuilder = new StringBuilder();
                        // Builds the name from the id split on underscores: the first part is
                        // kept, and each later part is replaced by the matching field's
                        // upper-cased display name. For example, id ord_f1_f2 with fields f1
                        // Customer and f2 Name gives ord.CUSTOMER.NAME. A part with no matching
                        // field adds an empty segment after the dot.
                        string[] tempFields = variable.Identity.Id.Split('_');
                        tempBuilder.Append(tempFields[0]);
                        for (int count = 1; count < tempFields.Length; count++)
                        {
                            tempBuilder.Append(".");
                            tempBuilder.Append(this.GetDisplayName(dataModel.Data.Fields, tempFields[count]));
                        }

                        variable.Identity.Name = tempBuilder.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Get the display name of the node
        /// </summary>
        /// <param name="fields">fields</param>
        /// <param name="id">id</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required as agreed with Arch team")]
        private string GetDisplayName(DataModelFieldCollection fields, string id)
        {
            // Depth-first search over the fields and their sub-fields. The first field with a
            // matching id wins, and its display name is upper-cased with invariant rules. Returns
            // an empty string when nothing matches.
            string displayName = string.Empty;
            foreach (DataModelField dataModelField in fields)
            {
                if (dataModelField.Identity.Id == id)
                {
                    displayName = dataModelField.Identity.DisplayName.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                }
                else
                {
                    if (dataModelField.SubFields != null && dataModelField.SubFields.Count > 0)
                    {
                        displayName = this.GetDisplayName(dataModelField.SubFields, id);
                        if (string.IsNullOrEmpty(displayName) == false)
                        {
                            break;
                        }
                    }
                }
            }

            return displayName;
        }
    }
}
