using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntity
    {
        [DataMember]
        public DalsaTix.Core.Model.Processes.ProcessDataFieldsEntity DataFieldsEntity { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Sections.SectionsEntity Sections { get; set; }

        [DataMember]
        public StringMappingsEntity StringMappings { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.DAS.@event[] Events { get; set; }
    }
}
