using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System;
using System.Collections.Generic;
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
  public class ExecuteSearchInputSettings
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ExecuteSearchInputSettings"/> class.
    /// </summary>
    public ExecuteSearchInputSettings() 
    {
      // Every request built here is tagged with this product line; callers that need another value
      // must overwrite it after construction.
      ProductLine = "TaldeRo";
      // Starts empty so the property is never null when serialized; the caller is expected to set
      // the feature name.
      ProductFeature = string.Empty;
      // Stamped once at construction, so a settings object kept and reused carries the time it was
      // created, not the time it was sent.
      UtcTimestamp = DateTime.UtcNow;
      // Zero until the caller assigns the remaining budget; the value is a long so large
      // allocations do not overflow.
      RemainingTokenAllocation = 0;
      // Starts as an empty list so callers can add sources without a null check.
      DataSources = new List<SearchDataSource>();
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
    /// Gets or sets RemainingTokenAllocation property
    /// </summary>
    [JsonProperty("RemainingTokenAllocation")]
    public long RemainingTokenAllocation
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets DataSources property
    /// </summary>
    [JsonProperty("DataSources")]
    public List<SearchDataSource> DataSources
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
    /// Gets or sets Seed property
    /// </summary>
    [JsonProperty("Seed")]
    public int? Seed
    {
      // Nullable so an unset seed stays distinct from a seed of zero.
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

      // A method rather than a property, so the serializer does not emit this JSON text as a field
      // of the object itself.
      return JsonConverter.ConvertToJson(this, false, false, false);
    }
  }
}
