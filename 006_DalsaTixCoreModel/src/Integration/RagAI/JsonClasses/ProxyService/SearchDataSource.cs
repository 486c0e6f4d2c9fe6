using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input/output arguments
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class SearchDataSource
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SearchDataSource"/> class.
    /// </summary>
    public SearchDataSource()
    {
      // Type starts empty and Parameters is always created, so callers can fill in nested settings
      // directly.
      this.Type = string.Empty;
      this.Parameters = new SearchParameters();
    }

    /// <summary>
    /// Gets or sets Type property
    /// </summary>
    [JsonProperty("Type")]
    public string Type
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Parameters property
    /// </summary>
    [JsonProperty("Parameters")]
    public SearchParameters Parameters
    {
      get;
      set;
    }

    /// <summary>
    /// Uses JsonConverter to convert Placeholder to string
    /// </summary>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
    public string GetAsJson()
    {

      // Kept as a method so the serializer skips it.
      return JsonConverter.ConvertToJson(this, false, false, false);
    }
  }
}
