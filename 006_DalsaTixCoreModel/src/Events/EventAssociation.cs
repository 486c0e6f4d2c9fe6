using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Events
{
    [DataContract]
    public class EventAssociation
    {
        [DataMember]
        public EventIdentity Identity { get; set; }

        /// <summary>
        /// Id of the object (process) the event is associated with.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Name of the object (process) the event is associated with.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public NodeIdentity NodeIdentity { get; set; }

        [DataMember]
        public AssociationType AssociationType { get; set; }

        [DataMember]
        public Usage Usage { get; set; }
    }
}
