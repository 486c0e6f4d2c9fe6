using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// The response of a get-analyze-result call: the analyze status/result JSON as a string.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class AnalyzeResultOutput
  {

    [JsonProperty("Result")]
    public string Result { get; set; }
  }
}
