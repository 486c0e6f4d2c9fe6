/*
 * Carries one client certificate, identified by its thumbprint, as a data contract; Initialize
 * sets nothing, yet both the constructor and the OnDeserializing hook call it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.OAuthServer
{
    [DataContract()]
    public class OAuthClientCertificateSettings
    {
        #region OAuthClientCertificateSettings

        public OAuthClientCertificateSettings()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember()]
        public string Thumbprint { get; set; }

        #endregion
    }
}
