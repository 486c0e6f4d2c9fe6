/*
 * JSON error payload among the proxy service classes, holding an error code, a message and an
 * inner message, all as strings.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ErrorOutput
    {
        [JsonProperty("ErrorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("ErrorMessage")]
        public string ErrorMessage { get; set; }
        [JsonProperty("InnerErrorMessage")]
        public string InnerErrorMessage { get; set; }

    }
}
