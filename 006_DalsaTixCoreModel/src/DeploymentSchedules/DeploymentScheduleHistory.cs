/*
 * Records one run of a deployment schedule: which schedule ran, its status, and what went wrong.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    [DataContract]
    public class DeploymentScheduleHistory
    {
        public DeploymentScheduleHistory()
        {
            // A new history starts with an empty error result; a deserialized one gets whatever
            // the data carries, since the serializer skips constructors.
            this.ErrorResult = new DeploymentScheduleErrorResult();
        }

        [DataMember]
        public DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity ScheduleIdentity { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.DeploymentScheduleStatusType Status { get; set; }

        [DataMember]
        public DeploymentScheduleErrorResult ErrorResult { get; set; }
    }
}
