/*
 * Extends AIProviderSettings with a process identity and a custom service identity, both
 * DataContract members serialized along with the inherited settings.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIAgentProviderSettings : AIProviderSettings
    {
        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public CustomServiceIdentity CustomService { get; set; }
    }
}
