namespace DalsaTix.Core.Model.Jobs
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;

    /// <summary>
    /// Job history class.
    /// </summary>
    [DataContract]
    public class JobHistory
    {
        #region Fields

        /// <summary>
        /// The cost
        /// </summary>
        private double cost;

        /// <summary>
        /// The expected cost
        /// </summary>
        private double expectedCost;

        /// <summary>
        /// The time spent in seconds
        /// </summary>
        private long timeSpentInSeconds;

        /// <summary>
        /// The working time spent in seconds
        /// </summary>
        private long workingTimeSpentInSeconds;

        /// <summary>
        /// The time pending in seconds
        /// </summary>
        private int timePendingInSeconds;

        /// <summary>
        /// The working time pending in seconds
        /// </summary>
        private int workingTimePendingInSeconds;

        /// <summary>
        /// The node id after decision
        /// </summary>
        private int nodeIdAfterDecision;

        /// <summary>
        /// The due date
        /// </summary>
        private DateTime? dueDate;

        /// <summary>
        /// The monitoring due date
        /// </summary>
        private DateTime? monitoringDueDate;

        /// <summary>
        /// The target time in seconds
        /// </summary>
        private int targetTimeInSeconds;

        /// <summary>
        /// The overrun
        /// </summary>
        private bool overrun;

        /// <summary>
        /// The overrun exception
        /// </summary>
        private OverrunExceptionIndicator overrunException;

        /// <summary>
        /// The use advance work flow rules
        /// </summary>
        private short useAdvWorkflowRules;

        /// <summary>
        /// The machine identifier
        /// </summary>
        private short machineId;

        /// <summary>
        /// The node
        /// </summary>
        private JobNodeIdentity node = new JobNodeIdentity();

        /// <summary>
        /// The node type
        /// </summary>
        private short nodeType = 1;

        /// <summary>
        /// The resource
        /// </summary>
        private ResourceIdentity resource = new ResourceIdentity();

        /// <summary>
        /// The machinename
        /// </summary>
        private string machinename = string.Empty;

        /// <summary>
        /// The set time
        /// </summary>
        private DateTime setTime = DateTime.Now;

        /// <summary>
        /// The status
        /// </summary>
        private JobHistoryStatus status = JobHistoryStatus.Performed;

        /// <summary>
        /// The process
        /// </summary>
        private ProcessIdentity process = new ProcessIdentity();

        /// <summary>
        /// The skin identity
        /// </summary>
        private SkinIdentity skinIdentity = new SkinIdentity();

        /// <summary>
        /// The started sub job identifier
        /// </summary>
        private string startedSubJobId = string.Empty;

        /// <summary>
        /// The sub job identifier
        /// </summary>
        private string subJobId = string.Empty;

        /// <summary>
        /// The dependency include
        /// </summary>
        private bool dependencyInclude = true;

        /// <summary>
        /// The performed resource include
        /// </summary>
        private bool performedResourceInclude = true;

        /// <summary>
        /// The simulation identifier
        /// </summary>
        private string simulationId = string.Empty;

        /// <summary>
        /// The automatic type
        /// </summary>
        private AutomaticType automaticType;

        #endregion Fields

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistory"/> class.
        /// </summary>
        public JobHistory()
        {
            // Field initializers already hold these defaults. Initialize sets them again so the
            // constructor and deserialization share one set of starting values.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistory"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public JobHistory(Node node)
        {
            // node is dereferenced right after this check, so a null argument is rejected here
            // instead of failing with a NullReferenceException.
            ArgumentValidator.ValidateForNotNull("node", node);
            // Initialize runs first because the setters below write through this.node and
            // this.process, and those objects must exist before the setters are called.
            this.Initialize();
            this.NodeId = node.Identity.Id;
            this.NodeName = node.Identity.Name;
            this.EmbeddedProcessCount = node.EmbeddedProcessCount;
            // Assigning Status goes through the setter, so SetDependencyInclude runs again and the
            // include flags are recomputed for the Performed status.
            this.Status = JobHistoryStatus.Performed;
            this.NodeType = (short)node.NodeType;
            this.ActivityType = Enumerations.LiveActivityType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobHistory"/> class.
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="status">The status.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public JobHistory(JobNodeIdentity jobNodeIdentity,
                          ProcessIdentity processIdentity,
                          JobHistoryStatus status,
                          ResourceIdentity resourceIdentity)
        {
            // Initialize runs before the parameters are assigned, so a passed-in identity replaces
            // the default object instead of being overwritten by it.
            this.Initialize();
            // The node passed in is stored as it is, including null. If it is null, every
            // node-backed property such as NodeId or JobId returns 0 or null, and writes to those
            // properties are silently dropped.
            this.Node = jobNodeIdentity;
            this.Process = processIdentity;
            // The Status setter runs after Resource has been given its default value. For
            // AdvancedWorkflowRulesSatisfied or JobComplete it installs the system resource, but
            // the next line then replaces that with resourceIdentity.
            this.Status = status;
            // This assignment comes after the Status setter, so the caller's resource always wins,
            // even for a completed status.
            this.Resource = resourceIdentity;
        }

        #endregion Ctor

        #region Properties

        /// <summary>
        /// Gets or sets sub job identifier.
        /// </summary>
        /// <value> The sub job identifier.</value>
        [DataMember]
        public string SubJobId
        {
            get { return this.subJobId; }
            set { this.subJobId = value; }
        }

        /// <summary>
        /// Gets or sets sub SetTimeInMilliseconds.
        /// </summary>
        /// <value> The SetTimeInMilliseconds.</value>
        [DataMember]
        public int SetTimeInMilliseconds { get; set; }

        /// <summary>
        /// Gets or sets node.
        /// </summary>
        /// <value> The node.</value>
        [DataMember]
        public JobNodeIdentity Node
        {
            get { return this.node; }
            set { this.node = value; }
        }

        /// <summary>
        /// Gets or sets node type.
        /// </summary>
        /// <value> The type of the node.</value>
        [DataMember]
        public short NodeType
        {
            get { return this.nodeType; }
            set { this.nodeType = value; }
        }

        /// <summary>
        /// Gets or sets node id.
        /// </summary>
        /// <value> The node id.</value>
        [DataMember]
        public short NodeId
        {
            // NodeId, EmbeddedProcessCount, JobId and NodeName are not stored in this class; they
            // are read from and written to the Node object. Replacing Node therefore changes all
            // four at once.
            get
            {
                if (this.Node != null)
                {
                    return this.node.NodeId;
                }

                return 0;
            }

            set
            {
                // When Node is null the assigned value is discarded. During deserialization this
                // does not happen, because Initialize has already created a node.
                if (this.Node != null)
                {
                    this.node.NodeId = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets embedded process count.
        /// </summary>
        /// <value> The embedded process count.</value>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get
            {
                if (this.Node != null)
                {
                    return this.node.EmbeddedProcessCount;
                }

                return 0;
            }

            set
            {
                if (this.Node != null)
                {
                    this.node.EmbeddedProcessCount = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets job id.
        /// </summary>
        /// <value> The job id.</value>
        [DataMember]
        public string JobId
        {
            get
            {
                if (this.Node != null)
                {
                    return this.node.JobId;
                }

                return null;
            }

            set
            {
                if (this.Node != null)
                {
                    this.node.JobId = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets node name.
        /// </summary>
        /// <value> The name of the node.</value>
        [DataMember]
        public string NodeName
        {
            get
            {
                if (this.Node != null)
                {
                    return this.node.NodeName;
                }

                return null;
            }

            set
            {
                if (this.Node != null)
                {
                    this.node.NodeName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets resource id.
        /// </summary>
        /// <value> The resource.</value>
        [DataMember]
        public ResourceIdentity Resource
        {
            get { return this.resource; }
            set { this.resource = value; }
        }

        /// <summary>
        /// Gets or sets machine name.
        /// </summary>
        /// <value> The name of the machine.</value>
        [DataMember]
        public string MachineName
        {
            get { return this.machinename; }
            set { this.machinename = value; }
        }

        /// <summary>
        /// Gets or sets the simulation identifier.
        /// </summary>
        /// <value> The simulation identifier.</value>
        [DataMember]
        public string SimulationId
        {
            get { return this.simulationId; }
            set { this.simulationId = value; }
        }

        /// <summary>
        /// Gets or sets set time.
        /// </summary>
        /// <value> The set time.</value>
        [DataMember]
        public DateTime SetTime
        {
            get { return this.setTime; }
            set { this.setTime = value; }
        }

        /// <summary>
        /// Gets or sets process name.
        /// </summary>
        /// <value> The name of the process.</value>
        [DataMember]
        public string ProcessName
        {
            // The process name, version and id are read from and written to the Process object.
            // Setting Process to null makes them read as null or 0 and ignore writes.
            get
            {
                if (this.Process != null)
                {
                    return this.process.Name;
                }

                return null;
            }

            set
            {
                if (this.Process != null)
                {
                    this.process.Name = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets process ProcessIdentity.
        /// </summary>
        /// <value> The Process.</value>
        [DataMember]
        public ProcessIdentity Process
        {
            get { return this.process; }
            set { this.process = value; }
        }

        /// <summary>
        /// Gets or sets skinIdentity.
        /// </summary>
        /// <value> The skin.</value>
        [DataMember]
        public SkinIdentity SkinIdentity
        {
            get { return this.skinIdentity; }
            set { this.skinIdentity = value; }
        }

        /// <summary>
        /// Gets or sets process version.
        /// </summary>
        /// <value> The version.</value>
        [DataMember]
        public double Version
        {
            get
            {
                if (this.Process != null)
                {
                    return this.process.Version;
                }

                return 0;
            }

            set
            {
                if (this.Process != null)
                {
                    this.process.Version = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets cost.
        /// </summary>
        /// <value> The cost.</value>
        [DataMember]
        public double Cost
        {
            get { return this.cost; }
            set { this.cost = value; }
        }

        /// <summary>
        /// Gets or sets expected cost.
        /// </summary>
        /// <value> The expected cost.</value>
        [DataMember]
        public double ExpectedCost
        {
            get { return this.expectedCost; }
            set { this.expectedCost = value; }
        }

        /// <summary>
        /// Gets or sets job status.
        /// </summary>
        /// <value> The status.</value>
        [DataMember]
        public JobHistoryStatus Status
        {
            get
            {
                return this.status;
            }

            // The field is written before the helpers run, because both of them read the current
            // status.
            set
            {
                this.status = value;
                // SetDependencyInclude resets both include flags. Any DependencyInclude or
                // PerformedResourceInclude value set before Status is therefore overwritten.
                this.SetDependencyInclude();

                // ensure that the system account is set when the
                // job history status is completed
                this.SetSystemResourceId();
            }
        }

        /// <summary>
        /// Gets or sets time taken.
        /// </summary>
        /// <value> The time spent in seconds.</value>
        [DataMember]
        public long TimeSpentInSeconds
        {
            get { return this.timeSpentInSeconds; }
            set { this.timeSpentInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets working time taken.
        /// </summary>
        /// <value> The working time spent in seconds.</value>
        [DataMember]
        public long WorkingTimeSpentInSeconds
        {
            get { return this.workingTimeSpentInSeconds; }
            set { this.workingTimeSpentInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets time pend.
        /// </summary>
        /// <value> The time pending in seconds.</value>
        [DataMember]
        public int TimePendingInSeconds
        {
            get { return this.timePendingInSeconds; }
            set { this.timePendingInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets working time pending.
        /// </summary>
        /// <value> The working time pending in seconds.</value>
        [DataMember]
        public int WorkingTimePendingInSeconds
        {
            get { return this.workingTimePendingInSeconds; }
            set { this.workingTimePendingInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets node id after decision.
        /// </summary>
        /// <value> The node id after decision.</value>
        [DataMember]
        public int NodeIdAfterDecision
        {
            get { return this.nodeIdAfterDecision; }
            set { this.nodeIdAfterDecision = value; }
        }

        /// <summary>
        /// Gets or sets processId.
        /// </summary>
        /// <value> The process id.</value>
        [DataMember]
        public string ProcessId
        {
            get
            {
                if (this.Process != null)
                {
                    return this.process.Id;
                }

                return null;
            }

            set
            {
                if (this.Process != null)
                {
                    this.process.Id = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets startedSubJobId.
        /// </summary>
        /// <value> The sub job identifier.</value>
        [DataMember]
        public string StartedSubJobId
        {
            get { return this.startedSubJobId; }
            set { this.startedSubJobId = value; }
        }

        /// <summary>
        /// Gets or sets due date.
        /// </summary>
        /// <value> The task due date.</value>
        [DataMember]
        public DateTime? DueDate
        {
            get { return this.dueDate; }
            set { this.dueDate = value; }
        }

        /// <summary>
        /// Gets or sets monitoring due date.
        /// </summary>
        /// <value> The task monitoring due date</value>
        [DataMember]
        public DateTime? MonitoringDueDate
        {
            get { return this.monitoringDueDate; }
            set { this.monitoringDueDate = value; }
        }

        /// <summary>
        /// Gets or sets TargetTime.
        /// </summary>
        /// <value> The target time in seconds.</value>
        [DataMember]
        public int TargetTimeInSeconds
        {
            get { return this.targetTimeInSeconds; }
            set { this.targetTimeInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether overrun is to be read.
        /// </summary>
        /// <value> The overrun.</value>
        [DataMember]
        public bool Overrun
        {
            get { return this.overrun; }
            set { this.overrun = value; }
        }

        /// <summary>
        /// Gets or sets the overrun exception indicator.
        /// </summary>
        /// <value> The overrun exception.</value>
        [DataMember]
        public OverrunExceptionIndicator OverrunException
        {
            get { return this.overrunException; }
            set { this.overrunException = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether include for dependency is to be read.
        /// </summary>
        /// <value> The dependency include.</value>
        [DataMember]
        public bool DependencyInclude
        {
            // This flag is recomputed whenever Status or UseAdvWorkflowRules is set. Its own
            // setter only holds until one of those two properties is set again.
            get
            {
                return this.dependencyInclude;
            }

            set { this.dependencyInclude = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether adv work flow rules is to be read or set.
        /// </summary>
        /// <value> The use adv workflow rules.</value>
        [DataMember]
        public short UseAdvWorkflowRules
        {
            get { return this.useAdvWorkflowRules; }
            // Changing this value recomputes the include flags using the current status. The order
            // in which Status and UseAdvWorkflowRules are assigned (for example during
            // deserialization) does not change the final flags, since both setters derive them
            // from the same two fields.
            set { this.useAdvWorkflowRules = value; SetDependencyInclude(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to return advanced workflow resource id.
        /// </summary>
        /// <value> The performed resource include.</value>
        [DataMember]
        public bool PerformedResourceInclude
        {
            get
            {
                return this.performedResourceInclude;
            }

            set { this.performedResourceInclude = value; }
        }

        /// <summary>
        /// Gets or sets value for activity type performed.
        /// </summary>
        /// <value> The type of the activity.</value>
        [DataMember]
        public LiveActivityType ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the machine identifier.
        /// </summary>
        /// <value> The machine id.</value>
        [DataMember]
        public short MachineId
        {
            get { return this.machineId; }
            set { this.machineId = value; }
        }

        /// <summary>
        /// Gets or sets to return total document count.
        /// </summary>
        /// <value> The total document count.</value>
        [DataMember]
        public int DocumentCount { get; set; }

        /// <summary>
        /// Gets or sets total page count.
        /// </summary>
        /// <value> The total page count.</value>
        [DataMember]
        public int PageCount { get; set; }

        /// <summary>
        /// Gets or sets AutomaticType.
        /// </summary>
        /// <value> The type of the automatic.</value>
        [DataMember]
        public AutomaticType AutomaticType
        {
            get { return this.automaticType; }
            set { this.automaticType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether get whether a job is auto-completed by
        /// digital worker or not. Valid for displaying it in log.
        /// </summary>
        /// <value>
        ///     <c> true</c> if completedByDigitalAssistant; otherwise, <c> false</c>.
        /// </value>
        [DataMember]
        public bool CompletedByDigitalAssistant { get; set; }

        /// <summary>
        /// Gets or sets value for travelled grit link's target process ID.
        /// </summary>
        /// <value> The target process identifier.</value>
        [DataMember(IsRequired=false)]
        public string TargetProcessId { get; set; }
        
        /// <summary>
        /// Gets or sets the AI image name for the platform job.
        /// </summary>
        /// <value> The AI image name.</value>
        [DataMember(IsRequired=false)]
        public string AIImageName { get; set; }
        #endregion Properties

        #region AddItemToDB

        /// <summary>
        /// Adds the item to database.
        /// </summary>
        public void AddItemToDb()
        {
            // The record is written through the job repository that the factory creates at call
            // time. This class keeps no state about whether the write has already happened, so
            // calling this method twice hands the record to the repository twice.
            RepositoryFactory.CreateJobRepository().HistoryAddItemToDB(this);
        }

        #endregion AddItemToDB

        #region Check dependencyInclude

        /// <summary>
        /// Check dependency include.
        /// </summary>
        public void SetDependencyInclude()
        {
            // Set defaults
            this.dependencyInclude = true;
            // Both flags start as true, and each branch below only turns a flag off. The outcome
            // depends only on UseAdvWorkflowRules and status.
            this.performedResourceInclude = true;

            // if use advance work flow rule is set, then there is some dependency
            if (this.UseAdvWorkflowRules != 0)
            {
                // With advanced workflow rules in use, a step counts toward dependencies only once
                // the rules are satisfied. performedResourceInclude stays true in this branch.
                if (this.status != JobHistoryStatus.AdvancedWorkflowRulesSatisfied)
                {
                    // The dependency is yet to fulfill
                    this.dependencyInclude = false;
                }
            }
            else if (this.status != JobHistoryStatus.JobComplete)
            {
                // Also include job complete, otherwise remaining task history may cover part of the end time gap
                this.performedResourceInclude = false;
            }

            // This check comes after the branches above, so a NewSubJob entry is always excluded
            // from dependencies, whatever the workflow rule setting.
            if (this.status == JobHistoryStatus.NewSubJob)
            {
                this.dependencyInclude = false;
            }
        }

        #endregion Check dependencyInclude

        /// <summary>
        /// Changes the set time.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public void ChangeSetTime(DateTime? dateTime)
        {
            // With a null argument the current SetTime is kept, and only the milliseconds value is
            // refreshed.
            if (dateTime.HasValue)
            {
                this.SetTime = dateTime.Value;
            }

            // TimeSpan.Milliseconds is only the milliseconds component, from 0 to 999, and not the
            // total. For a SetTime of 10:15:30.250, SetTimeInMilliseconds becomes 250.
            TimeSpan timeSpan = new TimeSpan(this.SetTime.Ticks);
            this.SetTimeInMilliseconds = timeSpan.Milliseconds;
        }

        #region Helper Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.node = new JobNodeIdentity();
            this.nodeType = 1;
            this.resource = new ResourceIdentity();
            this.machinename = string.Empty;
            // DateTime.Now is local time, so an entry that is never given a time explicitly
            // records the time of construction or deserialization, in server local time.
            this.setTime = DateTime.Now;
            this.cost = 0;
            this.expectedCost = 0;
            this.dependencyInclude = true;
            this.performedResourceInclude = true;
            // The field is written directly and does not go through the Status setter, so
            // SetDependencyInclude and SetSystemResourceId do not run here. The include flags are
            // set to true explicitly to match.
            this.status = JobHistoryStatus.Performed;
            this.timeSpentInSeconds = 0;
            this.workingTimeSpentInSeconds = 0;
            this.timePendingInSeconds = 0;
            this.workingTimePendingInSeconds = 0;
            this.nodeIdAfterDecision = 0;
            this.process = new ProcessIdentity();
            this.startedSubJobId = string.Empty;
            this.subJobId = string.Empty;
            this.targetTimeInSeconds = 0;
            this.overrun = false;
            // OverrunWithExceptionMap is the default indicator for every new or deserialized
            // entry, and overrun itself starts false.
            this.overrunException = OverrunExceptionIndicator.OverrunWithExceptionMap;
            this.useAdvWorkflowRules = 0;
            this.AutomaticType = AutomaticType.Off;
            this.CompletedByDigitalAssistant = false;
        }

        /// <summary>
        /// Ons the deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. Without this call, node, process and
            // resource would be null for members missing from the message, and the node-backed and
            // process-backed properties would then drop their incoming values.
            this.Initialize();
        }

        /// <summary>
        /// Sets the system resource identifier.
        /// </summary>
        private void SetSystemResourceId()
        {
            // completed history item has some specific settings required,
            // including a system resource
            if (this.Status == JobHistoryStatus.AdvancedWorkflowRulesSatisfied ||
                this.Status == JobHistoryStatus.JobComplete)
            {
                // A new identity is created rather than modifying the current one, because the
                // existing Resource object may be shared with the caller who supplied it.
                this.Resource = new ResourceIdentity();
                // Completed and rule-satisfied entries are always attributed to this fixed system
                // resource, replacing whatever resource was set before Status changed.
                this.Resource.Id = "7DF43CCDF24611D2804B00104B71BD10";
                this.Resource.Name = "TaldeRo";
            }
        }

        #endregion Helper Methods
    }
}
