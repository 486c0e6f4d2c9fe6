/*
 * Holds one process node as a serializable data object that can be exchanged through data
 * contracts or XML and converted to and from a core model node. The included and known type
 * attributes on the class let XmlSerializer and DataContractSerializer read and write derived node
 * and activity types through a Node-typed reference. Most members sit in private fields behind
 * setters that raise PropertyChanged, while the relationship and child collections are
 * auto-properties that raise nothing. The parameterless constructor gives every child object and
 * collection except PendingMilestone and BranchingRules an empty instance, and
 * ConvertFromCoreModel depends on this because it converts core data into those existing objects
 * instead of assigning new ones. The two ConvertToCoreModel overloads walk the same members the
 * other way, into a new core node or into one the caller supplies, while MapProperties and Copy
 * duplicate a node by sharing its members.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;

using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Activities.CaptureActivities;
using Agility.Sdk.Model.Annotations;
using Agility.Sdk.Model.Attachments;
using Agility.Sdk.Model.CollaborationNodes;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.GroupArtifacts;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.SwimLanes;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    ///     Represents a node in a process.
    /// </summary>
    [XmlInclude(typeof (StartNode))]
    [XmlInclude(typeof (DecisionNode))]
    [XmlInclude(typeof (EmbeddedProcessNode))]
    [XmlInclude(typeof (EndNode))]
    [XmlInclude(typeof (ActivityNode))]
    [XmlInclude(typeof (OrdinaryActivity))]
    [XmlInclude(typeof (CreateNewJobActivity))]
    [XmlInclude(typeof (CreateSubJobActivity))]
    [XmlInclude(typeof (CSharpScriptActivity))]
    [XmlInclude(typeof (DataAccessActivity))]
    [XmlInclude(typeof (JobOwnerActivity))]
    [XmlInclude(typeof (JobVariableInfoActivity))]
    [XmlInclude(typeof (JobOwnerActivity))]
    [XmlInclude(typeof (ResourceInfoActivity))]
    [XmlInclude(typeof (ScriptActivity))]
    [XmlInclude(typeof (SleepActivity))]
    [XmlInclude(typeof (VBDotNetScriptActivity))]
    [XmlInclude(typeof (WebServiceActivity))]
    [XmlInclude(typeof (XmlActivity))]
    [XmlInclude(typeof (DotNetActivity))]
    [XmlInclude(typeof (DesignActivity))]
    [XmlInclude(typeof (DocumentReviewCaptureActivity))]
    [XmlInclude(typeof (ExtractionCaptureActivity))]
    [XmlInclude(typeof (PDFGenerationCaptureActivity))]
    [XmlInclude(typeof (ScanCaptureActivity))]
    [XmlInclude(typeof (SeparationClassificationCaptureActivity))]
    [XmlInclude(typeof (ValidationCaptureActivity))]
    [XmlInclude(typeof (VerificationCaptureActivity))]
    [XmlInclude(typeof (ImageProcessingActivity))]
    [XmlInclude(typeof (CompositeActivity))]
    [XmlInclude(typeof (Sdk.Model.Integration.Garrotix.SignDocumentsActivity))]
    [XmlInclude(typeof (DocumentConversionActivity))]
    [XmlInclude(typeof (BarcodePatchcodeDetectionActivity))]
    [XmlInclude(typeof (OCRActivity))]
    [XmlInclude(typeof (ImageQualityAnalysisActivity))]
    [KnownType(typeof (XmlActivity))]
    [KnownType(typeof (WebServiceActivity))]
    [KnownType(typeof (VBDotNetScriptActivity))]
    [KnownType(typeof (SleepActivity))]
    [KnownType(typeof (ScriptActivity))]
    [KnownType(typeof (ResourceInfoActivity))]
    [KnownType(typeof (JobOwnerActivity))]
    [KnownType(typeof (DataAccessActivity))]
    [KnownType(typeof (CSharpScriptActivity))]
    [KnownType(typeof (CreateSubJobActivity))]
    [KnownType(typeof (CreateNewJobActivity))]
    [KnownType(typeof (OrdinaryActivity))]
    [KnownType(typeof (StartNode))]
    [KnownType(typeof (DecisionNode))]
    [KnownType(typeof (EmbeddedProcessNode))]
    [KnownType(typeof (EndNode))]
    [KnownType(typeof (ActivityNode))]
    [KnownType(typeof (DotNetActivity))]
    [KnownType(typeof (JobVariableInfoActivity))]
    [KnownType(typeof (DesignActivity))]
    [KnownType(typeof (DocumentReviewCaptureActivity))]
    [KnownType(typeof (ExtractionCaptureActivity))]
    [KnownType(typeof (PDFGenerationCaptureActivity))]
    [KnownType(typeof (ScanCaptureActivity))]
    [KnownType(typeof (SeparationClassificationCaptureActivity))]
    [KnownType(typeof (ValidationCaptureActivity))]
    [KnownType(typeof (VerificationCaptureActivity))]
    [KnownType(typeof (CompositeActivity))]
    [KnownType(typeof (ImageProcessingActivity))]
    [KnownType(typeof (Sdk.Model.Integration.Garrotix.SignDocumentsActivity))]
    [KnownType(typeof (DocumentConversionActivity))]
    [KnownType(typeof (BarcodePatchcodeDetectionActivity))]
    [KnownType(typeof (OCRActivity))]
    [KnownType(typeof (ImageQualityAnalysisActivity))]
    [DataContract(Name = "Node", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class Node : IExtensibleDataObject, INotifyPropertyChanged,
                        ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        // Backing fields for the notifying properties below. The short-typed codes (node type,
        // status, text and title positions, event types, color group) are stored as raw numbers
        // and are only cast to the core model's enumerations in ConvertToCoreModel and back to
        // short in ConvertFromCoreModel, so any short value can be held here, including one that
        // no enumeration member names.
        private short startNodeEventType;
        private short endNodeEventType;
        private short nodeType;
        private short nodeColorGroup;
        private bool inheritNodeGroupColorFromSystem;
        private short textPosition;
        private string color;
        private MilestoneSummary milestoneAvailable;
        private MilestoneSummary milestoneCompleted;
        private EventIdentity availableFireEvent;
        private EventIdentity completedFireEvent;
        private NodeSummaryCollection destinations;
        private string nodeDescription;
        private short activationProbability;
        private bool partialCompletion;
        // Replaced by the caller's instance in the one-argument constructor; ConvertFromCoreModel
        // updates it by calling ConvertFromCoreModel on the existing object, while neither
        // ConvertToCoreModel overload reads it.
        private ProcessSummary process;
        private NodeIdentity identity;
        // Not created by the constructor, so it stays null until assigned; none of the conversion
        // methods in this class read or write it, and only MapProperties and serialization move
        // it.
        private MilestoneSummary pendingMilestone;
        private string designTimeSettingsXml;
        private short status;
        private string helpText;
        private bool isAfterStartNode;
        private int pathId;
        private short embeddedProcessCount;
        private string embeddedName;
        private BranchingRules branchingRules;
        private bool isLibraryItem;
        private string libraryItemName;
        private short titlePosition;
        private bool shouldTrackVariableChanges;
        // Layout size; the setters accept any value, including zero or negative, and minimums are
        // applied only by SetDefaultNodeSize when a node is loaded from a core node.
        private double height;
        private double width;
        // Canvas coordinates; ConvertFromCoreModel treats the exact pairs (0,0) and (-1,-1)
        // specially by forcing InheritNodeGroupColorFromSystem to true.
        private double positionX;
        private double positionY;
        private bool allocate;
        private bool mobileFriendly;
        private short runtimeSettings;
        private SwimLaneIdentity swimLane;
        private bool shouldEvaluateScoreWhenAvailable;
        private bool shouldEvaluateScoreWhenCompleted;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Node" /> class.
        /// </summary>
        /// <param name="process">The process.</param>
        public Node(ProcessSummary process) : this()
        {
            // The chained parameterless constructor has already built a placeholder ProcessSummary
            // by this point, and the next line replaces it with the caller's instance once
            // validation passes.
            ArgumentValidator.ValidateForNotNull("process", process);
            Process = process;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Node" /> class.
        /// </summary>
        public Node()
        {
            // Each member created here is an empty placeholder so later code can use it without a
            // null check: ConvertFromCoreModel converts into these objects in place, the
            // parameterless ConvertToCoreModel calls ConvertToCoreModel on each of them unguarded,
            // and SetDefaultNodeSize reads Identity. These defaults exist only on instances built
            // through a constructor; DataContractSerializer creates objects without running
            // constructors, so members absent from a data-contract payload stay null.
            Identity = new NodeIdentity();
            States = new StateSummaryCollection();
            Annotations = new AnnotationCollection();
            Attachments = new AttachmentCollection();
            AvailableFireEvent = new EventIdentity();
            CollaborationNodes = new CollaborationNodeCollection();
            CompletedFireEvent = new EventIdentity();
            MilestoneCompleted = new MilestoneSummary();
            Dependants = new NodeSummaryCollection();
            Destinations = new NodeSummaryCollection();
            GroupArtifacts = new GroupArtifactCollection();
            MilestoneAvailable = new MilestoneSummary();
            MilestoneCompleted = new MilestoneSummary();
            Origins = new NodeSummaryCollection();
            MilestoneAvailable = new MilestoneSummary();
            Process = new ProcessSummary();
            // Every assignment in this constructor goes through a notifying setter, but no handler
            // can be attached yet, so OnPropertyChanged finds the event null and does nothing.
            RuntimeSettings = 0;
            SwimLane = new SwimLaneIdentity();
        }

        /// <summary>
        ///     Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public ProcessSummary Process
        {
            get { return process; }
            set
            {
                // Like every field-backed property in this class, the setter raises
                // PropertyChanged on each assignment, even when the new value equals the old one,
                // and it does not reject null.
                process = value;
                OnPropertyChanged("Process");
            }
        }

        /// <summary>
        ///     Gets or sets the node identity.
        /// </summary>
        /// <value>The node identity.</value>
        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public NodeIdentity Identity
        {
            get { return identity; }
            set
            {
                // Identity carries its own NodeType, separate from the NodeType property;
                // SetDefaultNodeSize switches on Identity.NodeType, and MapProperties is the only
                // method here that copies the NodeType property into it.
                identity = value;
                OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        ///     Gets or sets the node type.
        /// </summary>
        /// <value>The type of the node.</value>
        [DataMember(Name = "NodeType", Order = 3, IsRequired = false)]
        public short NodeType
        {
            get { return nodeType; }
            set
            {
                // Holds the core NodeType enumeration as a short; ConvertToCoreModel casts it to
                // the enumeration without a range check and ConvertFromCoreModel casts it back, so
                // a value such as 42 survives the round trip whether or not the enumeration names
                // it.
                nodeType = value;
                OnPropertyChanged("NodeType");
            }
        }

        /// <summary>
        ///     Gets or sets the origins.
        /// </summary>
        /// <value>The origins.</value>
        [DataMember(Name = "Origins", Order = 4, IsRequired = false)]
        public NodeSummaryCollection Origins { get; set; }

        /// <summary>
        ///     Gets or sets the dependants.
        /// </summary>
        /// <value>The dependants.</value>
        [DataMember(Name = "Dependants", Order = 5, IsRequired = false)]
        public NodeSummaryCollection Dependants { get; set; }

        /// <summary>
        ///     Gets or sets the destinations.
        /// </summary>
        /// <value>The destinations.</value>
        [DataMember(Name = "Destinations", Order = 6, IsRequired = false)]
        public NodeSummaryCollection Destinations
        {
            get { return destinations; }
            set
            {
                // Unlike Origins and Dependants, which are auto-properties, Destinations raises
                // PropertyChanged when the whole collection is replaced; adding to or removing
                // from the collection raises nothing from this class.
                destinations = value;
                OnPropertyChanged("Destinations");
            }
        }

        /// <summary>
        ///     Gets or sets the milestone available.
        /// </summary>
        /// <value>The milestone available.</value>
        [DataMember(Name = "MilestoneAvailable", Order = 7, IsRequired = false)]
        public MilestoneSummary MilestoneAvailable
        {
            get { return milestoneAvailable; }
            set
            {
                // Created empty by the constructor; ConvertFromCoreModel calls
                // ConvertFromCoreModel on this existing instance instead of assigning a new one,
                // so loading a core node raises no PropertyChanged for it.
                milestoneAvailable = value;
                OnPropertyChanged("MilestoneAvailable");
            }
        }

        /// <summary>
        ///     Gets or sets the milestone completed.
        /// </summary>
        /// <value>The milestone completed.</value>
        [DataMember(Name = "MilestoneCompleted", Order = 8, IsRequired = false)]
        public MilestoneSummary MilestoneCompleted
        {
            get { return milestoneCompleted; }
            set
            {
                milestoneCompleted = value;
                OnPropertyChanged("MilestoneCompleted");
            }
        }

        /// <summary>
        ///     Gets or sets the Pending milestone.
        /// </summary>
        /// <value>The Pending milestone.</value>
        [DataMember(Name = "PendingMilestone", Order = 8, IsRequired = false)]
        public MilestoneSummary PendingMilestone
        {
            get { return pendingMilestone; }
            set
            {
                pendingMilestone = value;
                OnPropertyChanged("PendingMilestone");
            }
        }

        /// <summary>
        ///     Gets or sets the design time settings XML.
        /// </summary>
        /// <value>The design time settings XML.</value>
        [DataMember(Name = "DesignTimeSettingsXml", Order = 9, IsRequired = false)]
        public string DesignTimeSettingsXml
        {
            get { return designTimeSettingsXml; }
            set
            {
                // Stored and converted as an opaque string; nothing in this class parses or checks
                // the XML, so its content passes to and from the core node unchanged.
                designTimeSettingsXml = value;
                OnPropertyChanged("DesignTimeSettingsXml");
            }
        }

        /// <summary>
        ///     Gets the states.
        /// </summary>
        /// <value>The states.</value>
        [DataMember(Name = "States", Order = 10, IsRequired = false)]
        public StateSummaryCollection States { get; set; }

        /// <summary>
        ///     Gets or sets the available fire event.
        /// </summary>
        /// <value>The available fire event.</value>
        [DataMember(Name = "AvailableFireEvent", Order = 11, IsRequired = false)]
        public EventIdentity AvailableFireEvent
        {
            get { return availableFireEvent; }
            set
            {
                availableFireEvent = value;
                OnPropertyChanged("AvailableFireEvent");
            }
        }

        /// <summary>
        ///     Gets or sets the completed fire event.
        /// </summary>
        /// <value>The completed fire event.</value>
        [DataMember(Name = "CompletedFireEvent", Order = 12, IsRequired = false)]
        public EventIdentity CompletedFireEvent
        {
            get { return completedFireEvent; }
            set
            {
                completedFireEvent = value;
                OnPropertyChanged("CompletedFireEvent");
            }
        }

        /// <summary>
        ///     Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        [DataMember(Name = "Status", Order = 13, IsRequired = false)]
        public short Status
        {
            get { return status; }
            set
            {
                // Cast to the core NodeStatus enumeration on the way out and back to short on the
                // way in, with the same unchecked behavior as NodeType.
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        ///     Gets or sets the help text.
        /// </summary>
        /// <value>The help text.</value>
        [DataMember(Name = "HelpText", Order = 14, IsRequired = false)]
        public string HelpText
        {
            get { return helpText; }
            set
            {
                helpText = value;
                OnPropertyChanged("HelpText");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is after start node.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is after start node; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsAfterStartNode", Order = 15, IsRequired = false)]
        public bool IsAfterStartNode
        {
            get { return isAfterStartNode; }
            set
            {
                isAfterStartNode = value;
                OnPropertyChanged("IsAfterStartNode");
            }
        }

        /// <summary>
        ///     Gets or sets the path id.
        /// </summary>
        /// <value>The path id.</value>
        [DataMember(Name = "PathId", Order = 16, IsRequired = false)]
        public int PathId
        {
            get { return pathId; }
            set
            {
                pathId = value;
                OnPropertyChanged("PathId");
            }
        }

        /// <summary>
        ///     Gets or sets the embedded process count.
        /// </summary>
        /// <value>The embedded process count.</value>
        [DataMember(Name = "EmbeddedProcessCount", Order = 17, IsRequired = false)]
        public short EmbeddedProcessCount
        {
            get { return embeddedProcessCount; }
            set
            {
                // Copied as a plain number in both directions; nothing in this class ties it to
                // the count of any collection.
                embeddedProcessCount = value;
                OnPropertyChanged("EmbeddedProcessCount");
            }
        }

        /// <summary>
        ///     Gets or sets the name of the embedded.
        /// </summary>
        /// <value>The name of the embedded.</value>
        [DataMember(Name = "EmbeddedName", Order = 18, IsRequired = false)]
        public string EmbeddedName
        {
            get { return embeddedName; }
            set
            {
                embeddedName = value;
                OnPropertyChanged("EmbeddedName");
            }
        }

        /// <summary>
        ///     Gets or sets the branching rules.
        /// </summary>
        /// <value>The branching rules.</value>
        [DataMember(Name = "BranchingRules", Order = 19, IsRequired = false)]
        public BranchingRules BranchingRules
        {
            get { return branchingRules; }
            set
            {
                // May be null: the constructor never creates one, both ConvertToCoreModel
                // overloads leave the core node's rules untouched when it is null, and
                // ConvertFromCoreModel replaces it with a new instance only when the core node
                // supplies rules, keeping the previous value otherwise.
                branchingRules = value;
                OnPropertyChanged("BranchingRules");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is library item.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is library item; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsLibraryItem", Order = 20, IsRequired = false)]
        public bool IsLibraryItem
        {
            get { return isLibraryItem; }
            set
            {
                isLibraryItem = value;
                OnPropertyChanged("IsLibraryItem");
            }
        }

        /// <summary>
        ///     Gets or sets the name of the library item.
        /// </summary>
        /// <value>The name of the library item.</value>
        [DataMember(Name = "LibraryItemName", Order = 21, IsRequired = false)]
        public string LibraryItemName
        {
            get { return libraryItemName; }
            set
            {
                libraryItemName = value;
                OnPropertyChanged("LibraryItemName");
            }
        }

        /// <summary>
        ///     Gets or sets the activation probability.
        /// </summary>
        /// <value>The activation probability.</value>
        [DataMember(Name = "ActivationProbability", Order = 22, IsRequired = false)]
        public short ActivationProbability
        {
            get { return activationProbability; }
            set
            {
                // Copied without clamping in every conversion; this class imposes no range on it.
                activationProbability = value;
                OnPropertyChanged("ActivationProbability");
            }
        }

        /// <summary>
        ///     Gets or sets the title position.
        /// </summary>
        /// <value>The title position.</value>
        [DataMember(Name = "TitlePosition", Order = 23, IsRequired = false)]
        public short TitlePosition
        {
            get { return titlePosition; }
            set
            {
                // TitlePosition and TextPosition are both cast to the same core TextPosition
                // enumeration during conversion.
                titlePosition = value;
                OnPropertyChanged("TitlePosition");
            }
        }

        /// <summary>
        ///     Gets or sets the node description.
        /// </summary>
        /// <value>The node description.</value>
        [DataMember(Name = "NodeDescription", Order = 24, IsRequired = false)]
        public string NodeDescription
        {
            get { return nodeDescription; }
            set
            {
                nodeDescription = value;
                OnPropertyChanged("NodeDescription");
            }
        }

        /// <summary>
        ///     Gets or sets the text position.
        /// </summary>
        /// <value>The text position.</value>
        [DataMember(Name = "TextPosition", Order = 25, IsRequired = false)]
        public short TextPosition
        {
            get { return textPosition; }
            set
            {
                textPosition = value;
                OnPropertyChanged("TextPosition");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [should track variable changes].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [should track variable changes]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShouldTrackVariableChanges", Order = 26, IsRequired = false)]
        public bool ShouldTrackVariableChanges
        {
            get { return shouldTrackVariableChanges; }
            set
            {
                // Maps to the core member named TrackVariableChanges; the name differs between the
                // two models, so a search for one name will not find the other side of the
                // mapping.
                shouldTrackVariableChanges = value;
                OnPropertyChanged("ShouldTrackVariableChanges");
            }
        }

        /// <summary>
        ///     Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        [DataMember(Name = "Color", Order = 27, IsRequired = false)]
        public string Color
        {
            get { return color; }
            set
            {
                // Maps to the core member spelled Colour; the string is passed through unchanged
                // with no format check.
                color = value;
                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        ///     Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [DataMember(Name = "Height", Order = 28, IsRequired = false)]
        public double Height
        {
            get { return height; }
            set
            {
                // Any value is accepted here; a node built in code can keep a zero height, because
                // the minimum is enforced only by SetDefaultNodeSize during ConvertFromCoreModel.
                height = value;
                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        ///     Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        [DataMember(Name = "Width", Order = 29, IsRequired = false)]
        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        ///     Gets or sets the position X.
        /// </summary>
        /// <value>The position X.</value>
        [DataMember(Name = "XPosition", Order = 30, IsRequired = false)]
        public double XPosition
        {
            get { return positionX; }
            set
            {
                // Serialized under the name XPosition while the backing field is positionX;
                // ConvertFromCoreModel compares this value with exact equality against 0 and -1.
                positionX = value;
                OnPropertyChanged("XPosition");
            }
        }

        /// <summary>
        ///     Gets or sets the position Y.
        /// </summary>
        /// <value>The position Y.</value>
        [DataMember(Name = "YPosition", Order = 31, IsRequired = false)]
        public double YPosition
        {
            get { return positionY; }
            set
            {
                positionY = value;
                OnPropertyChanged("YPosition");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [allocate].
        /// </summary>
        /// <value><c>true</c> if [allocate]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Allocate", Order = 32, IsRequired = false)]
        public bool Allocate
        {
            get { return allocate; }
            set
            {
                allocate = value;
                OnPropertyChanged("Allocate");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [mobile friendly].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [mobile friendly]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "MobileFriendly", Order = 33, IsRequired = false)]
        public bool MobileFriendly
        {
            get { return mobileFriendly; }
            set
            {
                mobileFriendly = value;
                OnPropertyChanged("MobileFriendly");
            }
        }

        /// <summary>
        ///     Gets or sets the runtime settings.
        /// </summary>
        /// <value>The runtime settings.</value>
        [DataMember(Name = "RuntimeSettings", Order = 34, IsRequired = false)]
        public short RuntimeSettings
        {
            get { return runtimeSettings; }
            set
            {
                // Unlike the other short members, this one is assigned to and from the core node
                // without any enumeration cast; the constructor also sets it to zero explicitly
                // through this setter.
                runtimeSettings = value;
                OnPropertyChanged("RuntimeSettings");
            }
        }

        /// <summary>
        ///     Gets or sets the type of the start node event.
        /// </summary>
        /// <value>The type of the start node event.</value>
        [DataMember(Name = "StartNodeEventType", Order = 35, IsRequired = false)]
        public short StartNodeEventType
        {
            get { return startNodeEventType; }
            set
            {
                // Cast to the core StartNodeEventType enumeration; like EndNodeEventType it is
                // carried on every Node instance, whatever its NodeType.
                startNodeEventType = value;
                OnPropertyChanged("StartNodeEventType");
            }
        }

        /// <summary>
        ///     Gets or sets the type of the end node event.
        /// </summary>
        /// <value>The type of the end node event.</value>
        [DataMember(Name = "EndNodeEventType", Order = 36, IsRequired = false)]
        public short EndNodeEventType
        {
            get { return endNodeEventType; }
            set
            {
                endNodeEventType = value;
                OnPropertyChanged("EndNodeEventType");
            }
        }

        /// <summary>
        ///     Gets or sets the annotations.
        /// </summary>
        /// <value>The annotations.</value>
        [DataMember(Name = "Annotations", Order = 37, IsRequired = false)]
        public AnnotationCollection Annotations { get; set; }

        /// <summary>
        ///     Gets or sets the attachments.
        /// </summary>
        /// <value>The attachments.</value>
        [DataMember(Name = "Attachments", Order = 38, IsRequired = false)]
        public AttachmentCollection Attachments { get; set; }

        /// <summary>
        ///     Gets or sets the swim lane.
        /// </summary>
        /// <value>The swim lane.</value>
        [DataMember(Name = "SwimLane", Order = 39, IsRequired = false)]
        public SwimLaneIdentity SwimLane
        {
            get { return swimLane; }
            set
            {
                // Created empty by the constructor; the parameterless ConvertToCoreModel converts
                // it unconditionally, while the overload that takes a core node skips it when it
                // is null.
                swimLane = value;
                OnPropertyChanged("SwimLane");
            }
        }

        /// <summary>
        ///     Gets or sets the collaboration nodes.
        /// </summary>
        /// <value>The collaboration nodes.</value>
        [DataMember(Name = "CollaborationNodes", Order = 40, IsRequired = false)]
        public CollaborationNodeCollection CollaborationNodes { get; set; }

        /// <summary>
        ///     Gets or sets the group artifacts.
        /// </summary>
        /// <value>The group artifacts.</value>
        [DataMember(Name = "GroupArtifacts", Order = 41, IsRequired = false)]
        public GroupArtifactCollection GroupArtifacts { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [should evaluate score when available].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [should evaluate score when available]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShouldEvaluateScoreWhenAvailable", Order = 42, IsRequired = false)]
        public bool ShouldEvaluateScoreWhenAvailable
        {
            get { return shouldEvaluateScoreWhenAvailable; }
            set
            {
                shouldEvaluateScoreWhenAvailable = value;
                OnPropertyChanged("ShouldEvaluateScoreWhenAvailable");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [should evaluate score when completed].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [should evaluate score when completed]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShouldEvaluateScoreWhenCompleted", Order = 43, IsRequired = false)]
        public bool ShouldEvaluateScoreWhenCompleted
        {
            get { return shouldEvaluateScoreWhenCompleted; }
            set
            {
                shouldEvaluateScoreWhenCompleted = value;
                OnPropertyChanged("ShouldEvaluateScoreWhenCompleted");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [partial completion].
        /// </summary>
        /// <value><c>true</c> if [partial completion]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "PartialCompletion", Order = 44, IsRequired = false)]
        public bool PartialCompletion
        {
            get { return partialCompletion; }
            set
            {
                partialCompletion = value;
                OnPropertyChanged("PartialCompletion");
            }
        }

        /// <summary>
        ///     Gets the type of the design time.
        /// </summary>
        /// <value>The type of the design time.</value>
        [DataMember(Name = "DesignTimeType", Order = 45, IsRequired = false)]
        public short DesignTimeType { get; set; }

        /// <summary>
        ///     Gets or sets the node color group.
        /// </summary>
        /// <value>The node color group.</value>
        [DataMember(Name = "NodeColorGroup", Order = 46, IsRequired = false)]
        public short NodeColorGroup
        {
            get { return nodeColorGroup; }
            set
            {
                // Cast to the core NodeColorGroup enumeration in both conversion directions,
                // unchecked like the other short codes.
                nodeColorGroup = value;
                OnPropertyChanged("NodeColorGroup");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [inherit node group color from system].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [inherit node group color from system]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "InheritNodeGroupColorFromSystem", Order = 47, IsRequired = false)]
        public bool InheritNodeGroupColorFromSystem
        {
            get { return inheritNodeGroupColorFromSystem; }
            set
            {
                // ConvertFromCoreModel copies this from the core node and may then overwrite it
                // with true based on the coordinates, so a false value from the core node does not
                // always survive loading.
                inheritNodeGroupColorFromSystem = value;
                OnPropertyChanged("InheritNodeGroupColorFromSystem");
            }
        }

        /// <summary>
        ///     Gets or sets the condition path description.
        /// </summary>
        /// <value>The condition path description.</value>
        [DataMember(Name = "ConditionPathDescription", Order = 48, IsRequired = false)]
        public string ConditionPathDescription { get; set; }

        /// <summary>
        ///     Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Maps the properties.
        /// </summary>
        /// <param name="nodeToMap">The node to map.</param>
        public void MapProperties(Node nodeToMap)
        {
            // Assigns every data member of nodeToMap to this node directly rather than cloning, so
            // reference-typed members such as Identity and the collections end up shared by both
            // nodes, and a change through either node shows in both. ExtensionData and
            // PropertyChanged subscribers are not copied. Field-backed properties raise
            // PropertyChanged one by one as they are assigned, while the auto-properties such as
            // Origins, States and Annotations raise nothing.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            if (nodeToMap != null)
            {
                Process = nodeToMap.Process;
                NodeType = nodeToMap.NodeType;
                Identity = nodeToMap.Identity;
                Origins = nodeToMap.Origins;
                Dependants = nodeToMap.Dependants;
                Destinations = nodeToMap.Destinations;
                MilestoneAvailable = nodeToMap.MilestoneAvailable;
                MilestoneCompleted = nodeToMap.MilestoneCompleted;
                // Runs after Identity has been replaced with nodeToMap's instance, so this write
                // lands on the identity object now shared by both nodes; for example, a source
                // with NodeType 3 whose Identity.NodeType is 0 leaves the shared Identity.NodeType
                // at 3, which is the value SetDefaultNodeSize switches on.
                Identity.NodeType = nodeToMap.NodeType;
                PendingMilestone = nodeToMap.PendingMilestone;
                DesignTimeSettingsXml = nodeToMap.DesignTimeSettingsXml;
                States = nodeToMap.States;
                AvailableFireEvent = nodeToMap.AvailableFireEvent;
                CompletedFireEvent = nodeToMap.CompletedFireEvent;
                Status = nodeToMap.Status;
                HelpText = nodeToMap.HelpText;
                IsAfterStartNode = nodeToMap.IsAfterStartNode;
                PathId = nodeToMap.PathId;
                EmbeddedName = nodeToMap.EmbeddedName;
                EmbeddedProcessCount = nodeToMap.EmbeddedProcessCount;
                BranchingRules = nodeToMap.BranchingRules;
                IsLibraryItem = nodeToMap.IsLibraryItem;
                LibraryItemName = nodeToMap.LibraryItemName;
                ActivationProbability = nodeToMap.ActivationProbability;
                TextPosition = nodeToMap.TextPosition;
                TitlePosition = nodeToMap.TitlePosition;
                NodeDescription = nodeToMap.NodeDescription;
                ShouldTrackVariableChanges = nodeToMap.ShouldTrackVariableChanges;
                Width = nodeToMap.Width;
                Height = nodeToMap.Height;
                XPosition = nodeToMap.XPosition;
                YPosition = nodeToMap.YPosition;
                Color = nodeToMap.Color;
                Allocate = nodeToMap.Allocate;
                MobileFriendly = nodeToMap.MobileFriendly;
                PartialCompletion = nodeToMap.PartialCompletion;
                RuntimeSettings = nodeToMap.RuntimeSettings;
                StartNodeEventType = nodeToMap.StartNodeEventType;
                EndNodeEventType = nodeToMap.EndNodeEventType;
                SwimLane = nodeToMap.SwimLane;
                Annotations = nodeToMap.Annotations;
                Attachments = nodeToMap.Attachments;
                CollaborationNodes = nodeToMap.CollaborationNodes;
                GroupArtifacts = nodeToMap.GroupArtifacts;
                ShouldEvaluateScoreWhenAvailable = nodeToMap.ShouldEvaluateScoreWhenAvailable;
                ShouldEvaluateScoreWhenCompleted = nodeToMap.ShouldEvaluateScoreWhenCompleted;
                DesignTimeType = nodeToMap.DesignTimeType;
                InheritNodeGroupColorFromSystem = nodeToMap.InheritNodeGroupColorFromSystem;
                NodeColorGroup = nodeToMap.NodeColorGroup;
                ConditionPathDescription = nodeToMap.ConditionPathDescription;
            }
        }

        /// <summary>
        ///     Copies this instance.
        /// </summary>
        /// <returns>Node.</returns>
        public Node Copy()
        {
            // MemberwiseClone makes a shallow copy of the same runtime type, so a derived node
            // comes back as that derived type. Reference-typed fields, including the collections,
            // child objects, ExtensionData and the PropertyChanged delegate, are copied as
            // references, so the copy shares its children with the original and notifies the
            // original's subscribers when its own properties change.
            return MemberwiseClone() as Node;
        }

        /// <summary>
        ///     Converts to core model.
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Nodes.Node.</returns>
        public virtual DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // Builds a fresh core node from this node; being virtual, it can be overridden by
            // derived node types. Identity, the relationship collections, milestones, fire events,
            // States, Annotations, Attachments, SwimLane, CollaborationNodes and GroupArtifacts
            // all have ConvertToCoreModel called on them without a null check, so they are
            // expected to be non-null; the constructor's placeholders satisfy this, but
            // data-contract deserialization with missing members may not.
            var newCoreModel = new DalsaTix.Core.Model.Nodes.Node();

            // Basic Node Properties
            newCoreModel.Identity = Identity.ConvertToCoreModel();
            // Unchecked cast from short to the core enumeration: any number is accepted and
            // carried over even when the enumeration defines no member for it; the later
            // enumeration casts in this method behave the same way.
            newCoreModel.NodeType = (DalsaTix.Core.Model.Enumerations.NodeType) NodeType;

            // Relationships
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary origin in Origins.ConvertToCoreModel())
            {
                // Converted items are appended one at a time into the collections the new core
                // node already provides, rather than replacing those collections.
                newCoreModel.Origins.Add(origin);
            }
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary dependant in Dependants.ConvertToCoreModel())
            {
                newCoreModel.Dependants.Add(dependant);
            }
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary destination in Destinations.ConvertToCoreModel())
            {
                newCoreModel.Destinations.Add(destination);
            }

            newCoreModel.MilestoneAvailable = MilestoneAvailable.ConvertToCoreModel();
            newCoreModel.MilestoneCompleted = MilestoneCompleted.ConvertToCoreModel();

            // Process steps performing settings
            newCoreModel.DesignTimeSettingsXml = DesignTimeSettingsXml;

            // States is converted without a null check in this overload, whereas the overload that
            // takes a core node guards it.
            foreach (
                DalsaTix.Core.Model.States.StateSummary state in States.ConvertToCoreModel())
                newCoreModel.States.Add(state);
            newCoreModel.MilestoneAvailable = MilestoneAvailable.ConvertToCoreModel();
            newCoreModel.MilestoneAvailable = MilestoneAvailable.ConvertToCoreModel();
            newCoreModel.AvailableFireEvent = AvailableFireEvent.ConvertToCoreModel();
            newCoreModel.CompletedFireEvent = CompletedFireEvent.ConvertToCoreModel();
            // Process Step State
            newCoreModel.Status = (DalsaTix.Core.Model.Enumerations.NodeStatus) Status;

            // Node Data
            newCoreModel.HelpText = HelpText;
            newCoreModel.IsAfterStartNode = IsAfterStartNode;
            newCoreModel.PathId = PathId;
            newCoreModel.EmbeddedProcessCount = EmbeddedProcessCount;
            newCoreModel.EmbeddedName = EmbeddedName;
            // BranchingRules is the only child guarded against null in this overload, because the
            // constructor does not create one; when it is null the core node keeps whatever value
            // its own construction gave it.
            if (BranchingRules != null)
            {
                newCoreModel.BranchingRules = BranchingRules.ConvertToCoreModel();
            }
            newCoreModel.IsLibraryItem = IsLibraryItem;
            newCoreModel.LibraryItemName = LibraryItemName;
            newCoreModel.ActivationProbability = ActivationProbability;
            newCoreModel.TitlePosition = (DalsaTix.Core.Model.Enumerations.TextPosition) TitlePosition;
            newCoreModel.NodeDescription = NodeDescription;
            newCoreModel.TextPosition = (DalsaTix.Core.Model.Enumerations.TextPosition) TextPosition;
            newCoreModel.ConditionPathDescription = ConditionPathDescription;
            newCoreModel.TrackVariableChanges = ShouldTrackVariableChanges;

            // UI options
            newCoreModel.Colour = Color;
            newCoreModel.Height = Height;
            newCoreModel.Width = Width;
            newCoreModel.XPosition = XPosition;
            newCoreModel.YPosition = YPosition;
            newCoreModel.Allocate = Allocate;
            newCoreModel.MobileFriendly = MobileFriendly;
            newCoreModel.PartialCompletion = PartialCompletion;
            newCoreModel.RuntimeSettings = RuntimeSettings;
            newCoreModel.StartNodeEventType = (DalsaTix.Core.Model.Enumerations.StartNodeEventType) StartNodeEventType;
            newCoreModel.EndNodeEventType = (DalsaTix.Core.Model.Enumerations.EndNodeEventType) EndNodeEventType;

            // Annotations and Attachments are converted as whole collections and then appended
            // item by item, so an empty collection here simply adds nothing to the core node.
            foreach (DalsaTix.Core.Model.Annotations.Annotation annotation in Annotations.ConvertToCoreModel())
            {
                newCoreModel.Annotations.Add(annotation);
            }

            foreach (DalsaTix.Core.Model.Attachments.Attachment attachment in Attachments.ConvertToCoreModel())
            {
                newCoreModel.Attachments.Add(attachment);
            }

            // SwimLane is converted unguarded here, relying on the constructor's placeholder being
            // present.
            newCoreModel.SwimLane = SwimLane.ConvertToCoreModel();

            foreach (
                DalsaTix.Core.Model.CollaborationNodes.CollaborationNode collaborationNode in
                    CollaborationNodes.ConvertToCoreModel())
            {
                newCoreModel.CollaborationNodes.Add(collaborationNode);
            }

            foreach (DalsaTix.Core.Model.GroupArtifacts.GroupArtifact groupArtifact in GroupArtifacts.ConvertToCoreModel())
            {
                newCoreModel.GroupArtifacts.Add(groupArtifact);
            }
            newCoreModel.ShouldEvaluateScoreWhenAvailable = ShouldEvaluateScoreWhenAvailable;
            newCoreModel.ShouldEvaluateScoreWhenCompleted = ShouldEvaluateScoreWhenCompleted;
            newCoreModel.DesignTimeType = DesignTimeType;
            newCoreModel.NodeColorGroup = (DalsaTix.Core.Model.Enumerations.NodeColorGroup) NodeColorGroup;
            newCoreModel.InheritNodeGroupColorFromSystem = InheritNodeGroupColorFromSystem;

            // The returned core node itself is newly created on each call, so repeated calls yield
            // separate core node objects.
            return newCoreModel;
        }

        /// <summary>
        ///     Converts to core model.
        /// </summary>
        /// <param name="coreNode">The core node.</param>
        /// <returns>DalsaTix.Core.Model.Nodes.Node.</returns>
        public DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel(DalsaTix.Core.Model.Nodes.Node coreNode)
        {
            // Writes this node's data into a core node the caller supplies, which may be a derived
            // core type, instead of creating one. Scalars overwrite what coreNode held, but the
            // relationship collections, States, Annotations, Attachments, CollaborationNodes and
            // GroupArtifacts are appended to, so a coreNode that already holds items keeps them
            // alongside the new ones; for example, two calls on the same coreNode with one origin
            // each leave two origins unless the core collection itself rejects duplicates.
            ArgumentValidator.ValidateForNotNull("coreNode", coreNode);

            // Basic Node Properties
            coreNode.Identity = Identity.ConvertToCoreModel();
            coreNode.NodeType = (DalsaTix.Core.Model.Enumerations.NodeType) NodeType;

            // Relationships
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary origin in Origins.ConvertToCoreModel())
            {
                coreNode.Origins.Add(origin);
            }
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary dependant in Dependants.ConvertToCoreModel())
            {
                coreNode.Dependants.Add(dependant);
            }
            foreach (DalsaTix.Core.Model.Nodes.NodeSummary destination in Destinations.ConvertToCoreModel())
            {
                coreNode.Destinations.Add(destination);
            }

            // Process steps performing settings
            coreNode.DesignTimeSettingsXml = DesignTimeSettingsXml;

            // This overload guards States, the milestones, the fire events and SwimLane against
            // null and leaves the matching coreNode members as they were when they are null;
            // Identity, the three relationship collections, Annotations, Attachments,
            // CollaborationNodes and GroupArtifacts are still used without a check.
            if (States != null)
            {
                foreach (
                    DalsaTix.Core.Model.States.StateSummary state in States.ConvertToCoreModel())
                    coreNode.States.Add(state);
            }
            if (MilestoneAvailable != null)
            {
                coreNode.MilestoneAvailable = MilestoneAvailable.ConvertToCoreModel();
            }
            if (MilestoneCompleted != null)
            {
                coreNode.MilestoneCompleted = MilestoneCompleted.ConvertToCoreModel();
            }
            if (AvailableFireEvent != null)
            {
                coreNode.AvailableFireEvent = AvailableFireEvent.ConvertToCoreModel();
            }
            if (CompletedFireEvent != null)
            {
                coreNode.CompletedFireEvent = CompletedFireEvent.ConvertToCoreModel();
            }

            // Process Step State
            coreNode.Status = (DalsaTix.Core.Model.Enumerations.NodeStatus) Status;

            // Node Data
            coreNode.HelpText = HelpText;
            coreNode.IsAfterStartNode = IsAfterStartNode;
            coreNode.PathId = PathId;
            coreNode.EmbeddedProcessCount = EmbeddedProcessCount;
            coreNode.EmbeddedName = EmbeddedName;
            if (BranchingRules != null)
            {
                coreNode.BranchingRules = BranchingRules.ConvertToCoreModel();
            }
            coreNode.IsLibraryItem = IsLibraryItem;
            coreNode.LibraryItemName = LibraryItemName;
            coreNode.ActivationProbability = ActivationProbability;
            coreNode.TitlePosition = (DalsaTix.Core.Model.Enumerations.TextPosition) TitlePosition;
            coreNode.NodeDescription = NodeDescription;
            coreNode.TextPosition = (DalsaTix.Core.Model.Enumerations.TextPosition) TextPosition;
            coreNode.ConditionPathDescription = ConditionPathDescription;
            coreNode.TrackVariableChanges = ShouldTrackVariableChanges;

            // UI options
            coreNode.Colour = Color;
            coreNode.Height = Height;
            coreNode.Width = Width;
            coreNode.XPosition = XPosition;
            coreNode.YPosition = YPosition;
            coreNode.Allocate = Allocate;
            coreNode.MobileFriendly = MobileFriendly;
            coreNode.PartialCompletion = PartialCompletion;
            coreNode.RuntimeSettings = RuntimeSettings;
            coreNode.StartNodeEventType = (DalsaTix.Core.Model.Enumerations.StartNodeEventType) StartNodeEventType;
            coreNode.EndNodeEventType = (DalsaTix.Core.Model.Enumerations.EndNodeEventType) EndNodeEventType;

            foreach (DalsaTix.Core.Model.Annotations.Annotation annotation in Annotations.ConvertToCoreModel())
            {
                coreNode.Annotations.Add(annotation);
            }

            foreach (DalsaTix.Core.Model.Attachments.Attachment attachment in Attachments.ConvertToCoreModel())
            {
                coreNode.Attachments.Add(attachment);
            }


            if (SwimLane != null)
            {
                coreNode.SwimLane = SwimLane.ConvertToCoreModel();
            }

            foreach (
                DalsaTix.Core.Model.CollaborationNodes.CollaborationNode collaborationNode in
                    CollaborationNodes.ConvertToCoreModel())
            {
                coreNode.CollaborationNodes.Add(collaborationNode);
            }

            foreach (DalsaTix.Core.Model.GroupArtifacts.GroupArtifact groupArtifact in GroupArtifacts.ConvertToCoreModel())
            {
                coreNode.GroupArtifacts.Add(groupArtifact);
            }
            coreNode.ShouldEvaluateScoreWhenAvailable = ShouldEvaluateScoreWhenAvailable;
            coreNode.ShouldEvaluateScoreWhenCompleted = ShouldEvaluateScoreWhenCompleted;
            coreNode.DesignTimeType = DesignTimeType;
            coreNode.NodeColorGroup = (DalsaTix.Core.Model.Enumerations.NodeColorGroup) NodeColorGroup;
            coreNode.InheritNodeGroupColorFromSystem = InheritNodeGroupColorFromSystem;

            // Returns the same instance that was passed in, so callers may chain the call or
            // ignore the result.
            return coreNode;
        }

        /// <summary>
        ///     Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            // Loads this node from a core node. Child objects and collections are filled by
            // calling ConvertFromCoreModel on the instances this node already holds, each only
            // when the core counterpart is non-null, so those members must already exist, as the
            // constructor ensures; because the references are not reassigned, no PropertyChanged
            // is raised for them. Field-backed scalars are assigned through their setters and each
            // raises PropertyChanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Process != null)
            {
                // When a core member is null the matching member here is left as it was, keeping
                // its earlier contents or the constructor's empty placeholder.
                Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            if (coreModelObject.Identity != null)
            {
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // Casts the core enumeration back to short; SetDefaultNodeSize later reads
            // Identity.NodeType, which comes from the Identity conversion above, not this
            // property.
            NodeType = (short) coreModelObject.NodeType;

            if (coreModelObject.Origins != null)
            {
                Origins.ConvertFromCoreModel(coreModelObject.Origins);
            }
            if (coreModelObject.Dependants != null)
            {
                Dependants.ConvertFromCoreModel(coreModelObject.Dependants);
            }
            if (coreModelObject.Destinations != null)
            {
                Destinations.ConvertFromCoreModel(coreModelObject.Destinations);
            }
            if (coreModelObject.MilestoneAvailable != null)
            {
                MilestoneAvailable.ConvertFromCoreModel(coreModelObject.MilestoneAvailable);
            }
            if (coreModelObject.MilestoneCompleted != null)
            {
                MilestoneCompleted.ConvertFromCoreModel(coreModelObject.MilestoneCompleted);
            }

            // Process steps performing settings
            DesignTimeSettingsXml = coreModelObject.DesignTimeSettingsXml;

            if (coreModelObject.States != null)
            {
                States.ConvertFromCoreModel(coreModelObject.States);
            }
            if (coreModelObject.MilestoneAvailable != null)
            {
                MilestoneAvailable.ConvertFromCoreModel(coreModelObject.MilestoneAvailable);
            }
            if (coreModelObject.MilestoneCompleted != null)
            {
                MilestoneCompleted.ConvertFromCoreModel(coreModelObject.MilestoneCompleted);
            }
            if (coreModelObject.AvailableFireEvent != null)
            {
                AvailableFireEvent.ConvertFromCoreModel(coreModelObject.AvailableFireEvent);
            }
            if (coreModelObject.CompletedFireEvent != null)
            {
                CompletedFireEvent.ConvertFromCoreModel(coreModelObject.CompletedFireEvent);
            }

            // Process Step State
            Status = (short) coreModelObject.Status;

            // Node Data
            HelpText = coreModelObject.HelpText;
            // IsAfterStartNode and PathId are taken as stored on the core node; nothing here
            // recomputes them from the Origins loaded above.
            IsAfterStartNode = coreModelObject.IsAfterStartNode;
            PathId = coreModelObject.PathId;

            EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            EmbeddedName = coreModelObject.EmbeddedName;
            // BranchingRules is the one child created here rather than converted in place, since
            // the constructor leaves it null; when the core node has no rules the existing value,
            // null or not, is kept.
            if (coreModelObject.BranchingRules != null)
            {
                BranchingRules = new BranchingRules();
                BranchingRules.ConvertFromCoreModel(coreModelObject.BranchingRules);
            }
            IsLibraryItem = coreModelObject.IsLibraryItem;
            LibraryItemName = coreModelObject.LibraryItemName;
            ActivationProbability = coreModelObject.ActivationProbability;
            TitlePosition = (short) coreModelObject.TitlePosition;
            NodeDescription = coreModelObject.NodeDescription;
            TextPosition = (short) coreModelObject.TextPosition;
            ConditionPathDescription = coreModelObject.ConditionPathDescription;
            ShouldTrackVariableChanges = coreModelObject.TrackVariableChanges;

            // UI options
            Color = coreModelObject.Colour;
            // Height and Width must be assigned before SetDefaultNodeSize runs below, since it
            // raises them to a per-type minimum and would otherwise have its result overwritten by
            // the raw core values.
            Height = coreModelObject.Height;
            Width = coreModelObject.Width;
            XPosition = coreModelObject.XPosition;
            YPosition = coreModelObject.YPosition;
            Allocate = coreModelObject.Allocate;
            MobileFriendly = coreModelObject.MobileFriendly;
            PartialCompletion = coreModelObject.PartialCompletion;
            RuntimeSettings = coreModelObject.RuntimeSettings;
            StartNodeEventType = (short) coreModelObject.StartNodeEventType;
            EndNodeEventType = (short) coreModelObject.EndNodeEventType;

            //Need to set the node size got the current design.
            SetDefaultNodeSize();

            if (coreModelObject.Annotations != null)
            {
                Annotations.ConvertFromCoreModel(coreModelObject.Annotations);
            }
            if (coreModelObject.Attachments != null)
            {
                Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
            }
            if (coreModelObject.SwimLane != null)
            {
                SwimLane.ConvertFromCoreModel(coreModelObject.SwimLane);
            }
            if (coreModelObject.CollaborationNodes != null)
            {
                CollaborationNodes.ConvertFromCoreModel(coreModelObject.CollaborationNodes);
            }
            if (coreModelObject.GroupArtifacts != null)
            {
                GroupArtifacts.ConvertFromCoreModel(coreModelObject.GroupArtifacts);
            }
            // The score flags and DesignTimeType are copied directly; DesignTimeType is an
            // auto-property, so its assignment raises no PropertyChanged.
            ShouldEvaluateScoreWhenAvailable = coreModelObject.ShouldEvaluateScoreWhenAvailable;
            ShouldEvaluateScoreWhenCompleted = coreModelObject.ShouldEvaluateScoreWhenCompleted;
            DesignTimeType = coreModelObject.DesignTimeType;
            NodeColorGroup = (short) coreModelObject.NodeColorGroup;
            // Assigned before the coordinate check so that the check can override it; with the
            // order reversed, the core value would replace the forced true.
            InheritNodeGroupColorFromSystem = coreModelObject.InheritNodeGroupColorFromSystem;
            // Having coordinates of (0,0) or (-1,-1) for a node (i.e nodes, which are hidden by ui view) leads to an well known issue, known as phenomenon Stack 0
            if ((XPosition == 0d && YPosition == 0d) || (XPosition == -1d && YPosition == -1d))
            {
                // The comparison is exact: a node at (0,0) or (-1,-1) gets true, while (0,-1) or
                // (0.5,0) keeps the core value. The coordinates tested are the ones copied from
                // the core node above; SetDefaultNodeSize changes only size, so it cannot affect
                // this check.
                InheritNodeGroupColorFromSystem = true;
            }
        }

        /// <summary>
        ///     Occurs when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local before the null test means a handler removed on
            // another thread between the test and the call cannot cause a null invocation; with no
            // subscribers nothing happens. Being protected, it lets derived node types raise
            // notifications for their own properties.
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///     Sets the default size of the node.
        /// </summary>
        private void SetDefaultNodeSize()
        {
            // Raises Width and Height to a per-type minimum and never shrinks them, each dimension
            // checked on its own. For example, a start node loaded at 40 by 80 becomes 60 by 80,
            // and a node of any unlisted type at 120 by 0 becomes 120 by 60. The switch reads
            // Identity.NodeType and compares it with the enumeration values cast to int, so
            // Identity must be non-null when this runs.
            switch (Identity.NodeType)
            {
                case (int) DalsaTix.Core.Model.Enumerations.NodeType.Decision:
                    //Decision is has set default size of: 30x30
                    Width = Width < 30 ? 30 : Width;
                    Height = Height < 30 ? 30 : Height;
                    break;
                case (int) DalsaTix.Core.Model.Enumerations.NodeType.EmbeddedProcess:
                    //EmbeddedProcess is has set default size of: 30x30
                    Width = Width < 30 ? 30 : Width;
                    Height = Height < 30 ? 30 : Height;
                    break;
                case (int) DalsaTix.Core.Model.Enumerations.NodeType.Start:
                    //StartNode is has set default size of: 60x60
                    Width = Width < 60 ? 60 : Width;
                    Height = Height < 60 ? 60 : Height;
                    break;
                default:
                    //Every other node has set default size of : 90x60
                    Width = Width < 90 ? 90 : Width;
                    // The default branch takes any node type other than the three cases above, so
                    // only decision, embedded-process and start nodes can end up narrower than 90.
                    Height = Height < 60 ? 60 : Height;
                    break;
            }
        }
    }
}
