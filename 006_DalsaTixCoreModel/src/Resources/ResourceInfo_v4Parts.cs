using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// The stack size a server resource's worker threads run with, in kilobytes; zero for the
    /// default.
    /// </summary>
    [DataContract]
    public class StackSize
    {
        [DataMember]
        public int Size { get; set; }
    }

    /// <summary>
    /// A capability a resource offers.
    /// </summary>
    [DataContract]
    public class Capability
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [CollectionDataContract]
    public class CapabilityCollection : BaseCollection<Capability>
    {
    }

    /// <summary>
    /// A resource related to another, such as a subordinate.
    /// </summary>
    [DataContract]
    public class ResourceRelationship
    {
        [DataMember]
        public ResourceIdentity Resource { get; set; }

        [DataMember]
        public short RelationshipType { get; set; }
    }

    [CollectionDataContract]
    public class ResourceRelationshipCollection : BaseCollection<ResourceRelationship>
    {
    }
}
