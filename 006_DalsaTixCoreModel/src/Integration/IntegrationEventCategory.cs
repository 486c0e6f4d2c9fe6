/*
 * Serializable event category with an id, a name and a numeric type, plus a flag that marks a
 * parent category.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationEventCategory
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public short Type { get; set; }

        [DataMember]
        public bool IsParentCategory { get; set; }
    }
}
