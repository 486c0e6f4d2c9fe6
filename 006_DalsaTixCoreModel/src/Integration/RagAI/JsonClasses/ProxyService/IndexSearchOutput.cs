using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexSearchOutput
  {
    /// <summary>
    /// Gets or sets Context property
    /// </summary>
    [JsonProperty("Context")]
    public string Context
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Count property
    /// </summary>
    [JsonProperty("Count")]
    public int Count
    {
      // Not initialized; it stays zero unless the response supplies a value.
      get;set;
    }

    /// <summary>
    /// Gets or sets Values property
    /// </summary>
    [JsonProperty("Values")]
    public List<IndexSearchOutputValue> Values
    {
      get;set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexSearchOutput"/> class.
    /// </summary>
    public IndexSearchOutput()
    {
      // Context and Values start non-null so a response that omits them can still be read.
      this.Context = string.Empty;
      this.Values = new List<IndexSearchOutputValue>();
    }
  }
}
