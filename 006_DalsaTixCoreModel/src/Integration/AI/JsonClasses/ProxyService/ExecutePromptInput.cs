using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// Body of a prompt request to the proxy service, with the messages, tools, tool choice and
    /// extra data.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecutePromptInput
    {
        [JsonProperty("MessagePrompts")]
        public MessagePromptCollection MessagePrompts { get; set; }
        [JsonProperty("Tools")]
        public ToolsCollection Tools { get; set; }

        /// <summary>
        /// ToolChoice is typed as object and written through ToolChoiceConverter, so the converter
        /// decides its JSON form.
        /// </summary>
        [JsonProperty("ToolChoice")]
        [JsonConverter(typeof(ToolChoiceConverter))]
        public object ToolChoice { get; set; }

        /// <summary>
        /// The CancellationToken is kept out of the JSON output, as it only applies to the local
        /// call and not to the rest of the request.
        /// </summary>
        [JsonIgnore]
        public CancellationToken  CancellationToken { get; set; }

        [JsonProperty("Data")]
        public string Data { get; set; }


        /// <summary>
        /// Like the other request classes, the JSON is produced by a method so that it stays out of
        /// serialisation.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
