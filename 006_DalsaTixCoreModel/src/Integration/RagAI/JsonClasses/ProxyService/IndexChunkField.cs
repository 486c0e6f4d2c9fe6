using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexChunkField
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexChunkField"/> class.
    /// </summary>
    public IndexChunkField()
    {
      // Non-null defaults so a freshly created chunk field serializes without nulls.
      this.InputName = string.Empty;
      // A bare object placeholder; the caller replaces it with the real value.
      this.InputValue = new object();
    }

    /// <summary>
    /// Gets or sets InputName property
    /// </summary>
    [JsonProperty("InputName")]
    public string InputName
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets InputValue property
    /// </summary>
    [JsonProperty("InputValue")]
    public object InputValue
    {
      get; set;
    }
  }
}
