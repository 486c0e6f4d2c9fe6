using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class VectorSearchProfile
  {
    public VectorSearchProfile(string name, string algorithm)
    {
        // Values are stored as given; null is not rejected here.
        this.Name = name;
        this.Algorithm = algorithm;
    }

    /// <summary>
    /// Gets or sets Name property
    /// </summary>
    [JsonProperty("Name")]
    public string Name
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets Algorithm property
    /// </summary>
    [JsonProperty("Algorithm")]
    public string Algorithm
    {
      get; set;
    }
  }
}
