using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class SyncJob
    {
        [DataMember]
        public VariableValueCollection ReturnedVariables { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }
    }
}
