using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.MCP
{
  /// <summary>
  /// class - MCPRequestMessage
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class MCPRequestMessage
  {
    /// <summary>
    /// Gets/sets Method property
    /// </summary>
    [JsonProperty(PropertyName = "method")]
    public string Method
    {
      // Lowercase JSON names follow the JSON-RPC field names: method, params, id, jsonrpc.
      get;set;
    }

    /// <summary>
    /// Gets/sets params property
    /// </summary>
    [JsonProperty(PropertyName = "params")]
    public Dictionary<string, object> Parameters
    {
      // Values are untyped objects, so each parameter is serialized according to its runtime type.
      get;set;
    }

    /// <summary>
    /// Gets/sets id property
    /// </summary>
    [JsonProperty(PropertyName = "id")]
    public int Id
    {
      get;set;
    }

    /// <summary>
    /// Gets/sets jsonrpc property
    /// </summary>
    [JsonProperty(PropertyName = "jsonrpc")]
    public string JsonRpc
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
  }
}
