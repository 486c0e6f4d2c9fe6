using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
    /// <summary>
    /// Body of a knowledge base search request to the proxy service: the messages, tools and tool
    /// choice in plain form, and the encrypted search settings in Data.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecuteSearchInput
    {
        [JsonProperty("MessagePrompts")]
        public MessagePromptCollection MessagePrompts { get; set; } = new MessagePromptCollection();

        [JsonProperty("Tools")]
        public ToolsCollection Tools { get; set; }

        [JsonProperty("ToolChoice")]
        [Newtonsoft.Json.JsonConverter(typeof(ToolChoiceConverter))]
        public object ToolChoice { get; set; }

        [JsonIgnore]
        public CancellationToken CancellationToken { get; set; }

        [JsonProperty("Data")]
        public string Data { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
