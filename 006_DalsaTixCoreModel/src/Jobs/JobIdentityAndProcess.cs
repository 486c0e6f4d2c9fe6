/*
 * Serializable pairing of a job's identity with the identity of its process.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobIdentityAndProcess
    {
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }
    }
}
