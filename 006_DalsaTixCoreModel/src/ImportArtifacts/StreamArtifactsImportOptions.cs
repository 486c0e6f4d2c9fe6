using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.ImportArtifacts
{
    /// <summary>
    /// This MessageContract is used to chunk more large content during import message calls.
    /// Property marked with MessageBodyMember attribute is an actual message serialized in the body during the WCF import call
    /// </summary>
    [MessageContract]
    public class StreamArtifactsImportOptions
    {
        /// <summary>
        /// Constructing through code and deserializing both route through Initialize, so defaults
        /// placed there apply on either path.
        /// </summary>
        public StreamArtifactsImportOptions()
        {
            Initialize();
        }

        [MessageHeader]
        public string SessionId { get; set; }

        /// <summary>
        /// WCF streaming allows only one body member and it must be the Stream; every other value
        /// has to travel as a header.
        /// </summary>
        [MessageBodyMember]
        public Stream ArtifactsData { get; set; }

        [MessageHeader]
        public ArtifactImportOptions ArtifactImportOptions { get; set; }

        [MessageHeader]
        public string Locale { get; set; }

        /// <summary>
        /// This property carries neither MessageHeader nor MessageBodyMember, so WCF does not put
        /// it in the message.
        /// </summary>
        public bool IsDeploymentMode { get; set; }


        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
