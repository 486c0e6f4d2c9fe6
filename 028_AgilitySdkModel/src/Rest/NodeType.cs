/*
 * Data contract holding a short node type code and its text form, which the constructor
 * initialises to an empty string.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest
{
    [DataContract]

    public class NodeType
    {
        public NodeType()
        {
            this.FormattedAsText = string.Empty;
        }

        [DataMember]
        public short Value { get; set; }

        [DataMember]
        public string FormattedAsText { get; set; }
    }
}
