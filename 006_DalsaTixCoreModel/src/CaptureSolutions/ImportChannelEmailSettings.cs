using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.OAuthServer;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Represents the import channel email settings.</summary>
    [DataContract]
    public class ImportChannelEmailSettings
    {
        /// <summary>Default constructor</summary>
        public ImportChannelEmailSettings()
        {
            // The serializer does not run this constructor, so the deserializing hook
            // applies the same defaults to instances read from a payload.
            Initialize();
        }

        #region public

        /// <summary>Is email import enabled</summary>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>Connector pool Id</summary>
        [DataMember]
        public string MessageConnectorPoolId { get; set; }

        /// <summary>Provider type</summary>
        [DataMember]
        public ImportChannelProvider ProviderType { get; set; }

        /// <summary>E-mail</summary>
        [DataMember]
        public string MailBox { get; set; }

        /// <summary>Host Server</summary>
        [DataMember]
        public string HostServer { get; set; }

        /// <summary>Port</summary>
        [DataMember]
        public string Port { get; set; }

        /// <summary>Password</summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>Folder</summary>
        [DataMember]
        public string Folder { get; set; }

        /// <summary>Include subfolders</summary>
        [DataMember]
        public bool IncludeSubFolders { get; set; }

        /// <summary>Process action</summary>
        [DataMember]
        public ImportChannelPostProcessingAction PostProcessingAction { get; set; }

        /// <summary>Move to folder</summary>
        [DataMember]
        public string MoveToFolder { get; set; }

        /// <summary>Indicates whether user has successfully connected to OAuthServer for authorization with email providers.</summary>
        [DataMember]
        [XmlIgnore]
        public bool IsOAuthServerConnected { get; set; }

        /// <summary>Identity of OAuth Server</summary>
        [DataMember]
        public OAuthServerIdentity OAuthServerIdentity { get; set; }

        /// <summary>OAuthServer class object</summary>
        [DataMember]
        [XmlIgnore]
        public OAuthServer.OAuthServer OAuthServer { get; set; }

        /// <summary>Import Channel Connections Id to which email import settings are assigned.</summary>
        [DataMember]
        public string ImportConnectionId { get; set; }

        /// <summary>Email import data source Id</summary>
        [DataMember]
        public string ImportSourceId { get; set; }

        /// <summary>Holds the value of the authorization process for Gmail and Microsoft connection.</summary>
        [XmlIgnore]
        public OAuthServerOperationType OAuthServerOperationType { get; set; }

        #endregion

        #region private

        /// <summary>
        /// Gmail and DeleteEmails are the defaults for a new channel. Port is held as text and
        /// stays empty until configured.
        /// </summary>
        private void Initialize()
        {
            Enabled = false;
            MessageConnectorPoolId = string.Empty;
            ProviderType = ImportChannelProvider.Gmail;
            MailBox = string.Empty;
            HostServer = string.Empty;
            Port = string.Empty;
            Password = string.Empty;
            Folder = string.Empty;
            IncludeSubFolders = false;
            PostProcessingAction = ImportChannelPostProcessingAction.DeleteEmails;
            MoveToFolder = string.Empty;
            // IsOAuthServerConnected and OAuthServer travel in data contracts but are skipped by
            // XmlSerializer, so XML copies keep the values set here.
            IsOAuthServerConnected = false;
            // Both OAuth objects start non-null so their members can be read before any connection
            // is made.
            OAuthServerIdentity = new OAuthServerIdentity();
            OAuthServer = new OAuthServer.OAuthServer();
            // This member has no DataMember attribute and is XmlIgnore, so neither serializer
            // carries it and it stays local to the instance.
            OAuthServerOperationType = OAuthServerOperationType.None;
        }

        /// <summary>Applies the defaults before the data contract serializer fills members.</summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
