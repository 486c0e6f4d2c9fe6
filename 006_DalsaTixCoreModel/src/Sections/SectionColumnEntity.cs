/*
 * A column of a section: its ID and the fields placed in it, exchanged as a data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    [DataContract]
    public class SectionColumnEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public SectionFieldEntityCollection Fields { get; set; }
    }
}
