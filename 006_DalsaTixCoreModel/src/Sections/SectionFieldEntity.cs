/*
 * A field placed in a section column: the process data field it refers to, and a name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    [DataContract]
    public class SectionFieldEntity
    {
        [DataMember]
        public string ProcessDataFieldID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
