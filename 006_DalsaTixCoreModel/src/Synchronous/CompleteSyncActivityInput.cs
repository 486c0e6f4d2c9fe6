using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Synchronous
{
    /// <summary>
    /// Input data class for CompleteSyncActivity
    /// </summary>
    public class CompleteSyncActivityInput
    {
        /// <summary>
        /// Parameterless constructor leaves every reference null, NodeIdAfterDecision and JobCost
        /// zero, and ActivityAvailable false, which reads as unavailable until set.
        /// </summary>
        public CompleteSyncActivityInput() { }

        /// <summary>
        /// Instantiates a new CompleteSyncActivityInput instance.
        /// </summary>
        /// <param name="jobActivityHistory">The JobActivityHistory.</param>
        /// <param name="subJobMapping">The SubJobMapping.</param>
        /// <param name="historyCollection">The JobHistoryCollection.</param>
        /// <param name="nodeIdAfterDecision">The node ID after decision</param>
        /// <param name="ruleJobData">The business rules logging data.</param>
        /// <param name="outputVariables">The Output Variables</param>
        /// <param name="subJob">The subjob. Required if subjob info is needed within the job scripts executed during this operation.</param>
        /// <param name="jobCost">The job cost.</param>
        public CompleteSyncActivityInput(JobActivityHistory jobActivityHistory, SubJobMapping subJobMapping,
            JobHistoryCollection historyCollection, short nodeIdAfterDecision,
            BusinessRuleLoggingData ruleJobData, VariableCollection outputVariables, Job subJob, decimal jobCost)
        {
            // References are stored as given with no null checks; callers that pass null get null
            // properties.
            this.JobActivityHistory = jobActivityHistory;
            this.SubJobMapping = subJobMapping;
            this.HistoryCollection = historyCollection;
            // NodeIdAfterDecision is a short, so node ids above 32767 cannot be carried here.
            this.NodeIdAfterDecision = nodeIdAfterDecision;
            this.BusinessRuleLoggingData = ruleJobData;
            this.OutputVariables = outputVariables;
            // SubJob may be null unless job scripts run during completion need subjob details.
            this.SubJob = subJob;
            // Decimal is narrowed to double, so very precise costs can lose digits, and values
            // outside double range cannot occur since decimal is smaller.
            this.JobCost = (double)jobCost;
        }

        /// <summary>
        /// Gets or sets the JobActivityHistory.
        /// </summary>
        public JobActivityHistory JobActivityHistory { get; set; }

        /// <summary>
        /// Gets or sets the SubJobMapping.
        /// </summary>
        public SubJobMapping SubJobMapping { get; set; }

        /// <summary>
        /// Gets or sets the JobHistoryCollection.
        /// </summary>
        public JobHistoryCollection HistoryCollection { get; set; }

        /// <summary>
        /// Gets or sets the NodeIdAfterDecision.
        /// </summary>
        public short NodeIdAfterDecision { get; set; }

        /// <summary>
        /// Gets or sets the business rule logging data.
        /// </summary>
        public BusinessRuleLoggingData BusinessRuleLoggingData { get; set; }

        /// <summary>
        /// Gets or sets the Output Variables
        /// </summary>
        public VariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the subjob.
        /// </summary>
        public Job SubJob { get; set; }

        /// <summary>
        /// Gets or sets the job cost as double to comply with REST API
        /// </summary>
        public double JobCost { get; set; }

        /// <summary>
        /// This will be set to false if the activity hasn't been routed to a user and thus can't be started for processing
        /// i.e. for the case of Assigned User conditions on a subprocess returning false.
        /// </summary>
        public bool ActivityAvailable { get; set; }
    }
}
