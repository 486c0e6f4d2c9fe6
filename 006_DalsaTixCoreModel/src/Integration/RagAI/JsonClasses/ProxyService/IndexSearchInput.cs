using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
    /// <summary>
    /// Class - IndexSearchInput
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexSearchInput
  {
    /// <summary>
    /// Gets or sets Search property
    /// </summary>
    [JsonProperty("Search")]
    public string Search
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Data property
    /// </summary>
    [JsonProperty("Data")]
    public string Data
    {
      get;set;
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

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexSearchInput"/> class.
    /// </summary>
    public IndexSearchInput()
    {
      // Both start empty so neither is null when serialized.
      this.Search = string.Empty;
      this.Data = string.Empty;
    }
  }
}
