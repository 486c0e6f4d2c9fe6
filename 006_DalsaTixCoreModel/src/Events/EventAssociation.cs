using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Events
{
    [DataContract]
    public class EventAssociation
    {
        [DataMember]
        public EventAssociationIdentity Identity { get; set; }

        [DataMember]
        public NodeIdentity NodeIdentity { get; set; }

        [DataMember]
        public short AssociationType { get; set; }

        [DataMember]
        public string Usage { get; set; }
    }
}
