/*
 * Json.NET shape for one form control; its kind arrives as a string under "datatype", and
 * RadioButtonListOptions stays null when the JSON has no "radioButtonListOptions".
 */
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;

    public class AIFormControl
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }

        [JsonProperty(PropertyName = "datatype")]
        public string ControlType { get; set; }

        [JsonProperty(PropertyName = "radioButtonListOptions")]
        public AIRadioButtonListOptionCollection RadioButtonListOptions { get; set; }
    }
}
