using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntity
    {
        [DataMember]
        public DataFieldEntityCollection DataFieldsEntity { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Sections.SectionsEntity Sections { get; set; }

        [DataMember]
        public StringMappingsEntity StringMappings { get; set; }
    }
}
