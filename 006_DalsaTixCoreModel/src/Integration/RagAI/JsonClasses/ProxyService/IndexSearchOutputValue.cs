using DalsaTix.Common.Xml;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexSearchOutputValue
  {
    /// <summary>
    /// Gets or sets Score property
    /// </summary>
    [JsonProperty("Score")]
    public string Score
    {
      // The score is kept as text as it arrives, not parsed as a number.
      get;set;
    }

    /// <summary>
    /// Gets or sets UniqueId property
    /// </summary>
    [JsonProperty("UniqueId")]
    public string UniqueId
    {
      get;set;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexSearchOutputValue"/> class.
    /// </summary>
    public IndexSearchOutputValue()
    {
      // Both start empty so a value missing from the response reads as empty rather than null.
      this.Score = string.Empty;
      this.UniqueId = string.Empty;
    }
  }
}
