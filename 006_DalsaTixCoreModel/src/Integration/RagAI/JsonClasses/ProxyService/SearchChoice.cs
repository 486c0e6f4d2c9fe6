using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class SearchChoice
  {
    public SearchChoice()
    {
      // Citations start as an empty list so a choice without sources can still be enumerated.
      Citations = new List<SearchCitation>();
      Index = 0;
      FinishReason = string.Empty;
      Role = string.Empty;
      EndTurn = false;
      Intent = string.Empty;
      Content = string.Empty;
    }

    /// <summary>
    /// Gets or sets Index property
    /// </summary>
    [JsonProperty("Index")]
    public int Index
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets FinishReason property
    /// </summary>
    [JsonProperty("FinishReason")]
    public string FinishReason
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Role property
    /// </summary>
    [JsonProperty("Role")]
    public string Role
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets EndTurn property
    /// </summary>
    [JsonProperty("EndTurn")]
    public bool EndTurn
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Citations property
    /// </summary>
    [JsonProperty("Citations")]
    public List<SearchCitation> Citations
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets Intent property
    /// </summary>
    [JsonProperty("Intent")]
    public string Intent
    {
      get;
      set;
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

    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
    public string GetAsJson()
    {

      // Kept as a method so the serializer skips it.
      return DalsaTix.Common.Xml.JsonConverter.ConvertToJson(this, false, false, false);
    }

  }
}
