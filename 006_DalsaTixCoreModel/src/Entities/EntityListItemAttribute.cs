/*
 * One attribute of an entity list item, as an id and a string value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class EntityListItemAttribute
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
