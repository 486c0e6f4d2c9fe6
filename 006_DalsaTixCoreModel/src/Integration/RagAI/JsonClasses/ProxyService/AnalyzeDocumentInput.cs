using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// The body of an analyze-document call: the document as base 64, the settings encrypted in Data.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class AnalyzeDocumentInput
  {

    [JsonProperty("Base64Source")]
    public string Base64Source { get; set; }

    [JsonProperty("Data")]
    public string Data { get; set; }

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
