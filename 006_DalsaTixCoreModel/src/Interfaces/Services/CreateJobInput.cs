using System.Runtime.Serialization;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// What a new job is created from: the process and its initialization, who creates it, the
    /// case it belongs to, and the documents it starts with.
    /// </summary>
    [DataContract]
    public class CreateJobInput
    {
        public CreateJobInput()
        {
        }

        public CreateJobInput(ProcessIdentity processIdentity, ProcessInitialization initializationParameters, DataFormat dataFormat, ResourceIdentity logOnUser)
        {
            this.ProcessIdentity = processIdentity;
            this.InitializationParameters = initializationParameters;
            this.DataFormat = dataFormat;
            this.LogOnUser = logOnUser;
            // The job identity the initialization names (a process test case's, an imported message's job) is the new job's id.
            this.JobId = initializationParameters?.JobIdentity?.Id;
            // A caller that gives no evaluation type starts the job as 007 JobService.CreateJob does when given none
            // (NoEvaluation, the unset 0, would leave the new job unevaluated).
            this.EvaluationType = JobEvaluationType.UsePollingEvaluationForLocalStepsAndEventEvaluationForLongRunningSteps;
        }

        public CreateJobInput(ProcessIdentity processIdentity, ProcessInitialization initializationParameters, DataFormat dataFormat, ResourceIdentity logOnUser, JobEvaluationType evaluationType)
            : this(processIdentity, initializationParameters, dataFormat, logOnUser)
        {
            this.EvaluationType = evaluationType;
        }

        /// <summary>
        /// Whether the job is an exception job raised by the server itself rather than by a map.
        /// </summary>
        [DataMember]
        public bool IsServerException { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public ProcessInitialization InitializationParameters { get; set; }

        [DataMember]
        public DataFormat DataFormat { get; set; }

        [DataMember]
        public ResourceIdentity LogOnUser { get; set; }

        [DataMember]
        public ResourceIdentity JobOwner { get; set; }

        [DataMember]
        public string CaseReference { get; set; }

        [DataMember]
        public string CaseId { get; set; }

        [DataMember]
        public CaseIdentity CaseJobIdentity { get; set; }

        [DataMember]
        public TestDebugMode TestDebugMode { get; set; }

        [DataMember]
        public string OwnerProcessId { get; set; }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public JobEvaluationType EvaluationType { get; set; }

        [DataMember]
        public CreateJobType CreateJobType { get; set; }

        [DataMember]
        public string ExceptionId { get; set; }

        [DataMember]
        public JobRaisedBy RaisedBy { get; set; }

        [DataMember]
        public MilestoneSummary MilestoneSummary { get; set; }

        [DataMember]
        public RuntimeDocumentCollection Documents { get; set; }

        [DataMember]
        public bool MultipleDocuments { get; set; }

        [DataMember]
        public JobVariableCollection InputVariables { get; set; }

        [DataMember]
        public bool StoreFolderAndDocuments { get; set; }

        [DataMember]
        public bool ReturnOnlySpecifiedDocuments { get; set; }

        [DataMember]
        public CloudOCRMode CloudOCRMode { get; set; }
        /// <summary>The simulation the job is created for (empty for a real job).</summary>
        public string SimulationId { get; set; }

        /// <summary>Whether the simulated job sets up the initial workload of its nodes.</summary>
        public bool SimulationInitNodeWorkload { get; set; }

        /// <summary>Whether the simulation follows the business calendar.</summary>
        public bool SimulationUseBusCal { get; set; }

        /// <summary>The resource delegations active in the simulation.</summary>
        public DalsaTix.Core.Model.Simulation.SimDelegationCollection SimulationDelegations { get; set; }

        /// <summary>The expected duration of the job as the simulation worked it out.</summary>
        public long ExpectedDurationFromSim { get; set; }

        /// <summary>The simulated time at which the job is created.</summary>
        public global::System.DateTime SimulationTime { get; set; }
    }
}
