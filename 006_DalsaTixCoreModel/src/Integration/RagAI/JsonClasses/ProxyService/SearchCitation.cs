using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse output arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class SearchCitation
  {
    public SearchCitation()
    {
      // Every citation field starts empty so a citation that omits some of them reads as empty
      // rather than null.
      Content = string.Empty;
      Title = string.Empty;
      Url = string.Empty;
      FilePath = string.Empty;
      ChunkId = string.Empty;
      DocumentId = string.Empty;
    }

    /// <summary>
    /// Gets or sets Content property
    /// </summary>
    [JsonProperty("Content")]
    public string Content
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Title property
    /// </summary>
    [JsonProperty("Title")]
    public string Title
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Url property
    /// </summary>
    [JsonProperty("Url")]
    public string Url
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets FilePath property
    /// </summary>
    [JsonProperty("FilePath")]
    public string FilePath
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets ChunkId property
    /// </summary>
    [JsonProperty("ChunkId")]
    public string ChunkId
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets DocumentId property
    /// </summary>
    [JsonProperty("DocumentId")]
    public string DocumentId
    {
      get;
      set;
    }

    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
    public string GetAsJson()
    {
      // Kept as a method so the serializer skips it.
      return JsonConverter.ConvertToJson(this, false, false, false);
    }
  }
}
