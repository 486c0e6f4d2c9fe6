/*
 * Json.NET shape for one radio button choice: a name and its label.
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    public class AIRadioButtonListOption
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }
    }
}
