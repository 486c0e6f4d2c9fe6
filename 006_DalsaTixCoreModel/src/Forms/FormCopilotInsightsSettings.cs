/*
 * Data contract that carries a CopilotInsights value together with a FormIdentityCollection, each
 * serialized as a data member.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormCopilotInsightsSettings
    {
        [DataMember]
        public CopilotInsights CopilotInsights { get; set; }

        [DataMember]
        public FormIdentityCollection Forms { get; set; }
    }
}
