using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Model.Client
{
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ng", Justification = "name should start with Ng")]
    public class NgClientSession
    {
        public NgClientSession()
        {
            Initialize();
        }

        [DataMember]
        public bool ReserveLicenseUsed { get; set; }
        [DataMember]
        public LogonState LogonState { get; set; }
        [DataMember]
        public string CopyrightInformation { get; set; }
        [DataMember]
        public string Help { get; set; }
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public EnvironmentProperties EnvironmentProperties { get; set; }
        [DataMember]
        public ResourceProfile2 ResourceProfile { get; set; }
        [DataMember]
        public ModuleInfoCollection Modules { get; set; }
        [DataMember]
        public bool AuthorizeForGIT { get; set; }
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "GIT", Justification = "OK")]
        public bool IsGITConfigured { get; set; }
        [DataMember]
        public string NotificationTitle { get; set; }
        [DataMember]
        public string NotificationText { get; set; }
        /// <summary>
        /// Zero is the value when nothing is assigned, since Initialize sets no default.
        /// </summary>
        [DataMember]
        public int CoPilotUIRetryIntervalInMilliseconds { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "The url should be string")]
        public string InsightServerUrl { get; set; }

        /// <summary>
        /// Held as a short, so counts above 32767 cannot be carried.
        /// </summary>
        [DataMember]
        public short MaximumDirectIngestThreads { get; set; }

        [DataMember]
        public string LicenseTier { get; set; }

        [DataMember]
        public string UpgradeLicenseURL { get; set; }
        [DataMember]
        public bool EnableWordCloudControl { get; set; }


        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before members are read during deserialization; because Initialize sets nothing,
        /// members missing from the data stay null, false or zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
