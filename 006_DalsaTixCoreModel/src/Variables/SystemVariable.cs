/*
 * A serializable grouping of a job variable with its job, the resource used before, and lists of
 * usable and excluded resources. It is made of plain auto-properties with no logic or defaults.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class SystemVariable
    {
        [DataMember]
        public JobVariable JobVariable { get; set; }

        [DataMember]
        public Job Job { get; set; }

        [DataMember]
        public ResourceIdentity PreviousResource { get; set; }

        [DataMember]
        public ResourceIdentityCollection UsableResources { get; set; }

        [DataMember]
        public ResourceIdentityCollection ExcludedResources { get; set; }
    }
}
