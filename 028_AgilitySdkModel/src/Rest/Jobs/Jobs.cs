/*
 * Converts job data from the SDK model into REST transfer objects that are serialized with
 * data-contract attributes. Each REST type has a ConvertToRestSdk-style method that copies fields
 * from its SDK counterpart. Each collection type loops over the SDK collection, builds a new REST
 * item, has that item convert itself, and appends it. A null source leaves the target unchanged,
 * but nested SDK objects are dereferenced without checks unless noted. JobProperties must be
 * constructed before conversion, because ConvertToRest fills the nested objects the constructor
 * creates rather than replacing them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Rest.Variables;

namespace Agility.Sdk.Model.Rest.Jobs
{
    /// <summary>
    /// Pairs a numeric code with its display text, in the same shape as JobType and the status
    /// objects built below. No converter is defined here, so callers set both members themselves.
    /// </summary>
    [DataContract]
    public class JobHistoryStatus
    {
        [DataMember()]
        public Int16 Value { get; set; }
        [DataMember()]
        public string FormattedAsText { get; set; }
    }
    /// <summary>
    /// This class has no DataContract attribute, so DataContractSerializer ignores the DataMember
    /// attributes here and serializes the public read/write properties by its plain-type rules.
    /// JobCount is set by the caller and is not derived from Jobs.
    /// </summary>
    public class JobList
    {
        [DataMember()]
        public JobSummaryCollection Jobs { get; set; }
        [DataMember()]
        public int JobCount { get; set; }
    }
    /// <summary>
    /// REST form of a job milestone, filled by copying from the SDK milestone.
    /// </summary>
    [DataContract(Name = "JobMilestone")]
    public class JobMilestone
    {
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public DateTime TargetDateTime { get; set; }
        [DataMember()]
        public DateTime? ActualDateTime { get; set; }

        /// <summary>
        /// If the argument is null, the instance keeps its current values. ActualDateTime is copied
        /// as is, so a null source value stays null.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobMilestone sdkJobMilestone)
        {
            if (sdkJobMilestone != null)
            {
                Name = sdkJobMilestone.Name;
                TargetDateTime = sdkJobMilestone.TargetDateTime;
                ActualDateTime = sdkJobMilestone.ActualDateTime;
            }
        }
    }
    /// <summary>
    /// Holds REST milestones built one by one from SDK milestones by ConvertToRestSdk.
    /// </summary>
    [CollectionDataContract]
    public class JobMilestoneCollection : DalsaTix.Core.Model.BaseCollection<JobMilestone>
    {
        /// <summary>
        /// Appends to any existing items rather than clearing first, so converting twice doubles
        /// the contents. A null element in the source still adds a default JobMilestone, because
        /// the item converter ignores null.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobMilestoneCollection sdkJobMilestoneCollection)
        {
            if (sdkJobMilestoneCollection != null)
            {
                foreach (Sdk.Model.Jobs.JobMilestone sdkJobMilestone in sdkJobMilestoneCollection)
                {
                    JobMilestone myMilestone = new JobMilestone();
                    myMilestone.ConvertToRestSdk(sdkJobMilestone);
                    this.Add(myMilestone);
                }
            }
        }
    }
    /// <summary>
    /// The Required attributes only matter to DataAnnotations validation that a caller runs.
    /// ConvertToRestSdk does not check them and can leave members null if the source values are
    /// null.
    /// </summary>
    [DataContract(Name = "JobInfo")]
    public class JobInfo
    {
        [Required]
        [DataMember()]
        public string JobId { get; set; }
        [Required]
        [DataMember()]
        public string ProcessId { get; set; }
        [Required]
        [DataMember()]
        public string ProcessName { get; set; }
        [Required]
        [DataMember()]
        public string CreatorId { get; set; }
        [Required]
        [DataMember()]
        public string CreatorName { get; set; }
        [Required]
        [DataMember()]
        public DateTime StartDateTime { get; set; }
        [Required]
        [DataMember()]
        public DateTime CreationDateTime { get; set; }
        [Required]
        [DataMember()]
        public JobStatus Status { get; set; }

        /// <summary>
        /// JobIdentity, Process, Creator and Status on the source must be non-null. A null one
        /// throws NullReferenceException partway through and leaves the earlier members already
        /// assigned.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobInfo sdkJobInfo)
        {
            if(sdkJobInfo != null)
            {
                JobId = sdkJobInfo.JobIdentity.Id;
                ProcessId = sdkJobInfo.Process.Id;
                ProcessName = sdkJobInfo.Process.Name;
                CreatorId = sdkJobInfo.Creator.Id;
                CreatorName = sdkJobInfo.Creator.Name;
                CreationDateTime = sdkJobInfo.CreationDateTime;
                StartDateTime = sdkJobInfo.StartDateTime;
                // A fresh JobStatus is built and its two members are copied, so the REST object
                // holds no reference to the SDK status object.
                Status = new JobStatus();
                Status.Value = sdkJobInfo.Status.Value;
                Status.FormattedAsText = sdkJobInfo.Status.FormattedAsText;
            }
            
        }
    }
    /// <summary>
    /// REST form of a job note, including the resource that wrote it and the note type.
    /// </summary>
    [DataContract(Name = "JobNote")]
    public class JobNote
    {
        [DataMember()]
        public DateTime? CreatedDateTime { get; set; }
        [DataMember()]
        public string NoteText { get; set; }
        [DataMember()]
        public string ResourceId { get; set; }
        [DataMember()]
        public string ResourceName { get; set; }
        [DataMember()]
        public string NoteTypeId { get; set; }
        [DataMember()]
        public string NoteTypeDescription { get; set; }

        /// <summary>
        /// A null argument leaves the note unchanged. A non-null note whose Resource is null throws
        /// NullReferenceException after CreatedDateTime and NoteText are set.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobNote sdkJobNote)
        {
            if(sdkJobNote != null)
            {
                CreatedDateTime = sdkJobNote.CreatedDateTime;
                NoteText = sdkJobNote.NoteText;
                ResourceId = sdkJobNote.Resource.Id;
                ResourceName = sdkJobNote.Resource.Name;
                NoteTypeId = sdkJobNote.NoteTypeId;
                NoteTypeDescription = sdkJobNote.NoteTypeDescription;
            }

        }
    }
    /// <summary>
    /// Holds REST JobInfo items converted from an SDK JobInfo collection.
    /// </summary>
    [CollectionDataContract]
    public class JobInfoCollection : DalsaTix.Core.Model.BaseCollection<JobInfo>
    {
        /// <summary>
        /// Appends without clearing. A null source entry adds a JobInfo whose members all keep
        /// their defaults.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobInfoCollection sdkJobInfoCollection)
        {
            if(sdkJobInfoCollection != null)
            {
                foreach (Sdk.Model.Jobs.JobInfo j in sdkJobInfoCollection)
                {
                    JobInfo restJobInfo = new JobInfo();
                    restJobInfo.ConvertToRestSdk(j);
                    this.Add(restJobInfo);
                }
            }
        }
    }
    /// <summary>
    /// Holds REST notes converted from an SDK note collection, using the same append pattern as the
    /// other collections.
    /// </summary>
    [CollectionDataContract]
    public class JobNoteCollection : DalsaTix.Core.Model.BaseCollection<JobNote>
    {
        /// <summary>
        /// Each call adds one REST note per source entry to the existing contents. A null source
        /// collection adds nothing.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobNoteCollection sdkJobNoteCollection)
        {
            if (sdkJobNoteCollection != null)
            {
                foreach (Sdk.Model.Jobs.JobNote sdkJobNote in sdkJobNoteCollection)
                {
                    JobNote restJobNote = new JobNote();
                    restJobNote.ConvertToRestSdk(sdkJobNote);
                    this.Add(restJobNote);
                }
            }
        }
    }
    /// <summary>
    /// Full REST view of a job: identity, timing, cost, ownership, SLA and type codes, plus nested
    /// variable, milestone, event, role, note and history collections.
    /// </summary>
    [DataContract(Name = "JobProperties")]
    public class JobProperties
    {
        /// <summary>
        /// ConvertToRest calls methods on these nested objects instead of assigning them, so they
        /// must exist first. DataContractSerializer does not run constructors when deserializing,
        /// so on a deserialized instance these members are null unless the payload supplies them.
        /// </summary>
        public JobProperties()
        {
            TimeSpent = new TimePeriod();
            WorkingTimeSpent = new TimePeriod();
            ExpectedDuration = new TimePeriod();
            Variables = new JobVariableCollection();
            Events = new JobEventCollection();
            Notes = new JobNoteCollection();
            Milestones = new JobMilestoneCollection();
            Roles = new JobRoleCollection();
            HistoryCollection = new JobHistoryCollection();
        }
        [DataMember()]
        public string ProcessId { get; set; }
        [DataMember()]
        public string ProcessName { get; set; }
        [DataMember()]
        public double ProcessVersion { get; set; }
        [DataMember()]
        public string CreatorId { get; set; }
        [DataMember()]
        public string CreatorName { get; set; }
        [DataMember()]
        public DateTime CreationDateTime { get; set; }
        [DataMember()]
        public TimePeriod TimeSpent { get; set; }
        [DataMember()]
        public DateTime FinishDateTime { get; set; }
        [DataMember()]
        public double Cost { get; set; }
        [DataMember()]
        public JobStatus Status { get; set; }
        [DataMember()]
        public TimePeriod ExpectedDuration { get; set; }
        [DataMember()]
        public double ExpectedCost { get; set; }
        [DataMember()]
        public TimePeriod WorkingTimeSpent { get; set; }
        [DataMember()]
        public string OwnerId { get; set; }
        [DataMember()]
        public string OwnerName { get; set; }
        [DataMember()]
        public DateTime? HoldDateTime { get; set; }
        [DataMember()]
        public DateTime? ActivationDateTime { get; set; }
        [DataMember()]
        public DateTime ExpectedFinishDateTime { get; set; }
        [DataMember()]
        public string State { get; set; }
        [DataMember()]
        public Int16 PercentageComplete { get; set; }
        [DataMember()]
        public string AssociatedCaseId { get; set; }
        [DataMember()]
        public string AssociatedCaseReference { get; set; }
        [DataMember()]
        public double Budget { get; set; }
        [DataMember()]
        public double Spend { get; set; }
        [DataMember()]
        public JobType JobType { get; set; }
        [DataMember()]
        public JobVariableCollection Variables { get; set; }
        [DataMember()]
        public JobMilestoneCollection Milestones { get; set; }
        [DataMember()]
        public JobEventCollection Events { get; set; }
        [DataMember()]
        public JobRoleCollection Roles { get; set; }
        [DataMember()]
        public JobNoteCollection Notes { get; set; }
        /// <summary>
        /// This is the only member here with an explicit Order. DataContractSerializer writes
        /// ordered members after all unordered ones, so SLAStatus comes last in the serialized
        /// form. IsRequired false lets the payload omit it.
        /// </summary>
        [DataMember(Name = "SLAStatus", IsRequired = false, Order = 26)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA",
            Justification = "same name as in API doc")]
        public RuntimeSlaStatus SLAStatus { get; set; }
        [DataMember()]
        public ProcessType ProcessType { get; set; }
        [DataMember()]
        public JobHistoryCollection HistoryCollection { get; set; }
        [DataMember()]
        public Int32 Score { get; set; }
        [DataMember()]
        public DateTime StartDateTime { get; set; }
        [DataMember()]
        public string HoldReason { get; set; }
        [DataMember()]
        public Int16 Priority { get; set; }
        [DataMember()]
        public string Language { get; set; }
        [DataMember()]
        public string SupportingInfo { get; set; }
        [DataMember()]
        public string WorkTypeId { get; set; }
        [DataMember()]
        public string WorkTypeName { get; set; }

        /// <summary>
        /// Entry point for the richer SDK type. The argument is passed to ConvertToRest unchanged,
        /// so everything that method copies is filled first, then the four extra members.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobProperties2 sdkJobProperties)
        {
            if (sdkJobProperties != null)
            {
                // Running the shared conversion first means a failure there leaves Language and
                // the work type members untouched. WorkQueueDefinition must be non-null, or the
                // work type lines throw.
                ConvertToRest(sdkJobProperties);
                Language = sdkJobProperties.Language;
                SupportingInfo = sdkJobProperties.SupportingInfo;
                WorkTypeId = sdkJobProperties.WorkQueueDefinition.Id;
                WorkTypeName = sdkJobProperties.WorkQueueDefinition.Name;
            }
        }

        /// <summary>
        /// Copies every SDK member into this instance. ProcessIdentity, Creator, Status, Owner,
        /// AssociatedCase, JobType, SLAStatus and ProcessType on the source are dereferenced
        /// without checks, so a null one throws and leaves the members set before it in place.
        /// </summary>
        public void ConvertToRest(Sdk.Model.Jobs.JobProperties sdkJobProperties)
        {
            if (sdkJobProperties != null)
            {
                ProcessId = sdkJobProperties.ProcessIdentity.Id;
                ProcessName = sdkJobProperties.ProcessIdentity.Name;
                ProcessVersion = sdkJobProperties.ProcessIdentity.Version;
                CreatorId = sdkJobProperties.Creator.Id;
                CreatorName = sdkJobProperties.Creator.Name;
                CreationDateTime = sdkJobProperties.CreationDateTime;
                // This fills the TimePeriod created in the constructor. If TimeSpent were set to
                // null beforehand, this line would throw NullReferenceException.
                TimeSpent.PopulateRestTimePeriodClass(sdkJobProperties.TimeSpent);
                FinishDateTime = sdkJobProperties.FinishDateTime;
                Cost = sdkJobProperties.Cost;
                // Status, JobType, SLAStatus and ProcessType are each rebuilt as new objects on
                // every call, so repeated conversion replaces them instead of merging.
                Status = new JobStatus();
                Status.Value = sdkJobProperties.Status.Value;
                Status.FormattedAsText = sdkJobProperties.Status.FormattedAsText;
                ExpectedDuration.PopulateRestTimePeriodClass(sdkJobProperties.ExpectedDuration);
                ExpectedCost = sdkJobProperties.ExpectedCost;
                WorkingTimeSpent.PopulateRestTimePeriodClass(sdkJobProperties.WorkingTimeSpent);
                OwnerId = sdkJobProperties.Owner.Id;
                OwnerName = sdkJobProperties.Owner.Name;
                HoldDateTime = sdkJobProperties.HoldDateTime;
                ActivationDateTime = sdkJobProperties.ActivationDateTime;
                ExpectedFinishDateTime = sdkJobProperties.ExpectedFinishDateTime;
                State = sdkJobProperties.State;
                PercentageComplete = sdkJobProperties.PercentageComplete;
                AssociatedCaseId = sdkJobProperties.AssociatedCase.CaseId;
                AssociatedCaseReference = sdkJobProperties.AssociatedCase.CaseReference;
                Budget = sdkJobProperties.Budget;
                Spend = sdkJobProperties.Spend;
                JobType = new JobType();
                JobType.Value = sdkJobProperties.JobType.Value;
                JobType.FormattedAsText = sdkJobProperties.JobType.FormattedAsText;
                // The milestone, note and role converters append. Calling ConvertToRest twice on
                // one instance therefore leaves each of those lists holding two copies of every
                // source item.
                Variables.ConvertToRestSdk(sdkJobProperties.Variables);
                Milestones.ConvertToRestSdk(sdkJobProperties.Milestones);
                Events.ConvertToRestSdk(sdkJobProperties.Events);
                // Uses the JobRole-based converter, which takes the role Id from Identity.Id
                // whatever the role type is. The Role-based path instead chooses between Id and
                // DynamicRoleId.
                Roles.ConvertToRestSdkJobRole(sdkJobProperties.Roles);
                Notes.ConvertToRestSdk(sdkJobProperties.Notes);
                // Unlike the two-member status objects, the SLA status also carries ImagePath, and
                // all three members are copied.
                SLAStatus = new RuntimeSlaStatus();
                SLAStatus.Value = sdkJobProperties.SLAStatus.Value;
                SLAStatus.FormattedAsText = sdkJobProperties.SLAStatus.FormattedAsText;
                SLAStatus.ImagePath = sdkJobProperties.SLAStatus.ImagePath;
                ProcessType = new ProcessType();
                ProcessType.Value = sdkJobProperties.ProcessType.Value;
                ProcessType.FormattedAsText = sdkJobProperties.ProcessType.FormattedAsText;
                HistoryCollection.ConvertToRestSdk(sdkJobProperties.HistoryCollection);
                Score = sdkJobProperties.Score;
                StartDateTime = sdkJobProperties.StartDateTime;
                HoldReason = sdkJobProperties.HoldReason;
                Priority = sdkJobProperties.Priority;
            }
        }
    }
    /// <summary>
    /// REST result of a job query: the matched jobs, the total count, the work type field names and
    /// the query's column names.
    /// </summary>
    public class JobQueryResult
    {
        [DataMember()]
        public JobList JobList { get; set; }
        [DataMember()]
        public System.Collections.Specialized.StringCollection QueryColumns { get; set; }
        [DataMember()]
        public WorkType.WorkTypeFieldNameCollection WorkTypeFields { get; set; }
        [DataMember()]
        public int TotalJobCount { get; set; }

        /// <summary>
        /// A null result leaves all four members unchanged. Otherwise each member is replaced with
        /// a newly built object, so the method can be re-run without duplicating any contents.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Queries.JobQueryResult2 sdkJobQueryResult)
        {
            if(sdkJobQueryResult != null)
            {
                JobList = new JobList();
                // JobCount is copied from the source, not counted from Jobs. TotalJobCount is
                // copied separately and can differ, for example 20 jobs returned out of 350
                // matches.
                JobList.JobCount = sdkJobQueryResult.JobCount;
                JobList.Jobs = new JobSummaryCollection();
                JobList.Jobs.ConvertToRestSdk(sdkJobQueryResult.Jobs);
                TotalJobCount = sdkJobQueryResult.TotalJobCount;
                WorkTypeFields = new Rest.WorkType.WorkTypeFieldNameCollection();
                // WorkQueueFields must be non-null, because foreach over a null collection throws
                // NullReferenceException. Each identity becomes one WorkTypeFieldName carrying its
                // Name and DisplayName.
                foreach(Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentity sdkIdentity in 
                    sdkJobQueryResult.WorkQueueFields)
                {
                    WorkTypeFields.Add(new Rest.WorkType.WorkTypeFieldName()
                    {
                        DisplayName = sdkIdentity.DisplayName,
                        Name = sdkIdentity.Name,

                    });
                }
                // Columns must also be non-null. The names are copied one at a time, in source
                // order, into a new StringCollection.
                QueryColumns = new System.Collections.Specialized.StringCollection();
                foreach(string qc in sdkJobQueryResult.Columns)
                {
                    QueryColumns.Add(qc);
                }
            }
        }
    }
    /// <summary>
    /// REST form of a role on a job, with its resources. Three converters accept different SDK role
    /// shapes and fill the same four members.
    /// </summary>
    public class JobRole
    {
        [DataMember()]
        public string RoleName { get; set; }
        [DataMember()]
        public short RoleType { get; set; }
        [DataMember()]
        public string Id { get; set; }
        [DataMember()]
        public Resource.ResourceSummaryCollection AssociatedResources { get; set; }

        /// <summary>
        /// AssociatedResources is rebuilt from the source's resource identities, keeping only Id
        /// and Name. For example, a Role with RoleType 1 and DynamicRoleId "D7" ends with Id "D7"
        /// and its Id member ignored.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Roles.Role sdkRole)
        {
            if(sdkRole != null)
            {
                AssociatedResources = new Resource.ResourceSummaryCollection();
                foreach(Sdk.Model.Resources.ResourceIdentity resId in sdkRole.AssociatedResources)
                {
                    AssociatedResources.Add(new Resource.ResourceSummary
                    {
                        Id = resId.Id,
                        Name = resId.Name,
                    });
                }
                RoleName = sdkRole.Name;
                RoleType = sdkRole.RoleType;
                // Only types 0 and 1 set Id. For any other RoleType value, Id keeps whatever it
                // held before, which is null on a new JobRole.
                if(RoleType == 0)
                {
                    Id = sdkRole.Id;
                }
                else if(RoleType == 1)
                {
                    Id = sdkRole.DynamicRoleId;
                }
            }
        }
        /// <summary>
        /// Identity and RoleType must be non-null. Id always comes from Identity.Id, with no branch
        /// on RoleType.
        /// </summary>
        public void ConvertToRestSdkJobRole(Sdk.Model.Jobs.JobRole sdkJobRole)
        {
            if(sdkJobRole != null)
            {
                AssociatedResources = new Resource.ResourceSummaryCollection();
                foreach(Sdk.Model.Resources.ResourceIdentity resId in sdkJobRole.AssociatedResources)
                {
                    AssociatedResources.Add(new Resource.ResourceSummary
                    
                    {    
                        Id = resId.Id,
                        Name = resId.Name,
                    });
                }
                RoleName = sdkJobRole.Identity.Name;
                RoleType = sdkJobRole.RoleType.Value;
                Id = sdkJobRole.Identity.Id;
            }
        }

        /// <summary>
        /// Follows the same rule as ConvertToRestSdk: type 0 takes Identity.Id, type 1 takes
        /// DynamicRoleId, and other types leave Id unchanged. Identity and RoleType must be
        /// non-null.
        /// </summary>
        public void ConvertToRestSdkJobRole2(Sdk.Model.Jobs.JobRole2 sdkJobRole2)
        {
            if(sdkJobRole2 != null)
            {
                AssociatedResources = new Resource.ResourceSummaryCollection();
                foreach(Sdk.Model.Resources.ResourceIdentity resId in sdkJobRole2.AssociatedResources)
                {
                    AssociatedResources.Add(new Resource.ResourceSummary
                    {
                        Id = resId.Id,
                        Name = resId.Name,
                    });
                }
                RoleName = sdkJobRole2.Identity.Name;
                RoleType = sdkJobRole2.RoleType.Value;
                if(RoleType == 0)
                {
                    Id = sdkJobRole2.Identity.Id;
                }
                else if(RoleType == 1)
                {
                    Id = sdkJobRole2.DynamicRoleId;
                }
            }
        }
    }
    /// <summary>
    /// Pairs a resource id with its name for a role member.
    /// </summary>
    [DataContract(Name = "JobRoleMember")]
    public class JobRoleMember
    {
        [DataMember()]
        public string ResourceId { get; set; }
        [DataMember()]
        public string ResourceName { get; set; }
    }
    /// <summary>
    /// Carries a job state string. It has no DataContract attribute, so the plain-type
    /// serialization rules apply.
    /// </summary>
    public class JobState
    {
        [DataMember()]
        public string State { get; set; }
    }

    /// <summary>
    /// Compact REST view of a job, as listed in query results, including SLA status, state, budget
    /// figures and work type field values.
    /// </summary>
    public class JobSummary
    {
        [DataMember()]
        public string JobId { get; set; }
        [DataMember()]
        public JobStatus Status { get; set; }
        [DataMember()]
        public string ProcessId { get; set; }
        [DataMember()]
        public string ProcessName { get; set; }
        [DataMember()]
        public string AssociatedCaseId { get; set; }
        [DataMember()]
        public string CustomData { get; set; }
        [DataMember()]
        public string CreatorId { get; set; }
        [DataMember()]
        public string CreatorName { get; set; }
        [DataMember()]
        public DateTime CreationDateTime { get; set; }
        [DataMember()]
        public DateTime? FinishDateTime { get; set; }
        [DataMember()]
        public Int16 Priority { get; set; }
        [DataMember()]
        public RuntimeSlaStatus SlaStatus { get; set; }
        [DataMember()]
        public string JobState { get; set; }
        [DataMember()]
        public Agility.Sdk.Model.Activities.WorkTypeFieldCollection WorkTypeFields { get; set; }
        [DataMember()]
        public DateTime DueDateTime { get; set; }
        [DataMember()]
        public DateTime StartDateTime { get; set; }
        [DataMember()]
        public string OwnerName { get; set; }
        [DataMember()]
        public Int16 Score { get; set; }
        [DataMember()]
        public string Language { get; set; }
        [DataMember()]
        public double Budget { get; set; }
        [DataMember()]
        public double ExpectedCost { get; set; }
        [DataMember()]
        public double Spend { get; set; }
        [DataMember()]
        public string CaseReference { get; set; }
        [DataMember()]
        public Int16 StatePercentage { get; set; }
        [DataMember()]
        public string SuspendReason { get; set; }
        [DataMember()]
        public string OwnerProfilePictureName { get; set; }
        [DataMember()]
        public string CreatorProfilePictureName { get; set; }

        /// <summary>
        /// A null summary leaves the instance unchanged. Identity, Process, Creator, Owner,
        /// SlaStatus and Status must be non-null. AssociatedCase is the only nested object checked
        /// before use.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobSummary sdkJobSummary)
        {
            if(sdkJobSummary != null)
            {
                JobId = sdkJobSummary.Identity.Id;
                ProcessName = sdkJobSummary.Process.Name;
                ProcessId = sdkJobSummary.Process.Id;
                // When there is no associated case, AssociatedCaseId keeps its previous value,
                // which is null on a new summary. CaseReference is copied from CaseRef regardless.
                if(sdkJobSummary.AssociatedCase != null)
                {
                    AssociatedCaseId = sdkJobSummary.AssociatedCase.CaseId;
                }
                
                Budget = sdkJobSummary.Budget;
                CaseReference = sdkJobSummary.CaseRef;
                CreationDateTime = sdkJobSummary.CreationDateTime;
                CreatorId = sdkJobSummary.Creator.Id;
                CreatorName = sdkJobSummary.Creator.Name;
                CreatorProfilePictureName = sdkJobSummary.CreatorProfilePictureName;
                CustomData = sdkJobSummary.CustomData;
                DueDateTime = sdkJobSummary.DueDateTime;
                ExpectedCost = sdkJobSummary.ExpectedCost;
                FinishDateTime = sdkJobSummary.FinishDateTime;
                JobState = sdkJobSummary.JobState;
                Language = sdkJobSummary.Language;
                OwnerName = sdkJobSummary.Owner.Name;
                OwnerProfilePictureName = sdkJobSummary.OwnerProfilePictureName;
                Priority = sdkJobSummary.Priority;
                // SlaStatus and Status are built fresh and copied member by member, so they share
                // no references with the SDK summary.
                SlaStatus = new RuntimeSlaStatus();
                SlaStatus.Value = sdkJobSummary.SlaStatus.Value;
                SlaStatus.FormattedAsText = sdkJobSummary.SlaStatus.FormattedAsText;
                SlaStatus.ImagePath = sdkJobSummary.SlaStatus.ImagePath;
                Spend = sdkJobSummary.Spend;
                StartDateTime = sdkJobSummary.StartDateTime;
                StatePercentage = sdkJobSummary.StatePercentage;
                Status = new JobStatus();
                Status.FormattedAsText = sdkJobSummary.Status.FormattedAsText;
                Status.Value = sdkJobSummary.Status.Value;
                SuspendReason = sdkJobSummary.SuspendReason;
                Score = sdkJobSummary.Score;
                // A new collection is created before it is populated, so fields from a previous
                // conversion are discarded rather than appended to.
                WorkTypeFields = new Agility.Sdk.Model.Activities.WorkTypeFieldCollection();
                WorkTypeFields.PopulateRestWorkTypeFieldCollection(sdkJobSummary.Fields);
            }
        }
    }

    /// <summary>
    /// Holds REST roles and can be filled from three different SDK role collections, each through
    /// the matching JobRole converter.
    /// </summary>
    [CollectionDataContract()]
    public class JobRoleCollection : DalsaTix.Core.Model.BaseCollection<JobRole>
    {
        /// <summary>
        /// Appends one JobRole per source Role, with Id chosen by RoleType. A null source
        /// collection adds nothing.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Roles.RoleCollection sdkRoleCollection)
        {
            if(sdkRoleCollection != null)
            {
                foreach(Sdk.Model.Roles.Role sdkRole in sdkRoleCollection)
                {
                    JobRole jobRole = new JobRole();
                    jobRole.ConvertToRestSdk(sdkRole);
                    this.Add(jobRole);
                }
            }
        }
        /// <summary>
        /// Appends one JobRole per SDK JobRole, using Identity.Id as the Id.
        /// JobProperties.ConvertToRest uses this path.
        /// </summary>
        public void ConvertToRestSdkJobRole(Sdk.Model.Jobs.JobRoleCollection sdkJobRoleCollection)
        {
            if(sdkJobRoleCollection != null)
            {
                foreach(Sdk.Model.Jobs.JobRole sdkJobRole in sdkJobRoleCollection)
                {
                    JobRole jobRole = new JobRole();
                    jobRole.ConvertToRestSdkJobRole(sdkJobRole);
                    this.Add(jobRole);
                }
            }
        }
        /// <summary>
        /// Appends one JobRole per JobRole2, with Id chosen by RoleType as in the Role-based
        /// converter.
        /// </summary>
        public void ConvertToRestSdkJobRole2(Sdk.Model.Jobs.JobRole2Collection sdkJobRole2Collection)
        {
            if(sdkJobRole2Collection != null)
            {
                foreach(Sdk.Model.Jobs.JobRole2 sdkJobRole2 in sdkJobRole2Collection)
                {
                    JobRole jobRole = new JobRole();
                    jobRole.ConvertToRestSdkJobRole2(sdkJobRole2);
                    this.Add(jobRole);
                }
            }
        }
    }

    /// <summary>
    /// Holds the REST job summaries that JobQueryResult places in its JobList.
    /// </summary>
    [CollectionDataContract()]
    public class JobSummaryCollection : DalsaTix.Core.Model.BaseCollection<JobSummary>
    {
        /// <summary>
        /// Appends without clearing. JobQueryResult always passes a fresh instance, so its Jobs
        /// list holds exactly the converted source items.
        /// </summary>
        public void ConvertToRestSdk(Sdk.Model.Jobs.JobSummaryCollection sdkJobSummaryCollection)
        {
            if(sdkJobSummaryCollection != null)
            {
                foreach(Sdk.Model.Jobs.JobSummary sdkJobSummary in sdkJobSummaryCollection)
                {
                    JobSummary j = new JobSummary();
                    j.ConvertToRestSdk(sdkJobSummary);
                    this.Add(j);
                }
            }
        }
    }
    /// <summary>
    /// Numeric job type code with its display text, rebuilt by JobProperties.ConvertToRest from the
    /// SDK job type.
    /// </summary>
    [DataContract]
    public class JobType
    {
        [DataMember()]
        public Int16 Value { get; set; }
        [DataMember()]
        public string FormattedAsText { get; set; }
    }
    /// <summary>
    /// Sets an explicit XML namespace instead of the default that DataContractSerializer derives
    /// from the CLR namespace, so serialized payloads must use exactly this namespace to bind. It
    /// has no converter and is populated by callers.
    /// </summary>
    [DataContract(Name = "NewJobAndProgress", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewJobAndProgress
    {
        [DataMember()]
        public string ProcessId { get; set; }
        [DataMember()]
        public string ProcessName { get; set; }
        [DataMember()]
        public JobInitialization JobInitialization { get; set; }
        [DataMember()]
        public Capture.NewDocument2Collection Documents { get; set; }
        [DataMember()]
        public VariableIdCollection VariablesToReturn { get; set; }
    }
}
