using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexInput
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexInput"/> class.
    /// </summary>
    public IndexInput(RagSearchIndex ragSearchIndex)
    {
      // Product line and feature are fixed for every index creation request.
      this.ProductLine = "TaldeRo";
      this.ProductFeature = "Knowledge Base";
      // Stamped at construction, not at send time.
      this.UtcTimestamp = DateTime.UtcNow;
      // Converting the source index here means a null or incomplete source throws while the
      // request is being built.
      this.Index = new Index(ragSearchIndex);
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
    /// Gets or sets Index property
    /// </summary>
    [JsonProperty("Index")]
    public Index Index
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
  }
}
