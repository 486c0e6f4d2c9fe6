/*
 * One content part of a message: a type string, text and an image URL object, named type, text and
 * image_url for both serializers.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Diagnostics.CodeAnalysis;

    [DataContract(Name = "MessageFormat")]
    [Newtonsoft.Json.JsonObjectAttribute(ItemTypeNameHandling = Newtonsoft.Json.TypeNameHandling.None)]
    public class AIImageGuidancePromptMessageContent
    {
        public AIImageGuidancePromptMessageContent() { }

        /// <summary>
        /// Sets all three fields at once, while the parameterless constructor leaves them null for
        /// deserializers.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "2#", Justification = "Required")]
        public AIImageGuidancePromptMessageContent(string messageType, string messageText, string imageUrl)
        {
            this.MessageType = messageType;
            this.MessageText = messageText;
            // Always builds an AIImageUrl, even for a null imageUrl, so a text-only part still
            // carries an image_url object whose url is null.
            this.ImageUrl = new AIImageUrl(imageUrl);
        }

        [DataMember(Name = "type")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public string MessageType { get; set; }

        [DataMember(Name = "text")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "text")]
        public string MessageText { get; set; }

        [DataMember(Name = "image_url")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "image_url")]
        public AIImageUrl ImageUrl { get; set; }
    }
}
