namespace DalsaTix.Core.Model.Integration.MCP
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Custom process MCP tools
  /// </summary>
  [DataContract]
  public class CustomProcessMCPTool
  {
    /// <summary>
    /// Gets or sets the process Id
    /// </summary>
    [DataMember]
    public string ProcessId { get; set; }

    /// <summary>
    /// Gets or sets the input descriptions
    /// </summary>
    [DataMember]
    public VariableDescriptionCollection InputVariableDescriptions
    {
      // Input and output descriptions are data members, so both are part of the serialized tool
      // contract.
      get; set;
    }

    /// <summary>
    /// Gets or sets the output descriptions
    /// </summary>
    [DataMember]
    public VariableDescriptionCollection OutputVariableDescriptions
    {
      get; set;
    }
  }
}
