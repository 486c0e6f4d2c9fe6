/*
 * Serializable mapping for one integration data item: the data, a mapping data id, a numeric
 * mapping type and a literal value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class MappedIntegrationData
    {
        [DataMember]
        public IntegrationData Data { get; set; }

        [DataMember]
        public string MappingDataId { get; set; }

        [DataMember]
        public short MappingType { get; set; }

        [DataMember]
        public object LiteralValue { get; set; }
    }
}
