/*
 * JSON input for generating an API key, carrying customer data, a tenant identifier, the install
 * type and the GenerateNewKey flag, which is false unless set.
 */
using Newtonsoft.Json;


namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class GenerateKeyInput
    {
        [JsonProperty("CustomerData")]
        public string CustomerData { get; set; }
        [JsonProperty("TenantIdentifier")]
        public string TenantIdentifier { get; set; }
        [JsonProperty("ProductInstallType")]
        public string ProductInstallType { get; set; }
        [JsonProperty("GenerateNewKey")]
        public bool GenerateNewKey { get; set; }
    }
}
