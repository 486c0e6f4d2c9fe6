using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    /// <summary>
    /// What went wrong in one run of a deployment schedule: the result of each deployment server and
    /// the outputs of the test plans that failed. Stored as XML with the schedule's history.
    /// </summary>
    [DataContract]
    public class DeploymentScheduleErrorResult
    {
        public DeploymentScheduleErrorResult()
        {
            this.DeploymentItemsResult = new DeploymentScheduleImportResultCollection();
        }

        /// <summary>
        /// The import result or error of each deployment server.
        /// </summary>
        [DataMember]
        public DeploymentScheduleImportResultCollection DeploymentItemsResult { get; set; }

        /// <summary>
        /// The outputs of the test plans run before the deployment, when they failed.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Processes.Test.TestPlanOutputCollection TestPlanOutputs { get; set; }
    }
}
