using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class VectorSearchConfiguration
  {
    public VectorSearchConfiguration(DalsaTix.Core.Model.Integration.RagAI.JsonClasses.VectorSearchConfiguration vectorSearch)
    {
        // Throws on a null source before any list is built.
        ArgumentValidator.ValidateForNotNull("vectorSearch", vectorSearch);

        this.Profiles = new List<VectorSearchProfile>();

        foreach (DalsaTix.Core.Model.Integration.RagAI.JsonClasses.VectorSearchProfile profile in vectorSearch.Profiles)
        {
            // Profiles keep only the name and the algorithm name, in source order.
            this.Profiles.Add(new VectorSearchProfile(profile.Name, profile.Algorithm));
        }

        this.VectorSearchAlgorithms = new List<VectorSearchAlgorithm>();

        foreach (DalsaTix.Core.Model.Integration.RagAI.JsonClasses.VectorSearchAlgorithm profile in vectorSearch.Algorithms)
        {
            // Algorithms are converted one by one; a null entry throws in the
            // VectorSearchAlgorithm constructor.
            this.VectorSearchAlgorithms.Add(new VectorSearchAlgorithm(profile));
        }
    }

    /// <summary>
    /// Gets or sets Profiles property
    /// </summary>
    [JsonProperty("VectorSearchProfiles")]
    public List<VectorSearchProfile> Profiles
    {
      // Serialized as "VectorSearchProfiles", not under the property name.
      get; set;
    }

    /// <summary>
    /// Gets or sets VectorSearchAlgorithms property
    /// </summary>
    [JsonProperty("VectorSearchAlgorithms")]
    public List<VectorSearchAlgorithm> VectorSearchAlgorithms
    {
      get; set;
    }
  }
}
