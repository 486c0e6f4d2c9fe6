using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// The response of a create-embeddings call.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class CreateEmbeddingsOutput
  {

    [JsonProperty("InputTokensUsed")]
    public int InputTokensUsed { get; set; }

    [JsonProperty("OutputTokensUsed")]
    public int OutputTokensUsed { get; set; }

    [JsonProperty("embeddings")]
    public List<List<double>> Embeddings { get; set; }
  }
}
