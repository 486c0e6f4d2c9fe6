/*
 * Holds settings for polling a mail source. These cover connection details (host, port, URL, SSL,
 * mode), the folders to poll and move processed messages to, message handling flags, and
 * credentials for client-secret and OAuth-server authentication. The constructor sets defaults
 * that data-contract deserialization bypasses because it does not run constructors, so
 * deserialized instances take their values from the payload instead.
 */
using DalsaTix.Core.Model.OAuthServer;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class EmailImportSourceSettings : PassiveImportSourceSettings
    {
        public EmailImportSourceSettings()
        {
            // Captures local time at construction. JsonIgnore leaves this out of Json.NET output
            // while it still travels through the data contract.
            LastExecutedTime = DateTime.Now;
            // Already false by default; it is set here to make the default explicit.
            LeaveMessagesUnread = false;

            // Assume default is no OAuth server
            this.OAuthServer = new OAuthServerIdentity();
        }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public bool KeepMessageOnServer { get; set; }

        [DataMember]
        public string ProcessedFolderName { get; set; }

        [DataMember]
        public short Mode { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SSL", Justification = "ok")]
        public short SSL { get; set; }

        [DataMember]
        public int Port { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Should be string")]
        public string Url { get; set; }

        [DataMember]
        [JsonIgnore]
        public DateTime LastExecutedTime { get; set; }

        [DataMember]
        public bool TreatBodyAsAttachment { get; set; }

        [DataMember]
        public bool PrependEmailMetadata { get; set; }

        [DataMember]
        public string PollFolderName { get; set; }

        [DataMember]
        public string SharedMailbox { get; set; }

        [DataMember]
        public bool PollSubfolders { get; set; }

        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public bool EnableImpersonation { get; set; }

        [DataMember]
        public bool EnableNtlmAuthentication { get; set; }

        [DataMember(IsRequired = false)]
        public string TenantId { get; set; }

        [DataMember(IsRequired = false)]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Optional in the contract, so payloads without it deserialize, leaving the property null
        /// unless the payload supplies it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public OAuthServerIdentity OAuthServer { get; set; }

        /// <summary>
        /// Travels with ClientSecret so a recipient can tell whether the secret was edited.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ClientSecretChanged { get; set; }

        [DataMember(IsRequired = false)]
        public bool LeaveMessagesUnread { get; set; }
    }
}
