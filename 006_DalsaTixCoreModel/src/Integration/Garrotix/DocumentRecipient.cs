/*
 * Serializable description of one document recipient: an id and a name, whether the recipient is
 * optional, a numeric role type, and an email address and a display name, each given by a
 * PropertyValueSource.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [DataContract]
    public class DocumentRecipient
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PropertyValueSource EmailAddress { get; set; }

        [DataMember]
        public bool Optional { get; set; }

        [DataMember]
        public short RoleType { get; set; }

        [DataMember]
        public PropertyValueSource DisplayName { get; set; }
    }
}
