/*
 * Wraps a batch of AzureRagDeleteQuery entries under the "value" key. The list starts empty so
 * that entries can be added at once.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AzureRagValue
    {
        public AzureRagValue()
        {
            Value = new List<AzureRagDeleteQuery>();
        }

        [JsonProperty("value")]
        public List<AzureRagDeleteQuery> Value { get; set; }
    }
}
