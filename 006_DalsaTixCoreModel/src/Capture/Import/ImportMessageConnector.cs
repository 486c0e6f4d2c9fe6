/*
 * Holds the serializable settings of one import message connector: its identity, active flag,
 * connection URL, connection and admin passwords with matching secret fields, credential storage
 * type, status, and flags for whether each password changed. Equality and hash code depend only on
 * Identity.Id, so collections match connectors by that value. The constructor fills in a default
 * Identity and Local storage.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class ImportMessageConnector
    {
        public ImportMessageConnector()
        {
            // Data contract deserialization does not run constructors, so these defaults apply
            // only to instances built in code.
            Initialize();
        }

        [DataMember]
        public MessageConnectorIdentity Identity { get; set; }
        [DataMember]
        public bool Active { get; set; }
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings",
        Justification = "Should not be URI")]
        public string MessageConnectionUrl { get; set; }
        [DataMember]
        public string MessageConnectionPassword { get; set; }
        [DataMember]
        public string AdminPassword { get; set; }
        [DataMember]
        public string MessageConnectionPasswordSecret { get; set; }
        [DataMember]
        public string AdminPasswordSecret { get; set; }
        [DataMember]
        public CredentialStorageType CredentialStorageType { get; set; }
        [DataMember]
        public ImportMessageConnectorStatus Status { get; set; }
        [DataMember(IsRequired = false)]
        public bool MessageConnectorPasswordChanged { get; set; }
        [DataMember(IsRequired = false)]
        public bool AdminPasswordChanged { get; set; }

        public override bool Equals(object obj)
        {
            var o = obj as ImportMessageConnector;
            if (o != null)
            {
                // Two connectors whose Identity or Id is null compare equal, because null == null
                // is true here.
                return Identity?.Id == o.Identity?.Id;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Matches Equals: a missing Identity or Id hashes to 0, the same bucket as any other
            // null-Id connector.
            return Identity?.Id?.GetHashCode() ?? 0;
        }
        private void Initialize()
        {
            Identity = new MessageConnectorIdentity();
            CredentialStorageType = CredentialStorageType.Local;
        }
    }
}
