/*
 * Holds how to reach and authenticate with an OCR provider: endpoint, API key, authentication
 * type, OAuth server reference, model type and a system-volume flag. The constructor sets defaults
 * for API-key authentication with the OCR-only model.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.OCR
{
    /// <summary>
    /// OCRProviderSettings is a class to store the settings of an OCR provider
    /// </summary>
    [DataContract]
    public class OCRProviderSettings
    {
        public OCRProviderSettings()
        {
            Initialize();
        }

        #region Attributes
        [DataMember]
        public string Endpoint { get; set; }

        [DataMember]
        public string APIKey { get; set; }

        [DataMember]
        public bool UseSystemVolume { get; set; }

        [DataMember]
        public OCRProviderAuthenticationType AuthenticationType { get; set; }

        [DataMember]
        public OAuthServerIdentity OAuthServerIdentity { get; set; }

        [DataMember]
        public OCRProviderModelType Model { get; set; }

        #endregion

        /// <summary>
        /// Endpoint starts as an empty string, while APIKey and OAuthServerIdentity stay null until
        /// they are assigned. UseSystemVolume starts true.
        /// </summary>
        void Initialize()
        {
            Endpoint = string.Empty;
            UseSystemVolume = true;
            AuthenticationType = OCRProviderAuthenticationType.APIKey;
            Model = OCRProviderModelType.OCROnly;
        }

    }
}
