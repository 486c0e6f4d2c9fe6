/*
 * Settings sent alongside a prompt to the proxy service and turned into JSON through GetAsJson.
 * The constructor fills in product line, product feature and a UTC timestamp; the token allocation
 * flag and amount, temperature, seed and max tokens start at their type defaults of false or zero
 * until a caller sets them.
 */
using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecutePromptInputSettings
    {
        public ExecutePromptInputSettings()
        {
            ProductLine = "TaldeRo";
            ProductFeature = "CoPilot for Development";
             // The timestamp is taken once at construction, so an instance serialized later still
             // carries its creation time.
             UtcTimestamp = DateTime.UtcNow;
        }

        [JsonProperty("ProductLine")]
        public string ProductLine { get; set; }
        /// <summary>
        /// These 2 properties is used for the ORG side, but to support us being consistent with CoPilot is set by default to 
        /// CoPilot for Development
        /// </summary>
        [JsonProperty("ProductFeature")]
        public string ProductFeature { get; set; }

        [JsonProperty("FailWhenNoRemainingTokenAllocation")]
        public bool FailWhenNoRemainingTokenAllocation { get; set; }

        [JsonProperty("RemainingTokenAllocation")]
        public long RemainingTokenAllocation { get; set; }

        [JsonProperty("AdditionalData")]
        public string AdditionalData { get; set; }

        [JsonProperty("Temperature")]
        public double Temperature { get; set; }

        [JsonProperty("Seed")]
        public int Seed { get; set; }
        [JsonProperty("MaxTokens")]
        public int MaxTokens { get; set; }

        [JsonProperty("UtcTimestamp")]
        public DateTime UtcTimestamp { get; set; }

        /// <summary>
        /// Each call builds fresh JSON from the current property values by passing this object to
        /// the common converter with three false flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
