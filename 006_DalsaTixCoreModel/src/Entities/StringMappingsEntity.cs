using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class StringMappingsEntity
    {
        [DataMember]
        public StringMappingEntityCollection StringMappings { get; set; }
    }
}
