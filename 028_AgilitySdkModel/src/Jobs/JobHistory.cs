using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Jobs
{

    /// <summary>
    /// Defines the history stamp a job can have.
    /// </summary>

    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobHistory")]
    public class JobHistory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobHistory>
    {

        private ExtensionDataObject extensionDataObjectvalue;
        

        /// <summary>
        ///  Default Constructor.
        /// </summary>
        public JobHistory()
        {
            // These three are created up front so that a new instance already has them set.
            Status = new JobHistoryStatus();
            NodeType = new NodeType();
            ActivityType = new ActivityType();
        }

        /// <summary>
        /// Constructor. Note: Since no data update has occured, 0 is used for the
        /// unitsPending, unitsCompleted, and timePending.
        /// </summary>
        /// <param name="node">
        /// The job node associated with this job history event
        /// </param>
        public JobHistory(Node node)
        {
            // When node is null nothing is initialised, so Status, NodeType and ActivityType stay
            // null. A later ConvertToCoreModel then fails on every one of them.
            if (node != null)
            {
                Node           = new JobNodeIdentity();
                Node.NodeId    = node.Identity.Id;
                Node.NodeName  = node.Identity.Name;
                Node.EmbeddedProcessCount = node.EmbeddedProcessCount;

                Status         = new JobHistoryStatus();
                // Status.Value is set to 1 and ActivityType.Value to 0 as starting values, since
                // no update has been applied to this entry yet.
                Status.Value   = 1;

                NodeType       = new NodeType();
                NodeType.Value = node.NodeType; 

                // provide a default
                ActivityType       = new ActivityType();
                ActivityType.Value = 0;
            }
        }

        /// <summary>
        /// Constructor. Note: Since no data update has occured, 0 is used for the
        /// unitsPending, unitsCompleted, timePending, and workingTimePending 
        /// </summary>
        /// <param name="jobNodeIdentity">
        /// The job node identity associated with job history event
        /// </param>
        /// <param name="processIdentity">
        /// The process identity associated with the task.  This is an xml representation of the process identity,
        /// thus has root element ProcessIdentity with the SDK namespace
        /// </param>
        /// <param name="status">
        /// The current job status 
        /// </param>
        /// <param name="resourceIdentity">
        /// The resource that is associated with the completion of the task
        /// </param>
        public JobHistory(JobNodeIdentity jobNodeIdentity, ProcessIdentity processIdentity, short status, 
                          ResourceIdentity resourceIdentity)
        {
            // Unlike the other constructors, this one leaves NodeType and ActivityType null, so
            // they must be assigned before ConvertToCoreModel is used.
            Node                = jobNodeIdentity;
            Process             = processIdentity; 
            Status              = new JobHistoryStatus();
            Status.Value        = status;
            PerformingResource  = resourceIdentity;
        }


        /// <summary>
        /// Get or set the sub job id.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="SubJobId")]
        public string SubJobId { get; set; }

        /// <summary>
        /// Encapsulates info about the job node on which this job history event has occurred.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="Node")]
        public JobNodeIdentity Node { get; set; }

        /// <summary>
        /// Encapsulates info about the type of node on which this job history event has occurred. 
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="NodeType")]
        public NodeType NodeType { get; set; }

        /// <summary>
        /// Encapsulates info about the resource(s) that participated in this job history event.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false, Name="Resource")]
        public ResourceIdentity PerformingResource { get; set; }

        /// <summary>
        /// Get or set the date and time of the job history event.
        /// </summary>
        [DataMember(Order = 5, IsRequired = false, Name="DateTimeOccurred")]
        public DateTime DateTimeOccurred { get; set; }

        /// <summary>
        /// Encapsulates info about the process that this node belongs to.
        /// </summary>
        [DataMember(Order=6, IsRequired=false, Name="Process")]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Get or set the cost that the event has incurred.
        /// </summary>
        [DataMember(Order = 7, IsRequired = false, Name="Cost")]
        public double Cost { get; set; }

        /// <summary>
        /// Get or set the expected cost the event was expected to incur.
        /// </summary>
        [DataMember(Order = 8, IsRequired = false, Name="ExpectedCost")]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Encapsulates info about the status of the job at the time of the event occurrence.
        /// </summary>
        [DataMember(Order = 9, IsRequired = false, Name="Status")]
        public JobHistoryStatus Status { get; set; }

        /// <summary>
        /// Get or set the job's due date at the time of the event.
        /// Typically, the due date corresponds to the target time metric defined for a job.
        /// </summary>
        [DataMember(Order = 10, IsRequired = false, Name="DueDate")]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Get or set a value determining whether the job was overrun at the time of the event.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false, Name="Overrun")]
        public bool Overrun { get; set; }

        /// <summary>
        ///  Gets or sets the type that indicates the appropriate description to display in the event history.
        /// </summary>
        [DataMember(Order = 12, IsRequired = false, Name="ActivityType")]
        public ActivityType ActivityType { get; set; }

        /// <summary>
        /// Get or set the job's time spent at the time of the event.
        /// </summary>
        [DataMember(Order = 13, IsRequired = false, Name="TimeSpent")]
        public TimePeriod TimeSpent { get; set; }

         /// <summary>
        /// Get or set the job's working time spent at the time of the event.
        /// </summary>
        [DataMember(Order = 14, IsRequired = false, Name="WorkingTimeSpent")]
        public TimePeriod WorkingTimeSpent { get; set; }

        /// <summary>
        /// Get or set the job's time pending at the time of the event.
        /// </summary>
        [DataMember(Order = 15, IsRequired = false, Name="TimePending")]
        public TimePeriod TimePending { get; set; }

        /// <summary>
        /// Get or set the job's working time pending at the time of the event.
        /// </summary>
        [DataMember(Order = 16, IsRequired = false, Name="WorkingTimePending")]
        public TimePeriod WorkingTimePending { get; set; }

        /// <summary>
        /// Get or set the job's time target at the time of the event.
        /// </summary>
        [DataMember(Order = 17, IsRequired = false, Name="ExpectedDuration")]
        public TimePeriod ExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets the sub job id which comes from the node that initiated the current one
        /// </summary>
        [DataMember(Order = 18, IsRequired = false, Name = "StartedSubJobId")]
        public string StartedSubJobId { get; set; }

        /// <summary>
        /// Gets or sets the flag which represents if the job is completed by work queue automation.
        /// </summary>
        [DataMember(Order = 19, IsRequired = false, Name = "CompletedByWorkQueueAutomation")]
        public bool CompletedByWorkQueueAutomation { get; set; }

        /// <summary>
        /// Gets or sets target process id.
        /// </summary>
        [DataMember(Order = 20, IsRequired = false, Name = "TargetProcessId")]
        public string TargetProcessId { get; set; }

        /// <summary>
        /// Gets or sets the AI image name.
        /// </summary>
        [DataMember(Order = 21, IsRequired = false, Name = "AIImageName")]
        public string AIImageName { get; set; }



        ///<inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }



        /// <summary>
        /// Get the core model representation of this object.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobHistory ConvertToCoreModel()
        {
            // Every member of the reference-typed SDK graph is dereferenced here without a null
            // check, so Node, NodeType, PerformingResource, Process, Status, ActivityType and all
            // five TimePeriod properties must be set before converting. An instance built with the
            // parameterless constructor leaves Node, PerformingResource, Process and the
            // TimePeriods null.
            return new DalsaTix.Core.Model.Jobs.JobHistory()
            {
                SubJobId = SubJobId,
                StartedSubJobId = StartedSubJobId,
                Node = Node.ConvertToCoreModel(),
                NodeType = (short) NodeType.Value,
                JobId = Node.JobId,
                Resource = PerformingResource.ConvertToCoreModel(),
                SetTime = DateTimeOccurred,
                Process = Process.ConvertToCoreModel(),
                Cost = Cost,
                ExpectedCost = ExpectedCost,
                Status = (DalsaTix.Core.Model.Enumerations.JobHistoryStatus)Status.Value,
                DueDate = DueDate,
                Overrun = Overrun,
                ActivityType = (DalsaTix.Core.Model.Enumerations.LiveActivityType) ActivityType.Value,
                TimeSpentInSeconds = (long)TimeSpent.ConvertToCoreModel().Seconds,
                WorkingTimeSpentInSeconds = (long)WorkingTimeSpent.ConvertToCoreModel().Seconds,
                TimePendingInSeconds = TimePending.ConvertToCoreModel().Seconds,
                WorkingTimePendingInSeconds = WorkingTimePending.ConvertToCoreModel().Seconds,
                TargetTimeInSeconds = ExpectedDuration.ConvertToCoreModel().Seconds,
                CompletedByDigitalAssistant = CompletedByWorkQueueAutomation,
                TargetProcessId = TargetProcessId,
                AIImageName = AIImageName
            };
        }

        /// <summary>
        /// Set the object state from the Core Framework Model Object.
        /// </summary>
        /// <param name="coreModelObject">The Core Framework Model Object for the job history</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobHistory coreModelObject)
        {
            // A null source throws here before any property is touched, so the object is never
            // left half-populated by a null argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            SubJobId = coreModelObject.SubJobId;

            if (coreModelObject.Node != null)
            {
                Node = new Nodes.JobNodeIdentity();
                Node.ConvertFromCoreModel(coreModelObject.Node);
            }

            NodeType = new Nodes.NodeType();
            if (ActivityType == null)
            {
                ActivityType = new ActivityType();
            }
            // Node type values of 10001 and above are not in the core NodeType enumeration. For
            // them the raw value is kept and the display text comes from the node's own name,
            // which is also copied into the activity text. For example, 10005 keeps Value 10005
            // and FormattedAsText set to NodeName.
            if (coreModelObject.NodeType >= 10001)
            {
                NodeType.Value = coreModelObject.NodeType;
                NodeType.FormattedAsText = coreModelObject.NodeName;
                // ActivityType is created above when this instance does not have one yet.
                ActivityType.FormattedAsText = NodeType.FormattedAsText;
            }
            else
            {
                // Values below 10001 are cast straight to the enumeration, and the activity
                // description is derived from both the activity type and the node type.
                NodeType.ConvertFromCoreModel(
                    (DalsaTix.Core.Model.Enumerations.NodeType) coreModelObject.NodeType);
                //We need to include the node type because the activity type may be defined on the base of the node type
                //This value will only be used when the history entry doesn't take an ActivityType in Service
                //such as POWERDOC_UPDATE
                ActivityType.FormattedAsText = EnumDescriptor.GetEnumDescriptionForLiveActivityType(
                   coreModelObject.ActivityType, (DalsaTix.Core.Model.Enumerations.NodeType)coreModelObject.NodeType);
            }

            // When the core object has no Resource, Node or Process, the existing SDK values are
            // kept rather than cleared. Reusing an instance can therefore carry over stale
            // identities.
            if (coreModelObject.Resource != null)
            {
                PerformingResource = new Resources.ResourceIdentity();
                PerformingResource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            
            DateTimeOccurred = coreModelObject.SetTime;

            if (coreModelObject.Process != null)
            {
                Process = new Processes.ProcessIdentity();
                Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            Cost = coreModelObject.Cost;
            ExpectedCost = coreModelObject.ExpectedCost;

            // Status is always replaced, so this conversion does not require the constructor's
            // Status.
            Status = new JobHistoryStatus();
            Status.ConvertFromCoreModel(coreModelObject.Status);

            DueDate = coreModelObject.DueDate;
            ExpectedDuration = new TimePeriod(coreModelObject.TargetTimeInSeconds);
            Overrun = coreModelObject.Overrun;
            // The value is mapped from the live activity type and narrowed to short. The
            // FormattedAsText set earlier is left in place.
            ActivityType.Value = (short)DalsaTix.Core.Model.Enumerations.Enums.GetActivityTypeFromLiveActivityType(coreModelObject.ActivityType);
            // The long second counts are truncated to int. Durations beyond int.MaxValue seconds,
            // about 68 years, wrap around.
            TimeSpent = new TimePeriod((int)coreModelObject.TimeSpentInSeconds);
            WorkingTimeSpent = new TimePeriod((int)coreModelObject.WorkingTimeSpentInSeconds);
            TimePending = new TimePeriod(coreModelObject.TimePendingInSeconds);
            WorkingTimePending = new TimePeriod(coreModelObject.WorkingTimePendingInSeconds);
            ExpectedDuration = new TimePeriod(coreModelObject.TargetTimeInSeconds);
            CompletedByWorkQueueAutomation = coreModelObject.CompletedByDigitalAssistant;
            StartedSubJobId = coreModelObject.StartedSubJobId;
            TargetProcessId = coreModelObject.TargetProcessId;
            AIImageName = coreModelObject.AIImageName;

        }


    }
}
