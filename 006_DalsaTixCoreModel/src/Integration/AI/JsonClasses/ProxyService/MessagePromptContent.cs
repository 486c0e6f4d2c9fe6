using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    /// <summary>
    /// One part of a message; a part may hold text, a base64 image, or both.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class MessagePromptContent
    {
        /// <summary>
        /// MessageType is free text; nothing in this class limits its values.
        /// </summary>
        [JsonProperty(PropertyName = "MessageType")]
        public string MessageType { get; set; }

        /// <summary>
        /// Gets or sets the message text within this prompt.
        /// </summary> 
        [JsonProperty(PropertyName = "MessageText")]
        public string MessageText { get; set; }
        /// <summary>
        /// Gets or sets the ImageBase64 within this prompt.
        /// </summary> 
        [JsonProperty("ImageBase64")]
        public string ImageBase64 { get; set; }
      
    }
}
