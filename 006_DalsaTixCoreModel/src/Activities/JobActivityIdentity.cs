/*
 * Serializable data contract that identifies one activity of a job by its job, node, sub-node and
 * process, and carries its status, simulation, cost and reset settings. Each constructor fills the
 * ids from a different source and sets the same reset and timeout defaults. The NodeId getter can
 * resolve a zero node id by sending this object to the core activity service and caching the id it
 * returns. The serialization callbacks turn that lookup off before the object is written and back
 * on in a deserialized copy.
 */
namespace DalsaTix.Core.Model.Activities
{
  #region Namespaces.

  using System;
  using System.Diagnostics.CodeAnalysis;

  using Agility.Common.Validation;
  using DalsaTix.Common.Logging;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Interfaces.Services;
  using DalsaTix.Core.Model.Jobs;
  using DalsaTix.Core.Model.Nodes;
  using DalsaTix.Core.Model.Processes;
  using System.Runtime.Serialization;
  using System.Globalization;
  #endregion

  [Serializable]
  [DataContract]
  public class JobActivityIdentity
  {
        #region Constructors.

        public JobActivityIdentity()
        {
            // Every constructor sets these three defaults, so a new instance starts with no resets
            // counted and Retry as its timeout action.
            this.ResetLimit = -1;
            this.ResetCount = 0;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;         
        }
        /// <summary>
        /// Job, node and sub-node ids and the embedded process count are copied from the arguments.
        /// The process fields are filled only when the node has a process with an identity;
        /// otherwise they keep their empty-string and zero defaults.
        /// </summary>
        public JobActivityIdentity(JobIdentity job, Node node)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("node", node);
            this.JobId = job.Id;
            this.NodeId = node.Identity.Id;
            this.SubNodeId = node.Identity.SubNodeId;
            this.JobType = JobType.NormalJob;
            this.EmbeddedProcessCount = node.EmbeddedProcessCount;

            if (node.Process != null && node.Process.Identity != null)
            {
                this.ProcessId = node.Process.Identity.Id;
                this.ProcessVersion = node.Process.Identity.Version;
                this.ProcessName = node.Process.Identity.Name;
            }

            this.ResetLimit = -1;
            this.ResetCount = 0;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;
        }
        /// <summary>
        /// Only the job id and node id are set, so SubNodeId stays 0 and the process fields stay
        /// empty.
        /// </summary>
        public JobActivityIdentity(JobIdentity jobIdentity, short nodeId)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            this.JobId = jobIdentity.Id;
            this.NodeId = nodeId;
            this.JobType = JobType.NormalJob;
            this.ResetLimit = -1;
            this.ResetCount = 0;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;
        }
        /// <summary>
        /// Like the job-and-node-id overload, but it also takes the embedded process count and,
        /// when processIdentity is not null, the process id, name and version.
        /// </summary>
        public JobActivityIdentity(JobIdentity jobIdentity, short nodeId, short embeddedProcessCount, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            this.JobId = jobIdentity.Id;
            this.NodeId = nodeId;
            this.EmbeddedProcessCount = embeddedProcessCount;
            this.JobType = JobType.NormalJob;
            this.ResetLimit = -1;
            this.ResetCount = 0;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;
            if (processIdentity != null)
            {
                this.ProcessId = processIdentity.Id;
                this.ProcessName = processIdentity.Name;
                this.ProcessVersion = processIdentity.Version;
            }
        }
        /// <summary>
        /// Job-level values come from the job summary and node-level values from the activity
        /// summary. Automatic is derived from the activity type, and the process fields are left at
        /// their defaults.
        /// </summary>
        public JobActivityIdentity(JobSummary jobSummary, LiveActivitySummary activitySummary)
        {
            ArgumentValidator.ValidateForNotNull("jobSummary", jobSummary);
            ArgumentValidator.ValidateForNotNull("activitySummary", activitySummary);

            this.JobId = jobSummary.Id;
            this.EmbeddedProcessCount = jobSummary.EmbeddedProcessCount;
            this.NodeId = activitySummary.NodeId;
            this.SubNodeId = activitySummary.SubNodeId;
            this.Automatic = activitySummary.ActivityType.IsActivityAutomatic();
            this.JobType = JobType.NormalJob;
            this.ResetLimit = -1;
            this.ResetCount = 0;
            this.ActivityTimedOutAction = ActivityTimedOutAction.Retry;
        }
        #endregion


        #region Public Properties.
        /// <summary>
        /// This property has no DataMember, so data contract serialization does not carry it.
        /// </summary>
        public JobType JobType { get; set; }

        [DataMember]
        public LiveActivityStatus ActivityStatus
        {
            get => this.activityStatus;
            set => this.activityStatus = value;
        }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "NodeId", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "JobActivityIdentity", Justification = "This is required for logging")]
        public short NodeId
        {
            // The service is called only when all four conditions hold. For example, with nodeId
            // 0, NodeName "Scan" and JobId "J1", the first get sends this object to the service;
            // if the service returns an identity with NodeId 5, that 5 is stored and later gets
            // return it without another call.
            get
            {
                // If NodeId not populated see if we can populate it via the nodeName.
                if (this.automaticallyPopulate
                    && this.nodeId == 0
                    && !string.IsNullOrEmpty(this.NodeName)
                    && !string.IsNullOrEmpty(this.JobId))
                {
                    Logger.LogMessage("JobActivityIdentity.NodeId - get NodeId via automaticallyPopulate");

                    // The using block disposes the channel factory once the single lookup is done.
                    using (var serviceFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                    {
                        var coreService = serviceFactory.CreateChannel();
                        var jobActivityIdentity = coreService.GetJobActivityIdentity(GlobalSettings.SystemSessionId, this);
                        // A null result leaves nodeId at 0, so the next get repeats the service
                        // call.
                        if (jobActivityIdentity != null)
                        {
                            this.nodeId = jobActivityIdentity.NodeId;
                        }
                    }
                }

                return this.nodeId;
            }
            // Setting 0 while NodeName and JobId are filled makes the next get attempt the service
            // lookup again.
            set => this.nodeId = value;
        }  

        [DataMember]
        public short EmbeddedProcessCount
        {
            get => this.embeddedProcessCount;
            set => this.embeddedProcessCount = value;
        }

        [DataMember]
        public string JobId
        {
            get => this.jobId;
            set => this.jobId = value;
        }

        [DataMember]
        public string SimulationId
        {
            get => this.simulationId;
            set => this.simulationId = value;
        }
        
        [DataMember]
        public DateTime SimulationTime
        {
            get => this.simulationTime;
            set => this.simulationTime = value;
        }

        [DataMember]
        public bool SimulationUseBusCal
        {
            get => this.simulationUseBusCal;
            set => this.simulationUseBusCal = value;
        }

        [DataMember]
        public short SubNodeId
        {
            get => this.subNodeId;
            set => this.subNodeId = value;
        }        
               
        /// <summary>
        /// This flag is not a data member; it only decides whether the NodeId getter may call the
        /// service.
        /// </summary>
        public bool AutomaticallyPopulate
        {
            get => this.automaticallyPopulate;
            set => this.automaticallyPopulate = value;
        }
        
        [DataMember]
        public bool Automatic
        {
            get => this.automatic;
            set => this.automatic = value;
        }
        
        [DataMember]
        public string NodeName
        {
            get => this.nodeName;
            set => this.nodeName = value;
        }
        
        [DataMember]
        public string ProcessName
        {
            get => this.processName;
            set => this.processName = value;
        }
        
        [DataMember]
        public double Cost { get; set; }
        
        [DataMember]
        public string ProcessId
        {
            get => this.processId;
            set => this.processId = value;
        }
        
        [DataMember]
        public double ProcessVersion
        {
            get => this.processVersion;
            set => this.processVersion = value;
        }
        
        [DataMember]
        public string SubJobId { get; set; }

        [DataMember]
        public DateTime? CompletionTime { get; set; }

        [DataMember]
        public string PerformingResourceId
        {
            get => this.performingResourceId;
            set => this.performingResourceId = value;
        }
        [DataMember]
        public short AdvancedWorkflow { get; set; }

        [DataMember]
        public bool Library { get; set; }

        [DataMember]
        public string StartTime { get; set; }

        [DataMember]
        public long NoOfJobsToBeCreated { get; set; }

        [DataMember]
        public short ResetLimit { get; set; }

        [DataMember]
        public short ResetCount { get; set; } 

        [DataMember]
        public ActivityTimedOutAction ActivityTimedOutAction { get; set; }

        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        [DataMember]
        public Enumerations.NodeType NodeType { get; set; }

        [DataMember]
        public DigitalAssistantActivitySettings DigitalAssistantActivitySettings { get; set; }

        [DataMember]
        public bool CompleteAsSystemIfNeeded { get; set; }
        #endregion

        #region PublicMethods
        /// <summary>
        /// The string is built from the nodeId backing field rather than NodeId, so formatting
        /// never triggers the service lookup. Invariant culture keeps the output the same on every
        /// machine.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "JobId:{0}, EmbeddedProcessCount:{1}, NodeId:{2}, SubNodeId:{3}, NodeName:{4}, ActivityStatus:{5}, ActivityTimedOutAction:{6}, AdvancedWorkflow:{7}, AutomaticallyPopulate:{8}, Automatic:{9}, CompletionTime:{10}, Cost:{11}, DocumentCount:{12}, JobType:{13}, Library:{14}, NoOfJobsToBeCreated:{15}, PageCount:{16}, PerformingResourceId:{17}, ProcessId:{18}, ProcessName:{19}, ProcessVersion:{20}, ResetCount:{21}, ResetLimit:{22}, SimulationId:{23}, SimulationTime:{24}, SimulationUseBusCal:{25}, StartTime:{26}, SubJobId:{27}", this.JobId, this.EmbeddedProcessCount, this.nodeId, this.SubNodeId, this.NodeName, Convert.ToString(this.ActivityStatus, CultureInfo.InvariantCulture), Convert.ToString(this.ActivityTimedOutAction, CultureInfo.InvariantCulture), this.AdvancedWorkflow, this.AutomaticallyPopulate, this.Automatic, this.CompletionTime, this.Cost, this.DocumentCount,
                Convert.ToString(this.JobType, CultureInfo.InvariantCulture), Convert.ToString(this.Library, CultureInfo.InvariantCulture), this.NoOfJobsToBeCreated, this.PageCount, this.PerformingResourceId, this.ProcessId, this.ProcessName, this.ProcessVersion, this.ResetCount, this.ResetLimit, this.SimulationId, this.SimulationTime, this.SimulationUseBusCal, this.StartTime, this.SubJobId);

        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-typed members such as
        /// DigitalAssistantActivitySettings are shared by the original and the clone. The
        /// automaticallyPopulate flag is copied as it stands.
        /// </summary>
        public JobActivityIdentity Clone()
        {
            return this.MemberwiseClone() as JobActivityIdentity;
        }
        #endregion

        #region Private Fields.
        private short nodeId;
        private bool automatic;

        private short embeddedProcessCount;
        /// <summary>
        /// Defaulting to empty means the NodeId lookup condition is false until a job id is
        /// assigned.
        /// </summary>
        private string jobId = string.Empty;

        private string processId = string.Empty;
        private double processVersion;

        private string simulationId = string.Empty;
        /// <summary>
        /// Each constructed instance starts with its local creation time as the simulation time.
        /// </summary>
        private DateTime simulationTime = DateTime.Now;
        private bool simulationUseBusCal;
        private string performingResourceId = string.Empty;

        private short subNodeId;

        private string nodeName = string.Empty;
        private string processName = string.Empty;
        private LiveActivityStatus activityStatus = LiveActivityStatus.None;

        /// <summary>
        /// Constructed instances may look up their node id by default; the serialization callbacks
        /// below change this flag.
        /// </summary>
        private bool automaticallyPopulate = true;
        #endregion

        #region Private Methods.
        /// <summary>
        /// Only OnDeserializing calls this method, to restore the lookup flag in a new deserialized
        /// instance.
        /// </summary>
        private void Initialize()
        {
            this.automaticallyPopulate = true;
        }

        /// <summary>
        /// The serializer reads the NodeId property, and switching the lookup off first keeps
        /// serialization from calling the service. The source instance keeps the flag off
        /// afterward.
        /// </summary>
        [OnSerializing()]
        private void OnSerializing(StreamingContext context)
        {
            this.automaticallyPopulate = false;
        }

        /// <summary>
        /// The flag is not a data member, so a deserialized instance only gets the lookup enabled
        /// through this callback.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
