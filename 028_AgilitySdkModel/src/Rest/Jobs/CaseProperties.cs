namespace Agility.Sdk.Model.Rest.Jobs
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the details of a Case.
    /// </summary>
    [DataContract(Name = "CaseProperties")]
    public class CaseProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseProperties"/> class.
        /// </summary>
        public CaseProperties()
        {
            // The collections and time periods are created up front because ConvertToRest fills
            // them in place instead of assigning new instances.
            this.TimeSpent = new TimePeriod();
            this.WorkingTimeSpent = new TimePeriod();
            this.ExpectedDuration = new TimePeriod();
            this.Variables = new JobVariableCollection();
            this.Events = new JobEventCollection();
            this.Notes = new JobNoteCollection();
            this.Milestones = new JobMilestoneCollection();
            this.Roles = new JobRoleCollection();
            this.HistoryCollection = new JobHistoryCollection();
        }

        /// <summary>
        /// Gets or sets the id of the process that the case was created from.
        /// </summary>
        [Required]
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the name of the process that the case was created from.
        /// </summary>
        [Required]
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the version of the process that the case was created from.
        /// </summary>
        [Required]
        [DataMember]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets the id of the creator of the case.
        /// </summary>
        [Required]
        [DataMember]
        public string CreatorId { get; set; }

        /// <summary>
        /// Gets or sets the name of the creator of the case.
        /// </summary>
        [Required]
        [DataMember]
        public string CreatorName { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case was created.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime CreationDateTime { get; set; }

        /// <summary>
        /// Gets or sets the time that the case has been worked.
        /// </summary>
        [Required]
        [DataMember]
        public TimePeriod TimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case was completed.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime FinishDateTime { get; set; }

        /// <summary>
        /// Gets or sets the total monetary cost of the case.
        /// </summary>
        [Required]
        [DataMember]
        public double Cost { get; set; }

        /// <summary>
        /// Gets or sets the case's status.
        /// </summary>
        [Required]
        [DataMember]
        public JobStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the estimate of the total time that the case will work in all resource pending states.
        /// </summary>
        [Required]
        [DataMember]
        public TimePeriod ExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets the estimate of the total monetary cost of the case.
        /// </summary>
        [Required]
        [DataMember]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the time for which the case has been worked, excluding time in resource pending states.
        /// </summary>
        [Required]
        [DataMember]
        public TimePeriod WorkingTimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the id of the case owner.
        /// </summary>
        [Required]
        [DataMember]
        public string OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the case owner.
        /// </summary>
        [Required]
        [DataMember]
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case was scheduled to be put on hold.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime? HoldDateTime { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case was scheduled to be activated.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime? ActivationDateTime { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case is expected to fail/complete.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime ExpectedFinishDateTime { get; set; }

        /// <summary>
        /// Gets or sets whether the case is in a resource pending state. For internal use only.
        /// </summary>
        [Required]
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the percentage of completion of the case.
        /// </summary>
        [Required]
        [DataMember]
        public short PercentageComplete { get; set; }

        /// <summary>
        /// Gets or sets any reference number sent in to a process from a Calling Process.
        /// </summary>
        [Required]
        [DataMember]
        public string AssociatedCaseId { get; set; }

        /// <summary>
        /// Gets or sets the budget for the case.
        /// </summary>
        [Required]
        [DataMember]
        public double Budget { get; set; }

        /// <summary>
        /// Gets or sets the amount that has been spent for this case.
        /// </summary>
        [Required]
        [DataMember]
        public double Spend { get; set; }

        /// <summary>
        /// Gets or sets a collection of variables relating to the case.
        /// </summary>
        [Required]
        [DataMember]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets a collection of milestones relating to the case.
        /// </summary>
        [Required]
        [DataMember]
        public JobMilestoneCollection Milestones { get; set; }

        /// <summary>
        /// Gets or sets a collection of events relating to the case.
        /// </summary>
        [Required]
        [DataMember]
        public JobEventCollection Events { get; set; }

        /// <summary>
        /// Gets or sets a collection of roles relating to the case.
        /// </summary>
        [Required]
        [DataMember]
        public JobRoleCollection Roles { get; set; }

        /// <summary>
        /// Gets or sets a collection of notes relating to the case.
        /// </summary>
        [Required]
        [DataMember]
        public JobNoteCollection Notes { get; set; }

        /// <summary>
        /// Gets or sets a value of the slaStatus of the job
        /// </summary>
        [Required]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "same name as in API doc")]
        [DataMember(Name = "SLAStatus", Order = 26, IsRequired = false)]
        public RuntimeSlaStatus SLAStatus { get; set; }

        /// <summary>
        /// Gets or sets a collection of historical states of the case's lifecycle.
        /// </summary>
        [Required]
        [DataMember]
        public JobHistoryCollection HistoryCollection { get; set; }

        /// <summary>
        /// Gets or sets a case scoring as a percentage, with 100 indicating the case completed within its expected
        /// duration and 0 (zero) indicating the case expired at its expected duration.
        /// </summary>
        [Required]
        [DataMember]
        public int Score { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the case was started.
        /// </summary>
        [Required]
        [DataMember]
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the case's (on) hold reason.
        /// </summary>
        [Required]
        [DataMember]
        public string HoldReason { get; set; }

        /// <summary>
        /// Gets or sets the case's priority.
        /// </summary>
        [Required]
        [DataMember]
        public short Priority { get; set; }

        /// <summary>
        /// Populates the REST class from the given SDK structure.
        /// </summary>
        /// <param name="sdkJobProperties">The structure to populate from.</param>
        public void ConvertToRest(Agility.Sdk.Model.Jobs.JobProperties sdkJobProperties)
        {
            // A null source leaves every field at its constructor default, with empty collections
            // and zeroed time periods.
            if (sdkJobProperties != null)
            {
                // ProcessIdentity, Creator, Owner, AssociatedCase, Status and SLAStatus are
                // dereferenced without checks, so each must be non-null on the source.
                this.ProcessId = sdkJobProperties.ProcessIdentity.Id;
                this.ProcessName = sdkJobProperties.ProcessIdentity.Name;
                this.ProcessVersion = sdkJobProperties.ProcessIdentity.Version;
                this.CreatorId = sdkJobProperties.Creator.Id;
                this.CreatorName = sdkJobProperties.Creator.Name;
                this.CreationDateTime = sdkJobProperties.CreationDateTime;
                // TimeSpent is filled in place, so its constructor instance must still be present;
                // a caller that set it to null would cause a NullReferenceException.
                this.TimeSpent.PopulateRestTimePeriodClass(sdkJobProperties.TimeSpent);
                this.FinishDateTime = sdkJobProperties.FinishDateTime;
                this.Cost = sdkJobProperties.Cost;
                // Status and SLAStatus are rebuilt each call and copied field by field, so the
                // REST object never shares them with the SDK structure.
                this.Status = new JobStatus();
                this.Status.Value = sdkJobProperties.Status.Value;
                this.Status.FormattedAsText = sdkJobProperties.Status.FormattedAsText;
                this.ExpectedDuration.PopulateRestTimePeriodClass(sdkJobProperties.ExpectedDuration);
                this.ExpectedCost = sdkJobProperties.ExpectedCost;
                this.WorkingTimeSpent.PopulateRestTimePeriodClass(sdkJobProperties.WorkingTimeSpent);
                this.OwnerId = sdkJobProperties.Owner.Id;
                this.OwnerName = sdkJobProperties.Owner.Name;
                // HoldDateTime and ActivationDateTime stay nullable and pass through as they are,
                // so a case that was never held or activated keeps them null.
                this.HoldDateTime = sdkJobProperties.HoldDateTime;
                this.ActivationDateTime = sdkJobProperties.ActivationDateTime;
                this.ExpectedFinishDateTime = sdkJobProperties.ExpectedFinishDateTime;
                this.State = sdkJobProperties.State;
                this.PercentageComplete = sdkJobProperties.PercentageComplete;
                this.AssociatedCaseId = sdkJobProperties.AssociatedCase.CaseId;
                this.Budget = sdkJobProperties.Budget;
                this.Spend = sdkJobProperties.Spend;
                // The collection converters append, so calling ConvertToRest twice on one instance
                // duplicates Variables, Milestones, Events, Roles, Notes and HistoryCollection
                // entries.
                this.Variables.ConvertToRestSdk(sdkJobProperties.Variables);
                this.Milestones.ConvertToRestSdk(sdkJobProperties.Milestones);
                this.Events.ConvertToRestSdk(sdkJobProperties.Events);
                // Roles uses a differently named converter, ConvertToRestSdkJobRole, unlike the
                // other collections.
                this.Roles.ConvertToRestSdkJobRole(sdkJobProperties.Roles);
                this.Notes.ConvertToRestSdk(sdkJobProperties.Notes);
                this.SLAStatus = new RuntimeSlaStatus();
                this.SLAStatus.Value = sdkJobProperties.SLAStatus.Value;
                this.SLAStatus.FormattedAsText = sdkJobProperties.SLAStatus.FormattedAsText;
                this.SLAStatus.ImagePath = sdkJobProperties.SLAStatus.ImagePath;
                this.HistoryCollection.ConvertToRestSdk(sdkJobProperties.HistoryCollection);
                this.Score = sdkJobProperties.Score;
                this.StartDateTime = sdkJobProperties.StartDateTime;
                this.HoldReason = sdkJobProperties.HoldReason;
                this.Priority = sdkJobProperties.Priority;
            }
        }
    }
}
