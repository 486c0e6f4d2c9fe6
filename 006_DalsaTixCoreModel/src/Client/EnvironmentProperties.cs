/*
 * Holds deployment flags sent to the client: multitenant, Azure and integration server. All start
 * false, since the Initialize shared by the constructor and the deserialization hook sets nothing.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Client
{
    public class EnvironmentProperties
    {
        public EnvironmentProperties()
        {
            Initialize();
        }

        [DataMember]
        public bool IsMultitenantDeployment { get; set; }

        [DataMember]
        public bool IsAzure { get; set; }
        [DataMember]
        public bool IsIntegrationServer { get; set; }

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
