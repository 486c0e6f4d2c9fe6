using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// The settings of a create-embeddings call (sent encrypted).
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class CreateEmbeddingsInputSettings
  {

    [JsonProperty("ProductLine")]
    public string ProductLine { get; set; }

    [JsonProperty("ProductFeature")]
    public string ProductFeature { get; set; }

    [JsonProperty("UtcTimestamp")]
    public DateTime UtcTimestamp { get; set; }

    [JsonProperty("Dimensions")]
    public int Dimensions { get; set; }

    [JsonProperty("RemainingTokenAllocation")]
    public int RemainingTokenAllocation { get; set; }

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
