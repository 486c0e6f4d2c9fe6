using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse output arguments
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class SearchParameters
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SearchParameters"/> class.
    /// </summary>
    public SearchParameters()
    {
      // Strings start empty, the field mapping always exists, and the numbers start at zero.
      this.IndexName = string.Empty;
      this.QueryType = string.Empty;
      this.FieldsMapping = new SearchFieldsMapping();
      this.SemanticConfiguration = string.Empty;
      // Strictness and TopNDocuments stay zero unless the caller sets them.
      this.Strictness = 0;
      this.TopNDocuments = 0;
      // InScope defaults to false.
      this.InScope = false;
      this.Filter = string.Empty;
    }

    /// <summary>
    /// Gets or sets IndexName property
    /// </summary>
    [JsonProperty("IndexName")]
    public string IndexName
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets QueryType property
    /// </summary>
    [JsonProperty("QueryType")]
    public string QueryType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets FieldsMapping property
    /// </summary>
    [JsonProperty("FieldsMapping")]
    public SearchFieldsMapping FieldsMapping
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets SemanticConfiguration property
    /// </summary>
    [JsonProperty("SemanticConfiguration")]
    public string SemanticConfiguration
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Strictness property
    /// </summary>
    [JsonProperty("Strictness")]
    public int Strictness
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets TopNDocuments property
    /// </summary>
    [JsonProperty("TopNDocuments")]
    public int TopNDocuments
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets InScope property
    /// </summary>
    [JsonProperty("InScope")]
    public bool InScope
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Filter property
    /// </summary>
    [JsonProperty("Filter")]
    public string Filter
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
