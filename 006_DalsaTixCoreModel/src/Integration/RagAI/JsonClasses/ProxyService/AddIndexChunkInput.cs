using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// The body of an add-index-chunk call: the chunk fields, the settings encrypted in Data.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class AddIndexChunkInput
  {
    public AddIndexChunkInput()
    {
      this.Fields = new List<IndexChunkField>();
    }

    [JsonProperty("Fields")]
    public List<IndexChunkField> Fields { get; set; }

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
