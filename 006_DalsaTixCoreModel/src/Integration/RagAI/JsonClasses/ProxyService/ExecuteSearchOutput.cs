using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class ExecuteSearchOutput
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ExecuteSearchOutput"/> class.
    /// </summary>
    public ExecuteSearchOutput()
    {
      // Starts as an empty list so a response with no choices can still be enumerated.
      Choices = new List<SearchChoice>();
      // Token counters start at zero and are overwritten by the values the service returns.
      InputTokensUsed = 0;
      OutputTokensUsed = 0;
      InputCachedTokensUsed = 0;
    }

    /// <summary>
    /// Gets or sets Choices property
    /// </summary>
    [JsonProperty("Choices")]
    public List<SearchChoice> Choices
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets InputTokensUsed property
    /// </summary>
    [JsonProperty("InputTokensUsed")]
    public int InputTokensUsed
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets InputCachedTokensUsed property
    /// </summary>
    [JsonProperty("InputCachedTokensUsed")]
    public int InputCachedTokensUsed
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets OutputTokensUsed property
    /// </summary>
    [JsonProperty("OutputTokensUsed")]
    public int OutputTokensUsed
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets ToolCalls property
    /// </summary>
    [JsonProperty("ToolCalls")]
    public List<ToolCall> ToolCalls
    {
      // Has no initializer, so this stays null when the response carries no tool calls; check for
      // null before enumerating.
      get;
      set;
    }

    /// <summary>
    /// Gets or sets ResultId property
    /// </summary>
    [JsonProperty("ResultId")]
    public string ResultId
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets ResultStatus property
    /// </summary>
    [JsonProperty("ResultStatus")]
    public short ResultStatus
    {
      // Held as a short; the values it can take are defined by the service.
      get;
      set;
    }

  }
}
