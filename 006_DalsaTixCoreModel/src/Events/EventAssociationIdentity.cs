/*
 * Data contract that carries an event association's id and name as two strings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Events
{
    [DataContract]
    public class EventAssociationIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
