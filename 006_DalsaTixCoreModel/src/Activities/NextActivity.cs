/*
 * Describes the activity found by a lookup; Initialize sets nothing and there is no
 * deserialization hook, so every member starts at its CLR default: false, zero or null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class NextActivity
    {
        public NextActivity()
        {
            Initialize();
        }

        [DataMember]
        public bool FoundActivity { get; set; }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        [DataMember]
        public int NodeId { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        private void Initialize()
        {
        }
    }
}
