using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class PrioritizedFields
  {
    public PrioritizedFields()
    {
        // Defaults are empty so the object serializes with empty values; Index overwrites the
        // title with null when the source has none.
        TitleField = string.Empty;
        PrioritizedContentFields = new Core.Model.StringCollection();
        PrioritizedKeywordsFields = new Core.Model.StringCollection();
    }

    [JsonProperty("TitleField")]
    public string TitleField { get; set; }

    [JsonProperty("PrioritizedContentFields")]
    public Core.Model.StringCollection PrioritizedContentFields { get; set; }

    [JsonProperty("PrioritizedKeywordsFields")]
    public Core.Model.StringCollection PrioritizedKeywordsFields { get; set; }
  }
}
