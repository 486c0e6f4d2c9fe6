/*
 * Serializable pair of a short node type value and its text form.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class NodeTypeInfo
	{
        [DataMember]
        public short Value { get; set; }

        [DataMember]
        public string FormattedAsText { get; set; }
    }
}
