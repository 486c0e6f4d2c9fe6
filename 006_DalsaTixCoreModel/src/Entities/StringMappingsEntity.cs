using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class StringMappingsEntity
    {
        /// <summary>
        /// A new mapping set has an empty list, which the SDK conversion and the entity writers fill.
        /// </summary>
        public StringMappingsEntity()
        {
            this.StringMappings = new StringMappingEntityCollection();
        }

        [DataMember]
        public StringMappingEntityCollection StringMappings { get; set; }
    }
}
