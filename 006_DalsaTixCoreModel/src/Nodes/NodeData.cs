/*
 * Data-contract bundle of a node summary with its embedded item and its design-time settings, both
 * held as strings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    [DataContract]
    public class NodeData
    {
        [DataMember]
        public NodeSummary NodeSummary { get; set; }

        [DataMember]
        public string EmbeddedItem { get; set; }

        [DataMember]
        public string DesignTimeSettings { get; set; }
    }
}
