/*
 * Serializable pair of boolean flags, QuickWorkflowAndRpa and QuickCapture, both false unless set.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{
    [DataContract]
    public class QuickAppProcessSettings
    {
        [DataMember]
        public bool QuickWorkflowAndRpa { get; set; }

        [DataMember]
        public bool QuickCapture { get; set; }
    }
}
