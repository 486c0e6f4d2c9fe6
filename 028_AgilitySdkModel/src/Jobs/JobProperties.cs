using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Jobs
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    ///     Properties associated with an SDK Job object.
    /// </summary>
    [DataContract(Name = "JobProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobProperties>
    {
        /// <summary>
        /// This field holds members from a newer contract version that this class does not know. It
        /// lets them survive a deserialize/serialize round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        ///     Initializes a new instance of the JobProperties class
        ///     containing information about a job.
        ///     Note that the default constructor is available so
        ///     that this can be serialized properly.
        /// </summary>
        public JobProperties()
        {
            // Every member object is created here so that both conversions can dereference them
            // without null checks. DataContractSerializer does not run this constructor when
            // deserializing, so a member missing from an incoming message stays null.
            ProcessIdentity = new ProcessIdentity();
            Creator = new ResourceIdentity();
            Milestones = new JobMilestoneCollection();
            Events = new JobEventCollection();
            Variables = new JobVariableCollection();
            Roles = new JobRoleCollection();
            AssociatedCase = new CaseIdentity();
            Notes = new JobNoteCollection();
            Status = new JobStatus();
            ProcessType = new ProcessType();
            JobType = new JobType();
            SLAStatus = new RuntimeSlaStatus();
            HistoryCollection = new JobHistoryCollection();
        }

        /// <summary>
        ///     Gets the ProcessIdentity element of this object.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        ///     Gets the Creator element of this object.
        /// </summary>
        [DataMember(Name = "Creator", Order = 2, IsRequired = false)]
        public ResourceIdentity Creator { get; set; }

        /// <summary>
        ///     Gets the CreateDate element of this object.
        /// </summary>
        [DataMember(Name = "CreationDateTime", Order = 3, IsRequired = false)]
        public DateTime CreationDateTime { get; set; }

        /// <summary>
        ///     Gets the TimeSpentInSecs element of this object.
        /// </summary>
        [DataMember(Name = "TimeSpent", Order = 4, IsRequired = false)]
        public TimePeriod TimeSpent { get; set; }

        /// <summary>
        ///     Gets the FinishDate element of this object.
        /// </summary>
        [DataMember(Name = "FinishDateTime", Order = 5, IsRequired = false)]
        public DateTime FinishDateTime { get; set; }

        /// <summary>
        ///     Gets the Cost element of this object.
        /// </summary>
        [DataMember(Name = "Cost", Order = 6, IsRequired = false)]
        public double Cost { get; set; }

        /// <summary>
        ///     Gets the JobStatus element of this object.
        /// </summary>
        [DataMember(Name = "JobStatus", Order = 7, IsRequired = false)]
        public JobStatus Status { get; set; }

        /// <summary>
        ///     Gets the ExpectedDurationInSeconds element of this object.
        /// </summary>
        [DataMember(Name = "ExpectedDuration", Order = 8, IsRequired = false)]
        public TimePeriod ExpectedDuration { get; set; }

        /// <summary>
        ///     Gets the ExpectedCost element of this object.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 9, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        ///     Gets the WorkingTimeSpentInSeconds element of this object.
        /// </summary>
        [DataMember(Name = "WorkingTimeSpent", Order = 10, IsRequired = false)]
        public TimePeriod WorkingTimeSpent { get; set; }

        /// <summary>
        ///     Gets the Owner element of this object.
        /// </summary>
        [DataMember(Name = "Owner", Order = 11, IsRequired = false)]
        public ResourceIdentity Owner { get; set; }

        /// <summary>
        ///     Gets the HoldTime element of this object.
        /// </summary>
        [DataMember(Name = "HoldDateTime", Order = 12, IsRequired = false)]
        public DateTime? HoldDateTime { get; set; }

        /// <summary>
        ///     Gets the ActivationTime element of this object.
        /// </summary>
        [DataMember(Name = "ActivationDateTime", Order = 13, IsRequired = false)]
        public DateTime? ActivationDateTime { get; set; }

        /// <summary>
        ///     Gets the ExpectedFinishDate element of this object.
        /// </summary>
        [DataMember(Name = "ExpectedFinishDateTime", Order = 14, IsRequired = false)]
        public DateTime ExpectedFinishDateTime { get; set; }

        /// <summary>
        ///     Gets the JobState element of this object.
        /// </summary>
        [DataMember(Name = "State", Order = 15, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        ///     Gets the JobPercent element of this object.
        /// </summary>
        [DataMember(Name = "PercentageComplete", Order = 16, IsRequired = false)]
        public short PercentageComplete { get; set; }

        /// <summary>
        ///     Gets the AssociatedCase element of this object.
        /// </summary>
        [DataMember(Name = "AssociatedCase", Order = 17, IsRequired = false)]
        public CaseIdentity AssociatedCase { get; set; }

        /// <summary>
        ///     Gets the Budget element of this object.
        /// </summary>
        [DataMember(Name = "Budget", Order = 18, IsRequired = false)]
        public double Budget { get; set; }

        /// <summary>
        ///     Gets the JobSpend element of this object.
        /// </summary>
        [DataMember(Name = "Spend", Order = 19, IsRequired = false)]
        public double Spend { get; set; }

        /// <summary>
        ///     Gets the JobType element of this object.
        /// </summary>
        [DataMember(Name = "JobType", Order = 20, IsRequired = false)]
        public JobType JobType { get; set; }

        /// <summary>
        ///     Gets the JobVariables element of this object.
        /// </summary>
        [DataMember(Name = "Variables", Order = 21, IsRequired = false)]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        ///     Gets the Milestones element of this object.
        /// </summary>
        [DataMember(Name = "Milestones", Order = 22, IsRequired = false)]
        public JobMilestoneCollection Milestones { get; set; }

        /// <summary>
        ///     Gets the JobEvents element of this object.
        /// </summary>
        [DataMember(Name = "Events", Order = 23, IsRequired = false)]
        public JobEventCollection Events { get; set; }

        /// <summary>
        ///     Gets the Roles element of this object.
        /// </summary>
        [DataMember(Name = "Roles", Order = 24, IsRequired = false)]
        public JobRoleCollection Roles { get; set; }

        /// <summary>
        ///     Gets the Notes element of this object.
        /// </summary>
        [DataMember(Name = "Notes", Order = 25, IsRequired = false)]
        public JobNoteCollection Notes { get; set; }

        /// <summary>
        ///     Gets the SLAStatus element of this object.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA",
            Justification = "same name as in API doc")]
        [DataMember(Name = "SLAStatus", Order = 26, IsRequired = false)]
        public RuntimeSlaStatus SLAStatus { get; set; }

        /// <summary>
        ///     Gets the ProcessType element of this object.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 27, IsRequired = false)]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        ///     Gets the HistoryCollection element of this object.
        /// </summary>
        [DataMember(Name = "HistoryCollection", Order = 28, IsRequired = false)]
        public JobHistoryCollection HistoryCollection { get; set; }

        /// <summary>
        ///     Gets the job score
        /// </summary>
        [DataMember(Name = "Score", Order = 29, IsRequired = false)]
        public int Score { get; set; }

        /// <summary>
        ///     Gets the start date and time of job
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 30, IsRequired = false)]
        public DateTime StartDateTime { get; set; }

        /// <summary>
        ///     Gets the reason for holding a job
        /// </summary>
        [DataMember(Name = "HoldReason", Order = 31, IsRequired = false)]
        public string HoldReason { get; set; }

        /// <summary>
        ///     Gets the Priority element of this object.
        /// </summary>
        [DataMember(Name = "Priority", Order = 32, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        ///     Hook to provide round tripping of objects
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        ///     Convert current SDK model to be a core model.
        /// </summary>
        /// <returns>Instance of Core.JobProperties class.</returns>
        public DalsaTix.Core.Model.Jobs.JobProperties ConvertToCoreModel()
        {
            // Each SDK member is converted separately into a new core object. Members that are
            // null on this object will throw, so this relies on the constructor defaults or on the
            // caller having set them.
            var result = new DalsaTix.Core.Model.Jobs.JobProperties();

            result.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            result.Creator = Creator.ConvertToCoreModel();
            result.CreateDate = CreationDateTime;
            // Nullable dates pass through as-is, so a job that was never activated or held keeps
            // null.
            result.ActivationTime = ActivationDateTime;
            result.AssociatedCase = AssociatedCase.ConvertToCoreModel();
            result.Budget = Budget;
            result.Cost = Cost;
            result.ExpectedCost = ExpectedCost;
            if (ExpectedDuration != null)
                result.ExpectedDurationInSeconds = ExpectedDuration.ConvertToCoreModel().Seconds;
            result.ExpectedFinishDate = ExpectedFinishDateTime;
            result.FinishDate = FinishDateTime;
            result.HoldTime = HoldDateTime;
            if (Owner != null)
                result.Owner = Owner.ConvertToCoreModel();
            // PercentageComplete is a short and is copied without range checking.
            result.JobPercent = PercentageComplete;
            result.JobSpend = Spend;
            // This cast is numeric only. The SDK and core JobStatus values must keep the same
            // numbers, or statuses map silently to the wrong member.
            result.JobStatus = (DalsaTix.Core.Model.Enumerations.JobStatus)Status.Value;
            result.JobState = State;
            // This is a numeric cast like JobStatus, so the JobType numbering must match between
            // the SDK and core.
            result.JobType = (DalsaTix.Core.Model.Enumerations.JobType)JobType.Value;
            //Conversion from SDK model Timeperiod to core model TimeSpan
            if (TimeSpent != null)
                result.TimeSpentInSecs = TimeSpent.ConvertToCoreModel().Seconds;
            result.StartTime = StartDateTime;
            // The SLA fields are written into result.SLAStatus rather than a new object, so that
            // object must exist on a freshly built core JobProperties.
            result.SLAStatus.Level = SLAStatus.Value;
            result.SLAStatus.Name = SLAStatus.FormattedAsText;
            result.SLAStatus.ImagePath = SLAStatus.ImagePath;
            result.Variables = new DalsaTix.Core.Model.Variables.VariableCollection();
            result.Variables = Variables.ConvertToVariableCoreModel();
            result.Score = Score;
            result.ReasonForHold = HoldReason;
            result.Priority = Priority;

            // Milestones, events, notes and history are added into the result's own collections
            // rather than assigned, so the core collections keep their identity.
            foreach (var milestone in Milestones.ConvertToCoreModel())
            {
                result.Milestones.Add(milestone);
            }


            // The loop variable is typed explicitly, so each element is cast to DalsaTix.Core.Model.Jobs.JobEvent
            // and an element of another type throws InvalidCastException.
            foreach (DalsaTix.Core.Model.Jobs.JobEvent jobEvent in Events.ConvertToCoreModel())
            {
                result.Events.Add(jobEvent);
            }

            foreach (var note in Notes.ConvertToCoreModel())
            {
                result.Notes.Add(note);
            }

            foreach (var jh in HistoryCollection.ConvertToCoreModel())
            {
                result.HistoryCollection.Add(jh);
            }

            // Roles get a new core collection and are rebuilt one by one because role type and
            // dynamic role id need handling that a plain collection conversion does not give.
            result.Roles = new DalsaTix.Core.Model.Roles.RoleCollection();
            foreach (JobRole role in Roles)
            {
                var r = new DalsaTix.Core.Model.Roles.Role();
                // This is a numeric cast, so SDK and core role type numbers must stay aligned.
                r.RoleType = (DalsaTix.Core.Model.Enumerations.RoleType)role.RoleType.Value;
                r.Identity = role.Identity.ConvertToCoreModel();
                // The associated resources are written into the collection owned by the new core
                // role rather than assigned.
                role.AssociatedResources.ConvertCollectionToCoreModel(r.AssociatedResources);

                // A dynamic role that carries a dynamic role id (JobRole2) gets it as its core
                // identity id, replacing the id copied on the line above. The reverse conversion
                // below puts the dynamic role id into the identity itself.
                var dynamicRole = role as JobRole2;
                if (role.RoleType.Value == 1 && dynamicRole != null)
                {
                    r.Identity.Id = dynamicRole.DynamicRoleId;
                }

                result.Roles.Add(r);
            }

            return result;
        }

        /// <summary>
        ///     Convert from CoreModel to current SDK Model assigning to the caller object.
        /// </summary>
        /// <param name="coreModelObject">CoreModel to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobProperties coreModelObject)
        {
            // The null check runs before any assignment, so a null argument leaves this object
            // untouched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            // When a core member is null, the current SDK instance (the constructor default) stays
            // in place rather than becoming null.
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
            // ActivationTime and HoldTime are nullable on both sides, so null carries through
            // unchanged.
            ActivationDateTime = coreModelObject.ActivationTime;

            if (coreModelObject.AssociatedCase != null)
            {
                AssociatedCase = new CaseIdentity();
                AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
            }

            Budget = coreModelObject.Budget;
            Cost = coreModelObject.Cost;
            ExpectedCost = coreModelObject.ExpectedCost;
            //Conversion of core model Timespan to SDK Timeperiod
            ExpectedDuration = new TimePeriod(coreModelObject.ExpectedDurationInSeconds);
            // The finish and expected finish dates are non-nullable DateTime values. An unset core
            // value arrives as DateTime.MinValue rather than null.
            ExpectedFinishDateTime = coreModelObject.ExpectedFinishDate;
            FinishDateTime = coreModelObject.FinishDate;
            HoldDateTime = coreModelObject.HoldTime;

            if (coreModelObject.Owner != null)
            {
                Owner = new ResourceIdentity();
                Owner.ConvertFromCoreModel(coreModelObject.Owner);
            }

            if (coreModelObject.Roles != null)
            {
                foreach (DalsaTix.Core.Model.Roles.Role role in coreModelObject.Roles)
                {
                    // The new JobRole must already hold Identity and AssociatedResources
                    // instances, because they are filled in place.
                    JobRole jobRole = new JobRole();
                    jobRole.Identity.ConvertFromCoreModel(role.Identity);
                    jobRole.AssociatedResources.ConvertFromCoreModel(role.AssociatedResources);
                    jobRole.RoleType = new Agility.Sdk.Model.Roles.RoleType();
                    jobRole.RoleType.ConvertFromCoreModel(role.RoleType);

                    // A dynamic role takes the dynamic role id as its identity id.
                    if (jobRole.RoleType.Value == 1)
                    {
                        jobRole.Identity.Id = role.DynamicRoleId;
                    }

                    // Roles are appended to the existing collection. Calling this method twice on
                    // one object adds every role twice.
                    Roles.Add(jobRole);
                }
            }

            StartDateTime = coreModelObject.StartTime;
            PercentageComplete = coreModelObject.JobPercent;
            Spend = coreModelObject.JobSpend;
            // Status and ProcessType are always replaced with new instances, unlike JobType below.
            Status = new JobStatus();
            Status.ConvertFromCoreModel(coreModelObject.JobStatus);
            ProcessType = new ProcessType();
            ProcessType.ConvertFromCoreModel(coreModelObject.ProcessType);
            State = coreModelObject.JobState;
            // JobType is not replaced here. It is updated in place, so it depends on the instance
            // the constructor created being non-null.
            JobType.ConvertFromCoreModel(coreModelObject.JobType);
            //Conversion of core model Timespan to SDK Timeperiod
            TimeSpent = new TimePeriod(coreModelObject.TimeSpentInSecs);

            // WorkingTimeSpent is filled only in this direction. ConvertToCoreModel does not send
            // it back to the core model.
            WorkingTimeSpent = new TimePeriod(coreModelObject.WorkingTimeSpentInSeconds);

            if (coreModelObject.SLAStatus != null)
            {
                // SLAStatus is written into the existing instance rather than replaced. When the
                // core SLA status is null, the previous values remain.
                SLAStatus.Value = coreModelObject.SLAStatus.Level;
                // ImagePath and the text form are copied along with the level, so all three stay
                // consistent with the core status.
                SLAStatus.ImagePath = coreModelObject.SLAStatus.ImagePath;
                SLAStatus.FormattedAsText = coreModelObject.SLAStatus.Name;
            }

            Score = coreModelObject.Score;
            HoldReason = coreModelObject.ReasonForHold;
            Priority = coreModelObject.Priority;
            // Variables is always replaced, so a null core variable collection yields an empty one
            // rather than the previous contents.
            Variables = new JobVariableCollection();

            if (coreModelObject.Variables != null)
            {
                Variables.ConvertFromVariableCoreModel(coreModelObject.Variables);
            }

            // Milestones, events, notes and history are converted into the existing collections. A
            // null core collection leaves the existing contents unchanged.
            if (coreModelObject.Milestones != null)
            {
                Milestones.ConvertFromCoreModel(coreModelObject.Milestones);
            }

            if (coreModelObject.Events != null)
            {
                Events.ConvertFromCoreModel(coreModelObject.Events);
            }

            if (coreModelObject.Notes != null)
            {
                Notes.ConvertFromCoreModel(coreModelObject.Notes);
            }

            if (coreModelObject.HistoryCollection != null)
            {
                HistoryCollection.ConvertFromCoreModel(coreModelObject.HistoryCollection);
            }
        }
    }
}
