/*
 * Holds credentials for a search or embedding endpoint. The type starts as api_key.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagAuthentication
    {
        public RagAuthentication()
        {
            Type = "api_key";
        }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// A null Key or AccessToken is left out of the JSON, so only the credential that is set
        /// gets written.
        /// </summary>
        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; set; }


        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string AccessToken { get; set; }
    }
}
