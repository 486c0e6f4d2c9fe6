namespace Agility.Sdk.Model.Rest.Jobs
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a historical state in the lifecycle of a given Task of a Case.
    /// </summary>
    [DataContract(Name = "JobHistory")]
    public class JobHistory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistory"/> class.
        /// </summary>
        public JobHistory()
        {
            // The five time periods are created here because ConvertToRestSdk fills them in place
            // rather than assigning them.
            this.TimeSpent = new TimePeriod();
            this.WorkingTimeSpent = new TimePeriod();
            this.TimePending = new TimePeriod();
            this.WorkingTimePending = new TimePeriod();
            this.ExpectedDuration = new TimePeriod();
        }

        /// <summary>
        /// Gets or sets the sub job id of that state.
        /// </summary>
        [DataMember]
        public string SubJobId { get; set; }

        /// <summary>
        /// Gets or sets the node id of that state.
        /// </summary>
        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the name of that state's node.
        /// </summary>
        [DataMember]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the node type of that state.
        /// </summary>
        [DataMember]
        public NodeType NodeType { get; set; }

        /// <summary>
        /// Gets or sets the id of the case of the given state.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the current depth of embedded processes for the given state.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the id of the resource that worked that state.
        /// </summary>
        [DataMember]
        public string PerformingResourceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the resource that worked that state.
        /// </summary>
        [DataMember]
        public string PerformingResourceName { get; set; }

        /// <summary>
        /// Gets or sets the date and time that that state occurred.
        /// </summary>
        [DataMember]
        public DateTime DateTimeOccurred { get; set; }

        /// <summary>
        /// Gets or sets the id of the process that the case being worked was created from.
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the name of the process that the case being worked was created from.
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the version of the process that the case being worked was created from.
        /// </summary>
        [DataMember]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets the monetary cost of that state.
        /// </summary>
        [DataMember]
        public double Cost { get; set; }

        /// <summary>
        /// Gets or sets the estimated cost of that state.
        /// </summary>
        [DataMember]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the case's status at that state.
        /// </summary>
        [DataMember]
        public JobHistoryStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the due date of that state.
        /// </summary>
        [DataMember]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the due date of that state was passed.
        /// </summary>
        [DataMember]
        public bool Overrun { get; set; }

        /// <summary>
        /// Gets or sets the activity type of that state.
        /// </summary>
        [DataMember]
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the time for which that state has been worked.
        /// </summary>
        [DataMember]
        public TimePeriod TimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the time for which the parent state has been worked, excluding any Automatic states.
        /// </summary>
        [DataMember]
        public TimePeriod WorkingTimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the total time that the state has been in a resource pending state.
        /// </summary>
        [DataMember]
        public TimePeriod TimePending { get; set; }

        /// <summary>
        /// Gets or sets the total time that the state has been in a resource pending state, excluding the time spent in Automatic states.
        /// </summary>
        [DataMember]
        public TimePeriod WorkingTimePending { get; set; }

        /// <summary>
        /// Gets or sets the estimateed total time that the state will be in a resource pending state.
        /// </summary>
        [DataMember]
        public TimePeriod ExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets the subjob id of the started sub case.
        /// </summary>
        [DataMember]
        public string StartedSubJobId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the node has been completed by a work queue automation.
        /// </summary>
        [DataMember]
        public bool CompletedByWorkQueueAutomation { get; set; }

        /// <summary>
        /// Converts the Job history SDK to the status history list REST SDK
        /// </summary>
        /// <param name="sdkJobHistory">Sdk job history object to convert from</param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Jobs.JobHistory sdkJobHistory)
        {
            if (sdkJobHistory != null)
            {
                // A null source leaves all fields at their defaults and the periods empty.
                this.SubJobId = sdkJobHistory.SubJobId;
                // Node, NodeType, PerformingResource, Process, Status and ActivityType must be
                // non-null on the source, since they are dereferenced without checks.
                this.NodeId = sdkJobHistory.Node.NodeId;
                this.NodeName = sdkJobHistory.Node.NodeName;
                // NodeType, Status and ActivityType are rebuilt as new REST objects holding only
                // Value and FormattedAsText.
                this.NodeType = new NodeType();
                this.NodeType.Value = sdkJobHistory.NodeType.Value;
                this.NodeType.FormattedAsText = sdkJobHistory.NodeType.FormattedAsText;
                // JobId and EmbeddedProcessCount come from the Node, not from the history entry
                // itself.
                this.JobId = sdkJobHistory.Node.JobId;
                this.EmbeddedProcessCount = sdkJobHistory.Node.EmbeddedProcessCount;
                this.PerformingResourceId = sdkJobHistory.PerformingResource.Id;
                this.PerformingResourceName = sdkJobHistory.PerformingResource.Name;
                this.DateTimeOccurred = sdkJobHistory.DateTimeOccurred;
                this.ProcessId = sdkJobHistory.Process.Id;
                this.ProcessName = sdkJobHistory.Process.Name;
                this.ProcessVersion = sdkJobHistory.Process.Version;
                this.Cost = sdkJobHistory.Cost;
                this.ExpectedCost = sdkJobHistory.ExpectedCost;
                this.Status = new JobHistoryStatus();
                this.Status.Value = sdkJobHistory.Status.Value;
                this.Status.FormattedAsText = sdkJobHistory.Status.FormattedAsText;
                // DueDate stays nullable, so an entry without a due date keeps null rather than a
                // default date.
                this.DueDate = sdkJobHistory.DueDate;
                this.Overrun = sdkJobHistory.Overrun;
                this.ActivityType = new ActivityType();
                this.ActivityType.Value = sdkJobHistory.ActivityType.Value;
                this.ActivityType.FormattedAsText = sdkJobHistory.ActivityType.FormattedAsText;

                // These calls depend on the constructor instances; replacing any period with null
                // before converting makes the call throw.
                this.TimeSpent.PopulateRestTimePeriodClass(sdkJobHistory.TimeSpent);
                this.WorkingTimeSpent.PopulateRestTimePeriodClass(sdkJobHistory.WorkingTimeSpent);
                this.TimePending.PopulateRestTimePeriodClass(sdkJobHistory.TimePending);
                this.WorkingTimePending.PopulateRestTimePeriodClass(sdkJobHistory.WorkingTimePending);
                this.ExpectedDuration.PopulateRestTimePeriodClass(sdkJobHistory.ExpectedDuration);

                this.StartedSubJobId = sdkJobHistory.StartedSubJobId;
                this.CompletedByWorkQueueAutomation = sdkJobHistory.CompletedByWorkQueueAutomation;
            }
        }
    }
}
