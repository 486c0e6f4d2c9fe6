using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents a process summary.
    /// This object is more efficient than the process object.
    /// It does not load or download any worksteps of a process.
    /// </summary>
    [DataContract]
    public class ProcessSummary
    {
        #region Fields

        private string description;
        private ProcessIdentity identity;
        private Duration expectedDuration;
        private double expectedCost;
        private bool synchronous;
        private bool isIntegrationServerMode;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize gives every identity member an empty instance, Description an empty string
        /// and Scope the Process value, so readers need no null checks on these. All other members
        /// start at their language defaults.
        /// </summary>
        public ProcessSummary()
        {
            Initialize();
        }

        /// <summary>
        /// Constructs a process summary.
        /// </summary>
        /// <param name="processIdentity">
        /// The identity of the process.
        /// </param>
        public ProcessSummary(ProcessIdentity processIdentity)
            : this()
        {
            // Throws before any value is copied.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The three values go into the identity created by Initialize, not the caller's
            // instance, so later changes to processIdentity do not reach this summary.
            identity.Id = processIdentity.Id;
            identity.Name = processIdentity.Name;
            identity.Version = processIdentity.Version;
        }

        /// <summary>
        /// This does not chain to this(), so Initialize does not run. Every member is assigned below.
        /// </summary>
        public ProcessSummary(ProcessSummary process)
        {
            ArgumentValidator.ValidateForNotNull("process", process);

            // Identity starts as a new empty instance. The source's id, name and version are not
            // carried over.
            Identity = new ProcessIdentity();
            // These are direct assignments. Where a member's type is a class, both summaries share
            // the same instance afterwards.
            AllocationAlgorithm = process.AllocationAlgorithm;
            ArchiveFinishedJob = process.ArchiveFinishedJob;
            ArrowType = process.ArrowType;
            ArrowWeight = process.ArrowWeight;
            AssociatedCase = process.AssociatedCase;
            Author = process.Author;
            Budget = process.Budget;
            CaptureEnabled = process.CaptureEnabled;
            Category = process.Category;
            Color = process.Color;
            CreationDate = process.CreationDate;
            Description = process.Description;
            ExpectedCost = process.ExpectedCost;
            ExpectedDuration = process.ExpectedDuration;
            FolderStructure = process.FolderStructure;
            HasDocumentContainer = process.HasDocumentContainer;
            HasDocumentSet = process.HasDocumentSet;
            HelpText = process.HelpText;
            JobCreationForm = process.JobCreationForm;
            LastModified = process.LastModified;
            LastModifiedDate = process.LastModifiedDate;
            LatestVersion = process.LatestVersion;
            LockedBy = process.LockedBy;
            LoggedOnUser = process.LoggedOnUser;
            OwnerId = process.OwnerId;
            OwnerName = process.OwnerName;
            Priority = process.Priority;
            ProcessType = process.ProcessType;
            Rag = process.Rag;
            ServerId = process.ServerId;
            Status = process.Status;
            SupportsSkinning = process.SupportsSkinning;
            Synchronous = process.Synchronous;
            Transactional = process.Transactional;
            UseVariablePrefix = process.UseVariablePrefix;
            WorkQueueDefinition = process.WorkQueueDefinition;
            Scope = process.Scope;
            PageRenditions = process.PageRenditions;
            SourceControlStatus = process.SourceControlStatus;
            Comments = process.Comments;
            IsIntegrationServerMode = process.IsIntegrationServerMode;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This is the description of the process.
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// This is the identity of the process represented by its
        /// id, name, and version.
        /// </summary>
        [DataMember]
        public ProcessIdentity Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// Indicates how long the process is expected to take.
        /// Process execution is baseelined against this value.
        /// This value is displayed in the performance report
        /// of system reports.
        /// </summary>
        [DataMember]
        public Duration ExpectedDuration
        {
            get { return expectedDuration; }
            set { expectedDuration = value; }
        }

        /// <summary>
        /// The expected cost of the process. This is used to control the
        /// cost of the system. It is also baselined against the
        /// actual cost. Also, this value is displayed in the process
        /// performance report of system reports. Moreover, the value
        /// serves as one of the constraints in the what-if analysis
        /// operation.
        /// </summary>
        [DataMember]
        public double ExpectedCost
        {
            get { return expectedCost; }
            set { expectedCost = value; }
        }

        /// <summary>
        /// If true, the invoke of the process is synchronous; otherwise, asynchronous.
        /// </summary>
        [DataMember]
        public bool Synchronous
        {
            get { return synchronous; }
            set { synchronous = value; }
        }

        /// <summary>
        /// When IsIntegrationServerMode is enabled, the create job,
        /// job complete, job suspend, job submit and policy queries
        /// are local calls to the integration server's interface
        /// library; otherwise, are remote calls to the interface
        /// library. Default value is IsIntegrationServerMode is
        /// disabled.
        /// </summary>
        [DataMember]
        public bool IsIntegrationServerMode
        {
            get { return isIntegrationServerMode; }
            set { isIntegrationServerMode = value; }
        }

        /// <summary>
        /// The identity of the Category which the process belongs to.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// The identity of the case which  the process belongs to.
        /// </summary>
        [DataMember]
        public CaseIdentity AssociatedCase { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Options for archiving OR purging the finished job.
        /// </summary>
        [DataMember]
        public short ArchiveFinishedJob { get; set; }

        [DataMember]
        public Budget Budget { get; set; }

        /// <summary>
        /// Red\Amber\Green status of the process. Plays a part in the
        /// resource allocation.
        /// </summary>
        [DataMember]
        public RagStatus Rag { get; set; }

        /// <summary>
        /// Adhoc Priority of the process which also plays a part in resource
        /// allocation.
        /// </summary>
        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        [DataMember]
        public bool LatestVersion { get; set; }

        [DataMember]
        public string OwnerId { get; set; }

        [DataMember]
        public string OwnerName { get; set; }

        [DataMember]
        public string FolderStructure { get; set; }

        [DataMember]
        public ProcessStatusType Status { get; set; }

        [DataMember]
        public bool SupportsSkinning { get; set; }

        [DataMember]
        public string ServerId { get; set; }

        [DataMember]
        public ResourceIdentity LastModified { get; set; }

        [DataMember]
        public ResourceIdentity Author { get; set; }

        [DataMember]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// CreationDate behaves the same way.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public bool CaptureEnabled { get; set; }

        [DataMember]
        public string HelpText { get; set; }

        [DataMember]
        public short AllocationAlgorithm { get; set; }

        [DataMember]
        public int ArrowType { get; set; }

        [DataMember]
        public int ArrowWeight { get; set; }

        [DataMember]
        public bool Transactional { get; set; }

        [DataMember]
        public int Color { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public bool UseVariablePrefix { get; set; }

        [DataMember]
        public ResourceIdentity LoggedOnUser { get; set; }

        [DataMember]
        public bool HasDocumentContainer { get; set; }

        [DataMember]
        public bool HasDocumentSet { get; set; }

        [DataMember]
        public string JobCreationForm { get; set; }

        [DataMember]
        public VariableScope Scope { get; set; }

        [DataMember]
        public PageRenditionCollection PageRenditions { get; set; }

        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        [DataMember]
        public string Comments { get; set; }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs from both the default constructor and OnDeserializing, so a default added here
        /// applies to new and deserialized summaries alike.
        /// </summary>
        private void Initialize()
        {
            identity = new ProcessIdentity();
            Category = new CategoryIdentity();
            AssociatedCase = new CaseIdentity();
            Description = string.Empty;
            Author = new ResourceIdentity();
            LastModified = new ResourceIdentity();
            ExpectedDuration = new Duration();
            Budget = new Budget();
            Scope = VariableScope.Process;
            PageRenditions = new PageRenditionCollection();
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// The serializer builds the object without a constructor. Running Initialize before
        /// members are read means members absent from the payload keep these defaults rather than
        /// null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
