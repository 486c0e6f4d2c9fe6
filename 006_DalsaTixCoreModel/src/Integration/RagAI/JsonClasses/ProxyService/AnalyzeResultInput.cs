using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Request for the result of an earlier analyze-document call, identified by ResultId (sent encrypted).
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class AnalyzeResultInput
  {

    [JsonProperty("ProductLine")]
    public string ProductLine { get; set; }

    [JsonProperty("ProductFeature")]
    public string ProductFeature { get; set; }

    [JsonProperty("UtcTimestamp")]
    public DateTime UtcTimestamp { get; set; }

    [JsonProperty("ResultId")]
    public string ResultId { get; set; }

    /// <summary>
    /// Kept as a method so the serializer skips it.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
    public string GetAsJson()
    {
      return JsonConverter.ConvertToJson(this, false, false, false);
    }
  }
}
