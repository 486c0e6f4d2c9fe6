namespace DalsaTix.Core.Model.Processes.Debug
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents debug information for a Generative AI call.
  /// </summary>
  [DataContract]
  public class GenerativeAINodeDebugInfo : NodeDebugInfo
  {
    /// <summary>
    /// Starts with an empty AI debug record so the node can be filled in before serialization
    /// without a null check.
    /// </summary>
    public GenerativeAINodeDebugInfo()
    {
      GenerativeAIDebugInfo = new Integration.GenerativeAI.GenerativeAIDebugInfo();
    }

    /// <summary>
    /// Gets or sets the generative AI debug information.
    /// </summary>
    /// <value>The generative AI debug information.</value>
    [DataMember]
    public Integration.GenerativeAI.GenerativeAIDebugInfo GenerativeAIDebugInfo { get; set; }
  }
}
