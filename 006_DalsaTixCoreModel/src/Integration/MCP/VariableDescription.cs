/*
 * DataContract pairing of a variable id with a text description.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.MCP
{
    [DataContract]
    public class VariableDescription
    {
        [DataMember]
        public string VarId { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
