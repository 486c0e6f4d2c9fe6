using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class JobActivitySummary
    {
        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public short NodeId { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string ResourceId { get; set; }

        [DataMember]
        public string ResourceName { get; set; }

        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

        [DataMember]
        public bool MultipleResources { get; set; }
    }
}
