/*
 * Carries a client secret and an extraction server URL as data contract members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudExtract
{
    [DataContract]
    public class CloudExtractInfo
    {
        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string ExtractServerUrl { get; set; }
    }
}
