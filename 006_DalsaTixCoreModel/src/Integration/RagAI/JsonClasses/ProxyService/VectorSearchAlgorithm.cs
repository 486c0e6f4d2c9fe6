using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class VectorSearchAlgorithm
  {
    public VectorSearchAlgorithm(DalsaTix.Core.Model.Integration.RagAI.JsonClasses.VectorSearchAlgorithm vectorSearchAlgorithm)
    {
        // Throws on a null source before any property is copied.
        ArgumentValidator.ValidateForNotNull("vectorSearchAlgorithm", vectorSearchAlgorithm);

        this.Name = vectorSearchAlgorithm.Name;
        this.Kind = vectorSearchAlgorithm.Kind;
        // The HNSW settings are always converted, so whatever HnswParameters does with its source
        // applies here.
        this.HnswParameters = new HnswParameters(vectorSearchAlgorithm.HnswParameters);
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
    /// Gets or sets Kind property
    /// </summary>
    [JsonProperty("Kind")]
    public string Kind
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets HnswParameters property
    /// </summary>
    [JsonProperty("HnswParameters")]
    public HnswParameters HnswParameters
    {
      get; set;
    }
  }
}
