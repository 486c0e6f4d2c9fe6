/*
 * Holds a serialisable snapshot of one live activity in a job: identifiers, process identity,
 * status, timings, costs and machine details. An instance can be built empty, from a JobActivity
 * or from a JobActivityHistory; each constructor first resets fields through Initialize and then
 * copies the source's values, and the two sources fill different subsets. Deserialisation also
 * runs Initialize before members are read, so a member that is absent from the data takes the same
 * default as in a new instance. CopyProperties produces a new summary carrying identity, status,
 * due date, types, expected duration and sub-job id, but not the timing, cost or count fields.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Live Activity Summary
    /// </summary>
    [DataContract]
    public class LiveActivitySummary
    {
        private short nodeId;
        private short embeddedProcessCount;

        /// <summary>
        /// These initialisers overlap with Initialize, which every constructor and OnDeserializing
        /// call, so Initialize decides the starting state of the fields it covers.
        /// </summary>
        private string jobId = string.Empty;
        private ProcessActivityIdentity activityProcessIdentity = new ProcessActivityIdentity();
        /// <summary>
        /// Node type starts at 1 rather than 0, both here and in Initialize.
        /// </summary>
        private short nodeType = 1;
        private DateTime? takenTime;
        private string nodeName = string.Empty;
        private DateTime? activityDueDate;
        private LiveActivityStatus activityStatus;
        private short useAdvancedWorkflowRules;
        private short subNodeId;
        private DateTime? pendingTime;
        private DateTime? monitoringDueDate;
        private double expectedCost;
        private double expectedDurationInSeconds;
        private double fixedCost;
        private string savedActivity;
        private double totalCost;

        private int timeSpentInSeconds;
        private int workingTimeSpentInSeconds;

        private int workingPendingTimeInSecs;

        private int pendingTimeInSecs;

        /// <summary>
        /// Machine id and name come from GlobalSettings when an instance is constructed, so a new
        /// summary, including one made by CopyProperties, reports the machine that created it;
        /// Initialize does not reset them, and because DataContractSerializer skips field
        /// initialisers, a deserialised instance holds only what the data supplies.
        /// </summary>
        private short machineId = GlobalSettings.MachineId;
        private string machineName = GlobalSettings.MachineName;


        private AutomaticType automaticType;

        /// <summary>
        /// Constructor
        /// </summary>
        public LiveActivitySummary()
        {
            // Repeats the field initialisers for the fields Initialize covers, keeping one reset
            // path shared with deserialisation.
            this.Initialize();
        }

        /// <summary>
        /// Constructor, populate the Live Activity Summary from a JobActivity
        /// </summary>
        /// <param name="jobActivity"></param>
        public LiveActivitySummary(JobActivity jobActivity)
        {
            // jobActivity.Process must also be non-null, since its id, name and version are read
            // further down.
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            this.Initialize();
            this.jobId = jobActivity.JobId;
            this.nodeId = jobActivity.NodeId;
            this.embeddedProcessCount = jobActivity.EmbeddedProcessCount;
            this.nodeName = jobActivity.ActivityName;
            // Due date, status and activity type are copied only on this path; the history
            // constructor leaves them at their defaults.
            this.ActivityDueDate = jobActivity.DueDate;
            this.activityStatus = jobActivity.Status;

            this.ActivityType = jobActivity.LiveActivityType;
            this.NodeType = jobActivity.DesignTimeType;
            // These values are written into the ProcessActivityIdentity that Initialize created
            // rather than replacing it, so that object's node id, activity name and skin id stay
            // at their defaults.
            this.ActivityProcessIdentity.ProcessId = jobActivity.Process.Id;
            this.ActivityProcessIdentity.ProcessName = jobActivity.Process.Name;
            this.ActivityProcessIdentity.Version = jobActivity.Process.Version;
        }

        /// <summary>
        /// Constructor, populate the LAS from a JobActivityHistory
        /// </summary>
        /// <param name="jobActivity"></param>
        public LiveActivitySummary(JobActivityHistory jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
            this.Initialize();
            this.jobId = jobActivity.JobId;
            // History supplies node id and name through NodeIdentity and the node type as an enum
            // cast to short; expected duration and sub-job id are copied only on this path.
            this.nodeId = jobActivity.NodeIdentity.Id;
            this.embeddedProcessCount = jobActivity.EmbeddedProcessCount;
            this.nodeName = jobActivity.NodeIdentity.Name;
            this.expectedDurationInSeconds = jobActivity.ExpectedDurationInSeconds;
            this.NodeType = (short)jobActivity.NodeIdentity.NodeType;
            this.ActivityProcessIdentity.ProcessId = jobActivity.ProcessIdentity.Id;
            this.ActivityProcessIdentity.ProcessName = jobActivity.ProcessIdentity.Name;
            this.ActivityProcessIdentity.Version = jobActivity.ProcessIdentity.Version;
            // subJobId is not touched by Initialize, so on the JobActivity path it keeps its
            // initial empty string.
            this.subJobId = jobActivity.SubJobId;
        }

        /// <summary>
        /// NodeId
        /// </summary>
        [DataMember]
        public short NodeId
        {
            get { return this.nodeId; }
            set { this.nodeId = value; }
        }

        /// <summary>
        /// EmbeddedProcessCount
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get { return this.embeddedProcessCount; }
            set { this.embeddedProcessCount = value; }
        }

        /// <summary>
        /// JobId
        /// </summary>
        [DataMember]
        public string JobId
        {
            get { return this.jobId; }
            set { this.jobId = value; }
        }

        /// <summary>
        /// The Global Identifier for the activity
        /// </summary>
        [DataMember]
        public ProcessActivityIdentity ActivityProcessIdentity
        {
            get { return this.activityProcessIdentity; }
            set { this.activityProcessIdentity = value; }
        }

        /// <summary>
        /// NodeType
        /// </summary>
        [DataMember]
        public short NodeType
        {
            get { return this.nodeType; }
            set { this.nodeType = value; }
        }

        /// <summary>
        /// TakenTime
        /// </summary>
        [DataMember]
        public DateTime? TakenTime
        {
            get { return this.takenTime; }
            set { this.takenTime = value; }
        }

        /// <summary>
        /// NodeName
        /// </summary>
        [DataMember]
        public string NodeName
        {
            get { return this.nodeName; }
            set { this.nodeName = value; }
        }

        /// <summary>
        /// ActivityStatus
        /// </summary>
        [DataMember]
        public LiveActivityStatus ActivityStatus
        {
            get { return this.activityStatus; }
            set { this.activityStatus = value; }
        }

        /// <summary>
        /// ActivityDueDate
        /// </summary>
        [DataMember]
        public DateTime? ActivityDueDate
        {
            get { return this.activityDueDate; }
            set { this.activityDueDate = value; }
        }

        /// <summary>
        /// UseAdvancedWorkflowRules
        /// </summary>
        [DataMember]
        public short UseAdvancedWorkflowRules
        {
            // useAdvancedWorkflowRules is not reset by Initialize and neither constructor nor
            // CopyProperties copies it.
            get { return this.useAdvancedWorkflowRules; }
            set { this.useAdvancedWorkflowRules = value; }
        }

        [DataMember]
        public short SubNodeId
        {
            get { return this.subNodeId; }
            set { this.subNodeId = value; }
        }

        [DataMember]
        public DateTime? PendingTime
        {
            get { return this.pendingTime; }
            set { this.pendingTime = value; }
        }

        [DataMember]
        public DateTime? MonitoringDueDate
        {
            get { return this.monitoringDueDate; }
            set { this.monitoringDueDate = value; }
        }

        /// <summary>
        /// ExpectedCost and TotalCost are reset to zero by Initialize, while FixedCost and
        /// SavedActivity are not; none of these four is copied by CopyProperties.
        /// </summary>
        [DataMember]
        public double ExpectedCost
        {
            get { return this.expectedCost; }
            set { this.expectedCost = value; }
        }

        [DataMember]
        public double ExpectedDurationInSeconds
        {
            get { return this.expectedDurationInSeconds; }
            set { this.expectedDurationInSeconds = value; }
        }

        [DataMember]
        public double FixedCost
        {
            get { return this.fixedCost; }
            set { this.fixedCost = value; }
        }

        [DataMember]
        public double TotalCost
        {
            get { return this.totalCost; }
            set { this.totalCost = value; }
        }

        [DataMember]
        public string SavedActivity
        {
            get { return this.savedActivity; }
            set { this.savedActivity = value; }
        }

        /// <summary>
        /// Live Activity Type
        /// </summary>
        [DataMember]
        public LiveActivityType ActivityType { get; set; }

        /// <summary>
        /// Library of the activity
        /// </summary>
        [DataMember]
        public Int16 Library { get; set; }

        /// <summary>
        /// The four second counters are set to zero by Initialize and are not filled by either
        /// constructor or by CopyProperties, so they hold values only when a caller sets them or
        /// serialised data supplies them.
        /// </summary>
        [DataMember]
        public int WorkingPendingTimeInSecs { get { return this.workingPendingTimeInSecs; } set { this.workingPendingTimeInSecs = value; } }

        [DataMember]
        public int PendingTimeInSecs { get { return this.pendingTimeInSecs; } set { this.pendingTimeInSecs = value; } }

        [DataMember]
        public int TimeSpentInSeconds { get { return this.timeSpentInSeconds; } set { this.timeSpentInSeconds = value; } }

        [DataMember]
        public int WorkingTimeSpentInSeconds { get { return this.workingTimeSpentInSeconds; } set { this.workingTimeSpentInSeconds = value; } }

        /// <summary>
        /// MachineName
        /// </summary>
        [DataMember]
        public String MachineName
        {
            get { return this.machineName; }
            set { this.machineName = value; }
        }

        /// <summary>
        /// MachineId
        /// </summary>
        [DataMember]
        public short MachineId
        {
            get { return this.machineId; }
            set { this.machineId = value; }
        }

        /// <summary>
        /// Initialize sets this to AutomaticType.Off, both for new instances and before
        /// deserialisation assigns members.
        /// </summary>
        [DataMember]
        public AutomaticType AutomaticType
        {
            get { return this.automaticType; }
            set { this.automaticType = value; }
        }

        /// <summary>
        /// Sub job id of embedded process
        /// </summary>
        [DataMember]
        public string SubJobId
        {
            get
            {
                return this.subJobId;
            }
            set
            {
                this.subJobId = value;
            }
        }

        /// <summary>
        /// Only the history constructor, CopyProperties and the setter assign this after
        /// construction.
        /// </summary>
        private string subJobId = string.Empty;

        /// <summary>
        /// Count of Documents
        /// </summary>
        [DataMember]
        public int DocumentCount { get; set; }

        /// <summary>
        /// Count of Pages
        /// </summary>
        [DataMember]
        public int PageCount { get; set; }

        /// <summary>
        /// Returns a copy of this current activity, note this is not a deep copy
        /// </summary>
        /// <returns>copy of current activity</returns>
        public LiveActivitySummary CopyProperties()
        {
            // Assigns through the public setters on a fresh instance, so the copy's
            // constructor-time machine values come from the copying machine. The nested
            // ActivityProcessIdentity initialiser sets members on the identity the new instance
            // already created, so the copy has its own identity object with the same process id,
            // name and version, while that object's node id, activity name and skin id stay at
            // their defaults. Timing, cost, counts, taken time and library are not copied.
            LiveActivitySummary copy = new LiveActivitySummary
            {
                JobId = this.jobId,
                NodeId = this.NodeId,
                EmbeddedProcessCount = this.EmbeddedProcessCount,
                NodeName = this.NodeName,
                ActivityDueDate = this.ActivityDueDate,
                ActivityStatus = this.ActivityStatus,
                ActivityType = this.ActivityType,
                NodeType = this.NodeType,
                ActivityProcessIdentity =
                      {
                          ProcessId = this.ActivityProcessIdentity.ProcessId,
                          ProcessName = this.ActivityProcessIdentity.ProcessName,
                          Version = this.ActivityProcessIdentity.Version
                      },
                ExpectedDurationInSeconds = this.ExpectedDurationInSeconds,
                SubJobId = this.subJobId
            };

            return copy;
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization using SOAP
        /// </summary>
        private void Initialize()
        {
            // OnDeserializing calls this before members are read, and DataContractSerializer
            // creates the object without running constructors or field initialisers, so these
            // assignments are the defaults for any member missing from the data.
            this.nodeId = 0;
            this.embeddedProcessCount = 0;
            this.jobId = string.Empty;
            this.activityProcessIdentity = new ProcessActivityIdentity();
            this.nodeType = 1;
            this.takenTime = null;
            this.nodeName = string.Empty;
            this.activityDueDate = null;
            this.subNodeId = 0;
            this.pendingTime = null;
            this.monitoringDueDate = null;
            this.expectedCost = 0;
            this.expectedDurationInSeconds = 0;
            this.totalCost = 0;
            this.timeSpentInSeconds = 0;
            this.workingTimeSpentInSeconds = 0;
            this.workingPendingTimeInSecs = 0;
            this.pendingTimeInSecs = 0;
            this.automaticType = AutomaticType.Off;
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context"><see cref="StreamingContext"/> for the deserialization</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before any member is assigned during deserialisation.
            this.Initialize();
        }
    }
}
