/*
 * Provider settings holding a token limit, temperatures, and timeouts and retry counts for normal
 * and vision calls, plus a URL read from the AI proxy service.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class TungstenAIProviderSettings : AIProviderSettings
    {
        public TungstenAIProviderSettings()
        {
            this.Initialize();
        }

        [DataMember]
        public int TokenLimit { get; set; }

        [DataMember]
        public AITemperatureCollection Temperatures { get; set; }

        [DataMember]
        public short Timeout { get; set; }

        [DataMember]
        public short RetryCount { get; set; }

        [DataMember]
        public short VisionTimeout { get; set; }

        [DataMember]
        public short VisionRetryCount { get; set; }

        [DataMember]
        public string Url
        {
            // Every read fetches GlobalSettings.GetAIProxyService().URL and stores it in url, so
            // reads, and DataContract serialization too, report the proxy URL rather than a value
            // given to the setter.
            get
            {
                //Getting URL from TenantAIProxy
                var aIProxyService = GlobalSettings.GetAIProxyService();
                this.url = aIProxyService.URL;
                return this.url;
            }

            set
            {
                this.url = value;
            }
        }

        private string url = string.Empty;

        private void Initialize()
        {
            this.Temperatures = new AITemperatureCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this gives Temperatures an empty
        /// collection before the data is read in.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
