/*
 * Carries tenant, deployment and capture configuration XML text as one data contract. Initialize
 * runs from the constructor and before deserialization, so every string starts empty rather than
 * null.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CaptureRepositoryConfiguration
    {
        public CaptureRepositoryConfiguration()
        {
            Initialize();
        }

        [DataMember]
        public string TenantCode { get; set; }

        [DataMember]
        public string TenantId { get; set; }

        [DataMember]
        public string DeploymentType { get; set; }

        [DataMember]
        public string GlobalCaptureConfigurationXml { get; set; }

        [DataMember]
        public string LocalCaptureConfigurationXml { get; set; }

        /// <summary>
        /// Every member is reset to an empty string, so code can read any member it receives
        /// without a null check; a member absent from a serialized payload also comes back empty.
        /// </summary>
        private void Initialize()
        {
            TenantCode = string.Empty;
            TenantId = string.Empty;
            DeploymentType = string.Empty;
            GlobalCaptureConfigurationXml = string.Empty;
            LocalCaptureConfigurationXml = string.Empty;
        }

        /// <summary>
        /// This runs before DataContractSerializer assigns members, because that serializer never
        /// calls the constructor.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
