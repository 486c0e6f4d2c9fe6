using Agility.Common.Validation;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents the HNSW settings of a vector search algorithm
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class HnswParameters
  {
    public HnswParameters(DalsaTix.Core.Model.Integration.RagAI.JsonClasses.HnswParameters hnswParameters)
    {
        ArgumentValidator.ValidateForNotNull("hnswParameters", hnswParameters);

        this.M = hnswParameters.M;
        this.Metric = hnswParameters.Metric;
    }

    /// <summary>
    /// Gets or sets M property
    /// </summary>
    [JsonProperty("M")]
    public int M
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets Metric property
    /// </summary>
    [JsonProperty("Metric")]
    public string Metric
    {
      get; set;
    }
  }
}
