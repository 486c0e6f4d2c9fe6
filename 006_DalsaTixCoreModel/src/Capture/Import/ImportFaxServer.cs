/*
 * Describes one fax server connection: host, type, names, poll interval and connection mode, plus
 * the connector type, pool and connectors used to reach it. Two credential pairs, an account pair
 * and a Windows pair, each appear as plain fields and as secret fields with their own storage-type
 * selector.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class ImportFaxServer
    {
        public ImportFaxServer()
        {
            // Starts with an empty connector list when created with new, so callers can add to it
            // directly.
            MessageConnectorCollection = new ImportMessageConnectorCollection();
        }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public short FaxServerType { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string WindowsUserName { get; set; }

        [DataMember]
        public string WindowsPassword { get; set; }

        [DataMember]
        public string Connector { get; set; }

        [DataMember]
        public string ConnectorPassword { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int PollCycleInSeconds { get; set; }

        [DataMember]
        public short ConnectionMode { get; set; }

        [DataMember]
        public ImportMessageConnectorType ConnectorType { get; set; }

        [DataMember]
        public MessageConnectorPoolIdentity MessageConnectorPoolIdentity { get; set; }

        [DataMember]
        public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }

        /// <summary>
        /// Applies to the UserName and Password pair and to the two secrets that follow.
        /// </summary>
        [DataMember]
        public CredentialStorageType UserNamePasswordCredentialStorageType { get; set; }

        [DataMember]
        public string UserNameSecret { get; set; }

        [DataMember]
        public string PasswordSecret { get; set; }

        /// <summary>
        /// Applies to the Windows pair and its secrets, independently of the setting above.
        /// </summary>
        [DataMember]
        public CredentialStorageType WindowsCredentialStorageType { get; set; }

        [DataMember]
        public string WindowsUserNameSecret { get; set; }

        [DataMember]
        public string WindowsPasswordSecret { get; set; }
    }
}
