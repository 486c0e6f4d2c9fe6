/*
 * Holds the full definition of a business process and moves it between three forms: this object
 * (also a data-contract type), the procdata XML element used for import and export, and repository
 * storage. ConvertFromXml fills this instance from a procdata node, reading required elements
 * directly and optional ones only when present. ConvertToXml and its private Get*AsXml helpers
 * write the matching elements back, mostly as 0/1 flags, "0.000000" numbers or seconds, the forms
 * the reader parses. Initialize gives identities, collections and settings non-null defaults, both
 * on construction and before data-contract deserialization. ProcessSummary is a cached object
 * refreshed from the process fields on each read; the ProcessType stored there decides which case,
 * job and custom-service elements are read and written. CompareWith and its Compare* helpers list
 * the differences between two versions, property by property, for display.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using System.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.CollaborationNodes;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.GroupArtifacts;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.MessageFlows;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Pools;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// This is the class that stores the business process data.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "temporarily suppressing")]
    public class ProcessData : IRepositoryPersistable, IXmlConvertible
    {
        #region Fields

        /// <summary>
        /// The process summary.
        /// </summary>
        private ProcessSummary processSummary = new ProcessSummary();

        /// <summary>
        /// The process identity.
        /// </summary>
        private ProcessIdentity identity = new ProcessIdentity();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the Process class.
        /// </summary>
        public ProcessData()
        {
            // Every collection, identity and settings object is created here before anything else
            // runs, so the overloaded constructor, the XML reader and the comparison methods can
            // use them straight away. Inside Initialize, fresh instances replace the ones the
            // identity and processSummary field initializers created.
            this.Initialize();
        }

        /// <summary>
        /// Creates a new instance of the Process class using the specified process identity.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity.</param>
        public ProcessData(ProcessIdentity processIdentity)
            : this()
        {
            // Throws through ArgumentValidator when processIdentity is null; by then Initialize
            // has already run through the chained constructor, so the defaults are in place.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Only Id and Version are copied into the Identity that Initialize created; the
            // argument's Name is not taken and the caller's object itself is not kept, so later
            // changes to it do not reach this process.
            this.Identity.Id = processIdentity.Id;
            this.Identity.Version = processIdentity.Version;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity Identity
        {
            // Returns the backing field directly; the ProcessSummary getter copies Id, Version and
            // Name from here on every read, so an Identity replaced through this setter shows up
            // in the summary at its next read.
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the CreationDate.
        /// </summary>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the Author.
        /// </summary>
        [DataMember]
        public ResourceIdentity Author { get; set; }

        /// <summary>
        /// Gets or sets the Category.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedOn.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedOn { get; set; }

        /// <summary>
        /// Gets or sets the ServerId.
        /// </summary>
        [DataMember]
        public string ServerId { get; set; }

        /// <summary>
        /// Gets or sets the OriginalLastModifiedOn.
        /// </summary>
        [DataMember]
        public DateTime OriginalLastModifiedOn { get; set; }

        /// <summary>
        /// Gets or sets the ThreadPool.
        /// </summary>
        [DataMember]
        public ThreadPoolIdentity ThreadPool { get; set; }

        /// <summary>
        /// Gets or sets the ExpectedDuration.
        /// </summary>
        [DataMember]
        public Duration ExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets the Rag.
        /// </summary>
        [DataMember]
        public RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the Color.
        /// </summary>
        [DataMember]
        public int Color { get; set; }

        /// <summary>
        /// Gets or sets the ResourceAccessTokens.
        /// </summary>
        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the DefaultUsableResources.
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection DefaultUsableResources { get; set; }

        /// <summary>
        /// Gets or sets the Exceptions.
        /// </summary>
        [DataMember]
        public ProcessExceptionCollection Exceptions { get; set; }

        /// <summary>
        /// Gets or sets the ExpectedCost.
        /// </summary>
        [DataMember]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the Priority.
        /// </summary>
        [DataMember]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the AllocationAlgorithm.
        /// </summary>
        [DataMember]
        public short AllocationAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the HelpText.
        /// </summary>
        [DataMember]
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the DesignTimeSettingsXml.
        /// </summary>
        [DataMember]
        public string DesignTimeSettingsXml { get; set; }

        /// <summary>
        /// Gets or sets the Synchronous.
        /// </summary>
        [DataMember]
        public bool Synchronous { get; set; }

        /// <summary>
        /// Gets or sets the Transactional.
        /// </summary>
        [DataMember]
        public bool Transactional { get; set; }

        /// <summary>
        /// Gets or sets the RecordHistory.
        /// </summary>
        [DataMember]
        public bool RecordHistory { get; set; }

        /// <summary>
        /// Gets or sets the TrackVariableChanges.
        /// </summary>
        [DataMember]
        public bool TrackVariableChanges { get; set; }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        [DataMember]
        public ProcessStatusType Status { get; set; }

        /// <summary>
        /// Gets or sets the WorkQueueDefinition.
        /// </summary>
        [DataMember]
        public WorkQueueDefinition WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the InputVariables.
        /// </summary>
        [DataMember]
        public VariableIdentityCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the OutputVariables.
        /// </summary>
        [DataMember]
        public VariableIdentityCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the ActivityNotification.
        /// </summary>
        [DataMember]
        public ActivityNotification ActivityNotification { get; set; }

        /// <summary>
        /// Gets or sets the States.
        /// </summary>
        [DataMember]
        public StateCollection States { get; set; }

        /// <summary>
        /// Gets or sets the ArrowType.
        /// </summary>
        [DataMember]
        public int ArrowType { get; set; }

        /// <summary>
        /// Gets or sets the ArrowWeight.
        /// </summary>
        [DataMember]
        public int ArrowWeight { get; set; }

        /// <summary>
        /// Gets or sets the LayoutDirection.
        /// </summary>
        [DataMember]
        public LayoutDirectionType LayoutDirection { get; set; }

        /// <summary>
        /// Gets or sets the Layout.
        /// </summary>
        [DataMember]
        public LayoutType Layout { get; set; }

        /// <summary>
        /// Gets or sets the ZoomFactor.
        /// </summary>
        [DataMember]
        public double ZoomFactor { get; set; }

        /// <summary>
        /// Gets or sets the ViewActivityCost.
        /// </summary>
        [DataMember]
        public bool ViewActivityCost { get; set; }

        /// <summary>
        /// Gets or sets the ViewActivityDuration.
        /// </summary>
        [DataMember]
        public bool ViewActivityDuration { get; set; }

        /// <summary>
        /// Gets or sets the ViewActivityResources.
        /// </summary>
        [DataMember]
        public bool ViewActivityResources { get; set; }

        /// <summary>
        /// Gets or sets the ViewPools.
        /// </summary>
        [DataMember]
        public bool ViewPools { get; set; }

        /// <summary>
        /// Gets or sets the CompatibleWithAllCaseVersions.
        /// </summary>
        [DataMember]
        public bool CompatibleWithAllCaseVersions { get; set; }

        /// <summary>
        /// Gets or sets the ViewGroups.
        /// </summary>
        [DataMember]
        public bool ViewGroups { get; set; }

        /// <summary>
        /// Gets or sets the CurrentVersion.
        /// </summary>
        [DataMember]
        public double CurrentVersion { get; set; }

        /// <summary>
        /// Gets or sets the Budget.
        /// </summary>
        [DataMember]
        public Budget Budget { get; set; }

        /// <summary>
        /// Gets or sets the Milestones.
        /// </summary>
        [DataMember]
        public MilestoneCollection Milestones { get; set; }

        /// <summary>
        /// Gets or sets the OnReleaseProcess.
        /// </summary>
        [DataMember]
        public ProcessIdentity OnReleaseProcess { get; set; }

        /// <summary>
        /// Gets or sets the IgnoreDuplicateNameCheck.
        /// </summary>
        [DataMember]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets the IsDuplicateName.
        /// </summary>
        [DataMember]
        public bool IsDuplicateName { get; set; }

        /// <summary>
        /// Gets or sets the Roles.
        /// </summary>
        [DataMember]
        public RoleCollection Roles { get; set; }

        /// <summary>
        /// Gets or sets the HasFloatingRoles.
        /// </summary>
        [DataMember]
        public bool HasFloatingRoles { get; set; }

        /// <summary>
        /// Gets or sets the Groupings.
        /// </summary>
        [DataMember]
        public GroupingCollection Groupings { get; set; }

        /// <summary>
        /// Gets or sets the UseVariablePrefix.
        /// </summary>
        [DataMember]
        public bool UseVariablePrefix { get; set; }

        /// <summary>
        /// Gets or sets the HasMilestoneTriggers.
        /// </summary>
        [DataMember]
        public bool HasMilestoneTriggers { get; set; }

        /// <summary>
        /// Gets or sets the HasBudgetTriggers.
        /// </summary>
        [DataMember]
        public bool HasBudgetTriggers { get; set; }

        /// <summary>
        /// Gets or sets the HasDurationTriggers.
        /// </summary>
        [DataMember]
        public bool HasDurationTriggers { get; set; }

        /// <summary>
        /// Gets or sets the Events.
        /// </summary>
        [DataMember]
        public ProcessEventCollection Events { get; set; }

        /// <summary>
        /// Gets or sets the virtual folder corresponding to this business process.
        /// </summary>
        [DataMember]
        public VirtualFolder VirtualFolder { get; set; }

        /// <summary>
        /// Gets or sets the Triggers.
        /// </summary>
        [DataMember]
        public TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Gets or sets the LockedBy.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a business process can be overwritten or not.
        /// </summary>
        /// <value><c>true</c> if the file can be overwritten; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Gets or sets the Notes.
        /// </summary>
        [DataMember]
        public ProcessNoteCollection Notes { get; set; }

        /// <summary>
        /// Gets or sets the IsHighestVersion.
        /// </summary>
        [DataMember]
        public bool IsHighestVersion { get; set; }

        /// <summary>
        /// Gets or sets the IsBeingImportedFromExtendedProcessDefinitionLanguage.
        /// </summary>
        [DataMember]
        public bool IsBeingImportedFromExtendedProcessDefinitionLanguage { get; set; }

        /// <summary>
        /// Gets or sets the ValidFrom.
        /// </summary>
        [DataMember]
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Gets or sets the ValidTo.
        /// </summary>
        [DataMember]
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Gets or sets the SupportsSkinning.
        /// </summary>
        [DataMember]
        public bool SupportsSkinning { get; set; }

        /// <summary>
        /// Gets or sets the CaptureEnabled.
        /// </summary>
        [DataMember]
        public bool CaptureEnabled { get; set; }

        /// <summary>
        /// Gets or sets the IsCaptureProcess.
        /// </summary>
        [DataMember]
        public bool IsCaptureProcess { get; set; }

        /// <summary>
        /// Gets or sets the ReportingTag.
        /// </summary>
        [DataMember]
        public string ReportingTag { get; set; }

        /// <summary>
        /// Gets or sets the UpdateProcessIntelligence.
        /// </summary>
        [DataMember]
        public bool UpdateProcessIntelligence { get; set; }

        /// <summary>
        /// Gets or sets the SkinVariables.
        /// </summary>
        [DataMember]
        public VariableCollection SkinVariables { get; set; }

        /// <summary>
        /// Gets or sets the associated case.
        /// </summary>
        [DataMember]
        public CaseIdentity AssociatedCase { get; set; }

        /// <summary>
        /// Gets or sets the case completion data.
        /// </summary>
        [DataMember]
        public CaseCompletion CaseCompletion { get; set; }

        /// <summary>
        /// Gets or sets the job completion identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity JobCompletionProcess { get; set; }

        /// <summary>
        /// Gets or sets the initialization variables.
        /// </summary>
        [DataMember]
        public VariableIdentityCollection InitializationVariables { get; set; }

        /// <summary>
        /// Gets or sets the process pools.
        /// </summary>
        [DataMember]
        public PoolCollection Pools { get; set; }

        /// <summary>
        /// Gets or sets the annotations collection.
        /// </summary>
        [DataMember]
        public AnnotationCollection Annotations { get; set; }

        /// <summary>
        /// Gets or sets the attachments collection.
        /// </summary>
        [DataMember]
        public AttachmentCollection Attachments { get; set; }

        /// <summary>
        /// Gets or sets the grouped artifacts collection.
        /// </summary>
        [DataMember]
        public GroupArtifactCollection GroupArtifacts { get; set; }

        /// <summary>
        /// Gets or sets the collaboration nodes collection.
        /// </summary>
        [DataMember]
        public CollaborationNodeCollection CollaborationNodes { get; set; }

        /// <summary>
        /// Gets or sets the message flows collection.
        /// </summary>
        [DataMember]
        public MessageFlowCollection MessageFlows { get; set; }

        /// <summary>
        /// Gets or sets the archive status.
        /// </summary>
        [DataMember]
        public bool ArchiveFinishedJobs { get; set; }

        /// <summary>
        /// Gets or sets the definition id.
        /// </summary>
        [DataMember]
        public string DefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the Skin rules assembly id.
        /// </summary>
        [DataMember]
        public string SkinRulesAssemblyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this process has milestones.
        /// </summary>
        [DataMember]
        public bool HasMilestones { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this process is being imported.
        /// </summary>
        [DataMember]
        public bool IsImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the process sketches must be redrawn.
        /// </summary>
        [DataMember]
        public bool Redraw { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this process has an associated document container.
        /// </summary>
        [DataMember]
        public bool HasDocumentContainer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this process has an associated document set.
        /// </summary>
        [DataMember]
        public bool HasDocumentSet { get; set; }

        /// <summary>
        /// Gets or sets the test case collection.
        /// </summary>
        [DataMember]
        public TestCaseCollection TestPlan { get; set; }

        /// <summary>
        /// Gets or sets the business rule identity.
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity BusinessRule { get; set; }

        /// <summary>
        /// Gets or sets the process summary, refreshed from this process data when read.
        /// </summary>
        [DataMember]
        public ProcessSummary ProcessSummary
        {
            // Each read overwrites the listed fields of the cached summary with the current
            // process values and returns that same instance, so callers see fresh values but share
            // one object. Members not copied here, such as ProcessType, OwnerId and OwnerName,
            // live only on the summary. ConvertFromXml relies on this when it stores processtype
            // and process_owner_id through this getter and expects them to survive later reads.
            get
            {
                this.processSummary.Identity.Id = this.Identity.Id;
                this.processSummary.Identity.Version = this.Identity.Version;
                this.processSummary.Identity.Name = this.Identity.Name;
                this.processSummary.AssociatedCase = this.AssociatedCase;
                this.processSummary.Author = this.Author;
                this.processSummary.LastModified = this.LastModifiedBy;
                this.processSummary.ServerId = this.ServerId;
                this.processSummary.Category = this.Category;
                this.processSummary.ExpectedDuration = this.ExpectedDuration;
                this.processSummary.ExpectedCost = this.ExpectedCost;
                this.processSummary.Synchronous = this.Synchronous;
                this.processSummary.LockedBy = this.LockedBy;
                this.processSummary.Description = this.Description;
                this.processSummary.SupportsSkinning = this.SupportsSkinning;
                // The summary carries only the work queue definition's Identity; a null definition
                // gives a null entry on the summary rather than an exception.
                this.processSummary.WorkQueueDefinition = this.WorkQueueDefinition != null ? this.WorkQueueDefinition.Identity : null;
                this.processSummary.CaptureEnabled = this.CaptureEnabled;
                this.processSummary.HasDocumentContainer = this.HasDocumentContainer;
                return this.processSummary;
            }

            // Replaces the cached summary object. Its ProcessType and owner values become the ones
            // used afterwards, while the fields copied in the getter are overwritten again on the
            // next read.
            set
            {
                this.processSummary = value;
            }
        }

        /// <summary>
        /// Gets or sets Predictive Model.
        /// </summary>
        [DataMember]
        public PredictiveModelEntity PredictiveModel { get; set; }

        /// <summary>
        /// Gets or sets BusinessEvent Collection.
        /// </summary>
        [DataMember]
        public BusinessEventCollection BusinessEventCollection { get; set; }

        /// <summary>
        /// Gets or sets Settings.
        /// </summary>
        [DataMember]
        public BusinessProcessSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets Classification Group.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroup
        {
            // Reads and writes through Settings.CaptureProcessSettings without a null check, so
            // Settings and its CaptureProcessSettings must be set. Replacing Settings, as
            // ConvertFromXml does from settingsxml, changes the value seen here.
            get { return this.Settings.CaptureProcessSettings.ClassificationGroup; }
            set { this.Settings.CaptureProcessSettings.ClassificationGroup = value; }
        }

        /// <summary>
        /// Gets or sets the Classification Group variable id.
        /// </summary>
        [DataMember]
        public string ClassificationGroupVarId
        {
            // Shares storage with the capture settings in the same way as ClassificationGroup, so
            // it follows whichever BusinessProcessSettings object is current.
            get { return this.Settings.CaptureProcessSettings.ClassificationGroupVarId; }
            set { this.Settings.CaptureProcessSettings.ClassificationGroupVarId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the process is being exported or not.
        /// </summary>
        [DataMember]
        public bool IsExport { get; set; }

        /// <summary>
        /// Gets or sets SimulationId.
        /// </summary>
        [DataMember]
        public string SimulationId { get; set; }

        /// <summary>
        /// Gets or sets the SimulationInitNodeWorkload.
        /// </summary>
        [DataMember]
        public bool SimulationInitNodeWorkload { get; set; }

        /// <summary>
        /// Gets or sets the SimulationUseBusCal.
        /// </summary>
        [DataMember]
        public bool SimulationUseBusCal { get; set; }

        /// <summary>
        /// Gets or sets the associated dotNet references..
        /// </summary>
        [DataMember]
        public DotNetReferenceIdentityCollection AssociatedDotNetReferences { get; set; }

        /// <summary>
        /// Gets or sets the ExpectedDurationFromSim.
        /// </summary>
        [DataMember]
        public long ExpectedDurationFromSim { get; set; }

        /// <summary>
        /// Gets or sets the SimulationTime.
        /// </summary>
        [DataMember]
        public DateTime SimulationTime { get; set; }

        /// <summary>
        /// Gets or sets DocumentRules.
        /// </summary>
        [DataMember]
        public DocumentProcessRuleCollection DocumentProcessRules { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current process is used in a Embedded or Sub Job or not.
        /// </summary>
        [DataMember]
        public bool IsProcessUsedInEmbeddedOrSubJob { get; set; }

        /// <summary>
        /// Gets or sets Associated CNJ Form Identity.
        /// </summary>
        [DataMember]
        public FormIdentity CnjFormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the LoadProcessWarnings.
        /// </summary>
        [DataMember]
        public StringCollection LoadProcessWarnings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to archive process data for analytics.
        /// </summary>
        [DataMember]
        public bool IncludeInAnalytics { get; set; }

        /// <summary>
        /// Gets or sets Case compatibility data.
        /// </summary>
        [DataMember]
        public CaseCompatibilityDataCollection CaseCompatibilityDataList { get; set; }

        /// <summary>
        /// Gets or sets the Custom Service Owner
        /// </summary>
        [DataMember]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets the Custom Service Group Identity
        /// </summary>
        [DataMember]
        public CustomServiceGroupIdentity CustomServiceGroup { get; set; }

        /// <summary>
        /// Gets or sets the ProcessDataModels of the process
        /// </summary>
        [DataMember]
        public DataModelCollection ProcessDataModels { get; set; }

        /// <summary>
        /// Gets or sets the Business Data Variables in the process
        /// </summary>
        [DataMember]
        public BusinessDataVariableCollection BusinessData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a package export.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPackageExport { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the associated data model has been modified.
        /// </summary>
        [DataMember]
        public bool HasAssociatedDataModelBeenModified { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads business process data from the database.
        /// </summary>
        public void LoadFromRepository()
        {
            // A new process repository is created for each call, and this instance itself is the
            // argument to GetProcessData; any value that call returns is not used here.
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
            processRepository.GetProcessData(this);
        }

        /// <summary>
        /// Saves the business process data to the database.
        /// </summary>
        public void SaveToRepository()
        {
            // Only the work queue definition is written here, and only when it exists, has a
            // non-blank Id and carries a category identity; in every other case the method returns
            // without touching the repository.
            if (this.WorkQueueDefinition != null && !string.IsNullOrWhiteSpace(WorkQueueDefinition.Id))
            {
                if (WorkQueueDefinition.CategoryIdentity != null)
                {
                    // The category is checked by the definition's category name together with its
                    // id. When the check reports no such category, a Category wrapping that same
                    // identity object is added before the definition itself is saved.
                    ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
                    if (!categoryRepository.DoesCategoryNameExist(WorkQueueDefinition.CategoryIdentity.Name, WorkQueueDefinition.CategoryIdentity.Id, false))
                    {
                        Category category = new Category();
                        category.Identity = WorkQueueDefinition.CategoryIdentity;
                        categoryRepository.AddCategory(category, false);
                    }

                    IWorkQueueDefinitionRepository workQueueDefinitionRepository = RepositoryFactory.CreateWorkQueueDefinitionRepository();
                    // A null RollbackLog is passed by reference, and whatever the repository
                    // leaves in it is not read afterwards.
                    RollbackLog log = null;
                    workQueueDefinitionRepository.AddWorkQueueDefinition(WorkQueueDefinition, true, false, ref log);
                }
            }
        }

        /// <summary>
        /// Sets the Xml data to this ProcessData.
        /// </summary>
        /// <param name="xmlData">XmlData.</param>
        /// <param name="converterFilter">ConverterFilter.</param>
        /// <returns>XmlData.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.AgilityInvalidArgumentException">An ArgumentNullException will be thrown if xmlData is null.</exception>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "exceptionsXmlData", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid values")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Valid Values")]
        [SuppressMessage("Microsoft.Design", "CA1045", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Throws through ArgumentValidator for a null xmlData. The method always returns null:
            // its result is the state written onto this instance, which is also flagged as
            // imported.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // A filter of any other type, or null, yields null here; then Redraw keeps its current
            // value and the category step below falls back to the fixed category id.
            ProcessImportOptions importOptions = converterFilter as ProcessImportOptions;

            this.Redraw = importOptions != null ? importOptions.Redraw : this.Redraw;
            this.IsImport = true;
            // mapid, mapname, mapauthor and mapauthorid are read without null checks, so a
            // procdata node lacking any of them throws a NullReferenceException; GetMapInfoAsXml
            // writes all four first.
            XPathNavigator xPathNavigator = xmlData.XmlNode.SelectSingleNode("mapid");
            this.Identity.Id = xPathNavigator.Value;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("mapname");
            this.Identity.Name = xPathNavigator.Value;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("mapauthor");
            // Author and LastModifiedBy are the ResourceIdentity objects made by Initialize; their
            // Name and Id are set in place rather than replaced.
            this.Author.Name = xPathNavigator.Value;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("mapauthorid");
            this.Author.Id = xPathNavigator.Value;

            // maptrackstorejvh is handled by SetTrackStoreJvh, which sets TrackVariableChanges
            // only for the exact value 1.
            this.SetTrackStoreJvh(xmlData.XmlNode);

            // helptext is required; GetMapInfoAsXml writes an empty element when HelpText is null,
            // so an exported process always has it.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("helptext");

            this.HelpText = xPathNavigator.Value;

            // lastmodifieduser is optional and, when present, gives the name; the lastmodified
            // element that follows is required and supplies the id. The exporter writes
            // lastmodified but not lastmodifieduser, so a re-imported export keeps only the id.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("lastmodifieduser");
            if (xPathNavigator != null)
            {
                this.LastModifiedBy.Name = xPathNavigator.Value;
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("lastmodified");
            this.LastModifiedBy.Id = xPathNavigator.Value;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("allocationalgorithm");
            // Convert.ToInt16 with the invariant culture accepts signed decimal text such as "3";
            // an empty value or a number beyond the short range, such as "40000", throws.
            this.AllocationAlgorithm = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("arrowstyle");
            // ValueAsInt parses with XML schema rules and throws on non-numeric text, so
            // arrowstyle and arrowweighting must hold integers.
            this.ArrowType = xPathNavigator.ValueAsInt;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("arrowweighting");
            this.ArrowWeight = xPathNavigator.ValueAsInt;

            // Only with ProcessImportOptions.ImportCategories set is the file's categoryid used;
            // without import options there is no category import at all.
            if (importOptions != null && importOptions.ImportCategories)
            {
                xPathNavigator = xmlData.XmlNode.SelectSingleNode("categoryid");
                this.Category.Id = xPathNavigator.Value; // we cannot set Category.Name as we need to verify it against the DB using the id to get the categoryName
            }
            else
            {
                // Without category import every imported process goes into this fixed category id,
                // whatever categoryid the file holds.
                this.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            }

            // The target duration is held as four separate short fields set on the existing
            // ExpectedDuration object; for example targetdays 1, targethours 2, targetmins 30 and
            // targetsecs 0 set Days to 1, Hours to 2, Minutes to 30 and Seconds to 0. All four
            // elements are required.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("targetdays");
            this.ExpectedDuration.Days = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("targethours");
            this.ExpectedDuration.Hours = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("targetmins");
            this.ExpectedDuration.Minutes = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("targetsecs");
            this.ExpectedDuration.Seconds = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("priority");
            // priority is parsed as a short, and the exporter writes the same number back with
            // invariant formatting.
            this.Priority = Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("transactional");
            // ValueAsBoolean accepts "true", "false", "1" and "0"; the exporter writes
            // transactional as 0 or 1.
            this.Transactional = xPathNavigator.ValueAsBoolean;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("backgroundcolour");
            // backgroundcolour is kept as a plain int and written back unchanged by the exporter.
            this.Color = xPathNavigator.ValueAsInt;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("version");
            // The version is parsed as a double; the exporter writes it with six decimals, so 2.5
            // goes out as "2.500000" and reads back as 2.5.
            this.Identity.Version = xPathNavigator.ValueAsDouble;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("cost");
            this.ExpectedCost = xPathNavigator.ValueAsDouble;

            // creationdate is parsed with invariant-culture rules via Convert, while changedate
            // below uses the XML schema parsing of ValueAsDateTime, so the two elements accept
            // different text shapes.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("creationdate");
            this.CreationDate = Convert.ToDateTime(xPathNavigator.Value, CultureInfo.InvariantCulture);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("changedate");
            this.LastModifiedOn = xPathNavigator.ValueAsDateTime;

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("description");
            this.Description = xPathNavigator.Value;

            // short.Parse requires integer text; the result is cast to ProcessStatusType without
            // checking that the number names a defined member.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("status");

            this.Status = (ProcessStatusType)short.Parse(xPathNavigator.Value, CultureInfo.InvariantCulture);

            // The archivefinishedjobs element carries RecordHistory, not ArchiveFinishedJobs; the
            // exporter writes RecordHistory into the same element. Any non-zero number gives true,
            // so "0" gives false and "2" gives true, while non-numeric text throws
            // FormatException.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("archivefinishedjobs");

            short recordHistory = short.Parse(xPathNavigator.Value, CultureInfo.InvariantCulture);
            if (recordHistory == 0)
            {
                this.RecordHistory = false;
            }
            else
            {
                this.RecordHistory = true;
            }

            // straightthrough maps to Synchronous by the same rule: 0 is false, any other short is
            // true, and the exporter writes 0 or 1.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("straightthrough");
            short synchronous = short.Parse(xPathNavigator.Value, CultureInfo.InvariantCulture);
            if (synchronous == 0)
            {
                this.Synchronous = false;
            }
            else
            {
                this.Synchronous = true;
            }

            // poolid is optional: a missing element gives a null value, and Convert.ToInt16 turns
            // null into 0, so the thread pool id becomes 0. A fresh ThreadPoolIdentity replaces
            // the default from Initialize either way, with only its Id set.
            XPathNavigator threadPoolNode = xmlData.XmlNode.SelectSingleNode("poolid");
            this.ThreadPool = new ThreadPoolIdentity();
            this.ThreadPool.Id = Convert.ToInt16(threadPoolNode?.Value, CultureInfo.InvariantCulture);

            // dynexpfinishtimevar must exist. A present element, even one with empty text, creates
            // a dynamic variable identity whose id is that text.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("dynexpfinishtimevar");
            if (xPathNavigator.Value != null)
            {
                this.ExpectedDuration.DynamicVariable = new VariableIdentity();
                this.ExpectedDuration.DynamicVariable.Id = xPathNavigator.Value;
            }

            // A milestone-based target duration is taken only when mapmilestonesrvstdtag has text;
            // the milestone is identified by name, and mapmilestonescopetag is then required and
            // parsed as a short scope. The readable mapmilestonetag text the exporter also writes
            // is not read back.
            XPathNavigator milestoneTagNavigator = xmlData.XmlNode.SelectSingleNode("mapmilestonesrvstdtag");
            if (milestoneTagNavigator != null && !String.IsNullOrEmpty(milestoneTagNavigator.Value))
            {
                this.ExpectedDuration.Milestone = new MilestoneSummary();
                this.ExpectedDuration.Milestone.Identity.Name = milestoneTagNavigator.Value;

                XPathNavigator milestoneScopeNavigator = xmlData.XmlNode.SelectSingleNode("mapmilestonescopetag");
                this.ExpectedDuration.Milestone.Scope = Convert.ToInt16(milestoneScopeNavigator.Value, CultureInfo.InvariantCulture);
            }

            // Both budget elements are optional. dynamicbudget, even with empty text, sets a
            // dynamic variable whose id is that text; budget is parsed as a double, and the
            // exporter writes it with six decimals.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("dynamicbudget");
            if (xPathNavigator != null && xPathNavigator.Value != null)
            {
                this.Budget.DynamicVariable = new VariableIdentity();
                this.Budget.DynamicVariable.Id = xPathNavigator.Value;
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("budget");
            if (xPathNavigator != null && xPathNavigator.Value != null)
            {
                this.Budget.Value = xPathNavigator.ValueAsDouble;
            }

            // prefixvariable is optional and read as an XML boolean, matching the 0 or 1 the
            // exporter writes.
            this.SetProcessVariablePrefix(xmlData);

            // processtype is stored on the cached summary through the ProcessSummary getter, which
            // returns the same instance every time, so the value stays for the later steps. It has
            // to be set before the completion, custom-service and case compatibility steps below,
            // all of which branch on it.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("processtype");
            if (xPathNavigator != null)
            {
                this.ProcessSummary.ProcessType = (ProcessType)xPathNavigator.ValueAsInt;
            }

            // An associated case is built only when associatedcaseid has text; the exporter writes
            // an empty id when there is none, and such a process keeps the default CaseIdentity
            // from Initialize.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("associatedcaseid");
            if (xPathNavigator != null && !string.IsNullOrEmpty(xPathNavigator.Value))
            {
                this.AssociatedCase = new CaseIdentity();
                this.AssociatedCase.CaseId = xPathNavigator.Value;

                XPathNavigator associatedCaseNameNavigator = xmlData.XmlNode.SelectSingleNode("associatedcase");

                if (associatedCaseNameNavigator != null)
                {
                    // associatedcase and latestcaseversion are both optional; without them the
                    // case identity keeps only its CaseId.
                    this.AssociatedCase.Name = associatedCaseNameNavigator.Value;
                }

                XPathNavigator latestCaseVersionNavigator = xmlData.XmlNode.SelectSingleNode("latestcaseversion");

                if (latestCaseVersionNavigator != null)
                {
                    // latestcaseversion holds the latest released version that the exporter looked
                    // up in the repository, written with six decimals, and becomes the case
                    // identity's Version.
                    this.AssociatedCase.Version = latestCaseVersionNavigator.ValueAsDouble;
                }
            }

            // Notification settings are read only when sendemail is true or 1; otherwise
            // ActivityNotification keeps what it had, which after construction is null. Inside
            // this branch emailto, subjecttext, subjectvar, contenttext, contentvar, urltext,
            // urlvar and appendassocfile are all required, and GetMapEmailInfoAsXml writes every
            // one of them.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("sendemail");
            if (xPathNavigator != null && xPathNavigator.ValueAsBoolean)
            {
                this.ActivityNotification = new ActivityNotification();
                this.ActivityNotification.SendEmail = true;

                XPathNavigator subNavigator = xmlData.XmlNode.SelectSingleNode("emailto");
                // emailto is a number cast to EmailToType; the exporter writes it as the short
                // value of SendTo.
                this.ActivityNotification.SendTo = (EmailToType)Convert.ToInt16(subNavigator.Value, CultureInfo.InvariantCulture);

                subNavigator = xmlData.XmlNode.SelectSingleNode("subjecttext");
                this.ActivityNotification.SubjectText = subNavigator.Value;

                subNavigator = xmlData.XmlNode.SelectSingleNode("subjectvar");
                // A variable identity is created only for non-empty text, so an empty subjectvar
                // leaves SubjectVariable null; the exporter writes empty text when the variable is
                // null, so the round trip keeps it null. contentvar and urlvar below follow the
                // same rule.
                if (!string.IsNullOrEmpty(subNavigator.Value))
                {
                    this.ActivityNotification.SubjectVariable = new VariableIdentity();
                    this.ActivityNotification.SubjectVariable.Id = subNavigator.Value;
                }

                subNavigator = xmlData.XmlNode.SelectSingleNode("contenttext");
                this.ActivityNotification.ContentText = subNavigator.Value;

                subNavigator = xmlData.XmlNode.SelectSingleNode("contentvar");
                if (!string.IsNullOrEmpty(subNavigator.Value))
                {
                    this.ActivityNotification.ContentVariable = new VariableIdentity();
                    this.ActivityNotification.ContentVariable.Id = subNavigator.Value;
                }

                subNavigator = xmlData.XmlNode.SelectSingleNode("urltext");
                this.ActivityNotification.UrlText = subNavigator.Value;

                subNavigator = xmlData.XmlNode.SelectSingleNode("urlvar");
                if (!string.IsNullOrEmpty(subNavigator.Value))
                {
                    this.ActivityNotification.UrlVariable = new VariableIdentity();
                    this.ActivityNotification.UrlVariable.Id = subNavigator.Value;
                }

                subNavigator = xmlData.XmlNode.SelectSingleNode("appendassocfile");
                // appendassocfile is parsed only when it has text; an empty element leaves
                // AppendAssociatedFile at the default of the new notification object.
                if (!string.IsNullOrEmpty(subNavigator.Value))
                {
                    this.ActivityNotification.AppendAssociatedFile = subNavigator.ValueAsBoolean;
                }
            }

            // serverid is required; ConvertToXml writes it directly after the map details.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("serverid");
            this.ServerId = xPathNavigator.Value;

            // archivetopi and runtime_settings are optional XML booleans; the exporter writes them
            // as 0 or 1 from UpdateProcessIntelligence and SupportsSkinning.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("archivetopi");
            if (xPathNavigator != null)
            {
                this.UpdateProcessIntelligence = xPathNavigator.ValueAsBoolean;
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("runtime_settings");
            if (xPathNavigator != null)
            {
                this.SupportsSkinning = xPathNavigator.ValueAsBoolean;
            }

            // Validity dates are optional and set only for non-empty text; the exporter writes an
            // empty element when a date has no value, and that reads back as null.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("map_valid_from");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                this.ValidFrom = Convert.ToDateTime(xPathNavigator.Value, CultureInfo.InvariantCulture);
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("map_valid_to");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                this.ValidTo = Convert.ToDateTime(xPathNavigator.Value, CultureInfo.InvariantCulture);
            }

            // A fresh RagStatus replaces the default when ragstatus exists. Each threshold is a
            // whole number of seconds turned into a Duration, so amberthreshold 3600 becomes
            // Duration.ConvertFromSeconds(3600). amberthreshold and redthreshold are required;
            // blackthreshold and purplethreshold are optional and fall back to zero seconds.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("ragstatus");
            if (xPathNavigator != null && xPathNavigator.Value != null)
            {
                XPathNavigator ragNavigator = xPathNavigator.SelectSingleNode("amberthreshold");

                this.Rag = new RagStatus();
                this.Rag.SlaStatus2Threshold = Duration.ConvertFromSeconds(ragNavigator.ValueAsInt);

                ragNavigator = xPathNavigator.SelectSingleNode("redthreshold");
                this.Rag.SlaStatus3Threshold = Duration.ConvertFromSeconds(ragNavigator.ValueAsInt);

                ragNavigator = xPathNavigator.SelectSingleNode("blackthreshold");
                if (ragNavigator != null)
                {
                    this.Rag.SlaStatus4Threshold = Duration.ConvertFromSeconds(ragNavigator.ValueAsInt);
                }
                else
                {
                    this.Rag.SlaStatus4Threshold = Duration.ConvertFromSeconds(0);
                }
                ragNavigator = xPathNavigator.SelectSingleNode("purplethreshold");
                if (ragNavigator != null)
                {
                    this.Rag.SlaStatus5Threshold = Duration.ConvertFromSeconds(ragNavigator.ValueAsInt);
                }
                else
                {
                    this.Rag.SlaStatus5Threshold = Duration.ConvertFromSeconds(0);
                }
            }

            // The completion elements mean different things by process type: for a case definition
            // they name the case completion map and the action for associated jobs, for a job or
            // case fragment they name the job completion process, and other types ignore them.
            if (this.ProcessSummary.ProcessType == ProcessType.CaseDefinition)
            {
                // In the case definition branch completioneventmapid and assocjobsoncompletion are
                // required. A non-empty id replaces CaseCompletion with a new object; otherwise
                // the action is stored on the CaseCompletion already present, which Initialize
                // created.
                XPathNavigator subNav = xmlData.XmlNode.SelectSingleNode("completioneventmapid");
                if (!String.IsNullOrEmpty(subNav.Value))
                {
                    this.CaseCompletion = new CaseCompletion();
                    // The completion map gets its id here and its name from
                    // completioneventmapname, which is then required.
                    this.CaseCompletion.CompletionEventMap = new ProcessIdentity();
                    this.CaseCompletion.CompletionEventMap.Id = subNav.Value;

                    XPathNavigator cmpltnEvntMapNameNav = xmlData.XmlNode.SelectSingleNode("completioneventmapname");
                    this.CaseCompletion.CompletionEventMap.Name = cmpltnEvntMapNameNav.Value;
                }

                XPathNavigator cmpltnActnNav = xmlData.XmlNode.SelectSingleNode("assocjobsoncompletion");
                // The action is a short cast to CaseCompleteActionType; the exporter writes the
                // short value of CompleteAction for case definitions and "0" for every other type.
                this.CaseCompletion.CompleteAction = (CaseCompleteActionType)Convert.ToInt16(cmpltnActnNav.Value, CultureInfo.InvariantCulture);
            }
            else if (this.ProcessSummary.ProcessType == ProcessType.Job || this.ProcessSummary.ProcessType == ProcessType.CaseFragment)
            {
                // For jobs and case fragments the id is optional; when it has text,
                // completioneventmapname is required for the name.
                XPathNavigator subNav = xmlData.XmlNode.SelectSingleNode("completioneventmapid");
                if (subNav != null && !String.IsNullOrEmpty(subNav.Value))
                {
                    this.JobCompletionProcess = new ProcessIdentity();
                    this.JobCompletionProcess.Id = subNav.Value;

                    XPathNavigator processNavigator = xmlData.XmlNode.SelectSingleNode("completioneventmapname");
                    this.JobCompletionProcess.Name = processNavigator.Value;
                }
            }

            // XPath Value is the concatenated text of all descendants, so this check skips a
            // states element that has no text anywhere below it, not only a missing one.
            // Milestones, notes and escalations below use the same test.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("states");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                // A child XmlData wrapping the states node and the parent data is handed to
                // XmlConverter, which fills the existing States collection from Initialize.
                XmlConverter.ConvertFromXml(new XmlData(xPathNavigator, xmlData), this.States, converterFilter);
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("bpescalations");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                // SetTriggers selects bpescalations again from the procdata node and appends one
                // Trigger per bpescalation child to Triggers.
                this.SetTriggers(xmlData.XmlNode);
            }

            // Unlike the steps around it, exceptions are converted unconditionally, with whatever
            // SelectSingleNode returns wrapped in a child XmlData.
            XmlData exceptionsXmlData = new XmlData(xmlData.XmlNode.SelectSingleNode("exceptions"), xmlData);
            XmlConverter.ConvertFromXml(exceptionsXmlData, this.Exceptions, converterFilter);

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("milestones");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                // Milestones fill the existing collection; their own triggers are what
                // UpdateHasTriggerFlags later checks to raise HasMilestoneTriggers.
                XmlConverter.ConvertFromXml(new XmlData(xPathNavigator, xmlData), this.Milestones, converterFilter);
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("processnotes");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                XmlConverter.ConvertFromXml(new XmlData(xPathNavigator, xmlData), this.Notes, converterFilter);
            }

            // Resource Access Tokens
            XmlConverter.ConvertFromXml(new XmlData(xmlData.XmlNode, xmlData), this.ResourceAccessTokens, converterFilter);

            // Initilization Variable data
            this.ConvertInitVariablesDataFromXml(xmlData.XmlNode);

            // Output Variable data
            this.ConvertOutVariablesDataFromXml(xmlData.XmlNode);

            // Attachment data and annotation data
            this.ConvertAttachmentsAnnotationsFromXml(xmlData.XmlNode);

            // Default Usable Resources
            this.ConvertDefaultResourceDataFromXml(xmlData.XmlNode);

            // Design Time Settings
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("designtimesettings");
            // designtimesettings is optional. Its text is itself XML: leading whitespace is
            // removed, since TrimStart with an empty array trims whitespace, the string passes
            // through ConvertInvalidFormattedXmlIfRequired, and the result is kept as
            // DesignTimeSettingsXml.
            if (xPathNavigator != null)
            {
                this.DesignTimeSettingsXml = XmlConverter.ConvertInvalidFormattedXmlIfRequired(xPathNavigator.Value.TrimStart(new char[0]));
                // A non-empty string is parsed as its own document and its designtimesettings root
                // is handed to the private reader, which refreshes layout, view flags and
                // design-time collections; the stored string is expected to carry that root.
                // Because this runs before hasdocumentset is read, the top-level element overrides
                // the copy inside these settings.
                if (!String.IsNullOrEmpty(this.DesignTimeSettingsXml))
                {
                    XmlData designTimeSettingsXmlData = new XmlData(this.DesignTimeSettingsXml);
                    xPathNavigator = designTimeSettingsXmlData.XmlDocument.CreateNavigator().SelectSingleNode("designtimesettings");
                    this.SetDesignTimeSettingsFromXml(xPathNavigator);
                }
            }

            // A full work queue definition is parsed when workqueuedefinitions exists and replaces
            // the default one, receiving the import filter unchanged.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("workqueuedefinitions");
            if (xPathNavigator != null)
            {
                XmlData workqueueData = new XmlData(xPathNavigator, xmlData);
                WorkQueueDefinition workQueueDef = new WorkQueueDefinition();
                workQueueDef.ConvertFromXml(workqueueData, converterFilter);
                this.WorkQueueDefinition = workQueueDef;
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("workqueuedefinitionid");
            if (xPathNavigator != null)
            {
                if (this.WorkQueueDefinition == null)
                {
                    this.WorkQueueDefinition = new WorkQueueDefinition();
                }

                // The id element is applied after the full definition, so when both are present it
                // sets the Id on the parsed definition; with only the id element it lands on the
                // default or a new empty definition.
                this.WorkQueueDefinition.Id = xPathNavigator.Value;
            }

            // The owner id is stored on the cached summary, where the getter does not overwrite
            // it; ConvertToXml reads it from there again.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("process_owner_id");
            if (xPathNavigator != null)
            {
                this.ProcessSummary.OwnerId = xPathNavigator.Value;
            }

            // SetBusinessEventsNodeData rebuilds BusinessEventCollection from
            // businessevents_noderefs and attaches the businessevents_refs data mappings to those
            // events.
            this.SetBusinessEventsNodeData(xmlData);

            // score_rule text is a serialized PredictiveModelEntity; passing it through a
            // StringBuilder leaves the text unchanged before XmlConverter deserializes it.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("score_rule");
            if (xPathNavigator != null && !String.IsNullOrEmpty(xPathNavigator.Value))
            {
                StringBuilder xmlBuilder = new StringBuilder(xPathNavigator.Value);
                this.PredictiveModel = (PredictiveModelEntity)XmlConverter.ConvertFromXml(xmlBuilder.ToString(), typeof(PredictiveModelEntity));
            }

            // These flags are written as 0 or 1. Parsing goes through Convert.ToInt16 first, so
            // "0" gives false, any other number such as "2" gives true, and text like "true"
            // throws FormatException. The same holds for iscaptureprocess, hasdocumentcontainer
            // and hasdocumentset.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("captureenabled");
            if (xPathNavigator != null)
            {
                this.CaptureEnabled = Convert.ToBoolean(Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("iscaptureprocess");
            if (xPathNavigator != null)
            {
                this.IsCaptureProcess = Convert.ToBoolean(Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            // reportingtag is optional and stored as read; a missing element leaves ReportingTag
            // unchanged.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("reportingtag");
            if (xPathNavigator != null)
            {
                this.ReportingTag = Convert.ToString(xPathNavigator.Value, CultureInfo.InvariantCulture);
            }


            // settingsxml replaces the whole Settings object, and with it the classification
            // values read through ClassificationGroup and ClassificationGroupVarId. The element's
            // text value is used, which matches the escaped-text form the exporter writes when
            // ProcessDocument is off.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("settingsxml");
            if (xPathNavigator != null)
            {
                this.Settings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(xPathNavigator.Value, typeof(BusinessProcessSettings));
            }

            // Associated .NET references are appended to the existing collection;
            // ConvertAssociatedDotNetReferencesDataFromXml holds the per-reference rules.
            this.ConvertAssociatedDotNetReferencesDataFromXml(xmlData.XmlNode);

            // The backing field is used here; its identity holds the id, version and name copied
            // by the earlier ProcessSummary reads, which ran after mapid, mapname and version were
            // parsed. The repository is asked for the known case definitions and fragments, and
            // compatibility rows are read only when both lists are non-empty.
            if (this.processSummary.ProcessType == ProcessType.CaseDefinition)
            {
                CaseDetails caseDetails = new CaseDetails();
                caseDetails = RepositoryFactory.CreateProcessRepository().GetCaseDetails(this.processSummary.Identity);

                if (caseDetails.CaseDefinitions.Count > 0 && caseDetails.CaseFragments.Count > 0)
                {
                    this.ConvertCaseCompatibilityDataFromXml(xmlData.XmlNode, caseDetails);
                }
            }

            // The virtual folder reader gets the whole procdata data plus the import options,
            // which may be null, and runs only when mapvirtualfolders exists.
            this.SetVirtualFolderFromXml(xmlData, importOptions);

            // CnjFormIdentity is replaced only when cnjformidentity has non-whitespace text; the
            // exporter writes an empty id and name when there is no form, which leaves the
            // property untouched.
            this.SetCnjFormIdentity(xmlData);

            // hasdocumentcontainer and hasdocumentset use the same zero or non-zero rule as
            // captureenabled; hasdocumentset here overrides the value taken from the design-time
            // settings above.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("hasdocumentcontainer");
            if (xPathNavigator != null)
            {
                this.HasDocumentContainer = Convert.ToBoolean(Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            xPathNavigator = xmlData.XmlNode.SelectSingleNode("hasdocumentset");
            if (xPathNavigator != null)
            {
                this.HasDocumentSet = Convert.ToBoolean(Convert.ToInt16(xPathNavigator.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            // Custom-service owner and group are read only when the process type parsed earlier is
            // CustomService.
            this.SetCustomServiceFromXml(xmlData.XmlNode);

            // comments is optional; a missing element leaves Comments as it was.
            xPathNavigator = xmlData.XmlNode.SelectSingleNode("comments");
            if (xPathNavigator != null)
            {
                this.Comments = xPathNavigator.Value;
            }

            return null;
        }

        /// <summary>
        /// Sets the design time settings bases on the design time settings xml
        /// </summary>
        /// <param name="xml">design time settings xml</param>
        public void SetDesignTimeSettingsFromXml(string xml)
        {
            // Public entry point for a design-time settings string: it is parsed into its own
            // document, the navigator is moved to the document root, and the designtimesettings
            // child goes to the private reader. A string without that root element is ignored and
            // every setting keeps its value.
            XmlData xmlData = new XmlData(xml);
            XPathNavigator parentNavigator = xmlData.XmlDocument.CreateNavigator();
            xmlData.XmlNode = parentNavigator;
            XPathNavigator designTimeSettingsNode = xmlData.XmlNode.SelectSingleNode("designtimesettings");
            if (designTimeSettingsNode != null)
            {
                this.SetDesignTimeSettingsFromXml(designTimeSettingsNode);
            }
        }

        /// <summary>
        ///  Marks the HasXXX properties
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags", Justification = "Ok")]
        public void UpdateHasTriggerFlags()
        {
            // The flags are only ever raised: one that is already true stays true, and nothing
            // here sets one back to false. Budget and JobDuration triggers are found by type among
            // the process triggers; milestone triggers count when any milestone has at least one
            // trigger of its own.
            if (this.Triggers != null && this.Triggers.Count > 0)
            {
                if (this.Triggers.Find(delegate(Trigger x)
                {
                    return x.TriggerType == TriggerType.Budget;
                }) != null)
                {
                    this.HasBudgetTriggers = true;
                }
                if (this.Triggers.Find(delegate(Trigger x)
                {
                    return x.TriggerType == TriggerType.JobDuration;
                }) != null)
                {
                    this.HasDurationTriggers = true;
                }
            }
            if (this.Milestones != null && this.Milestones.Count > 0)
            {
                if (this.Milestones.Find(delegate(Milestone x)
                {
                    return x.Triggers != null && x.Triggers.Count > 0;
                }) != null)
                {
                    this.HasMilestoneTriggers = true;
                }
            }
        }

        /// <summary>
        /// Gets an XML description of this object.
        /// </summary>
        /// <param name="existingXmlData">Object that contains existing XML.</param>
        /// <param name="options">These options determine specific formatting to apply to the process XML.</param>
        /// <returns>A new object that contains the XML for this object.</returns>
        /// <exception cref="DalsaTix.Common.Exceptions.AgilityInvalidArgumentException">InvalidArgumentException is thrown if xmlData is null.</exception>
        [SuppressMessage("Microsoft.Performance", "CA1809:local variables", Justification = "need to have local variables")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Both arguments must be non-null; options is then cast directly, so anything other
            // than ProcessExportOptions throws InvalidCastException. Elements are created in
            // existingXmlData's document, and the finished procdata OuterXml is stored in
            // existingXmlData.Xml, the same object that is returned.
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            // ConvertFromXml selects each element by name, so it does not depend on the order in
            // which the steps below append them.
            XmlElement processDataElement = existingXmlData.Document.CreateElement("procdata");

            // Map Info
            this.GetDetailsAsXml(existingXmlData, processDataElement, options);
            
            // Server Id
            XmlElement xmlServerIdTag = existingXmlData.Document.CreateElement("serverid");
            xmlServerIdTag.InnerText = this.ServerId;
            processDataElement.AppendChild(xmlServerIdTag);

            // Xml Expressions
            this.GetXmlExpressionListXml(existingXmlData, exportOptions, processDataElement);

            // Export reloads the work queue definition associated with this process from the
            // repository and stores it on this instance, replacing whatever was set; the later
            // steps and the caller see that stored value.
            IProcessRepository repository = RepositoryFactory.CreateProcessRepository();
            this.WorkQueueDefinition = repository.GetWorkQueueDefinitionAssociatedWithMap(this.Identity);
            
            // For an SPA export the definition is not written inline; when it has a non-blank id
            // and the package type is Process, it is added to the helper's WorkTypes list instead.
            // Other exports embed it through GetWorkQueueDefinitionAsXml.
            if (exportOptions.IsSpaExport)
            {
                if (this.WorkQueueDefinition != null && !string.IsNullOrWhiteSpace(WorkQueueDefinition.Id) && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.Process)
                {
                    exportOptions.SpaPackageExportHelper.WorkTypes.Add(this.WorkQueueDefinition);
                }
            }
            else
            {
                // working Queue Definitions
                this.GetWorkQueueDefinitionAsXml(existingXmlData, options, processDataElement);
            }

            // Rag Status
            XmlElement xmlRagStatusTag = existingXmlData.Document.CreateElement("ragstatus");

            // Each threshold is written as seconds via Duration.ConvertIntoSeconds, the
            // counterpart of the ConvertFromSeconds reads in ConvertFromXml. All four are always
            // written, so a re-import never falls back to zero for black or purple.
            XmlElement xmlAmberThresultTag = existingXmlData.Document.CreateElement("amberthreshold");
            xmlAmberThresultTag.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.Rag.SlaStatus2Threshold, true), CultureInfo.InvariantCulture);
            xmlRagStatusTag.AppendChild(xmlAmberThresultTag);

            XmlElement xmlRedThresultTag = existingXmlData.Document.CreateElement("redthreshold");
            xmlRedThresultTag.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.Rag.SlaStatus3Threshold, true), CultureInfo.InvariantCulture);
            xmlRagStatusTag.AppendChild(xmlRedThresultTag);

            XmlElement xmlBlackThresultTag = existingXmlData.Document.CreateElement("blackthreshold");
            xmlBlackThresultTag.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.Rag.SlaStatus4Threshold, true), CultureInfo.InvariantCulture);
            xmlRagStatusTag.AppendChild(xmlBlackThresultTag);

            XmlElement xmlPurpleThresultTag = existingXmlData.Document.CreateElement("purplethreshold");
            xmlPurpleThresultTag.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.Rag.SlaStatus5Threshold, true), CultureInfo.InvariantCulture);
            xmlRagStatusTag.AppendChild(xmlPurpleThresultTag);

            processDataElement.AppendChild(xmlRagStatusTag);

            // caseDefCompatibilityDataTag
            XmlElement caseDefComRuntimeDataTagXmlElement = existingXmlData.Document.CreateElement("casedefcomruntime_data");
            // casedefcomruntime_data is always appended; it is filled from the repository only for
            // case definitions and case fragments and stays empty otherwise. On import only case
            // definitions read it back.
            if (this.ProcessSummary.ProcessType == ProcessType.CaseDefinition)
            {
                this.GetRuntimeCaseDefinitionCompatibilityDataXmlElement(existingXmlData, caseDefComRuntimeDataTagXmlElement);
            }
            else if (this.ProcessSummary.ProcessType == ProcessType.CaseFragment)
            {
                this.GetRuntimeCaseFragmentCompatibilityDataXmlElement(existingXmlData, caseDefComRuntimeDataTagXmlElement);                
            }
            processDataElement.AppendChild(caseDefComRuntimeDataTagXmlElement);

            // UpdateProcessIntelligence
            XmlElement UpdateProcIntlgncElem = existingXmlData.Document.CreateElement("archivetopi");
            // Booleans here are written as 0 or 1 by converting to Int16 first, so true becomes
            // "1" rather than "True".
            UpdateProcIntlgncElem.InnerText = Convert.ToInt16(this.UpdateProcessIntelligence, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(UpdateProcIntlgncElem);

            // SupportsSkinning
            XmlElement SupportsSkinningElem = existingXmlData.Document.CreateElement("runtime_settings");
            SupportsSkinningElem.InnerText = Convert.ToInt16(this.SupportsSkinning, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(SupportsSkinningElem);

            // Process Owner
            XmlElement processOwnerIdElem = existingXmlData.Document.CreateElement("process_owner_id");
            // The owner id normally goes out, but a ProcessDocument export writes the owner's name
            // into the same element instead.
            processOwnerIdElem.InnerText = this.ProcessSummary.OwnerId;
            if (exportOptions.ProcessDocument)
            {
                processOwnerIdElem.InnerText = this.ProcessSummary.OwnerName;
            }            
            processDataElement.AppendChild(processOwnerIdElem);
            
            // Predictive_Model_tag
            XmlElement predictiveModelTagElem = existingXmlData.Document.CreateElement("score_rule");
            // score_rule holds the predictive model serialized by XmlConverter as escaped text,
            // which ConvertFromXml deserializes again.
            string predictiveModelString = XmlConverter.ConvertToXml(this.PredictiveModel);
            predictiveModelTagElem.InnerText = predictiveModelString;
            processDataElement.AppendChild(predictiveModelTagElem);
            
            XmlElement validFrom = existingXmlData.Document.CreateElement("map_valid_from");
            // An unset date leaves the element empty, which the reader turns back into null; a set
            // date is converted to universal time without milliseconds before it is written.
            if (this.ValidFrom.HasValue)
            {
                DateTime dateTime = Convert.ToDateTime(this.ValidFrom, CultureInfo.InvariantCulture);
                // convert the VF date to utc-no milliseonds format;which can parsable by the UI;like we do at new VF UI;for RT(Date)-VF.
                string utcWithoutMillisecondsDateTime = (VariableConverter.ConvertToUniversalTime(dateTime, VariableDateFormat.UniversalDateFormatWithoutMilliseconds)).ToString();
                validFrom.InnerText = utcWithoutMillisecondsDateTime;
            }
            processDataElement.AppendChild(validFrom);

            XmlElement validTo = existingXmlData.Document.CreateElement("map_valid_to");
            if (this.ValidTo.HasValue)
            {
                DateTime dateTime = Convert.ToDateTime(this.ValidTo, CultureInfo.InvariantCulture);
                // convert the VF date to utc-no milliseonds format;which can parsable by the UI;like we do at new VF UI;for RT(Date)-VF.
                string utcWithoutMillisecondsDateTime = (VariableConverter.ConvertToUniversalTime(dateTime, VariableDateFormat.UniversalDateFormatWithoutMilliseconds)).ToString();
                validTo.InnerText = utcWithoutMillisecondsDateTime;
            }
            processDataElement.AppendChild(validTo);
            
            // BusinessEvents Nodes Data
            this.GetBusinessEventsNodeData(existingXmlData, processDataElement);

            XmlElement CaptureEnabledElem = existingXmlData.Document.CreateElement("captureenabled");
            CaptureEnabledElem.InnerText = Convert.ToInt16(this.CaptureEnabled, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(CaptureEnabledElem);

            XmlElement IsCaptureProcessElem = existingXmlData.Document.CreateElement("iscaptureprocess");
            IsCaptureProcessElem.InnerText = Convert.ToInt16(this.IsCaptureProcess, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(IsCaptureProcessElem);

            XmlElement ReportingTagElem = existingXmlData.Document.CreateElement("reportingtag");
            ReportingTagElem.InnerText = Convert.ToString(this.ReportingTag, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(ReportingTagElem);

            // Settings go out through GetSettingsXmlNodeData, as markup or as escaped text
            // depending on ProcessDocument, and the .NET references through their own helper.
            this.GetSettingsXmlNodeData(existingXmlData, processDataElement, exportOptions);
            this.GetAssociatedDotNetReferencesXmlNodeData(existingXmlData, processDataElement);

            // Notes are added as raw markup by reassigning InnerXml, which reparses the element's
            // whole content and replaces every child appended so far with a parsed copy; element
            // objects appended earlier must therefore already be complete. The same holds for each
            // InnerXml concatenation in this class.
            processDataElement.InnerXml = processDataElement.InnerXml + this.Notes.ConvertToXml(existingXmlData, options).Xml;
                        
            this.GetFormIdentityXmlNodeData(existingXmlData, processDataElement);

            // hasdocumentcontainer & hasdocumentset
            XmlElement hasDocumentContainer = existingXmlData.Document.CreateElement("hasdocumentcontainer");
            hasDocumentContainer.InnerText = Convert.ToInt16(this.HasDocumentContainer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(hasDocumentContainer);
            
            XmlElement hasDocumentSet = existingXmlData.Document.CreateElement("hasdocumentset");
            hasDocumentSet.InnerText = Convert.ToInt16(this.HasDocumentSet, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(hasDocumentSet);

            // custom service information
            this.GetCustomServiceInfoAsXml(existingXmlData, processDataElement);

            XmlElement xmlCommentsTag = existingXmlData.Document.CreateElement("comments");
            // Comments are always written, as empty text when null, and ConvertFromXml reads them
            // only when the element exists.
            xmlCommentsTag.InnerText = this.Comments != null ? this.Comments : string.Empty;
            processDataElement.AppendChild(xmlCommentsTag);
            
            // Only the serialized string leaves this method; processDataElement itself is never
            // attached to existingXmlData's document.
            existingXmlData.Xml = processDataElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Gets the design time settings of the process as xml
        /// </summary>
        /// <returns>Design time settings as xml string</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetDesignTimeSettingsAsXml()
        {
            // The current design-time string is set aside and the property cleared; then a new
            // designtimesettings element is built from the collections and view settings, and the
            // set-aside string is appended inside it after the generated children and before
            // redraw.
            string originalXML = this.DesignTimeSettingsXml;
            this.DesignTimeSettingsXml = string.Empty;

            XmlData tempXmlData = new XmlData();
            XmlElement settingsXmlElement = tempXmlData.Document.CreateElement("designtimesettings");
            // Annotations and attachments are serialized with true as the second argument here,
            // whereas GetMapInfoAsXml passes false for the same collections.
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.Annotations.ConvertToXml(tempXmlData, true).Xml;
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.Attachments.ConvertToXml(tempXmlData, true).Xml;
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.CollaborationNodes.ConvertToXml(tempXmlData).Xml;
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.GroupArtifacts.ConvertToXml(tempXmlData).Xml;
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.Pools.ConvertToXml(tempXmlData).Xml;           
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + this.MessageFlows.ConvertToXml(tempXmlData).Xml;

            // layoutdirection and layouttype are written as enum member names via
            // Convert.ToString, which SetDesignTimeSettingsFromXml turns back with Enum.Parse.
            XmlElement layoutDirectionElem = tempXmlData.Document.CreateElement("layoutdirection");
            layoutDirectionElem.InnerText = Convert.ToString(this.LayoutDirection, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(layoutDirectionElem);

            XmlElement layoutElem = tempXmlData.Document.CreateElement("layouttype");
            layoutElem.InnerText = Convert.ToString(this.Layout, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(layoutElem);

            XmlElement zoomFactorElem = tempXmlData.Document.CreateElement("zoomfactor");
            // zoomfactor uses the invariant culture, so 1.5 is written as "1.5" and reads back
            // with ValueAsDouble.
            zoomFactorElem.InnerText = Convert.ToString(this.ZoomFactor, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(zoomFactorElem);

            XmlElement viewActivityCostElem = tempXmlData.Document.CreateElement("viewactivitycost");
            // The view flags are written as "True" or "False", the form Convert.ToBoolean reads
            // back in SetDesignTimeSettingsFromXml.
            viewActivityCostElem.InnerText = Convert.ToString(this.ViewActivityCost, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(viewActivityCostElem);

            XmlElement viewActivityDurationElem = tempXmlData.Document.CreateElement("viewactivityduration");
            viewActivityDurationElem.InnerText = Convert.ToString(this.ViewActivityDuration, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(viewActivityDurationElem);

            XmlElement viewActivityResourcesElem = tempXmlData.Document.CreateElement("viewactivityresources");
            viewActivityResourcesElem.InnerText = Convert.ToString(this.ViewActivityResources, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(viewActivityResourcesElem);

            XmlElement viewGroupsElem = tempXmlData.Document.CreateElement("viewgroups");
            viewGroupsElem.InnerText = Convert.ToString(this.ViewGroups, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(viewGroupsElem);

            XmlElement viewPoolsElem = tempXmlData.Document.CreateElement("viewpools");
            viewPoolsElem.InnerText = Convert.ToString(this.ViewPools, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(viewPoolsElem);

            XmlElement compatibleWithAllCaseDefVersions = tempXmlData.Document.CreateElement("compatiblewithallcasedefversions");
            // Unlike the neighbouring flags, this one is written as 1 or 0, and the reader parses
            // it with Convert.ToInt16.
            compatibleWithAllCaseDefVersions.InnerText = this.CompatibleWithAllCaseVersions == true ? "1" : "0";
            settingsXmlElement.AppendChild(compatibleWithAllCaseDefVersions);

            XmlElement hasDocumentSetElem = tempXmlData.Document.CreateElement("hasdocumentset");
            hasDocumentSetElem.InnerText = Convert.ToString(this.HasDocumentSet, CultureInfo.InvariantCulture);
            settingsXmlElement.AppendChild(hasDocumentSetElem);

            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + originalXML;
            // redraw is added as literal markup from bool.ToString, so its text is "True" or
            // "False".
            settingsXmlElement.InnerXml = settingsXmlElement.InnerXml + "<redraw>" + this.Redraw.ToString() + "</redraw>";

            // The property was cleared above, so it ends up holding just the new element's
            // OuterXml, which is also the return value.
            this.DesignTimeSettingsXml = this.DesignTimeSettingsXml + settingsXmlElement.OuterXml;
            return this.DesignTimeSettingsXml;
        }

        /// <summary>
        /// Compares this artefact with other artefact and returns differences.
        /// </summary>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        /// <param name="variables">variables in current process version.</param>
        /// <param name="variablesToCompareWith">variables in process version to compare with.</param>
        /// <param name="pageRenditions">The process renditions.</param>
        /// <returns>differences between current version and other.</returns>
        public ArtefactCompareResultCollection CompareWith(ProcessData processDataToCompareWith, VariableCollection variables, VariableCollection variablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            // Throws through ArgumentValidator for a null comparison target. The result holds one
            // entry per area in this order: properties, milestones, events, states, business data,
            // then data models, and each collection comparison receives both version numbers.
            ArgumentValidator.ValidateForNotNull("processDataToCompareWith", processDataToCompareWith);
            ArtefactCompareResultCollection comparisons = new ArtefactCompareResultCollection();
            comparisons.Add(this.GetProcessPropertiesCompareResult(processDataToCompareWith, variables, variablesToCompareWith, pageRenditions));
            comparisons.Add(this.Milestones.CompareWith(processDataToCompareWith.Milestones, this.Identity.Version, processDataToCompareWith.Identity.Version));
            comparisons.Add(this.Events.CompareWith(processDataToCompareWith.Events, this.Identity.Version, processDataToCompareWith.identity.Version));
            comparisons.Add(this.States.CompareWith(processDataToCompareWith.States, this.Identity.Version, processDataToCompareWith.Identity.Version));
            comparisons.Add(this.BusinessData.CompareWith(processDataToCompareWith.BusinessData, this.Identity.Version, processDataToCompareWith.Identity.Version));

            // Only process-scope data models take part in the data model comparison.
            var (dataModels, dataModelsToCompareWith) = this.GetDataModelsExcludingDocumentSetData(processDataToCompareWith);
            comparisons.Add(dataModels.CompareWith(dataModelsToCompareWith, this.Identity.Version, processDataToCompareWith.Identity.Version));

            return comparisons;
        }

        /// <summary>
        /// Gets the data models of both process versions without the document set data models.
        /// </summary>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        /// <returns>data models of the current version and of the version to compare with.</returns>
        private (DataModelCollection, DataModelCollection) GetDataModelsExcludingDocumentSetData(ProcessData processDataToCompareWith)
        {
            DataModelCollection dataModels = new DataModelCollection();
            DataModelCollection dataModelsToCompareWith = new DataModelCollection();

            // A model is kept only when Data.Scope is Process, on both sides, and the filtered
            // lists are new collections, so neither process's ProcessDataModels is changed.
            foreach (global::DalsaTix.Core.Model.Server.DataModel dataModel in this.ProcessDataModels)
            {
                if (dataModel.Data.Scope == DataModelScope.Process)
                {
                    dataModels.Add(dataModel);
                }
            }

            foreach (global::DalsaTix.Core.Model.Server.DataModel dataModel in processDataToCompareWith.ProcessDataModels)
            {
                if (dataModel.Data.Scope == DataModelScope.Process)
                {
                    dataModelsToCompareWith.Add(dataModel);
                }
            }

            return (dataModels, dataModelsToCompareWith);
        }

        /// <summary>
        /// Gets the comparison results for model properties.
        /// </summary>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        /// <param name="variables">variables in current process version.</param>
        /// <param name="variablesToCompareWith">variables in process version to compare with.</param>
        /// <param name="pageRenditions">The process renditions.</param>
        /// <returns>model properties compare results.</returns>
        private ArtefactCompareResult GetProcessPropertiesCompareResult(ProcessData processDataToCompareWith, VariableCollection variables, VariableCollection variablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            // All property-level differences are gathered into this single result, grouped as
            // Properties; each helper below adds its changed properties to ChildArtefacts.
            ArtefactCompareResult properties = new ArtefactCompareResult();
            properties.Grouping = ProcessCompareResultGrouping.Properties;

            // more specific cases first so that they are encompassed in any more general results
            CompareGeneralProperties(ref properties, processDataToCompareWith);
            CompareCustomServiceProperties(ref properties, processDataToCompareWith);
            CompareCaseDefinitionProperties(ref properties, processDataToCompareWith);
            CompareCaseFragmentProperties(ref properties, processDataToCompareWith);
            CompareCaptureProperties(ref properties, processDataToCompareWith, pageRenditions);
            CompareTimeCostProperties(ref properties, processDataToCompareWith, variables, variablesToCompareWith);
            CompareAccessProperties(ref properties, processDataToCompareWith);
            CompareHistoryReportingExecutionProperites(ref properties, processDataToCompareWith);
            CompareExceptionsProperties(ref properties, processDataToCompareWith);
            CompareMaintenanceAccessProperties(ref properties, processDataToCompareWith);
            ComparePredictiveModelProperties(ref properties, processDataToCompareWith);
            CompareDefaultSettingsProperties(ref properties, processDataToCompareWith);
            CompareDocumentSets(ref properties, processDataToCompareWith);         

            return properties;
        }

        /// <summary>
        /// Compares the general properties.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        private void CompareGeneralProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Plain values are compared with != and, when they differ, added as label, this
            // process's value, the other value and Changed. String != is ordinal and
            // case-sensitive, so a name changed only in letter case counts as a change.
            if (this.Identity.Name != processDataToCompareWith.Identity.Name)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.GeneralName), this.Identity.Name, processDataToCompareWith.Identity.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Description != processDataToCompareWith.Description)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DescriptionName), this.Description, processDataToCompareWith.Description, ArtefactCompareResultStatus.Changed);
            }

            if (this.ProcessSummary.ProcessType != processDataToCompareWith.ProcessSummary.ProcessType)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ProcessTypeName), EnumDescriptor.GetDescription(this.ProcessSummary.ProcessType), EnumDescriptor.GetDescription(processDataToCompareWith.ProcessSummary.ProcessType), ArtefactCompareResultStatus.Changed);
            }

            // Category is compared by id but shown by name, so a renamed category that keeps its
            // id is not reported.
            if (this.Category.Id != processDataToCompareWith.Category.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CategoryName), this.Category.Name, processDataToCompareWith.Category.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.SupportsSkinning != processDataToCompareWith.SupportsSkinning)
            {
                // SupportsSkinning is reported under the Actions label, with the raw booleans as
                // values.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ActionsName), this.SupportsSkinning, processDataToCompareWith.SupportsSkinning, ArtefactCompareResultStatus.Changed);
            }

            if (this.Priority != processDataToCompareWith.Priority)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PriorityName), this.Priority, processDataToCompareWith.Priority, ArtefactCompareResultStatus.Changed);
            }

            // Null-conditional access lets a missing work queue definition compare as a null id:
            // two missing definitions are equal, while one missing and one present count as a
            // change with a null name on the missing side. The job completion check below works
            // the same way.
            if (this.WorkQueueDefinition?.Id != processDataToCompareWith.WorkQueueDefinition?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.WorktypeNameTitle), this.WorkQueueDefinition?.Name, processDataToCompareWith.WorkQueueDefinition?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Synchronous != processDataToCompareWith.Synchronous)
            {
                // Synchronous is reported under the processing type label, again as raw booleans.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ProcessingTypeName), this.Synchronous, processDataToCompareWith.Synchronous, ArtefactCompareResultStatus.Changed);
            }

            if (this.JobCompletionProcess?.Id != processDataToCompareWith.JobCompletionProcess?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.JobCompletionProcess), this.JobCompletionProcess?.Name, processDataToCompareWith.JobCompletionProcess?.Name, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the capture settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        /// <param name="pageRenditions">The process renditions.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can't see a way to refactor further")]
        private void CompareCaptureProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith, PageRenditionCollection pageRenditions)
        {
            // ClassificationGroup reads through each process's Settings.CaptureProcessSettings, so
            // both processes need settings; the group is compared by id and shown by name.
            if (this.ClassificationGroup.Id != processDataToCompareWith.ClassificationGroup.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ClassificationGroupName), this.ClassificationGroup.Name, processDataToCompareWith.ClassificationGroup.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.CaptureEnabled != processDataToCompareWith.CaptureEnabled)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CaptureEnabledName), this.CaptureEnabled, processDataToCompareWith.CaptureEnabled, ArtefactCompareResultStatus.Changed);
            }

            // Profiles are compared by id through null-conditional access, so a profile removed on
            // one side is reported with a null name for that side.
            if (this.Settings.CaptureProcessSettings.SeparationProfile?.Id != processDataToCompareWith.Settings.CaptureProcessSettings.SeparationProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SeparationProfileName), this.Settings.CaptureProcessSettings.SeparationProfile?.Name, processDataToCompareWith.Settings.CaptureProcessSettings.SeparationProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.BarcodePatchcodeProfile?.Id != processDataToCompareWith.Settings.CaptureProcessSettings.BarcodePatchcodeProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.BarcodePatchcodeProfileName), this.Settings.CaptureProcessSettings.BarcodePatchcodeProfile?.Name, processDataToCompareWith.Settings.CaptureProcessSettings.BarcodePatchcodeProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            // Scan VRS profiles are compared as a whole with JsonConverter.CompareComplexValues; a
            // difference is recorded as a complex entry carrying both version numbers instead of
            // the two values.
            if (!JsonConverter.CompareComplexValues(this.Settings.CaptureProcessSettings.ScanVrsProfiles, processDataToCompareWith.Settings.CaptureProcessSettings.ScanVrsProfiles))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ScanVrsProfileName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (this.Settings.CaptureProcessSettings.DeviceSeparationProfile?.Id != processDataToCompareWith.Settings.CaptureProcessSettings.DeviceSeparationProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DeviceSeparationProfileName), this.Settings.CaptureProcessSettings.DeviceSeparationProfile?.Name, processDataToCompareWith.Settings.CaptureProcessSettings.DeviceSeparationProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.DeviceScanVrsProfile?.Id != processDataToCompareWith.Settings.CaptureProcessSettings.DeviceScanVrsProfile?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.DeviceScanVrsProfileName), this.Settings.CaptureProcessSettings.DeviceScanVrsProfile?.Name, processDataToCompareWith.Settings.CaptureProcessSettings.DeviceScanVrsProfile?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition != processDataToCompareWith.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.SaveScannedImageAsPageRenditionName), this.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition, processDataToCompareWith.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition, ArtefactCompareResultStatus.Changed);
            }

            // PageRendition holds a number; GetRenditionAsString turns both sides into rendition
            // names for display.
            if (this.Settings.CaptureProcessSettings.PageRendition != processDataToCompareWith.Settings.CaptureProcessSettings.PageRendition)
            {
                var (convertedPageRendition, oldPageRendition) = GetRenditionAsString(processDataToCompareWith, pageRenditions);

                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PageRenditionName), convertedPageRendition, oldPageRendition, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.AllowSplitMergeDeleteImportedDocument != processDataToCompareWith.Settings.CaptureProcessSettings.AllowSplitMergeDeleteImportedDocument)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AllowSplitMergeDeleteImportedDocumentName), this.Settings.CaptureProcessSettings.AllowSplitMergeDeleteImportedDocument, processDataToCompareWith.Settings.CaptureProcessSettings.AllowSplitMergeDeleteImportedDocument, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.AllowRotateReorderImportedImages != processDataToCompareWith.Settings.CaptureProcessSettings.AllowRotateReorderImportedImages)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AllowRotateReorderImportedImagesName), this.Settings.CaptureProcessSettings.AllowRotateReorderImportedImages, processDataToCompareWith.Settings.CaptureProcessSettings.AllowRotateReorderImportedImages, ArtefactCompareResultStatus.Changed);
            }

            // Extraction modes are stored as shorts and shown as descriptions of
            // ExtractionBehaviorType.
            if (this.Settings.CaptureProcessSettings.PdfTextExtractionMode != processDataToCompareWith.Settings.CaptureProcessSettings.PdfTextExtractionMode)
            {
                var (convertedExtractionMode, oldExtractionMode) = GetPdfExtractionModesAsString(processDataToCompareWith.Settings.CaptureProcessSettings.PdfTextExtractionMode);

                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PdfTextExtractionModeName), convertedExtractionMode, oldExtractionMode, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CaptureProcessSettings.PdfTextWordSeparationChars != processDataToCompareWith.Settings.CaptureProcessSettings.PdfTextWordSeparationChars)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PdfTextWordSeparationCharsName), this.Settings.CaptureProcessSettings.PdfTextWordSeparationChars, processDataToCompareWith.Settings.CaptureProcessSettings.PdfTextWordSeparationChars, ArtefactCompareResultStatus.Changed);
            }            
        }

        /// <summary>
        /// Compares the document sets.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        private void CompareDocumentSets(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Document set presence is shown as the enabled or disabled text for each side rather
            // than as a raw boolean.
            if (this.HasDocumentSet != processDataToCompareWith.HasDocumentSet)
            {
                properties.ChildArtefacts.AddComparisonProperty(
                    Strings.GetString(StringName.DocumentSetTitle),
                    this.HasDocumentSet ? Strings.GetString(StringName.SharedDocumenSetEnabled) : Strings.GetString(StringName.SharedDocumenSetDisabled),
                    processDataToCompareWith.HasDocumentSet ? Strings.GetString(StringName.SharedDocumenSetEnabled) : Strings.GetString(StringName.SharedDocumenSetDisabled),
                    ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Returns the descriptions of this process's PDF extraction mode and of the given mode, in
        /// that order, by casting each short to ExtractionBehaviorType and asking EnumDescriptor
        /// for its description.
        /// </summary>
        private (string, string) GetPdfExtractionModesAsString(short extractionModeToCompareWith)
        {
            var convertedExtractionMode = EnumDescriptor.GetDescription((ExtractionBehaviorType)this.Settings.CaptureProcessSettings.PdfTextExtractionMode);
            var oldExtractionMode = EnumDescriptor.GetDescription((ExtractionBehaviorType)extractionModeToCompareWith);
            return (convertedExtractionMode, oldExtractionMode);
        }

        /// <summary>
        /// Maps each side's PageRendition number to a name in renditions, treating it as one-based:
        /// 1 reads renditions[0] and 3 reads renditions[2]. A side that does not save scanned
        /// images as a page rendition gets an empty string. This process's name comes first in the
        /// pair, the other's second.
        /// </summary>
        private (string, string) GetRenditionAsString(ProcessData processDataToCompareWith, PageRenditionCollection renditions)
        {
            string convertedPageRendition = "";
            string oldPageRendition = "";


            // Handle Conversion from ID to string

            if (this.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition)
            {
                convertedPageRendition = renditions[this.Settings.CaptureProcessSettings.PageRendition - 1].Name;
            }

            if (processDataToCompareWith.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition)
            {
                oldPageRendition = renditions[processDataToCompareWith.Settings.CaptureProcessSettings.PageRendition - 1].Name;
            }

            return (convertedPageRendition, oldPageRendition);
        }

        /// <summary>
        /// Compares the time and cost settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        /// <param name="variables">variables in current process version.</param>
        /// <param name="variablesToCompareWith">variables in process version to compare with.</param>
        private void CompareTimeCostProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith, VariableCollection variables, VariableCollection variablesToCompareWith)
        {
            // Expected duration, RAG thresholds and triggers are compared as whole objects and
            // reported as complex entries, while cost and budget are compared as simple values.
            if (!JsonConverter.CompareComplexValues(this.ExpectedDuration, processDataToCompareWith.ExpectedDuration))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.TargetProcessingTime), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (!JsonConverter.CompareComplexValues(this.Rag, processDataToCompareWith.Rag))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.RagStripProperties), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (this.ExpectedCost != processDataToCompareWith.ExpectedCost)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.TargetCostName), this.ExpectedCost, processDataToCompareWith.ExpectedCost, ArtefactCompareResultStatus.Changed);
            }

            // The budget counts as changed when either the fixed value or the dynamic variable id
            // differs; each side is then shown with GetVariableNameOrValue against its own
            // variable list.
            if (this.Budget.Value != processDataToCompareWith.Budget.Value || this.Budget.DynamicVariable?.Id != processDataToCompareWith.Budget.DynamicVariable?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.BudgetName), this.Budget.GetVariableNameOrValue(variables), processDataToCompareWith.Budget.GetVariableNameOrValue(variablesToCompareWith), ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.Triggers, processDataToCompareWith.Triggers))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.EscalationTriggerName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }
        }

        /// <summary>
        /// Compares the access settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        private void CompareAccessProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Nullable dates are equal only when both are null or both hold the same value, so
            // setting a date where there was none is reported; VariableConverter supplies both
            // display strings.
            if (this.ValidFrom != processDataToCompareWith.ValidFrom)
            {
                var (convertedValidFrom, oldValidFrom) = VariableConverter.GetDatesAsString(this.ValidFrom, processDataToCompareWith.ValidFrom);

                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ValidFrom), convertedValidFrom, oldValidFrom, ArtefactCompareResultStatus.Changed);
            }

            if (this.ValidTo != processDataToCompareWith.ValidTo)
            {
                var (convertedValidTo, oldValidTo) = VariableConverter.GetDatesAsString(this.ValidTo, processDataToCompareWith.ValidTo);

                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ValidTo), convertedValidTo, oldValidTo, ArtefactCompareResultStatus.Changed);
            }

            if (this.CnjFormIdentity?.Id != processDataToCompareWith.CnjFormIdentity?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AssociatedInitializationFormName), this.CnjFormIdentity?.Name, processDataToCompareWith.CnjFormIdentity?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.HelpText != processDataToCompareWith.HelpText)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Help), this.HelpText, processDataToCompareWith.HelpText, ArtefactCompareResultStatus.Changed);
            }

            // Owners are compared by id and shown by name, both held on each process's cached
            // summary.
            if (this.ProcessSummary.OwnerId != processDataToCompareWith.ProcessSummary.OwnerId)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ProcessOwner), this.ProcessSummary.OwnerName, processDataToCompareWith.ProcessSummary.OwnerName, ArtefactCompareResultStatus.Changed);
            }

            // Access tokens other than maintenance access are compared here; maintenance tokens
            // are compared on their own in CompareMaintenanceAccessProperties, so a change there
            // does not also appear as a permission change.
            var thisAccessTokens = this.ResourceAccessTokens?.FindAll(token => token.AccessType != AccessType.MaintenanceAccess);
            var processDataToCompareWithAccessTokens = processDataToCompareWith.ResourceAccessTokens?.FindAll(token => token.AccessType != AccessType.MaintenanceAccess);
            if (!JsonConverter.CompareComplexValues(thisAccessTokens, processDataToCompareWithAccessTokens))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ProcessPermission), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }
        }

        /// <summary>
        /// Compares the history, reporting and execution settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        private void CompareHistoryReportingExecutionProperites(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            if (this.RecordHistory != processDataToCompareWith.RecordHistory)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.EnableJobHistory), this.RecordHistory, processDataToCompareWith.RecordHistory, ArtefactCompareResultStatus.Changed);
            }

            // Retention settings come from each process's Settings.RetentionPolicySettings; the
            // duration is compared as an object and shown with FormatAsString.
            if (this.Settings.RetentionPolicySettings.KeepForever != processDataToCompareWith.Settings.RetentionPolicySettings.KeepForever)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.KeepJobsForever), this.Settings.RetentionPolicySettings.KeepForever, processDataToCompareWith.Settings.RetentionPolicySettings.KeepForever, ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.Settings.RetentionPolicySettings.RetentionPolicyDuration, processDataToCompareWith.Settings.RetentionPolicySettings.RetentionPolicyDuration))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.RetentionPolicyDuration), this.Settings.RetentionPolicySettings.RetentionPolicyDuration.FormatAsString, processDataToCompareWith.Settings.RetentionPolicySettings.RetentionPolicyDuration.FormatAsString, ArtefactCompareResultStatus.Changed);
            }
            if (this.UpdateProcessIntelligence != processDataToCompareWith.UpdateProcessIntelligence)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ReportingEnabled), this.UpdateProcessIntelligence, processDataToCompareWith.UpdateProcessIntelligence, ArtefactCompareResultStatus.Changed);
            }

            // The reporting tag check queries the server repository for the tag list before
            // anything else it does.
            this.CompareReportingTag(properties, processDataToCompareWith);
            if (this.IsCaptureProcess != processDataToCompareWith.IsCaptureProcess)
            {
                // IsCaptureProcess is reported under the AllowEmbededProcessBusnessActivity label.
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AllowEmbededProcessBusnessActivity), this.IsCaptureProcess, processDataToCompareWith.IsCaptureProcess, ArtefactCompareResultStatus.Changed);
            }

            // Thread pools compare by id and show by name; the pool identity built by
            // ConvertFromXml has only its id set.
            if (this.ThreadPool.Id != processDataToCompareWith.ThreadPool.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.Threadpool), this.ThreadPool.Name, processDataToCompareWith.ThreadPool.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.MaximumLoopCount != processDataToCompareWith.Settings.MaximumLoopCount)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.MaximumLoopCount), this.Settings.MaximumLoopCount, processDataToCompareWith.Settings.MaximumLoopCount, ArtefactCompareResultStatus.Changed);
            }

            if (!JsonConverter.CompareComplexValues(this.AssociatedDotNetReferences, processDataToCompareWith.AssociatedDotNetReferences))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.AssociatedDotNetReferences), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }
        }

        /// <summary>
        /// Compares the reporting tag.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareReportingTag(ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // The tag list is fetched from the server repository on every call, even when both
            // tags are equal. Tag ids are matched against it to find names, and an id missing from
            // the list yields a null name.
            ReportingTagCollection reportTags = RepositoryFactory.CreateServerRepository().GetReportingTags();
            if (this.ReportingTag != processDataToCompareWith.ReportingTag)
            {
                string reportingTagDescriptionToCompareWith = reportTags.Find(t => t.Id == this.ReportingTag)?.Name;
                string reportingTagDescription = reportTags.Find(t => t.Id == processDataToCompareWith.ReportingTag)?.Name;

                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ReportingTagName), reportingTagDescriptionToCompareWith, reportingTagDescription, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the exceptions.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">process data to compare with.</param>
        private void CompareExceptionsProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Exception handling is compared as one complex value and reported without values.
            if (!JsonConverter.CompareComplexValues(this.Exceptions, processDataToCompareWith.Exceptions))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ExceptionHandlingName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }
        }

        /// <summary>
        /// Compares the maintenance access settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareMaintenanceAccessProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Maintenance access tokens are picked with FindResourcesForAccessType; a null token
            // collection on either side gives null, which goes into the comparison as is.
            ResourceAccessCollection thisMaintenenceAreAccessTokens = this.ResourceAccessTokens?.FindResourcesForAccessType(AccessType.MaintenanceAccess);
            ResourceAccessCollection compareWithMaintenenceAreAccessTokens = processDataToCompareWith.ResourceAccessTokens?.FindResourcesForAccessType(AccessType.MaintenanceAccess);
            if (!JsonConverter.CompareComplexValues(thisMaintenenceAreAccessTokens, compareWithMaintenenceAreAccessTokens))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ProcessMaintenanceAccessName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            // The on-release process compares by id through null-conditional access, so a process
            // without one counts as a null id.
            if (this.OnReleaseProcess?.Id != processDataToCompareWith.OnReleaseProcess?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.OnReleaseProcess), this.OnReleaseProcess?.Name, processDataToCompareWith.OnReleaseProcess?.Name, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the predictive model properties.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void ComparePredictiveModelProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Variable weights are compared as one complex value and the score rule script as
            // plain text; null-conditional access turns a missing model, rule set or rule data
            // into null for that side.
            if (!JsonConverter.CompareComplexValues(this.PredictiveModel?.VariableWeights, processDataToCompareWith.PredictiveModel?.VariableWeights))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.VariableWeights), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (this.PredictiveModel?.ScoreRules?.RuleData?.Script != processDataToCompareWith.PredictiveModel?.ScoreRules?.RuleData?.Script)
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ScoreRulesName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }
        }

        /// <summary>
        /// Compares the default settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareDefaultSettingsProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // Default routing resources and the default notification are compared as complex
            // values, the variable prefix flag as a plain boolean.
            if (!JsonConverter.CompareComplexValues(this.DefaultUsableResources, processDataToCompareWith.DefaultUsableResources))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DefaultAssignmentRoutingName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (!JsonConverter.CompareComplexValues(this.ActivityNotification, processDataToCompareWith.ActivityNotification))
            {
                properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.DefaultNotificationName), ArtefactCompareResultStatus.Changed, this.Identity.Version, processDataToCompareWith.Identity.Version);
            }

            if (this.UseVariablePrefix != processDataToCompareWith.UseVariablePrefix)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.UseVariablePrefix), this.UseVariablePrefix, processDataToCompareWith.UseVariablePrefix, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the custom service group settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareCustomServiceProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // The custom service group compares by id and shows by name; owner and image file name
            // are plain strings, the latter read from each side's Settings.
            if (this.CustomServiceGroup?.Id != processDataToCompareWith.CustomServiceGroup?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CustomServiceGroup), this.CustomServiceGroup?.Name, processDataToCompareWith.CustomServiceGroup?.Name, ArtefactCompareResultStatus.Changed);
            }

            if (this.Owner != processDataToCompareWith.Owner)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CustomServiceOwner), this.Owner, processDataToCompareWith.Owner, ArtefactCompareResultStatus.Changed);
            }

            if (this.Settings.CustomServiceImageFileName != processDataToCompareWith.Settings.CustomServiceImageFileName)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CustomServiceImageFileName), this.Settings.CustomServiceImageFileName, processDataToCompareWith.Settings.CustomServiceImageFileName, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the case definition compatibilty settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareCaseDefinitionProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // The completion map compares by id through null-conditional access on CaseCompletion
            // and its map.
            if (this.CaseCompletion?.CompletionEventMap?.Id != processDataToCompareWith.CaseCompletion?.CompletionEventMap?.Id)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.JobCompletionProcess), this.CaseCompletion?.CompletionEventMap?.Name, processDataToCompareWith.CaseCompletion?.CompletionEventMap?.Name, ArtefactCompareResultStatus.Changed);
            }

            // When the actions differ, both CaseCompletion objects are read directly for their
            // descriptions, so each side needs one; Initialize provides a default, and
            // ConvertFromXml only replaces it with another instance.
            if (this.CaseCompletion?.CompleteAction != processDataToCompareWith.CaseCompletion?.CompleteAction)
            {
                string convertedCompleteAction = this.CaseCompletion.CompleteAction.GetEnumDescription();
                string oldCompleteAction = processDataToCompareWith.CaseCompletion.CompleteAction.GetEnumDescription();
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.JobCompletionActionName), convertedCompleteAction, oldCompleteAction, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Compares the case fragment compatibilty settings.
        /// </summary>
        /// <param name="properties">Comparison results.</param>
        /// <param name="processDataToCompareWith">Old process to compare with.</param>
        private void CompareCaseFragmentProperties(ref ArtefactCompareResult properties, ProcessData processDataToCompareWith)
        {
            // This flag comes from the design-time settings, where it is stored as 1 or 0.
            if (this.CompatibleWithAllCaseVersions != processDataToCompareWith.CompatibleWithAllCaseVersions)
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AssociatedCaseDefinitionSharedFragmentName), this.CompatibleWithAllCaseVersions, processDataToCompareWith.CompatibleWithAllCaseVersions, ArtefactCompareResultStatus.Changed);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Applies a designtimesettings element to this process. The six collection readers run
        /// first, each replacing its collection only when its element has text; then each scalar
        /// element is applied only when present and non-empty, so absent entries keep their current
        /// values. The formats follow GetDesignTimeSettingsAsXml: enum names, invariant doubles,
        /// True or False booleans, and 1 or 0 for the case-version flag.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can't see a way to refactor further")]
        private void SetDesignTimeSettingsFromXml(XPathNavigator designTimeNode)
        {
            this.ConvertAnnotationsFromXml(designTimeNode);
            this.ConvertAttachmentsFromXml(designTimeNode);
            this.ConvertCollabrationNodesFromXml(designTimeNode);
            this.ConvertGroupArtifactsFromXml(designTimeNode);
            this.ConvertPoolsFromXml(designTimeNode);
            this.ConvertMessageFlowsFromXml(designTimeNode);

            XPathNavigator childNavigator = designTimeNode.SelectSingleNode("layoutdirection");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                // Enum.Parse is case-sensitive here and also accepts numeric text; an unknown name
                // throws ArgumentException.
                this.LayoutDirection = (LayoutDirectionType)Enum.Parse(typeof(LayoutDirectionType), childNavigator.Value);
            }

            childNavigator = designTimeNode.SelectSingleNode("layouttype");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.Layout = (LayoutType)Enum.Parse(typeof(LayoutType), childNavigator.Value);
            }

            childNavigator = designTimeNode.SelectSingleNode("zoomfactor");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.ZoomFactor = childNavigator.ValueAsDouble;
            }

            childNavigator = designTimeNode.SelectSingleNode("viewactivitycost");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                // Convert.ToBoolean on a string accepts "True" or "False" in any letter case with
                // surrounding whitespace; "1" throws FormatException.
                this.ViewActivityCost = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }

            childNavigator = designTimeNode.SelectSingleNode("viewactivityduration");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.ViewActivityDuration = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }

            childNavigator = designTimeNode.SelectSingleNode("viewactivityresources");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.ViewActivityResources = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }

            childNavigator = designTimeNode.SelectSingleNode("viewgroups");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.ViewGroups = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }

            childNavigator = designTimeNode.SelectSingleNode("viewpools");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.ViewPools = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }

            childNavigator = designTimeNode.SelectSingleNode("compatiblewithallcasedefversions");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                // Zero gives false and any other number true, so "1" and "2" both turn the flag
                // on.
                if (Convert.ToInt16(childNavigator.Value, CultureInfo.InvariantCulture) == 0)
                {
                    this.CompatibleWithAllCaseVersions = false;
                }
                else
                {
                    this.CompatibleWithAllCaseVersions = true;
                }
            }

            childNavigator = designTimeNode.SelectSingleNode("hasdocumentset");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                // During ConvertFromXml this value can be overridden afterwards by the top-level
                // hasdocumentset element.
                this.HasDocumentSet = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }             

            childNavigator = designTimeNode.SelectSingleNode("redraw");
            if (childNavigator != null && !String.IsNullOrEmpty(childNavigator.Value))
            {
                this.Redraw = Convert.ToBoolean(childNavigator.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the process Settings XmlNode Data as Xml.
        /// </summary>
        /// <param name="existingXmlData">xml data</param>
        /// <param name="processDataElement">process settngs data</param>
        /// <param name="exportOptions">export options</param>
        private void GetSettingsXmlNodeData(XmlData existingXmlData, XmlElement processDataElement, ProcessExportOptions exportOptions)
        {
            // Business process settings
            XmlElement businessprocessSettingsElem = existingXmlData.Document.CreateElement("settingsxml");
            // An empty settingsxml element is written when Settings is null.
            if (this.Settings != null)
            {
                StringBuilder builder = new StringBuilder(XmlConverter.ConvertToXml(this.Settings));

                // A ProcessDocument export embeds the settings as child markup: XML declarations
                // in both utf-16 and utf-8 form and all carriage returns and line feeds are
                // stripped so the text can be set as InnerXml. Other exports store the serialized
                // string as escaped text, the form ConvertFromXml reads back.
                if (exportOptions.ProcessDocument)
                {
                    builder = builder.Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", string.Empty);
                    builder = builder.Replace(@"<?xml version=""1.0"" encoding=""utf-8""?>", string.Empty);

                    builder = builder.Replace("\r", string.Empty);
                    builder = builder.Replace("\n", string.Empty);

                    businessprocessSettingsElem.InnerXml = builder.ToString();
                }
                else
                {
                    businessprocessSettingsElem.InnerText = XmlConverter.ConvertToXml(this.Settings);
                }              
            }

            processDataElement.AppendChild(businessprocessSettingsElem);
        }

        /// <summary>
        /// Gets the AssociatedDotNetReferences XmlNode Data as Xml.
        /// </summary>
        /// <param name="existingXmlData">xml data</param>
        /// <param name="processDataElement">process settngs data</param>
        private void GetAssociatedDotNetReferencesXmlNodeData(XmlData existingXmlData, XmlElement processDataElement)
        {
            // Each reference becomes associateddotnetreference with referenceid and a numeric
            // referencetype written with the invariant culture; the wrapper element is written
            // even when the collection is null or empty.
            XmlElement associatedDotNetReferencesElem = existingXmlData.Document.CreateElement("associateddotnetreferences");
            if (this.AssociatedDotNetReferences != null)
            {
                foreach (DotNetReferenceIdentity asocDotNetRef in this.AssociatedDotNetReferences)
                {
                    XmlElement associatedDotNetReferenceElem = existingXmlData.Document.CreateElement("associateddotnetreference");

                    XmlElement dotNetRefIdElem = existingXmlData.Document.CreateElement("referenceid");
                    XmlElement dotNetRefTypeElem = existingXmlData.Document.CreateElement("referencetype");
                    dotNetRefIdElem.InnerText = asocDotNetRef.ReferenceId;
                    dotNetRefTypeElem.InnerText = Convert.ToString(asocDotNetRef.ReferenceType, CultureInfo.InvariantCulture);

                    associatedDotNetReferenceElem.AppendChild(dotNetRefIdElem);
                    associatedDotNetReferenceElem.AppendChild(dotNetRefTypeElem);
                    associatedDotNetReferencesElem.AppendChild(associatedDotNetReferenceElem);
                }
            }

            processDataElement.AppendChild(associatedDotNetReferencesElem);
        }

        /// <summary>
        /// Returns Case Definition Compatibility Data Xml element.
        /// </summary>
        /// <param name="existingXmlData">xml data</param>
        /// <param name="caseDefComRuntimeDataTagXmlElement">case definition compatibility xml element</param>
        private void GetRuntimeCaseDefinitionCompatibilityDataXmlElement(XmlData existingXmlData, XmlElement caseDefComRuntimeDataTagXmlElement)
        {
            // Each compatibility row from the repository becomes one casedefcomruntime entry with
            // the case id and version and the fragment id and version. Versions use six decimals,
            // so 1.5 is written "1.500000", which ConvertCaseCompatibilityDataFromXml parses back
            // as 1.5 for its exact version match.
            foreach (CaseCompatibilityData compatibilityData in RepositoryFactory.CreateProcessRepository().GetCaseDefinitionCompatibilityData(this.Identity))
            {
                XmlElement caseDefComRuntimeXmlElement = existingXmlData.Document.CreateElement("casedefcomruntime");

                // runtimecaseid
                XmlElement runtimecaseidXmlElement = existingXmlData.Document.CreateElement("runtimecaseid");
                runtimecaseidXmlElement.InnerText = compatibilityData.Case.Id;
                caseDefComRuntimeXmlElement.AppendChild(runtimecaseidXmlElement);         //<runtimecaseid>

                // runtimecaseversion
                XmlElement runtimecaseversionXmlElement = existingXmlData.Document.CreateElement("runtimecaseversion");
                runtimecaseversionXmlElement.InnerText = compatibilityData.Case.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                caseDefComRuntimeXmlElement.AppendChild(runtimecaseversionXmlElement);         //<runtimecaseversion>

                // runtimecasefrag
                XmlElement runtimecasefragXmlElement = existingXmlData.Document.CreateElement("runtimecasefrag");
                runtimecasefragXmlElement.InnerText = compatibilityData.CaseFragment.Id;
                caseDefComRuntimeXmlElement.AppendChild(runtimecasefragXmlElement);         //<runtimecasefrag>

                // runtimecasefragversion
                XmlElement runtimecasefragversionXmlElement = existingXmlData.Document.CreateElement("runtimecasefragversion");
                runtimecasefragversionXmlElement.InnerText = compatibilityData.CaseFragment.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                caseDefComRuntimeXmlElement.AppendChild(runtimecasefragversionXmlElement);         //<runtimecasefragversion>

                caseDefComRuntimeDataTagXmlElement.AppendChild(caseDefComRuntimeXmlElement);     //<casedefcomruntime>
            }
        }

        /// <summary>
        /// Returns Case Fragment Compatibility Data Xml element.
        /// </summary>
        /// <param name="existingXmlData">xml data</param>
        /// <param name="caseDefComRuntimeDataTagXmlElement">case fragment compatibility xml element</param>
        private void GetRuntimeCaseFragmentCompatibilityDataXmlElement(XmlData existingXmlData, XmlElement caseDefComRuntimeDataTagXmlElement)
        {
            // A case fragment yields at most one compatibility row; a null result leaves the
            // wrapper element empty.
            CaseCompatibilityData compatibilityData = RepositoryFactory.CreateProcessRepository().GetCaseFragmentCompatibilityData(this.Identity);
            if (compatibilityData != null)
            {
                XmlElement caseDefComRuntimeXmlElement = existingXmlData.Document.CreateElement("casedefcomruntime");

                // runtimecaseid
                XmlElement runtimecaseidXmlElement = existingXmlData.Document.CreateElement("runtimecaseid");
                runtimecaseidXmlElement.InnerText = compatibilityData.Case.Id;
                caseDefComRuntimeXmlElement.AppendChild(runtimecaseidXmlElement);         //<runtimecaseid>

                // runtimecaseversion
                XmlElement runtimecaseversionXmlElement = existingXmlData.Document.CreateElement("runtimecaseversion");
                runtimecaseversionXmlElement.InnerText = compatibilityData.Case.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                caseDefComRuntimeXmlElement.AppendChild(runtimecaseversionXmlElement);         //<runtimecaseversion>

                // runtimecasefrag
                XmlElement runtimecasefragXmlElement = existingXmlData.Document.CreateElement("runtimecasefrag");
                runtimecasefragXmlElement.InnerText = compatibilityData.CaseFragment.Id;
                caseDefComRuntimeXmlElement.AppendChild(runtimecasefragXmlElement);         //<runtimecasefrag>

                // runtimecasefragversion
                XmlElement runtimecasefragversionXmlElement = existingXmlData.Document.CreateElement("runtimecasefragversion");
                runtimecasefragversionXmlElement.InnerText = compatibilityData.CaseFragment.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                caseDefComRuntimeXmlElement.AppendChild(runtimecasefragversionXmlElement);         //<runtimecasefragversion>

                caseDefComRuntimeDataTagXmlElement.AppendChild(caseDefComRuntimeXmlElement);     //<casedefcomruntime>
            }
        }

        /// <summary>
        /// Sets Attachments Data From the XmlNode
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertAttachmentsFromXml(XPathNavigator designTimeNode)
        {
            // Attachments are replaced only when the element has text. The element's OuterXml is
            // reparsed as its own document and the navigator set to that document's root, so the
            // collection converter starts above the attachments element; the other design-time
            // readers below do the same.
            XPathNavigator attachmentsNode = designTimeNode.SelectSingleNode("attachments");
            if (attachmentsNode != null && !String.IsNullOrEmpty(attachmentsNode.Value))
            {
                this.Attachments = new AttachmentCollection();
                XmlData attachmentXmlData = new XmlData(attachmentsNode.OuterXml);
                XPathNavigator parentNavigator = attachmentXmlData.XmlDocument.CreateNavigator();
                attachmentXmlData.XmlNode = parentNavigator;

                this.Attachments.ConvertFromXml(attachmentXmlData);
            }
        }

        /// <summary>
        /// Sets Annotations Data From the XmlNode
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertAnnotationsFromXml(XPathNavigator designTimeNode)
        {
            // Annotations follow the attachments pattern: the collection is replaced only when the
            // annotations element has text, otherwise the current one is kept.
            XPathNavigator annotationNode = designTimeNode.SelectSingleNode("annotations");
            if (annotationNode != null && !String.IsNullOrEmpty(annotationNode.Value))
            {
                this.Annotations = new AnnotationCollection();

                XmlData anyAnnotationXmlData = new XmlData(annotationNode.OuterXml);
                XPathNavigator parentNavigator = anyAnnotationXmlData.XmlDocument.CreateNavigator();
                anyAnnotationXmlData.XmlNode = parentNavigator;
                this.Annotations.ConvertFromXml(anyAnnotationXmlData);
            }
        }

        /// <summary>
        /// Sets GroupArtifacts Data From the XmlNode
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertGroupArtifactsFromXml(XPathNavigator designTimeNode)
        {
            // Group artifacts follow the same pattern, keyed on the groupartifacts element.
            XPathNavigator groupArtifactsNode = designTimeNode.SelectSingleNode("groupartifacts");
            if (groupArtifactsNode != null && !String.IsNullOrEmpty(groupArtifactsNode.Value))
            {
                this.GroupArtifacts = new GroupArtifactCollection();

                XmlData groupArtifactsXmlData = new XmlData(groupArtifactsNode.OuterXml);
                XPathNavigator parentNavigator = groupArtifactsXmlData.XmlDocument.CreateNavigator();
                groupArtifactsXmlData.XmlNode = parentNavigator;
                this.GroupArtifacts.ConvertFromXml(groupArtifactsXmlData);
            }
        }

        /// <summary>
        /// Sets MessageFlows data from the XmlNode.
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertMessageFlowsFromXml(XPathNavigator designTimeNode)
        {
            XPathNavigator messageFlowsNode = designTimeNode.SelectSingleNode("messageflows");
            if (messageFlowsNode != null && !string.IsNullOrEmpty(messageFlowsNode.Value))
            {
                // The flows are built in a local collection and assigned only after conversion
                // finishes, so a conversion that throws leaves MessageFlows unchanged.
                MessageFlowCollection messageFlows = new MessageFlowCollection();

                XmlData messageFlowsXmlData = new XmlData(messageFlowsNode.OuterXml);
                XPathNavigator parentNavigator = messageFlowsXmlData.XmlDocument.CreateNavigator();
                messageFlowsXmlData.XmlNode = parentNavigator;

                messageFlows.ConvertFromXml(messageFlowsXmlData);

                this.MessageFlows = messageFlows;
            }
        }

        /// <summary>
        /// Sets CollaborationNodes Data From the XmlNode
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertCollabrationNodesFromXml(XPathNavigator designTimeNode)
        {
            // Collaboration nodes follow the same pattern, keyed on the collaborationnodes
            // element.
            XPathNavigator collabrationNodes = designTimeNode.SelectSingleNode("collaborationnodes");
            if (collabrationNodes != null && !String.IsNullOrEmpty(collabrationNodes.Value))
            {
                this.CollaborationNodes = new CollaborationNodeCollection();

                XmlData collabrationNodesXmlData = new XmlData(collabrationNodes.OuterXml);
                XPathNavigator parentNavigator = collabrationNodesXmlData.XmlDocument.CreateNavigator();
                collabrationNodesXmlData.XmlNode = parentNavigator;
                this.CollaborationNodes.ConvertFromXml(collabrationNodesXmlData);
            }
        }

        /// <summary>
        /// Sets Pools Data From the XmlNode
        /// </summary>
        /// <param name="designTimeNode">xml navigator</param>
        private void ConvertPoolsFromXml(XPathNavigator designTimeNode)
        {
            // Pools follow the same pattern, keyed on the pools element.
            XPathNavigator poolsNode = designTimeNode.SelectSingleNode("pools");
            if (poolsNode != null && !String.IsNullOrEmpty(poolsNode.Value))
            {
                this.Pools = new PoolCollection();

                XmlData poolsXmlData = new XmlData(poolsNode.OuterXml);
                XPathNavigator parentNavigator = poolsXmlData.XmlDocument.CreateNavigator();
                poolsXmlData.XmlNode = parentNavigator;
                this.Pools.ConvertFromXml(poolsXmlData);
            }
        }

        /// <summary>
        /// Sets Initialization Variables Data From the XmlNode
        /// </summary>
        /// <param name="nodeIterator">XmlNode as navigator</param>
        private void ConvertInitVariablesDataFromXml(XPathNavigator nodeIterator)
        {
            // initialisationvariables is required. Each initialisationvariable's varname becomes a
            // VariableIdentity Id appended to InitializationVariables, which is not cleared first,
            // so reading into a filled instance adds to its entries.
            XPathNavigator initializationVarNode = nodeIterator.SelectSingleNode("initialisationvariables");
            if (!String.IsNullOrEmpty(initializationVarNode.Value))
            {
                XPathNodeIterator initVarsIterator = initializationVarNode.Select("initialisationvariable");
                while (initVarsIterator.MoveNext())
                {
                    VariableIdentity initVariableIdentity = new VariableIdentity();
                    XPathNavigator variableNode = initVarsIterator.Current.SelectSingleNode("varname");
                    initVariableIdentity.Id = variableNode.Value;
                    this.InitializationVariables.Add(initVariableIdentity);

                    // After each addition InputVariables is assigned InitializationVariables; the
                    // exporter writes InputVariables under initialisationvariable/varname, so what
                    // is read here is what goes back out.
                    this.InputVariables = this.InitializationVariables;                    
                }
            }
        }

        /// <summary>
        /// Sets AssociatedDotNetReferences Data From the XmlNode
        /// </summary>
        /// <param name="nodeIterator">XmlNode as navigator</param>
        private void ConvertAssociatedDotNetReferencesDataFromXml(XPathNavigator nodeIterator)
        {
            // Optional element. Each associateddotnetreference needs referenceid; referencetype is
            // parsed only when present and non-empty, otherwise ReferenceType keeps the default of
            // the new identity. References are appended to the existing collection.
            XPathNavigator associatedDotNetRefsNode = nodeIterator.SelectSingleNode("associateddotnetreferences");
            if (associatedDotNetRefsNode != null && !String.IsNullOrEmpty(associatedDotNetRefsNode.Value))
            {
                XPathNodeIterator initVarsIterator = associatedDotNetRefsNode.Select("associateddotnetreference");
                while (initVarsIterator.MoveNext())
                {
                    DotNetReferenceIdentity dotNetRefIdentity = new DotNetReferenceIdentity();

                    XPathNavigator referenceIdNode = initVarsIterator.Current.SelectSingleNode("referenceid");
                    XPathNavigator referenceTypeNode = initVarsIterator.Current.SelectSingleNode("referencetype");

                    dotNetRefIdentity.ReferenceId = referenceIdNode.Value;

                    // Check if reference type is valid or not especially from a new server version to old server version
                    if (referenceTypeNode != null && !String.IsNullOrEmpty(referenceTypeNode.Value))
                    {
                        // Convert.ToInt16 already yields a short; a value outside the short range
                        // throws OverflowException.
                        dotNetRefIdentity.ReferenceType = (short)Convert.ToInt16(referenceTypeNode.Value, CultureInfo.InvariantCulture);
                    }

                    this.AssociatedDotNetReferences.Add(dotNetRefIdentity);
                }
            }
        }

        /// <summary>
        /// Set Case Compatiblity Data From XMLNode
        /// </summary>
        /// <param name="nodeIterator">Xml Node as navigator</param>
        /// <param name="caseDetails">Case Details</param>
        private void ConvertCaseCompatibilityDataFromXml(XPathNavigator nodeIterator, CaseDetails caseDetails)
        {
            // The list is always replaced, so a missing casedefcomruntime_data element leaves it
            // empty. Once a row exists its four child elements are required; versions are read as
            // doubles and matched exactly against the repository lists.
            XPathNavigator caseDefCompatibilityRunTimeDataNode = nodeIterator.SelectSingleNode("casedefcomruntime_data");
            this.CaseCompatibilityDataList = new CaseCompatibilityDataCollection();

            if (caseDefCompatibilityRunTimeDataNode != null)
            {
                XPathNodeIterator activitiesIterator = caseDefCompatibilityRunTimeDataNode.Select("casedefcomruntime");

                while (activitiesIterator.MoveNext())
                {
                    CaseCompatibilityData caseCompatibilityData = new CaseCompatibilityData();
                    XPathNavigator runtimecaseidNode = activitiesIterator.Current.SelectSingleNode("runtimecaseid");
                    XPathNavigator runtimecaseversionNode = activitiesIterator.Current.SelectSingleNode("runtimecaseversion");
                    XPathNavigator runtimecasefragNode = activitiesIterator.Current.SelectSingleNode("runtimecasefrag");
                    XPathNavigator runtimecasefragversionNode = activitiesIterator.Current.SelectSingleNode("runtimecasefragversion");

                    caseCompatibilityData.Case = new ProcessIdentity();
                    caseCompatibilityData.Case.Id = runtimecaseidNode.Value;
                    caseCompatibilityData.Case.Version = runtimecaseversionNode.ValueAsDouble;

                    caseCompatibilityData.CaseFragment = new ProcessIdentity();
                    caseCompatibilityData.CaseFragment.Id = runtimecasefragNode.Value;
                    caseCompatibilityData.CaseFragment.Version = runtimecasefragversionNode.ValueAsDouble;

                    // For example, a row with case C at version 2.0 and fragment F at 1.0 passes
                    // only if CaseDefinitions holds C at 2.0 and CaseFragments holds F at 1.0; C
                    // at 2.5 would not match.
                    int index = caseDetails.CaseDefinitions.FindIndex(delegate(ProcessIdentity caseIdentity)
                    {
                        return caseIdentity.Id == caseCompatibilityData.Case.Id && caseIdentity.Version == caseCompatibilityData.Case.Version;
                    });

                    int idx = caseDetails.CaseFragments.FindIndex(delegate(ProcessIdentity fragIdentity)
                    {
                        return fragIdentity.Id == caseCompatibilityData.CaseFragment.Id && fragIdentity.Version == caseCompatibilityData.CaseFragment.Version;
                    });

                    // A row is kept only when both its case definition and its fragment are known
                    // to the repository. isExists is then set to true.
                    if (index >= 0 && idx >= 0)
                    {
                        caseCompatibilityData.isExists = true;
                        this.CaseCompatibilityDataList.Add(caseCompatibilityData);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Output Variables data From the XmlNode
        /// </summary>
        /// <param name="nodeIterator">XmlNode as navigator</param>
        private void ConvertOutVariablesDataFromXml(XPathNavigator nodeIterator)
        {
            // Optional; each outputvariable's varid is appended to OutputVariables without
            // clearing it, matching the outputvariable/varid layout that
            // GetOutputVariablesXmlElement writes.
            XPathNavigator outVarNode = nodeIterator.SelectSingleNode("outputvariables");
            if (outVarNode != null && !String.IsNullOrEmpty(outVarNode.Value))
            {
                XPathNodeIterator outVarsIterator = outVarNode.Select("outputvariable");
                while (outVarsIterator.MoveNext())
                {
                    VariableIdentity outVariableIdentity = new VariableIdentity();
                    XPathNavigator variableNode = outVarsIterator.Current.SelectSingleNode("varid");
                    outVariableIdentity.Id = variableNode.Value;
                    this.OutputVariables.Add(outVariableIdentity);
                }
            }
        }

        /// <summary>
        /// Sets Default Resource Data From the XmlNode
        /// </summary>
        /// <param name="nodeIterator">XmlNode as navigator</param>
        private void ConvertDefaultResourceDataFromXml(XPathNavigator nodeIterator)
        {
            // defaultusableresources is required, though it may have no resource children. Each
            // resource needs resourceid, resourcename and an integer resourcetype, and is appended
            // to DefaultUsableResources.
            XPathNavigator defaultResourcesDataNode = nodeIterator.SelectSingleNode("defaultusableresources");
            XPathNodeIterator defaultResourceIterator = defaultResourcesDataNode.Select("resource");
            while (defaultResourceIterator.MoveNext())
            {
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                XPathNavigator resourceNode = defaultResourceIterator.Current.SelectSingleNode("resourceid");
                resourceIdentity.Id = resourceNode.Value;
                XPathNavigator resourceNameNode = defaultResourceIterator.Current.SelectSingleNode("resourcename");
                resourceIdentity.Name = resourceNameNode.Value;
                XPathNavigator resourceTypeNode = defaultResourceIterator.Current.SelectSingleNode("resourcetype");
                // resourcetype is cast without checking that it names a ResourceType member.
                resourceIdentity.ResourceType = (ResourceType)resourceTypeNode.ValueAsInt;
                this.DefaultUsableResources.Add(resourceIdentity);
            }
        }

        /// <summary>
        /// Sets Attachments Data From the XmlNode
        /// </summary>
        /// <param name="nodeIterator">XmlNode as navigator</param>
        private void ConvertAttachmentsAnnotationsFromXml(XPathNavigator nodeIterator)
        {
            XPathNavigator attachmentsNode = nodeIterator.SelectSingleNode("attachments");
            if (attachmentsNode != null && !String.IsNullOrEmpty(attachmentsNode.Value))
            {
                XPathNodeIterator attachmentIterator = attachmentsNode.Select("attachment");
                while (attachmentIterator.MoveNext())
                {
                }
            }
        }

        /// <summary>
        /// Only the exact value 1 sets TrackVariableChanges; 0, 2 or any other integer clears it,
        /// unlike the flags elsewhere where any non-zero value means true. The element must exist
        /// and hold integer text.
        /// </summary>
        private void SetTrackStoreJvh(XPathNavigator xmlNode)
        {
            XPathNavigator storeNavigator = xmlNode.SelectSingleNode("maptrackstorejvh");
            if (Convert.ToInt32(storeNavigator.Value, CultureInfo.InvariantCulture) == 1)
            {
                this.TrackVariableChanges = true;
            }
            else
            {
                this.TrackVariableChanges = false;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
        private void Initialize()
        {
            // Data-contract deserialization creates the object without running field initializers
            // or constructors, so these assignments are what give identity and processSummary
            // their objects on that path.
            this.identity = new ProcessIdentity();
            this.processSummary = new ProcessSummary();

            this.Identity.Version = 0.0;
            this.UseVariablePrefix = false;

            this.SupportsSkinning = false;

            this.CaptureEnabled = false;
            this.IsCaptureProcess = false;

            // The identities, collections, Duration, RagStatus, Budget, CaseCompletion and
            // Settings that the import and compare code dereferences are created here.
            // ActivityNotification, BusinessEventCollection, CnjFormIdentity, CustomServiceGroup
            // and PredictiveModel are not set and start as null.
            this.Author = new ResourceIdentity();
            this.LastModifiedBy = new ResourceIdentity();
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.DefaultUsableResources = new ResourceIdentityCollection();
            this.Exceptions = new ProcessExceptionCollection();
            this.Events = new ProcessEventCollection();
            this.InputVariables = new VariableIdentityCollection();
            this.OutputVariables = new VariableIdentityCollection();
            this.States = new StateCollection();
            this.ExpectedDuration = new Duration();
            this.Rag = new RagStatus();
            this.Category = new CategoryIdentity();
            this.ThreadPool = new ThreadPoolIdentity();
            this.Budget = new Budget();
            this.Roles = new RoleCollection();
            this.Groupings = new GroupingCollection();
            this.Milestones = new MilestoneCollection();

            this.IgnoreDuplicateNameCheck = false;
            this.HasFloatingRoles = false;
            this.Triggers = new TriggerCollection();
            this.IsHighestVersion = false;
            this.IsBeingImportedFromExtendedProcessDefinitionLanguage = false;
            this.ValidFrom = null;
            this.ValidTo = null;
            this.VirtualFolder = new VirtualFolder();
            // ServerId and LockedBy start as null rather than as empty objects.
            this.ServerId = null;
            this.AssociatedCase = new CaseIdentity();
            this.UpdateProcessIntelligence = false;
            this.CaseCompletion = new CaseCompletion();
            this.JobCompletionProcess = new ProcessIdentity();
            this.InitializationVariables = new VariableIdentityCollection();
            this.LockedBy = null;

            this.Pools = new PoolCollection();
            this.Annotations = new AnnotationCollection();
            this.Attachments = new AttachmentCollection();
            this.MessageFlows = new MessageFlowCollection();
            this.CollaborationNodes = new CollaborationNodeCollection();
            this.GroupArtifacts = new GroupArtifactCollection();
            this.Pools = new PoolCollection();

            // Both timestamps default to local time at creation; OriginalLastModifiedOn is not
            // touched anywhere else in this class.
            this.OriginalLastModifiedOn = DateTime.Now;
            this.SkinVariables = new VariableCollection();
            // A default WorkQueueDefinition with no id is created; saving and inline export act on
            // a definition only once its id is non-blank.
            this.WorkQueueDefinition = new WorkQueueDefinition();
            // ArchiveFinishedJobs defaults to true, whereas the archivefinishedjobs XML element
            // carries RecordHistory.
            this.ArchiveFinishedJobs = true;
            // default we are creating business process settings
            this.Settings = new BusinessProcessSettings();

            this.processSummary.Identity.AutomaticallyPopulate = false;
            this.Identity.AutomaticallyPopulate = false;
            this.SimulationId = string.Empty;
            this.SimulationInitNodeWorkload = false;
            this.SimulationUseBusCal = false;

            // Simulation values start empty: no simulation id, zero expected duration and the
            // creation time as the simulation time.
            this.ExpectedDurationFromSim = 0;
            this.SimulationTime = DateTime.Now;

            this.AssociatedDotNetReferences = new DotNetReferenceIdentityCollection();
            this.Notes = new ProcessNoteCollection();
            this.DocumentProcessRules = new DocumentProcessRuleCollection();
            this.BusinessData = new BusinessDataVariableCollection();
            this.ProcessDataModels = new DataModelCollection();
            this.TestPlan = new TestCaseCollection();
        }

        /// <summary>
        /// Data-contract deserialization does not run constructors, so this callback sets every
        /// default before the serialized members are applied; members absent from the stream keep
        /// these defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// initialisationvariables is built from InputVariables, not InitializationVariables;
        /// ConvertInitVariablesDataFromXml assigns the collection it fills to InputVariables, which
        /// keeps the two in step on import.
        /// </summary>
        private XmlElement GetInitializationVariablesXmlElement(XmlData existingXmlData)
        {
            XmlElement initializationVarsXmlElement = existingXmlData.Document.CreateElement("initialisationvariables");
            foreach (VariableIdentity vIdentity in this.InputVariables)
            {
                XmlElement initializationVarXmlElem = existingXmlData.Document.CreateElement("initialisationvariable");
                XmlElement varnameXmlElem = existingXmlData.Document.CreateElement("varname");
                varnameXmlElem.InnerText = vIdentity.Id;
                initializationVarXmlElem.AppendChild(varnameXmlElem);
                initializationVarsXmlElement.AppendChild(initializationVarXmlElem);
            }

            return initializationVarsXmlElement;
        }

        /// <summary>
        /// Written only for business rule process types, as GetDetailsAsXml decides; each variable
        /// gives its id, display name and the enum member name of its type.
        /// </summary>
        private XmlElement GetBusinessDataVariablesXmlElement(XmlData existingXmlData)
        {
            XmlElement businessDataVariablesElem = existingXmlData.Document.CreateElement("businessdatavariables");
            foreach (BusinessDataVariable v in this.BusinessData)
            {
                XmlElement businessDataVariableElem = existingXmlData.Document.CreateElement("businessdatavariable");

                XmlElement idElem = existingXmlData.Document.CreateElement("id");
                idElem.InnerText = v.Identity.Id;
                businessDataVariableElem.AppendChild(idElem);

                XmlElement nameElem = existingXmlData.Document.CreateElement("name");
                nameElem.InnerText = v.Identity.DisplayName;
                businessDataVariableElem.AppendChild(nameElem);

                XmlElement typeElem = existingXmlData.Document.CreateElement("type");
                typeElem.InnerText = v.VariableType.ToString();
                businessDataVariableElem.AppendChild(typeElem);

                businessDataVariablesElem.AppendChild(businessDataVariableElem);
            }

            return businessDataVariablesElem;
        }
        /// <summary>
        /// Each output variable becomes outputvariable/varid, the layout
        /// ConvertOutVariablesDataFromXml reads.
        /// </summary>
        private XmlElement GetOutputVariablesXmlElement(XmlData existingXmlData)
        {
            XmlElement outputVarsXmlElement = existingXmlData.Document.CreateElement("outputvariables");
            foreach (VariableIdentity vIdentity in this.OutputVariables)
            {
                XmlElement outputVarXmlElem = existingXmlData.Document.CreateElement("outputvariable");
                XmlElement varidXmlElem = existingXmlData.Document.CreateElement("varid");
                varidXmlElem.InnerText = vIdentity.Id;
                outputVarXmlElem.AppendChild(varidXmlElem);
                outputVarsXmlElement.AppendChild(outputVarXmlElem);
            }

            return outputVarsXmlElement;
        }

        /// <summary>
        /// All nine notification elements are always written, in a fixed order, so the reader's
        /// required elements are there whenever sendemail is 1. Without a notification, sendemail
        /// and emailto are "0" and the rest are empty.
        /// </summary>
        private void GetMapEmailInfoAsXml(XmlData existingXmlData, XmlElement processDataElement)
        {
            XmlElement sendEmailTagXmlElement = existingXmlData.Document.CreateElement("sendemail");
            XmlElement emailToTagXmlElement = existingXmlData.Document.CreateElement("emailto");
            XmlElement subjectTextTagXmlElement = existingXmlData.Document.CreateElement("subjecttext");
            XmlElement subjectVarTagXmlElement = existingXmlData.Document.CreateElement("subjectvar");
            XmlElement contentTextTagXmlElement = existingXmlData.Document.CreateElement("contenttext");
            XmlElement contentVarTagXmlElement = existingXmlData.Document.CreateElement("contentvar");
            XmlElement urlVarTagXmlElement = existingXmlData.Document.CreateElement("urlvar");
            XmlElement appendAssocFileTagXmlElement = existingXmlData.Document.CreateElement("appendassocfile");
            XmlElement urlTextTagXmlElement = existingXmlData.Document.CreateElement("urltext");

            emailToTagXmlElement.InnerText = "0";
            sendEmailTagXmlElement.InnerText = "0";

            if (this.ActivityNotification != null)
            {
                sendEmailTagXmlElement.InnerText = Convert.ToInt16(this.ActivityNotification.SendEmail, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                // SendTo is written as its short number, and the two booleans as 0 or 1.
                emailToTagXmlElement.InnerText = Convert.ToString((short)this.ActivityNotification.SendTo, CultureInfo.InvariantCulture);
                subjectTextTagXmlElement.InnerText = this.ActivityNotification.SubjectText;
                contentTextTagXmlElement.InnerText = this.ActivityNotification.ContentText;
                // Variable elements stay empty when no variable is set, which the reader treats as
                // no variable.
                if (this.ActivityNotification.SubjectVariable != null)
                {
                    subjectVarTagXmlElement.InnerText = this.ActivityNotification.SubjectVariable.Id;
                }

                if (this.ActivityNotification.ContentVariable != null)
                {
                    contentVarTagXmlElement.InnerText = this.ActivityNotification.ContentVariable.Id;
                }

                urlTextTagXmlElement.InnerText = this.ActivityNotification.UrlText;
                if (this.ActivityNotification.UrlVariable != null)
                {
                    urlVarTagXmlElement.InnerText = this.ActivityNotification.UrlVariable.Id;
                }

                appendAssocFileTagXmlElement.InnerText = Convert.ToInt16(this.ActivityNotification.AppendAssociatedFile, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }

            processDataElement.AppendChild(sendEmailTagXmlElement);
            processDataElement.AppendChild(emailToTagXmlElement);
            processDataElement.AppendChild(subjectTextTagXmlElement);
            processDataElement.AppendChild(subjectVarTagXmlElement);
            processDataElement.AppendChild(contentTextTagXmlElement);
            processDataElement.AppendChild(contentVarTagXmlElement);
            processDataElement.AppendChild(urlTextTagXmlElement);
            processDataElement.AppendChild(urlVarTagXmlElement);
            processDataElement.AppendChild(appendAssocFileTagXmlElement);
        }

        [SuppressMessage("Microsoft.Performance", "CA1809:local variables", Justification = "need to have local variables")]
        private void GetMapInfoAsXml(XmlData existingXmlData, XmlElement processDataElement, object options)
        {
            // options must be ProcessExportOptions; the direct cast throws InvalidCastException
            // otherwise.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            //Add critical tags
            XmlElement mapIdXmlElement = existingXmlData.Document.CreateElement("mapid");
            // mapid, mapname, mapauthor and mapauthorid come first; ConvertFromXml requires all
            // four.
            mapIdXmlElement.InnerText = this.Identity.Id;
            processDataElement.AppendChild(mapIdXmlElement);
            XmlElement mapNameXmlElement = existingXmlData.Document.CreateElement("mapname");
            mapNameXmlElement.InnerText = this.Identity.Name;
            processDataElement.AppendChild(mapNameXmlElement);
            XmlElement mapAuthorXmlElement = existingXmlData.Document.CreateElement("mapauthor");
            mapAuthorXmlElement.InnerText = this.Author.Name;
            processDataElement.AppendChild(mapAuthorXmlElement);
            XmlElement mapAuthorIdXmlElement = existingXmlData.Document.CreateElement("mapauthorid");
            mapAuthorIdXmlElement.InnerText = this.Author.Id;
            processDataElement.AppendChild(mapAuthorIdXmlElement);
            XmlElement mapTrackStoreJvhXmlElement = existingXmlData.Document.CreateElement("maptrackstorejvh");
            // TrackVariableChanges goes out as 0 or 1, matching SetTrackStoreJvh, which treats
            // only 1 as true.
            mapTrackStoreJvhXmlElement.InnerText = Convert.ToInt16(this.TrackVariableChanges, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(mapTrackStoreJvhXmlElement);
            XmlElement helpTextXmlElement = existingXmlData.Document.CreateElement("helptext");
            helpTextXmlElement.InnerText = this.HelpText != null ? this.HelpText : string.Empty;
            processDataElement.AppendChild(helpTextXmlElement);
            XmlElement lastModifiedXmlElement = existingXmlData.Document.CreateElement("lastmodified");
            lastModifiedXmlElement.InnerText = this.LastModifiedBy.Id;
            processDataElement.AppendChild(lastModifiedXmlElement);
            XmlElement allocationalgorithmXmlElement = existingXmlData.Document.CreateElement("allocationalgorithm");
            allocationalgorithmXmlElement.InnerText = Convert.ToString(this.AllocationAlgorithm, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(allocationalgorithmXmlElement);
            XmlElement arrowstyleXmlElement = existingXmlData.Document.CreateElement("arrowstyle");
            arrowstyleXmlElement.InnerText = Convert.ToString(this.ArrowType, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(arrowstyleXmlElement);
            XmlElement arrowweightingXmlElement = existingXmlData.Document.CreateElement("arrowweighting");
            arrowweightingXmlElement.InnerText = Convert.ToString(this.ArrowWeight, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(arrowweightingXmlElement);
            XmlElement designtimesettingsXmlElement = existingXmlData.Document.CreateElement("designtimesettings");
            // The stored design-time settings string is written as escaped text, which
            // ConvertFromXml reads back as a string and parses separately.
            designtimesettingsXmlElement.InnerText = this.DesignTimeSettingsXml;
            processDataElement.AppendChild(designtimesettingsXmlElement);

            // Attachments
            XmlData tempXmlData = new XmlData();
            // Attachments and annotations are added as markup through InnerXml reassignment; the
            // elements appended above are already complete, since that reassignment replaces them
            // with parsed copies.
            tempXmlData = this.Attachments.ConvertToXml(tempXmlData, false);
            processDataElement.InnerXml = processDataElement.InnerXml + tempXmlData.Xml;

            // Annotations
            XmlData anyAnnotationXmlData = new XmlData();
            anyAnnotationXmlData = this.Annotations.ConvertToXml(anyAnnotationXmlData, false);
            processDataElement.InnerXml = processDataElement.InnerXml + anyAnnotationXmlData.Xml;

            // formsections and form are always written empty; ConvertFromXml does not read them.
            XmlElement formsectionsXmlElement = existingXmlData.Document.CreateElement("formsections");
            formsectionsXmlElement.InnerText = string.Empty;
            processDataElement.AppendChild(formsectionsXmlElement);

            XmlElement formXmlElement = existingXmlData.Document.CreateElement("form");
            formXmlElement.InnerText = string.Empty;
            processDataElement.AppendChild(formXmlElement);

            XmlElement categoryIdXmlElement = existingXmlData.Document.CreateElement("categoryid");
            // The category id is written even when categories will not be imported; the reader
            // then ignores it in favour of the fixed id.
            categoryIdXmlElement.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(categoryIdXmlElement);
            XmlElement targetdaysXmlElement = existingXmlData.Document.CreateElement("targetdays");
            // Duration parts go out as separate numbers in the four elements the reader parses
            // with Convert.ToInt16.
            targetdaysXmlElement.InnerText = Convert.ToString(this.ExpectedDuration.Days, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(targetdaysXmlElement);
            XmlElement targethoursXmlElement = existingXmlData.Document.CreateElement("targethours");
            targethoursXmlElement.InnerText = Convert.ToString(this.ExpectedDuration.Hours, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(targethoursXmlElement);
            XmlElement targetminsXmlElement = existingXmlData.Document.CreateElement("targetmins");
            targetminsXmlElement.InnerText = Convert.ToString(this.ExpectedDuration.Minutes, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(targetminsXmlElement);
            XmlElement targetsecsXmlElement = existingXmlData.Document.CreateElement("targetsecs");
            targetsecsXmlElement.InnerText = Convert.ToString(this.ExpectedDuration.Seconds, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(targetsecsXmlElement);
            XmlElement priorityXmlElement = existingXmlData.Document.CreateElement("priority");
            priorityXmlElement.InnerText = Convert.ToString(this.Priority, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(priorityXmlElement);
            XmlElement transactionalXmlElement = existingXmlData.Document.CreateElement("transactional");
            transactionalXmlElement.InnerText = Convert.ToInt16(this.Transactional, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(transactionalXmlElement);
            XmlElement backgroundcolourXmlElement = existingXmlData.Document.CreateElement("backgroundcolour");
            backgroundcolourXmlElement.InnerText = Convert.ToString(this.Color, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(backgroundcolourXmlElement);
            XmlElement versionXmlElement = existingXmlData.Document.CreateElement("version");
            // Version, cost and budget use the "0.000000" format, so version 3 is written
            // "3.000000".
            versionXmlElement.InnerText = this.identity.Version.ToString("0.000000", CultureInfo.InvariantCulture);
            processDataElement.AppendChild(versionXmlElement);
            XmlElement costXmlElement = existingXmlData.Document.CreateElement("cost");
            costXmlElement.InnerText = this.ExpectedCost.ToString("0.000000", CultureInfo.InvariantCulture);
            processDataElement.AppendChild(costXmlElement);
            XmlElement creationdateXmlElement = existingXmlData.Document.CreateElement("creationdate");

            // convert to utc-no-millisec;for XML-like utc-format.
            creationdateXmlElement.InnerText =(VariableConverter.ConvertToUniversalTime(this.CreationDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds)).ToString();
            
            // Both dates are converted to universal time without milliseconds before writing; the
            // reader parses creationdate with Convert.ToDateTime and changedate with
            // ValueAsDateTime.
            processDataElement.AppendChild(creationdateXmlElement);
            XmlElement changedateXmlElement = existingXmlData.Document.CreateElement("changedate");
            
            // convert to utc-no-millisec;for XML-like utc-format.
            changedateXmlElement.InnerText = (VariableConverter.ConvertToUniversalTime(this.LastModifiedOn, VariableDateFormat.UniversalDateFormatWithoutMilliseconds)).ToString();
            
            processDataElement.AppendChild(changedateXmlElement);
            XmlElement descriptionXmlElement = existingXmlData.Document.CreateElement("description");
            descriptionXmlElement.InnerText = this.Description != null ? this.Description : string.Empty;
            processDataElement.AppendChild(descriptionXmlElement);
            XmlElement statusXmlElement = existingXmlData.Document.CreateElement("status");
            statusXmlElement.InnerText = Convert.ToString((short)this.Status, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(statusXmlElement);
            XmlElement newMapXmlElement = existingXmlData.Document.CreateElement("newmap");
            // newmap is always "0"; ConvertFromXml does not read it.
            newMapXmlElement.InnerText = Convert.ToString(0, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(newMapXmlElement);
            XmlElement archivefinishedjobsXmlElement = existingXmlData.Document.CreateElement("archivefinishedjobs");

            // RecordHistory fills archivefinishedjobs, as 0 or 1.
            archivefinishedjobsXmlElement.InnerText = Convert.ToInt16(this.RecordHistory, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(archivefinishedjobsXmlElement);
            XmlElement straightthroughXmlElement = existingXmlData.Document.CreateElement("straightthrough");
            straightthroughXmlElement.InnerText = Convert.ToInt16(this.Synchronous, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(straightthroughXmlElement);
            XmlElement poolidXmlElement = existingXmlData.Document.CreateElement("poolid");
            // ThreadPool.Id is written as a number; on import a missing poolid would turn into 0.
            poolidXmlElement.InnerText = Convert.ToString(this.ThreadPool.Id, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(poolidXmlElement);
            XmlElement dynexpfinishtimevarXmlElement = existingXmlData.Document.CreateElement("dynexpfinishtimevar");
            dynexpfinishtimevarXmlElement.InnerText = string.Empty;

            // A generalized export leaves dynexpfinishtimevar empty even when a dynamic variable
            // is set; otherwise the variable's id is written.
            if (this.ExpectedDuration.DynamicVariable != null)
            {
                if (!exportOptions.GeneralizedExport)
                {
                    dynexpfinishtimevarXmlElement.InnerText = this.ExpectedDuration.DynamicVariable.Id;
                }
                else
                {
                    dynexpfinishtimevarXmlElement.InnerText = string.Empty;
                }
            }

            processDataElement.AppendChild(dynexpfinishtimevarXmlElement);

            // Scope defaults to "0" and both text elements stay empty without a milestone. With
            // one, the scope number is written and mapmilestonetag gets readable text: for a
            // milestone named X, scope Job gives "Dynamic, from Process milestone X" and any other
            // scope "Dynamic, from Case milestone X".
            XmlElement mapMilestonesTagXmlElement = existingXmlData.Document.CreateElement("mapmilestonesrvstdtag");
            XmlElement mapMilestonesScopeTagXmlElement = existingXmlData.Document.CreateElement("mapmilestonescopetag");
            mapMilestonesScopeTagXmlElement.InnerText = "0";
            XmlElement mapMilestoneTagXmlElement = existingXmlData.Document.CreateElement("mapmilestonetag");

            if (this.ExpectedDuration != null && this.ExpectedDuration.Milestone != null)
            {
                mapMilestonesTagXmlElement.InnerText = this.ExpectedDuration.Milestone.Identity.Name;
                mapMilestonesScopeTagXmlElement.InnerText = Convert.ToString(this.ExpectedDuration.Milestone.Scope, CultureInfo.InvariantCulture);
                if (this.ExpectedDuration.Milestone.Scope == (short)MilestoneScope.Job)
                {
                    mapMilestoneTagXmlElement.InnerText = "Dynamic, from Process milestone " + this.ExpectedDuration.Milestone.Identity.Name;
                }
                else
                {
                    mapMilestoneTagXmlElement.InnerText = "Dynamic, from Case milestone " + this.ExpectedDuration.Milestone.Identity.Name;
                }
            }

            processDataElement.AppendChild(mapMilestonesTagXmlElement);
            processDataElement.AppendChild(mapMilestonesScopeTagXmlElement);
            processDataElement.AppendChild(mapMilestoneTagXmlElement);
            XmlElement dynamicbudgetXmlElement = existingXmlData.Document.CreateElement("dynamicbudget");
            dynamicbudgetXmlElement.InnerText = string.Empty;

            // As with the duration variable, a generalized export writes dynamicbudget empty,
            // while the fixed budget value is always written.
            if (!exportOptions.GeneralizedExport && this.Budget.DynamicVariable != null)
            {
                dynamicbudgetXmlElement.InnerText = this.Budget.DynamicVariable.Id;
            }

            processDataElement.AppendChild(dynamicbudgetXmlElement);
            XmlElement budgetXmlElement = existingXmlData.Document.CreateElement("budget");
            budgetXmlElement.InnerText = this.Budget.Value.ToString("0.000000", CultureInfo.InvariantCulture);
            processDataElement.AppendChild(budgetXmlElement);
            // processtype is the short number the reader casts back; processtypestring holds the
            // enum name and is not read on import.
            XmlElement processTypeXmlElement = existingXmlData.Document.CreateElement("processtype");
            processTypeXmlElement.InnerText = Convert.ToString((short)this.ProcessSummary.ProcessType, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(processTypeXmlElement);
            XmlElement processTypeStringXmlElement = existingXmlData.Document.CreateElement("processtypestring");
            processTypeStringXmlElement.InnerText = Convert.ToString(this.ProcessSummary.ProcessType, CultureInfo.InvariantCulture);
            processDataElement.AppendChild(processTypeStringXmlElement);
            XmlElement associatedcaseidXmlElement = existingXmlData.Document.CreateElement("associatedcaseid");
            associatedcaseidXmlElement.InnerText = string.Empty;
            XmlElement associatedcaseXmlElement = existingXmlData.Document.CreateElement("associatedcase");
            associatedcaseXmlElement.InnerText = string.Empty;
            XmlElement latestcaseversionXmlElement = existingXmlData.Document.CreateElement("latestcaseversion");
            latestcaseversionXmlElement.InnerText = 0.0d.ToString("0.000000", CultureInfo.InvariantCulture);

            // With an associated case, its id and name are written and the repository is asked for
            // that case's latest released version, which becomes latestcaseversion; without one,
            // the three elements carry empty text, empty text and 0.000000.
            if (this.AssociatedCase != null && !String.IsNullOrEmpty(this.AssociatedCase.CaseId))
            {
                associatedcaseidXmlElement.InnerText = this.AssociatedCase.CaseId;
                associatedcaseXmlElement.InnerText = this.AssociatedCase.Name;
                ProcessIdentity caseProcessIdentiy = new ProcessIdentity();
                caseProcessIdentiy.Id = AssociatedCase.CaseId;
                ProcessVersion versionData = RepositoryFactory.CreateProcessRepository().GetLatestMapVersion(caseProcessIdentiy, ProcessStatusType.Released, false);

                latestcaseversionXmlElement.InnerText = versionData.LatestVersion.ToString("0.000000", CultureInfo.InvariantCulture);
            }

            processDataElement.AppendChild(associatedcaseidXmlElement);
            processDataElement.AppendChild(associatedcaseXmlElement);
            processDataElement.AppendChild(latestcaseversionXmlElement);

            XmlElement prefixvariableXmlElement = existingXmlData.Document.CreateElement("prefixvariable");
            prefixvariableXmlElement.InnerText = Convert.ToInt16(this.UseVariablePrefix, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            processDataElement.AppendChild(prefixvariableXmlElement);

            XmlElement completionEventMapIdXmlElement = existingXmlData.Document.CreateElement("completioneventmapid");
            completionEventMapIdXmlElement.InnerText = string.Empty;
            XmlElement completionEventMapNameXmlElement = existingXmlData.Document.CreateElement("completioneventmapname");
            completionEventMapNameXmlElement.InnerText = string.Empty;
            processDataElement.AppendChild(completionEventMapIdXmlElement);
            processDataElement.AppendChild(completionEventMapNameXmlElement);

            XmlElement assocJobsOnCompleteXmlElement = existingXmlData.Document.CreateElement("assocjobsoncompletion");
            assocJobsOnCompleteXmlElement.InnerText = "0";

            // Completion elements start empty and assocjobsoncompletion "0". A case definition
            // writes its completion map when set and always its CompleteAction number; a job or
            // case fragment writes its job completion process; other types keep the defaults.
            if (this.ProcessSummary.ProcessType == ProcessType.CaseDefinition)
            {
                if (this.CaseCompletion != null && this.CaseCompletion.CompletionEventMap != null)
                {
                    completionEventMapIdXmlElement.InnerText = this.CaseCompletion.CompletionEventMap.Id;
                    completionEventMapNameXmlElement.InnerText = this.CaseCompletion.CompletionEventMap.Name;
                }

                // CaseCompletion is read without a null check here, relying on the default that
                // Initialize provides.
                assocJobsOnCompleteXmlElement.InnerText = Convert.ToString((short)this.CaseCompletion.CompleteAction, CultureInfo.InvariantCulture);
            }
            else
            {
                if (this.JobCompletionProcess != null)
                {
                    if (this.ProcessSummary.ProcessType == ProcessType.Job || this.ProcessSummary.ProcessType == ProcessType.CaseFragment)
                    {
                        completionEventMapIdXmlElement.InnerText = this.JobCompletionProcess.Id;
                        completionEventMapNameXmlElement.InnerText = this.JobCompletionProcess.Name;
                    }
                }               
            }

            processDataElement.AppendChild(assocJobsOnCompleteXmlElement);

            this.GetMapEmailInfoAsXml(existingXmlData, processDataElement);
        }

        private void GetDetailsAsXml(XmlData existingXmlData, XmlElement processDataElement, object options)
        {
            // Map details come first, then initialization and output variables, access tokens,
            // default resources, exceptions, states, milestones and triggers; business data
            // variables are added only for business rule types.
            this.GetMapInfoAsXml(existingXmlData, processDataElement, options);
            processDataElement.AppendChild(this.GetInitializationVariablesXmlElement(existingXmlData));
            processDataElement.AppendChild(this.GetOutputVariablesXmlElement(existingXmlData));
            // Access tokens, exceptions, states, milestones and triggers arrive as markup strings,
            // while the variable elements and default resources are appended as element objects.
            processDataElement.InnerXml = processDataElement.InnerXml + this.ResourceAccessTokens.ConvertToXml(existingXmlData, options).Xml;
            processDataElement.AppendChild(this.DefaultUsableResources.ConvertToXml(existingXmlData));
            XmlData tempXmlData = new XmlData();
            // The exceptions XML is taken from tempXmlData after conversion, and the same
            // tempXmlData is then reused for states and triggers.
            this.Exceptions.ConvertToXml(tempXmlData, options);
            processDataElement.InnerXml = processDataElement.InnerXml + tempXmlData.Xml;

            // States are skipped when the collection is null, while milestones and triggers are
            // used without that check.
            if (this.States != null)
            {
                processDataElement.InnerXml = processDataElement.InnerXml + this.States.ConvertToXml(tempXmlData, options).Xml;
            }

            processDataElement.InnerXml = processDataElement.InnerXml + this.Milestones.ConvertToXml(existingXmlData, options).Xml;
            tempXmlData = this.Triggers.ConvertToXml(tempXmlData, options);
            processDataElement.InnerXml = processDataElement.InnerXml + tempXmlData.Xml;

            //when exporting an item, check that the item is a business rule before exporting this element          
            if (Enums.IsBusinessRule(this.processSummary.ProcessType))
            {
                processDataElement.AppendChild(GetBusinessDataVariablesXmlElement(existingXmlData));
            }
        }

        private void GetXmlExpressionListXml(XmlData existingXmlData, ProcessExportOptions options, XmlElement processDataElement)
        {
            // The XML expression variables come from the export options rather than from this
            // process, and are appended as markup.
            processDataElement.InnerXml = processDataElement.InnerXml + options.XmlExpressionVariables.ConvertToXml(existingXmlData, false).Xml;
        }

        private void GetWorkQueueDefinitionAsXml(XmlData existingXmlData, object options, XmlElement processDataElement)
        {
            // The definition is written only when it exists and has a non-blank id.
            if (this.WorkQueueDefinition != null && !string.IsNullOrWhiteSpace(WorkQueueDefinition.Id))
            {
                processDataElement.InnerXml = processDataElement.InnerXml + this.WorkQueueDefinition.ConvertToXml(existingXmlData, options).Xml;
            }
        }

        private void SetTriggers(XPathNavigator processDataNode)
        {
            // Throws through ArgumentValidator for a null node; a missing bpescalations child
            // leaves Triggers unchanged.
            ArgumentValidator.ValidateForNotNull("processDataNode", processDataNode);

            XPathNavigator triggersNode = processDataNode.SelectSingleNode("bpescalations");
            if (triggersNode != null)
            {
                this.SetTriggersFromXml(triggersNode);
            }
        }

        private void SetTriggersFromXml(XPathNavigator triggersNode)
        {
            ArgumentValidator.ValidateForNotNull("triggersNode", triggersNode);

            // Triggers are appended to the existing collection. Each Id comes from the iterator's
            // one-based CurrentPosition, so the first bpescalation gets 1 and the third gets 3,
            // regardless of any id in the XML.
            XPathNodeIterator triggersIterator = triggersNode.Select("bpescalation");

            while (triggersIterator.MoveNext())
            {
                Trigger trigger = new Trigger();
                trigger.Identity.Id = Convert.ToInt16(triggersIterator.CurrentPosition, CultureInfo.InvariantCulture);

                // The exception map identity is created from bpescalationmapname, and
                // bpescalationmapid then sets the Id on that identity.
                XPathNavigator exceptionMapNavigator = triggersIterator.Current.SelectSingleNode("bpescalationmapname");
                if (exceptionMapNavigator != null)
                {
                    trigger.ExceptionMap = new ProcessIdentity();
                    trigger.ExceptionMap.Name = exceptionMapNavigator.Value;
                }

                XPathNavigator exceptionMapNameNavigator = triggersIterator.Current.SelectSingleNode("bpescalationmapid");
                if (exceptionMapNameNavigator != null)
                {
                    trigger.ExceptionMap.Id = exceptionMapNameNavigator.Value;
                }

                // bpescalationtime and bpescalationtype are required integers; the time becomes
                // the target Duration through its int constructor.
                XPathNavigator triggerExpectedDurationValueNavigator = triggersIterator.Current.SelectSingleNode("bpescalationtime");
                trigger.TargetDuration = new Duration(triggerExpectedDurationValueNavigator.ValueAsInt);

                XPathNavigator triggerTypeNavigator = triggersIterator.Current.SelectSingleNode("bpescalationtype");
                trigger.TriggerType = (TriggerType)triggerTypeNavigator.ValueAsInt;

                // Job duration triggers are written with their Tolerance in the time element.
                XPathNavigator toleranceNavigator = trigger.TriggerType == TriggerType.JobDuration ? triggerExpectedDurationValueNavigator : triggersIterator.Current.SelectSingleNode("bpescalationtolerance");
                // For example, a JobDuration trigger with bpescalationtime 120 gets a
                // TargetDuration built from 120 and a Tolerance of 120; any other type reads the
                // optional bpescalationtolerance element instead.
                if (toleranceNavigator != null)
                {
                    trigger.Tolerance = toleranceNavigator.ValueAsInt;
                }

                XPathNavigator alertTaskDetailsNavigator = triggersIterator.Current.SelectSingleNode("bpescalationalerttaskdata");
                // Alert task details are XML held as text; leading whitespace is trimmed and the
                // string parsed into its own XmlData before AlertTaskDetails converts it.
                if (alertTaskDetailsNavigator != null && !string.IsNullOrEmpty(alertTaskDetailsNavigator.Value))
                {
                    trigger.AlertTaskDetails = new AlertTaskDetails();
                    XmlData alertTaskDetailsXmlData = new XmlData(alertTaskDetailsNavigator.Value.TrimStart(new char[0]));
                    trigger.AlertTaskDetails.ConvertFromXml(alertTaskDetailsXmlData);
                }

                this.Triggers.Add(trigger);
            }
        }

        private void SetProcessVariablePrefix(XmlData xmlData)
        {
            // A missing prefixvariable leaves UseVariablePrefix as it was.
            XPathNavigator xPathNavigator = xmlData.XmlNode.SelectSingleNode("prefixvariable");
            if (xPathNavigator != null)
            {
                this.UseVariablePrefix = xPathNavigator.ValueAsBoolean;
            }
        }

        private void GetBusinessEventsNodeData(XmlData existingXmlData, XmlElement processDataElement)
        {
            // Nothing is written while BusinessEventCollection is null, its state after
            // Initialize. Each event adds one businessevents_noderef and one business_event_tag
            // per data mapping of its first node mapping; only NodeMappings[0] is used, so every
            // event needs at least one.
            if (this.BusinessEventCollection != null)
            {
                XmlElement businessEventsRefsElem = existingXmlData.Document.CreateElement("businessevents_refs");
                XmlElement businessEventsNodeRefsElem = existingXmlData.Document.CreateElement("businessevents_noderefs");

                foreach (BusinessEvent businessEvent in this.BusinessEventCollection)
                {
                    foreach (EventProcessDataMapping eventProcessDatMap in businessEvent.EventDefinition.NodeMappings[0].DataMappings)
                    {
                        XmlElement businessEventTagElem = existingXmlData.Document.CreateElement("business_event_tag");

                        XmlElement evntIdTagElem = existingXmlData.Document.CreateElement("businessevent_id");
                        evntIdTagElem.InnerText = eventProcessDatMap.Id;
                        businessEventTagElem.AppendChild(evntIdTagElem);

                        XmlElement evntMappedProcessIdTagElem = existingXmlData.Document.CreateElement("businessevent_mappedprocessid");
                        // businessevent_mappedprocessid repeats the node mapping id, and
                        // SetBusinessEventsNodeData uses it to reattach each data mapping to its
                        // event.
                        evntMappedProcessIdTagElem.InnerText = businessEvent.EventDefinition.NodeMappings[0].Id;
                        businessEventTagElem.AppendChild(evntMappedProcessIdTagElem);

                        XmlElement evntDataIdTagElem = existingXmlData.Document.CreateElement("businessevent_data_id");
                        evntDataIdTagElem.InnerText = eventProcessDatMap.EventDataId;
                        businessEventTagElem.AppendChild(evntDataIdTagElem);

                        XmlElement evntFormFieldIdTagElem = existingXmlData.Document.CreateElement("businessevent_formfield_id");
                        evntFormFieldIdTagElem.InnerText = eventProcessDatMap.FormFieldId;
                        businessEventTagElem.AppendChild(evntFormFieldIdTagElem);

                        XmlElement evntVarIdTagElem = existingXmlData.Document.CreateElement("businessevent_varid");
                        evntVarIdTagElem.InnerText = eventProcessDatMap.VariableId;
                        businessEventTagElem.AppendChild(evntVarIdTagElem);

                        businessEventsRefsElem.AppendChild(businessEventTagElem);
                    }

                    XmlElement businessEventNodeTagElem = existingXmlData.Document.CreateElement("businessevents_noderef");
                    XmlElement businessEventNodeTagIdElem = existingXmlData.Document.CreateElement("businesseventnoderef_id");
                    businessEventNodeTagIdElem.InnerText = businessEvent.EventDefinition.NodeMappings[0].Id;
                    businessEventNodeTagElem.AppendChild(businessEventNodeTagIdElem);

                    XmlElement businessEventNodeTagEvntIdElem = existingXmlData.Document.CreateElement("businesseventnoderef_eventid");
                    businessEventNodeTagEvntIdElem.InnerText = businessEvent.EventDefinition.Identity.Id;
                    businessEventNodeTagElem.AppendChild(businessEventNodeTagEvntIdElem);

                    XmlElement businessEventNodeTagNodeIdElem = existingXmlData.Document.CreateElement("businesseventnoderef_nodeid");
                    // The node id is written as a number and read back with ValueAsInt cast to
                    // short.
                    businessEventNodeTagNodeIdElem.InnerText = businessEvent.EventDefinition.NodeMappings[0].NodeId.ToString(CultureInfo.InvariantCulture);
                    businessEventNodeTagElem.AppendChild(businessEventNodeTagNodeIdElem);

                    XmlElement businessEventNodeTagStKeyVarElem = existingXmlData.Document.CreateElement("businessevent_stateidentifier");
                    businessEventNodeTagStKeyVarElem.InnerText = businessEvent.EventDefinition.NodeMappings[0].StateEventIdVar;
                    businessEventNodeTagElem.AppendChild(businessEventNodeTagStKeyVarElem);

                    businessEventsNodeRefsElem.AppendChild(businessEventNodeTagElem);
                }

                processDataElement.AppendChild(businessEventsRefsElem);
                processDataElement.AppendChild(businessEventsNodeRefsElem);
            }
        }

        private void SetBusinessEventsNodeData(XmlData xmlData)
        {
            // Node references are read first because they create the events that the data mappings
            // attach to; the refs loop iterates BusinessEventCollection, so a file holding
            // businessevents_refs needs businessevents_noderefs as well.
            XPathNavigator businessEventsRefsNode = xmlData.XmlNode.SelectSingleNode("businessevents_refs");
            XPathNavigator businessEventsNodeRefsNode = xmlData.XmlNode.SelectSingleNode("businessevents_noderefs");

            if (businessEventsNodeRefsNode != null)
            {
                XPathNodeIterator businessEventsNodeRefsIterator = businessEventsNodeRefsNode.Select("businessevents_noderef");
                if (businessEventsNodeRefsIterator != null)
                {
                    // A new collection replaces any existing one whenever businessevents_noderefs
                    // exists. Each noderef becomes an event with one node mapping, and its four
                    // child elements are required.
                    this.BusinessEventCollection = new BusinessEventCollection();

                    while (businessEventsNodeRefsIterator.MoveNext())
                    {
                        BusinessEvent businessEvent = new BusinessEvent();
                        businessEvent.EventDefinition.NodeMappings.Add(new EventProcessNodeMapping());
                        businessEvent.EventDefinition.Id = businessEventsNodeRefsIterator.Current.SelectSingleNode("businesseventnoderef_eventid").Value;
                        businessEvent.EventDefinition.NodeMappings[0].Id = businessEventsNodeRefsIterator.Current.SelectSingleNode("businesseventnoderef_id").Value;
                        // The event id is stored on both EventDefinition.Id and its Identity.Id.
                        businessEvent.EventDefinition.Identity.Id = businessEvent.EventDefinition.Id;
                        businessEvent.EventDefinition.NodeMappings[0].NodeId = (short)businessEventsNodeRefsIterator.Current.SelectSingleNode("businesseventnoderef_nodeid").ValueAsInt;
                        businessEvent.EventDefinition.NodeMappings[0].StateEventIdVar = businessEventsNodeRefsIterator.Current.SelectSingleNode("businessevent_stateidentifier").Value;
                        this.BusinessEventCollection.Add(businessEvent);
                    }
                }
            }

            if (businessEventsRefsNode != null)
            {
                XPathNodeIterator businessEventsRefsIterator = businessEventsRefsNode.Select("business_event_tag");
                if (businessEventsRefsIterator != null)
                {
                    while (businessEventsRefsIterator.MoveNext())
                    {
                        EventProcessDataMapping eventProcessDatMap = new EventProcessDataMapping();
                        // Each data mapping's five child elements are required; the mapped process
                        // id is used only for matching and is not stored on the mapping.
                        eventProcessDatMap.Id = businessEventsRefsIterator.Current.SelectSingleNode("businessevent_id").Value;

                        string businessEventMappedProcId = businessEventsRefsIterator.Current.SelectSingleNode("businessevent_mappedprocessid").Value;
                        eventProcessDatMap.EventDataId = businessEventsRefsIterator.Current.SelectSingleNode("businessevent_data_id").Value;
                        eventProcessDatMap.FormFieldId = businessEventsRefsIterator.Current.SelectSingleNode("businessevent_formfield_id").Value;
                        eventProcessDatMap.VariableId = businessEventsRefsIterator.Current.SelectSingleNode("businessevent_varid").Value;
                        // Each data mapping is added to every event whose first node mapping id
                        // matches businessevent_mappedprocessid by ordinal comparison; with no
                        // match it is dropped, and with two matching events the same mapping
                        // object goes to both.
                        foreach (BusinessEvent businessEvent in this.BusinessEventCollection)
                        {
                            if (string.Compare(businessEvent.EventDefinition.NodeMappings[0].Id, businessEventMappedProcId, StringComparison.Ordinal) == 0)
                            {
                                businessEvent.EventDefinition.NodeMappings[0].DataMappings.Add(eventProcessDatMap);
                            }
                        }
                    }
                }
            }
        }

        private void SetVirtualFolderFromXml(XmlData xmlData, ProcessImportOptions importOptions)
        {
            // Runs only when mapvirtualfolders exists; the folder reader gets the whole procdata
            // data and the import options, which can be null.
            XPathNavigator virtualFolderNavigator = xmlData.XmlNode.SelectSingleNode("mapvirtualfolders");
            if (virtualFolderNavigator != null)
            {
                this.VirtualFolder = new VirtualFolder();
                this.VirtualFolder.ConvertFromXml(xmlData, importOptions);
            }
        }

        private void GetFormIdentityXmlNodeData(XmlData xmlData, XmlElement processDataElement)
        {
            // cnjformidentity with id and name children is always written, empty when no form is
            // set; SetCnjFormIdentity then skips it because its text is empty.
            XmlElement cnjFormIdentityElem = xmlData.Document.CreateElement("cnjformidentity");
            XmlElement idElem = xmlData.Document.CreateElement("id");
            XmlElement nameElem = xmlData.Document.CreateElement("name");

            if (this.CnjFormIdentity != null)
            {
                idElem.InnerText = this.CnjFormIdentity.Id;
                nameElem.InnerText = this.CnjFormIdentity.Name;
            }

            cnjFormIdentityElem.AppendChild(idElem);
            cnjFormIdentityElem.AppendChild(nameElem);
            processDataElement.AppendChild(cnjFormIdentityElem);
        }

        private void SetCnjFormIdentity(XmlData xmlData)
        {
            XPathNavigator cnjFormIdentityNode = xmlData.XmlNode.SelectSingleNode("cnjformidentity");
            // Value concatenates the id and name text, so the element counts as set when either
            // child has non-whitespace text; a missing id or name child leaves that member unset.
            if (cnjFormIdentityNode != null && !string.IsNullOrWhiteSpace(cnjFormIdentityNode.Value))
            {
                this.CnjFormIdentity = new FormIdentity();
                this.CnjFormIdentity.AutomaticallyPopulate = false;
                XPathNavigator idNavigator = cnjFormIdentityNode.SelectSingleNode("id");
                if (idNavigator != null)
                {
                    this.CnjFormIdentity.Id = idNavigator.Value;
                }

                idNavigator = cnjFormIdentityNode.SelectSingleNode("name");
                if (idNavigator != null)
                {
                    this.CnjFormIdentity.Name = idNavigator.Value;
                }
            }
        }

        private void GetCustomServiceInfoAsXml(XmlData existingXmlData, XmlElement processDataElement)
        {
            // Only custom services get these elements; the type comes from the cached summary
            // field, which the ProcessSummary getter never overwrites. A null owner is written as
            // empty, and the group id and name stay empty when no group is set.
            if (processSummary.ProcessType == ProcessType.CustomService)
            {
                XmlElement customServiceOwnerElem = existingXmlData.Document.CreateElement("customserviceowner");
                customServiceOwnerElem.InnerText = Owner ?? string.Empty;
                processDataElement.AppendChild(customServiceOwnerElem);

                XmlElement customServiceGroupIdentityElem = existingXmlData.Document.CreateElement("customservicegroupidentity");
                XmlElement idElem = existingXmlData.Document.CreateElement("customservicegroupid");
                XmlElement nameElem = existingXmlData.Document.CreateElement("customservicegroupname");
                
                if (this.CustomServiceGroup != null)
                {
                    idElem.InnerText = this.CustomServiceGroup.Id;
                    nameElem.InnerText = this.CustomServiceGroup.Name;
                }

                customServiceGroupIdentityElem.AppendChild(idElem);
                customServiceGroupIdentityElem.AppendChild(nameElem);
                processDataElement.AppendChild(customServiceGroupIdentityElem);
            }
        }

        private void SetCustomServiceFromXml(XPathNavigator navigator)
        {
            // Read only for custom services; customserviceowner and customservicegroupidentity
            // with both its children are then required, and a new group identity replaces any
            // existing one.
            if (processSummary.ProcessType == ProcessType.CustomService)
            {
                XPathNavigator ownerNavigator = navigator.SelectSingleNode("customserviceowner");
                this.Owner = ownerNavigator.Value;

                XPathNavigator customServiceGroupNavigator = navigator.SelectSingleNode("customservicegroupidentity");
                this.CustomServiceGroup = new CustomServiceGroupIdentity();
                this.CustomServiceGroup.Id = customServiceGroupNavigator.SelectSingleNode("customservicegroupid").Value;
                this.CustomServiceGroup.Name = customServiceGroupNavigator.SelectSingleNode("customservicegroupname").Value;
            }
        }

        #endregion
    }
}
