using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.WorkQueueDefinitions;
using core = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///   This Class represents the JobProperties data structure.
    /// </summary>
    [DataContract(Name = "JobProperties3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobProperties3 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobProperties>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobProperties3()
        {
            // These defaults let the conversions below dereference nested objects directly. They
            // are not applied on deserialization, because DataContractSerializer skips
            // constructors. Owner, TimeSpent, ExpectedDuration and WorkingTimeSpent get no default
            // here.
            ProcessIdentity = new ProcessIdentity();
            Creator = new ResourceIdentity();
            Milestones = new JobMilestoneCollection();
            Events = new JobEventCollection();
            Variables = new JobVariableCollection();
            Roles = new JobRole3Collection();
            AssociatedCase = new CaseIdentity();
            Notes = new JobNoteCollection();
            Status = new JobStatus();
            ProcessType = new ProcessType();
            JobType = new JobType();
            SLAStatus = new RuntimeSlaStatus();
            HistoryCollection = new JobHistoryCollection();
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
        }

        /// <summary>
        ///   This field represents the ProcessIdentity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// This field represents the Creator.
        /// </summary>
        [DataMember(Name = "Creator", Order = 2, IsRequired = false)]
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        /// This field represents the CreationDate.
        /// </summary>
        [DataMember(Name = "CreationDateTime", Order = 3, IsRequired = false)]
        public DateTime CreationDateTime { get; set; }

        /// <summary>
        ///   This field represents the TimeSpent.
        /// </summary>
        [DataMember(Name = "TimeSpent", Order = 4, IsRequired = false)]
        public TimePeriod TimeSpent { get; set; }

        /// <summary>
        ///   This field represents the FinishDate.
        /// </summary>
        [DataMember(Name = "FinishDateTime", Order = 5, IsRequired = false)]
        public DateTime FinishDateTime { get; set; }

        /// <summary>
        ///   This field represents the Cost.
        /// </summary>
        [DataMember(Name = "Cost", Order = 6, IsRequired = false)]
        public double Cost { get; set; }

        /// <summary>
        ///   This field represents the job status.
        /// </summary>
        [DataMember(Name = "JobStatus", Order = 7, IsRequired = false)]
        public JobStatus Status { get; set; }

        /// <summary>
        ///   This field represents the ExpectedDuration.
        /// </summary>
        [DataMember(Name = "ExpectedDuration", Order = 8, IsRequired = false)]
        public TimePeriod ExpectedDuration { get; set; }

        /// <summary>
        ///   This field represents the ExpectedCost
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 9, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// This field represents the WorkingTimeSpent.
        /// </summary>
        [DataMember(Name = "WorkingTimeSpent", Order = 10, IsRequired = false)]
        public TimePeriod WorkingTimeSpent { get; set; }

        /// <summary>
        /// This field represents the Owner
        /// </summary>
        [DataMember(Name = "Owner", Order = 11, IsRequired = false)]
        public ResourceIdentity Owner { get; set; }

        /// <summary>
        /// This field represents the HoldTime.
        /// </summary>
        [DataMember(Name = "HoldDateTime", Order = 12, IsRequired = false)]
        public DateTime? HoldDateTime { get; set; }

        /// <summary>
        /// This field represents the ActivationTime.
        /// </summary>
        [DataMember(Name = "ActivationDateTime", Order = 13, IsRequired = false)]
        public DateTime? ActivationDateTime { get; set; }

        /// <summary>
        /// This field represents the ExpectedFinishDate.
        /// </summary>
        [DataMember(Name = "ExpectedFinishDateTime", Order = 14, IsRequired = false)]
        public DateTime ExpectedFinishDateTime { get; set; }

        /// <summary>
        ///   This field represents the job state.
        /// </summary>
        [DataMember(Name = "State", Order = 15, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        ///   This field represents the percentage complete.
        /// </summary>
        [DataMember(Name = "PercentageComplete", Order = 16, IsRequired = false)]
        public short PercentageComplete { get; set; }

        /// <summary>
        /// This field represents the AssociatedCase.
        /// </summary>
        [DataMember(Name = "AssociatedCase", Order = 17, IsRequired = false)]
        public CaseIdentity AssociatedCase { get; set; }

        /// <summary>
        /// This field represents the Budget.
        /// </summary>
        [DataMember(Name = "Budget", Order = 18, IsRequired = false)]
        public double Budget { get; set; }

        /// <summary>
        ///   This field represents the Spend.
        /// </summary>
        [DataMember(Name = "Spend", Order = 19, IsRequired = false)]
        public double Spend { get; set; }

        /// <summary>
        /// Different type of job
        /// </summary>
        [DataMember(Name = "JobType", Order = 20, IsRequired = false)]
        public JobType JobType { get; set; }

        /// <summary>
        /// This field represents the Variables.
        /// </summary>
        [DataMember(Name = "Variables", Order = 21, IsRequired = false)]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        /// This field represents the Milestones.
        /// </summary>
        [DataMember(Name = "Milestones", Order = 22, IsRequired = false)]
        public JobMilestoneCollection Milestones { get; set; }

        /// <summary>
        /// This field represents the Events.
        /// </summary>
        [DataMember(Name = "Events", Order = 23, IsRequired = false)]
        public JobEventCollection Events { get; set; }

        /// <summary>
        /// This field represents the Roles.
        /// </summary>
        [DataMember(Name = "Roles", Order = 24, IsRequired = false)]
        public JobRole3Collection Roles { get; set; }

        /// <summary>
        ///   This field represents the notes.
        /// </summary>
        [DataMember(Name = "Notes", Order = 25, IsRequired = false)]
        public JobNoteCollection Notes { get; set; }

        /// <summary>
        ///   This field represents the SLA level pair.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "same name as in API doc")]
        [DataMember(Name = "SLAStatus", Order = 26, IsRequired = false)]
        public RuntimeSlaStatus SLAStatus { get; set; }

        /// <summary>
        ///   This field represents the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 27, IsRequired = false)]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        ///   This field represents the job history.
        /// </summary>
        [DataMember(Name = "HistoryCollection", Order = 28, IsRequired = false)]
        public JobHistoryCollection HistoryCollection { get; set; }

        /// <summary>
        ///   This field represents Score given to jobs based on their similarity to given "search String" in "JobSearchStructure"
        ///           Value ranges from 1-100 where 100 is the best match.
        /// </summary>
        [DataMember(Name = "Score", Order = 29, IsRequired = false)]
        public int Score { get; set; }

        /// <summary>
        /// This field represents the StartTime.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 30, IsRequired = false)]
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Reason person gave for putting job on hold
        /// </summary>
        [DataMember(Name = "HoldReason", Order = 31, IsRequired = false)]
        public string HoldReason { get; set; }

        /// <summary>
        /// Priority of Job
        /// </summary>
        [DataMember(Name = "Priority", Order = 32, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// The Language of the Job, if it sets in Global Rule 'Create New Job' or any other rule
        /// </summary>
        [DataMember(Name = "Language", Order = 33, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// General information about a Job
        /// </summary>
        [DataMember(Name = "SupportingInfo", Order = 34, IsRequired = false)]
        public string SupportingInfo { get; set; }

        /// <summary>
        /// Represents work queue definition object.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 35, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }
        /// <summary>
        /// Keeps unknown members from newer contract versions across deserialize and serialize.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the object to server model.
        /// </summary>
        /// <returns>An object of type Server model</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public DalsaTix.Core.Model.Jobs.JobProperties ConvertToCoreModel()
        {
            var helper = new DalsaTix.Core.Model.Jobs.JobProperties();
            // ProcessIdentity, Creator, AssociatedCase, Status, JobType,
            // SLAStatus, Variables, Milestones, Events and Roles are all dereferenced
            // without null checks. Every one of them must be non-null before this method runs.
            helper.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            helper.Creator = Creator.ConvertToCoreModel();
            helper.CreateDate = CreationDateTime;
            helper.ActivationTime = ActivationDateTime;
            helper.AssociatedCase = AssociatedCase.ConvertToCoreModel();
            helper.Budget = Budget;
            helper.Cost = Cost;
            helper.ExpectedCost = ExpectedCost;
            // Only the Seconds value of the converted period reaches the core model.
            if (ExpectedDuration != null)
                helper.ExpectedDurationInSeconds = ExpectedDuration.ConvertToCoreModel().Seconds;
            helper.ExpectedFinishDate = ExpectedFinishDateTime;
            helper.FinishDate = FinishDateTime;
            helper.HoldTime = HoldDateTime;
            if (Owner != null)
                helper.Owner = Owner.ConvertToCoreModel();
            helper.JobPercent = PercentageComplete;
            helper.JobSpend = Spend;
            // A C# enum cast does not validate its input. A numeric value with no matching core
            // member passes through unchanged rather than failing.
            helper.JobStatus = (core.JobStatus)Status.Value;
            helper.JobState = State;
            helper.JobType = (core.JobType)JobType.Value;
            if (TimeSpent != null)
                helper.TimeSpentInSecs = TimeSpent.ConvertToCoreModel().Seconds;
            helper.StartTime = StartDateTime;
            // These lines write into the SLAStatus object the core model already holds instead of
            // assigning a new one. Value maps to Level and FormattedAsText maps to Name, and
            // ConvertFromCoreModel applies the reverse mapping.
            helper.SLAStatus.Level = SLAStatus.Value;
            helper.SLAStatus.ImagePath = SLAStatus.ImagePath;
            helper.SLAStatus.Name = SLAStatus.FormattedAsText;
            helper.Variables = new DalsaTix.Core.Model.Variables.VariableCollection();
            helper.Variables = Variables.ConvertToVariableCoreModel();
            helper.Score = Score;
            helper.ReasonForHold = HoldReason;
            helper.Priority = Priority;
            // Inside these loops the local named core hides the core namespace alias, so core.X
            // cannot be used in the loop bodies. Milestones and Events are converted
            // unconditionally, while Notes and HistoryCollection are skipped when null.
            foreach (var core in Milestones.ConvertToCoreModel())
            {
                helper.Milestones.Add(core);
            }

            foreach (var core in Events.ConvertToCoreModel())
            {
                helper.Events.Add(core);
            }

            if (Notes != null)
            {
                foreach (var core in Notes.ConvertToCoreModel())
                {
                    helper.Notes.Add(core);
                }
            }
            if (HistoryCollection != null)
            {
                foreach (var core in HistoryCollection.ConvertToCoreModel())
                {
                    helper.HistoryCollection.Add(core);
                }
            }

            // Each JobRole3 is turned into a core Role by hand because the core RoleCollection
            // holds Role, not the JobRole that JobRole3.ConvertToCoreModel returns. DynamicRoleId
            // is not part of this mapping.
            helper.Roles = new DalsaTix.Core.Model.Roles.RoleCollection();
            foreach (JobRole3 jRole in Roles)
            {
                var coreRole = new DalsaTix.Core.Model.Roles.Role();
                coreRole.RoleType = (core.RoleType)jRole.RoleType.Value;
                coreRole.Identity = jRole.Identity.ConvertToCoreModel();
                // Fills the AssociatedResources collection of the new core role rather than
                // returning a new one.
                jRole.AssociatedResources.ConvertCollectionToCoreModel(coreRole.AssociatedResources);
                helper.Roles.Add(coreRole);
            }

            helper.JobLanguage = Language;
            helper.SupportingInfo = SupportingInfo;
            if (WorkQueueDefinition != null)
                helper.WorkQueueDefinition = WorkQueueDefinition.ConvertToCoreModel();

            return helper;
        }

        /// <summary>
        /// This method converts the object to sdk model.
        /// </summary>
        /// <param name="coreModelObject">object to be converted</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Nested identities are replaced only when the core object has them. When a core value
            // is null, the previous value is kept, whether that is the constructor default or what
            // was set earlier.
            if (coreModelObject.ProcessIdentity != null)
            {
                ProcessIdentity = new ProcessIdentity();
                ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            if (coreModelObject.Creator != null)
            {
                Creator = new ResourceIdentity();
                Creator.ConvertFromCoreModel(coreModelObject.Creator);
            }
            CreationDateTime = coreModelObject.CreateDate;
            ActivationDateTime = coreModelObject.ActivationTime;
            if (coreModelObject.AssociatedCase != null)
            {
                AssociatedCase = new CaseIdentity();
                AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
            }
            Budget = coreModelObject.Budget;
            Cost = coreModelObject.Cost;
            ExpectedCost = coreModelObject.ExpectedCost;
            ExpectedDuration = new TimePeriod(coreModelObject.ExpectedDurationInSeconds);
            ExpectedFinishDateTime = coreModelObject.ExpectedFinishDate;
            FinishDateTime = coreModelObject.FinishDate;
            HoldDateTime = coreModelObject.HoldTime;
            if (coreModelObject.Owner != null)
            {
                Owner = new ResourceIdentity();
                Owner.ConvertFromCoreModel(coreModelObject.Owner);
            }
            // Roles are appended to the existing collection, which is never cleared. Converting
            // into the same instance twice therefore duplicates every role, and Roles must be
            // non-null. Each item in the loop is a core role despite the variable name.
            if (coreModelObject.Roles != null)
            {
                foreach (var sdkRole in coreModelObject.Roles)
                {
                    JobRole3 jRole = new JobRole3();
                    // Identity and AssociatedResources come from the new JobRole3's constructor,
                    // so they are filled in place here.
                    jRole.Identity.ConvertFromCoreModel(sdkRole.Identity);
                    jRole.AssociatedResources.ConvertFromCoreModel(sdkRole.AssociatedResources);
                    jRole.RoleType = new RoleType();
                    jRole.RoleType.ConvertFromCoreModel(sdkRole.RoleType);
                    Roles.Add(jRole);
                }
            }
            StartDateTime = coreModelObject.StartTime;
            PercentageComplete = coreModelObject.JobPercent;
            Spend = coreModelObject.JobSpend;
            // Status and ProcessType are replaced with new instances, while JobType is filled in
            // place and so must be non-null.
            Status = new JobStatus();
            Status.ConvertFromCoreModel(coreModelObject.JobStatus);
            ProcessType = new ProcessType();
            ProcessType.ConvertFromCoreModel(coreModelObject.ProcessType);
            State = coreModelObject.JobState;
            JobType.ConvertFromCoreModel(coreModelObject.JobType);
            TimeSpent = new TimePeriod(coreModelObject.TimeSpentInSecs);
            // WorkingTimeSpent is read from the core model here, but ConvertToCoreModel does not
            // write it back.
            WorkingTimeSpent = new TimePeriod(coreModelObject.WorkingTimeSpentInSeconds);
            // SLAStatus is filled in place, so it must be non-null. The core SLAStatus is also
            // dereferenced without a check.
            SLAStatus.Value = coreModelObject.SLAStatus.Level;
            SLAStatus.ImagePath = coreModelObject.SLAStatus.ImagePath;
            SLAStatus.FormattedAsText = coreModelObject.SLAStatus.Name;
            Score = coreModelObject.Score;
            HoldReason = coreModelObject.ReasonForHold;
            Priority = coreModelObject.Priority;
            // Variables is replaced on every call, so old entries never survive. If the core has
            // no variables, the result is an empty collection rather than null.
            Variables = new JobVariableCollection();
            if (coreModelObject.Variables != null)
                Variables.ConvertFromVariableCoreModel(coreModelObject.Variables);
            // Milestones, Events, Notes and HistoryCollection are filled in place only when the
            // core has them, so any earlier contents are left to those collections' own
            // conversion.
            if (coreModelObject.Milestones != null)
                Milestones.ConvertFromCoreModel(coreModelObject.Milestones);
            if (coreModelObject.Events != null)
                Events.ConvertFromCoreModel(coreModelObject.Events);
            if (coreModelObject.Notes != null)
                Notes.ConvertFromCoreModel(coreModelObject.Notes);
            if (coreModelObject.HistoryCollection != null)
                HistoryCollection.ConvertFromCoreModel(coreModelObject.HistoryCollection);
            Language = coreModelObject.JobLanguage;
            SupportingInfo = coreModelObject.SupportingInfo;
            // When the core has no work queue, the existing WorkQueueDefinition object is kept
            // with its Id cleared rather than set to null. This means WorkQueueDefinition must be
            // non-null in both branches.
            if (coreModelObject.WorkQueueDefinition != null)
                WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            else
                WorkQueueDefinition.Id = null;
        }
    }

    /// <summary>
    /// This Class represents the JobRole data structure.
    /// </summary>
    [DataContract(Name = "JobRole3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRole3 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobRole>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobRole3()
        {
            Identity = new RoleIdentity();
            AssociatedResources = new ResourceIdentity2Collection();
            // RoleType starts at numeric value 0, which is what ConvertToCoreModel casts when no
            // role type is set.
            RoleType = new RoleType
            {
                Value = 0
            };
        }

        /// <summary>
        ///   This field represents the JobRoleIdentity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public RoleIdentity Identity { get; set; }

        /// <summary>
        ///   This field represents the JobRoleType.
        /// </summary>
        [DataMember(Name = "RoleType", Order = 1, IsRequired = false)]
        public RoleType RoleType { get; set; }

        /// <summary>
        ///   This field represents the JobRoleAssociation.
        /// </summary>
        [DataMember(Name = "AssociatedResources", Order = 2, IsRequired = false)]
        public ResourceIdentity2Collection AssociatedResources { get; set; }

        /// <summary>
        /// Represents dynamic role id.
        /// </summary>
        [DataMember(Name = "DynamicRoleId", Order = 4, IsRequired = false)]
        public string DynamicRoleId { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the object to server model.
        /// </summary>
        /// <returns>An object of type Server model</returns>
        public DalsaTix.Core.Model.Jobs.JobRole ConvertToCoreModel()
        {
            var helper = new DalsaTix.Core.Model.Jobs.JobRole();
            // RoleData on the new core JobRole is written into directly rather than replaced. The
            // enum cast passes unmatched numeric values through unchanged.
            helper.RoleData.RoleType = (core.RoleType)RoleType.Value;
            helper.RoleData.Identity = Identity.ConvertToCoreModel();
            // Converted resources are appended to the collection that RoleData already holds.
            foreach (var resource in AssociatedResources.ConvertToCoreModel())
            {
                helper.RoleData.AssociatedResources.Add(resource);
            }
            helper.RoleData.DynamicRoleId = DynamicRoleId;
            return helper;
        }

        /// <summary>
        /// This method converts the object to sdk model.
        /// </summary>
        /// <param name="coreModelObject">object to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobRole coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // RoleType is replaced with a new instance, while Identity and AssociatedResources are
            // filled in place and so must be non-null. RoleData on the core object is dereferenced
            // without a check.
            RoleType = new RoleType();
            RoleType.ConvertFromCoreModel(coreModelObject.RoleData.RoleType);
            Identity.ConvertFromCoreModel(coreModelObject.RoleData.Identity);
            AssociatedResources.ConvertFromCoreModel(coreModelObject.RoleData.AssociatedResources);
            DynamicRoleId = coreModelObject.RoleData.DynamicRoleId;
        }
    }

    /// <summary>
    ///   This Class represents the model for the Collection of JobRoles.
    /// </summary>
    [CollectionDataContract(Name = "JobRole3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRole3Collection : BaseCollection<JobRole3, DalsaTix.Core.Model.Jobs.JobRole>
    {
    }
}
