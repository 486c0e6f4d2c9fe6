using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.Common;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexSearchInputSettings
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexSearchInputSettings"/> class.
    /// </summary>
    public IndexSearchInputSettings()
    {
      // Product line is fixed; the feature is left for the caller to fill in.
      this.ProductLine = "TaldeRo";
      this.ProductFeature = string.Empty;
      // Stamped at construction, not at send time.
      this.UtcTimestamp = DateTime.UtcNow;
      // String options start empty rather than null, so they serialize as empty values.
      this.QueryType = string.Empty;
      this.SemanticConfiguration = string.Empty;
      this.Select = string.Empty;
      this.Filter = string.Empty;
    }

    /// <summary>
    /// Gets or sets ProductLine property
    /// </summary>
    [JsonProperty("ProductLine")]
    public string ProductLine
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets ProductFeature property
    /// </summary>
    [JsonProperty("ProductFeature")]
    public string ProductFeature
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
    /// Gets or sets SemanticConfiguration property
    /// </summary>
    [JsonProperty("SemanticConfiguration")]
    public string SemanticConfiguration
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Select property
    /// </summary>
    [JsonProperty("Select")]
    public string Select
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Top property
    /// </summary>
    [JsonProperty("Top")]
    public int Top
    {
      // Top and Skip default to zero and Count to false, so paging settings are sent as zero and
      // false unless the caller sets them.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Count property
    /// </summary>
    [JsonProperty("Count")]
    public bool Count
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
    /// Gets or sets Skip property
    /// </summary>
    [JsonProperty("Skip")]
    public int Skip
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets UtcTimestamp property
    /// </summary>
    [JsonProperty("UtcTimestamp")]
    public DateTime UtcTimestamp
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
