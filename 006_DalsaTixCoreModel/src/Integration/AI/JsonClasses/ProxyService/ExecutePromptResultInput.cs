/*
 * JSON input that names a prompt result by ResultId, turned into JSON through GetAsJson. The
 * constructor sets the product line, sets product feature and ResultId to empty strings and stamps
 * the current UTC time, so ResultId must be set before the JSON is built for it to name any
 * result.
 */
using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ExecutePromptResultInput
    {
        public ExecutePromptResultInput()
        {
            ProductLine = "TaldeRo";
            ProductFeature = string.Empty;
            UtcTimestamp = DateTime.UtcNow;
            ResultId = string.Empty;
        }

      
        [JsonProperty("ProductLine")]
        public string ProductLine { get; set; }
        [JsonProperty("ProductFeature")]
        public string ProductFeature { get; set; }

        [JsonProperty("ResultId")]
        public string ResultId { get; set; }

        [JsonProperty("UtcTimestamp")]
        public DateTime UtcTimestamp { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {
            return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
