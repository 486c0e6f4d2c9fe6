using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexNameInput
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexNameInput"/> class.
    /// </summary>
    public IndexNameInput()
    {
      // Product line and feature are fixed for every request that names an index.
      this.ProductLine = "TaldeRo";
      this.ProductFeature = "Knowledge Base";
      this.UtcTimestamp = DateTime.UtcNow;
      // Empty rather than null; the caller must set the name of the index to act on.
      this.IndexName = string.Empty;
    }

    /// <summary>
    /// Gets or sets ProductLine property
    /// </summary>
    [JsonProperty("ProductLine")]
    public string ProductLine
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets ProductFeature property
    /// </summary>
    [JsonProperty("ProductFeature")]
    public string ProductFeature
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets IndexName property
    /// </summary>
    [JsonProperty("IndexName")]
    public string IndexName
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets UtcTimestamp property
    /// </summary>
    [JsonProperty("UtcTimestamp")]
    public DateTime UtcTimestamp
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

      // A method rather than a property, so the serializer does not emit this JSON text as a field
      // of the object.
      return JsonConverter.ConvertToJson(this, false, false, false);
    }
  }
}
