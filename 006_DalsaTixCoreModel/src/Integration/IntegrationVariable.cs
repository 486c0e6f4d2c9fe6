/*
 * Serializable integration variable: a name, a numeric type code and an untyped value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationVariable
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
