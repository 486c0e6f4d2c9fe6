/*
 * Two DataContract flags for saving a process, release and ignoring save warnings; both start
 * false.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIProcessSaveOptions
    {
        public AIProcessSaveOptions()
        {
        }

        [DataMember]
        public bool Release { get; set; }

        [DataMember]
        public bool IgnoreSaveWarnings { get; set; }
    }
}
