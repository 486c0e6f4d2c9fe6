/*
 * JSON shape of one tool call: the function name and arguments inside a FunctionCall, plus the
 * tool's id and type as strings.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ToolCall
    {
        [JsonProperty("FunctionCall")]
        public FunctionCall FunctionCall { get; set; }
        [JsonProperty("ToolId")]
        public string ToolId { get; set; }
        [JsonProperty("ToolType")]
        public string ToolType  { get; set; }
    }
}
