using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class SemanticConfiguration
  {
    public SemanticConfiguration(Core.Model.Integration.RagAI.JsonClasses.SemanticConfig semanticConfig)
    {
    }

    /// <summary>
    /// Gets or sets Name property
    /// </summary>
    [JsonProperty("Name")]
    public string Name
    {
      // Name and PrioritizedFields are assigned by the caller after construction, as Index does.
      get; set;
    }

    /// <summary>
    /// Gets or sets PrioritizedFields property
    /// </summary>
    [JsonProperty("PrioritizedFields")]
    public PrioritizedFields PrioritizedFields
    {
      get; set;
    }
  }
}
