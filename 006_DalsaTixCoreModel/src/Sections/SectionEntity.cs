/*
 * A named section with its ID, its columns of fields and its section resources, exchanged as a
 * data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Sections
{
    [DataContract]
    public class SectionEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Columns is not created here, so it stays null until set or deserialized.
        /// </summary>
        [DataMember]
        public SectionColumnEntityCollection Columns { get; set; }

        [DataMember]
        public SectionResources SectionResources { get; set; }
    }
}
