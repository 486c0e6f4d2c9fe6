using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    /// <summary>
    /// Semantic ranking settings of a search index; the proxy service sets its own name and
    /// prioritized fields.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SemanticConfig
    {
    }
}
