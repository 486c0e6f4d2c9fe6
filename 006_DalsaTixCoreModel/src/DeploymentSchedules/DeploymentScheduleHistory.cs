using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DeploymentSchedules
{
    [DataContract]
    public class DeploymentScheduleHistory
    {
        [DataMember]
        public DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity ScheduleIdentity { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.DeploymentScheduleStatusType Status { get; set; }

        [DataMember]
        public string ErrorResult { get; set; }
    }
}
